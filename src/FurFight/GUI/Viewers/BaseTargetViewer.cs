/*
 * Base for viewers bound to one target object. Show stores the target and activates the
 * objectsToHide group, while Hide clears the target and deactivates the group. Awake hides the
 * group up front when hideOnAwake is set. Subclasses override Show and call the base first, so
 * Target is set before they read it.
 */
using UnityEngine;

namespace FurFight.GUI.Viewers {
    public class BaseTargetViewer<T> : MonoBehaviour where T : class {
        [SerializeField]
        public GameObject objectsToHide;
        
        [SerializeField]
        private bool hideOnAwake = true;


        /// <summary>
        /// Null until Show and again after Hide.
        /// </summary>
        protected T Target { get; set; }

        protected GameObject ObjectsToHide {
            get { return objectsToHide; }
        }


        protected virtual void Awake ()
        {
            if (hideOnAwake && objectsToHide != null)
            {
                objectsToHide.SetActive(false);
            }
        }


        public virtual void Show (T target)
        {
            Target = target;

            if (objectsToHide != null) {
                objectsToHide.SetActive(true);
            }
        }

        public virtual void Hide () {
            Target = null;
            if (objectsToHide != null) {
                objectsToHide.SetActive(false);
            }
        }
    }
}
