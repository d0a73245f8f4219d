// Stand-in for Unity's UnityEngine.UI.ContentSizeFitter: only switched on and off (layout is not computed headless).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ContentSizeFitter : UIBehaviour
    {
    }
}
