/*
 * Logs mouse interaction with this object's collider: a message on press, one for each frame the
 * pointer is over it, and left-button down and up within such a frame.
 */
using UnityEngine;

public class TutorialOnClick : MonoBehaviour
{
    private void OnMouseDown()
    {
        Debug.Log("down down donw");
    }

    private void OnMouseOver()
    {
        Debug.Log("over");
        if ( Input.GetMouseButtonDown(0) )
        {
            Debug.Log("down");
        }
        if ( Input.GetMouseButtonUp(0) )
        {
            Debug.Log("Up");
        }
    }
}
