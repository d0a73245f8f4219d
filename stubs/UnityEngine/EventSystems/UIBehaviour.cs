// Stand-in for Unity's UnityEngine.EventSystems.UIBehaviour: base of the UI components, with overridable messages.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }

        public virtual bool IsActive()
        {
            return this != null && isActiveAndEnabled;
        }
    }
}
