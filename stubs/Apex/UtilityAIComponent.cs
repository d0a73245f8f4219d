// Stand-in for Apex's Apex.AI.Components.UtilityAIComponent: runs the AI named by `aiName` through its GameObject's IContextProvider.
using System;
using UnityEngine;

namespace Apex.AI.Components
{
    public class UtilityAIComponent : MonoBehaviour
    {
        // Resources path of the AI definition (Resources/<aiName>.json, see UtilityAI.FromJson).
        public string aiName = "AI/BotAI";

        private UtilityAI[] loadedAIs;
        private float[] nextTimes;
        private IContextProvider provider;
        private bool failed;

        // The AIs run by this component; loaded from aiName on first use unless set here.
        public UtilityAI[] ais
        {
            get
            {
                if (loadedAIs == null && !failed)
                {
                    try
                    {
                        ais = UtilityAI.Load(aiName);
                    }
                    catch (Exception e)
                    {
                        failed = true;
                        Debug.LogError("UtilityAIComponent: " + e.Message);
                    }
                }
                return loadedAIs;
            }
            set
            {
                loadedAIs = value;
                nextTimes = value == null ? null : new float[value.Length];
            }
        }

        // Evaluates every AI whose interval has passed; called each fixed step while enabled.
        public void Tick()
        {
            var list = ais;
            if (list == null)
            {
                return;
            }
            if (provider == null)
            {
                provider = GetComponent<IContextProvider>();
                if (provider == null)
                {
                    return;
                }
            }
            for (int i = 0; i < list.Length; i++)
            {
                if (Time.time + 1e-4f < nextTimes[i])
                {
                    continue;
                }
                nextTimes[i] = Time.time + list[i].interval;
                var context = provider.GetContext(list[i].id);
                if (context != null)
                {
                    list[i].Execute(context);
                }
            }
        }

        private void FixedUpdate()
        {
            Tick();
        }
    }
}
