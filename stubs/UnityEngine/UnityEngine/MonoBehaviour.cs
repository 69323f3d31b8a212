/*
 * MonoBehaviour hands every coroutine and Invoke request to UnityHost, which owns their
 * scheduling; the string overloads find and call the named method there.
 */
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_OnEnableCalled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return UnityHost.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            object r = UnityHost.Call(this, methodName, value, true);
            return r is IEnumerator e ? UnityHost.StartCoroutine(this, e, methodName) : null;
        }

        public void StopCoroutine(IEnumerator routine) { UnityHost.StopCoroutines(this, c => c.m_Routine == routine); }
        public void StopCoroutine(Coroutine routine) { UnityHost.StopCoroutines(this, c => c == routine); }
        public void StopCoroutine(string methodName) { UnityHost.StopCoroutines(this, c => c.m_MethodName == methodName); }
        public void StopAllCoroutines() { UnityHost.StopCoroutines(this, c => true); }

        public void Invoke(string methodName, float time) { UnityHost.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { UnityHost.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { UnityHost.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { UnityHost.CancelInvoke(this, methodName); }
        public bool IsInvoking() => UnityHost.IsInvoking(this, null);
        public bool IsInvoking(string methodName) => UnityHost.IsInvoking(this, methodName);
    }
}
