// Stand-in for Unity's UnityEngine.EventSystems.EventSystem: the current event system and the pointer-over query.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static EventSystem currentSystem;

        // The last enabled EventSystem; when a scene has none, one is made (kept across scene loads).
        public static EventSystem current
        {
            get
            {
                if (currentSystem == null)
                {
                    var go = new GameObject("EventSystem");
                    DontDestroyOnLoad(go);
                    currentSystem = go.AddComponent<EventSystem>();
                }
                return currentSystem;
            }
        }

        protected override void OnEnable()
        {
            currentSystem = this;
        }

        protected override void OnDisable()
        {
            if (currentSystem == this) currentSystem = null;
        }

        // True while the host marks a pointer over an active object (Pointer.Over; set during Pointer.Click).
        public bool IsPointerOverGameObject()
        {
            return Pointer.Over != null && Pointer.Over.activeInHierarchy;
        }
    }
}
