/*
 * Calls TutorialManager.instance.ReachedMoveToObjective when a collider tagged "Player" enters
 * this trigger.
 */
using FurFight.Framework.Managers;
using UnityEngine;

public class MoveToObjective : MonoBehaviour {
    private void OnTriggerEnter(Collider other) {
        if (other.tag == "Player") {
            TutorialManager.instance.ReachedMoveToObjective();
        }
    }
}
