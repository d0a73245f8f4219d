/*
 * Resets the world rotation after every frame's updates, so the bar keeps a fixed orientation
 * however its parent turns.
 */
using UnityEngine;

public class HpBar : MonoBehaviour
{

    void LateUpdate()
    {
        transform.rotation = Quaternion.identity;
    }
}
