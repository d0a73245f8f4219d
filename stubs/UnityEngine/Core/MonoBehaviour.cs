// Stand-in for Unity's UnityEngine.MonoBehaviour: script base class; messages are called by Engine, coroutines and Invoke run on its clock.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool live;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null, false);

        public Coroutine StartCoroutine(string methodName, object value) => StartCoroutine(methodName, value, true);

        private Coroutine StartCoroutine(string methodName, object value, bool withValue)
        {
            object[] args = withValue ? new[] { value } : new object[0];
            if (!Engine.Call(this, methodName, args, out object result))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such method on " + GetType().Name);
                return null;
            }
            return result is IEnumerator e ? Engine.StartRoutine(this, e, methodName) : null;
        }

        public void StopCoroutine(string methodName) => Engine.StopRoutines(this, c => c.methodName == methodName);

        public void StopCoroutine(IEnumerator routine) => Engine.StopRoutines(this, c => c.routine == routine);

        public void StopCoroutine(Coroutine routine) => Engine.StopRoutines(this, c => c == routine);

        public void StopAllCoroutines() => Engine.StopRoutines(this, c => true);

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);

        public void CancelInvoke() => Engine.CancelInvokes(this, null);

        public void CancelInvoke(string methodName) => Engine.CancelInvokes(this, methodName);

        public bool IsInvoking() => Engine.IsInvoking(this, null);

        public bool IsInvoking(string methodName) => Engine.IsInvoking(this, methodName);
    }
}
