// Stand-in for Unity's UnityEngine.Behaviour: a component that can be enabled or disabled.
namespace UnityEngine
{
    /// <summary>
    /// Only MonoBehaviours react to enabled: a change goes to Engine.Wake or Engine.Sleep, and
    /// disabling leaves the behaviour's coroutines running.
    /// </summary>
    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value)
                {
                    return;
                }
                enabledFlag = value;
                if (this is MonoBehaviour mb)
                {
                    if (value)
                    {
                        Engine.Wake(mb);
                    }
                    else
                    {
                        Engine.Sleep(mb, false);
                    }
                }
            }
        }

        public bool isActiveAndEnabled => enabledFlag && go != null && go.activeInHierarchy;
    }
}
