using System;
using System.Collections;
using UnityEngine;

namespace FurFight.GUI
{
    public static class MonoBehaviourExtensions
    {
        /// <summary>
        /// Runs the action after the delay, on the owner's coroutines.
        /// </summary>
        public static Coroutine DelayedCall(this MonoBehaviour owner, float delay, Action action)
        {
            return owner.StartCoroutine(DelayCall(delay, action));
        }

        private static IEnumerator DelayCall(float delay, Action action)
        {
            yield return new WaitForSeconds(delay);
            action?.Invoke();
        }
    }
}
