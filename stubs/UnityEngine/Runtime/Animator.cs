// Stand-in for Unity's UnityEngine.Animator: keeps parameters and the state asked for; plays nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Neither is copied by Instantiate: as in Unity, a new instance starts from default parameters and state.
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized]
        private string stateName;

        // Host hook: raised on every SetTrigger, so a host can stand in for animation events.
        public static event Action<Animator, string> TriggerSet;

        public float speed { get; set; } = 1f;

        public bool isInitialized
        {
            get { return true; }
        }

        // The state last asked for with Play, or null for the default state.
        public string currentState
        {
            get { return stateName; }
        }

        // A trigger stays set until ResetTrigger (nothing consumes it here).
        public void SetTrigger(string name)
        {
            parameters[name] = true;
            if (TriggerSet != null)
            {
                TriggerSet(this, name);
            }
        }

        public void ResetTrigger(string name)
        {
            parameters[name] = false;
        }

        // Host/test view: whether a trigger is set and not yet reset.
        public bool IsTriggerSet(string name)
        {
            return GetBool(name);
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            object v;
            return parameters.TryGetValue(name, out v) && v is bool && (bool)v;
        }

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public float GetFloat(string name)
        {
            object v;
            return parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f;
        }

        public void SetInteger(string name, int value)
        {
            parameters[name] = value;
        }

        public int GetInteger(string name)
        {
            object v;
            return parameters.TryGetValue(name, out v) && v is int ? (int)v : 0;
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            this.stateName = stateName;
        }

        // Back to the default state with every parameter at its default.
        public void Rebind()
        {
            stateName = null;
            parameters.Clear();
        }

        public void Stop()
        {
            stateName = null;
        }
    }
}
