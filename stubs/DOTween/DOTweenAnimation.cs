// Stand-in for DOTween Pro's DG.Tweening.DOTweenAnimation: an inspector-set tween on a transform or a colour, advanced each frame.
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
    public enum DOTweenAnimationType
    {
        None, Move, LocalMove, Rotate, LocalRotate, Scale, Color, Fade
    }

    public class DOTweenAnimation : MonoBehaviour
    {
        public DOTweenAnimationType animationType;
        public Component target;                  // the object animated; this one when empty
        public float duration = 1f;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;                     // -1: forever
        public LoopType loopType;
        public bool isRelative;
        public bool isIndependentUpdate;          // unscaled time
        public bool autoPlay = true;
        public bool autoKill = true;
        public Vector3 endValueV3;
        public float endValueFloat;
        public Color endValueColor = Color.white;
        public UnityEvent onComplete = new UnityEvent();

        private Tween tween;
        private Vector3 fromV3;
        private Color fromColor;
        private Component colorTarget;
        private PropertyInfo colorProperty;

        public bool isPlaying
        {
            get { return tween != null && tween.playing; }
        }

        public bool isComplete
        {
            get { return tween != null && tween.complete; }
        }

        private void Start()
        {
            if (autoPlay && tween == null)
            {
                DORestart(false);
            }
        }

        private void Update()
        {
            if (tween != null)
            {
                tween.Advance(isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
            }
        }

        // Plays from the start values (taken now when fromHere, or when the tween was first made).
        public void DORestart(bool fromHere)
        {
            if (tween == null || fromHere)
            {
                Capture();
            }
            if (tween == null || tween.killed || fromHere)
            {
                Create();
            }
            tween.Restart();
        }

        public void DOPause()
        {
            if (tween != null)
            {
                tween.playing = false;
            }
        }

        private Transform Target
        {
            get { return target != null ? target.transform : transform; }
        }

        private void Capture()
        {
            var t = Target;
            switch (animationType)
            {
                case DOTweenAnimationType.Move: fromV3 = t.position; break;
                case DOTweenAnimationType.LocalMove: fromV3 = t.localPosition; break;
                case DOTweenAnimationType.Rotate: fromV3 = t.eulerAngles; break;
                case DOTweenAnimationType.LocalRotate: fromV3 = t.localEulerAngles; break;
                case DOTweenAnimationType.Scale: fromV3 = t.localScale; break;
                case DOTweenAnimationType.Color:
                case DOTweenAnimationType.Fade: FindColor(t.gameObject); break;
            }
        }

        private void Create()
        {
            var t = Target;
            var toV3 = isRelative ? fromV3 + endValueV3 : endValueV3;
            var toColor = animationType == DOTweenAnimationType.Fade
                ? new Color(fromColor.r, fromColor.g, fromColor.b, isRelative ? fromColor.a + endValueFloat : endValueFloat)
                : endValueColor;
            tween = new Tween(duration, (p, loop) =>
            {
                if (loopType == LoopType.Incremental)
                {
                    p += loop;
                }
                var v = fromV3 + (toV3 - fromV3) * p;
                switch (animationType)
                {
                    case DOTweenAnimationType.Move: t.position = v; break;
                    case DOTweenAnimationType.LocalMove: t.localPosition = v; break;
                    case DOTweenAnimationType.Rotate: t.eulerAngles = v; break;
                    case DOTweenAnimationType.LocalRotate: t.localEulerAngles = v; break;
                    case DOTweenAnimationType.Scale: t.localScale = v; break;
                    case DOTweenAnimationType.Color:
                    case DOTweenAnimationType.Fade:
                        if (colorProperty != null)
                        {
                            colorProperty.SetValue(colorTarget, fromColor + (toColor - fromColor) * p);
                        }
                        break;
                }
            });
            tween.delay = delay;
            tween.loops = loops;
            tween.loopType = loopType;
            tween.ease = easeType;
            tween.onComplete = () =>
            {
                if (autoKill)
                {
                    tween.Kill();
                }
                onComplete.Invoke();
            };
        }

        // The first component with a settable `color` property (an Image, Text, SpriteRenderer...).
        private void FindColor(GameObject go)
        {
            foreach (var c in go.GetComponents<Component>())
            {
                var p = c.GetType().GetProperty("color", typeof(Color));
                if (p != null && p.CanWrite && p.CanRead)
                {
                    colorTarget = c;
                    colorProperty = p;
                    fromColor = (Color)p.GetValue(c);
                    return;
                }
            }
        }
    }
}
