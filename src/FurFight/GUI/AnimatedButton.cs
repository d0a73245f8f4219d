/*
 * Makes a button grow from zero to its authored scale each time it is enabled. UniRx runs the
 * growth as a coroutine subscription, which is disposed on disable or before a restart, so only
 * one animation runs at a time.
 */
using System;
using System.Collections;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace FurFight.GUI {
    [RequireComponent(typeof (Button))]
    public sealed class AnimatedButton : MonoBehaviour {
        private const float SPEED = 15F;
        private IDisposable animateButtonsRoutine; 
            
        private Vector3 startScale = Vector3.one;
        
        private void Awake() {
            // Awake runs before the first OnEnable, so this captures the authored scale before
            // OnEnable zeroes it.
            startScale = transform.localScale;
        }

        private void OnEnable() {
            transform.localScale = Vector3.zero;
            if(animateButtonsRoutine != null) { animateButtonsRoutine.Dispose(); }
            animateButtonsRoutine = Observable.FromCoroutine(AnimateButtonsRoutine).Subscribe();
        }

        private void OnDisable() {
            if(animateButtonsRoutine != null) { animateButtonsRoutine.Dispose(); }
        }

        private IEnumerator AnimateButtonsRoutine() {
            while(transform.localScale.x < startScale.x){
                // Each frame closes SPEED·deltaTime of the remaining gap: at 60 fps, 15/60 = 0.25.
                // At deltaTime of 1/15 s or more, Lerp clamps to 1 and jumps straight to the end.
                transform.localScale = Vector3.Lerp(transform.localScale, startScale, SPEED*Time.deltaTime);
                yield return null;
            }

            // The loop checks only x, so this sets all three axes to the captured scale.
            transform.localScale = startScale;
        }
    }
}
