/*
 * Target-less counterpart of BaseTargetViewer: it activates the objectsToHide group on Show,
 * deactivates it on Hide, and hides it in Awake when hideOnAwake is true. A null group makes all
 * three calls do nothing.
 */
using UnityEngine;

namespace FurFight.GUI.Viewers {
    public class BaseViewer : MonoBehaviour {
        [SerializeField]
        private GameObject objectsToHide;

        [SerializeField]
        private bool hideOnAwake = true;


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


        public virtual void Show () {
            if (objectsToHide != null) {
                objectsToHide.SetActive(true);
            }
        }

        public virtual void Hide () {
            if (objectsToHide != null) {
                objectsToHide.SetActive(false);
            }
        }
    }
}
