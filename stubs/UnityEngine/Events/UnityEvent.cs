using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] protected readonly List<Delegate> m_Calls = new List<Delegate>();
        // The call that the prefab gives the event (Unity's persistent call): a public method of a component (found
        // from the event's own component, m_Owner), given the event's argument, the object argument, the value that the
        // prefab gives it (m_Argument) or nothing.
        [SerializeField] internal Object m_Target;
        [SerializeField] internal string m_MethodName;
        [SerializeField] internal Object m_ObjectArgument;
        [SerializeField] internal string m_Argument;
        [SerializeField] internal Object m_Owner;

        public void RemoveAllListeners() { m_Calls.Clear(); }

        protected void InvokePersistent(object arg)
        {
            if (m_Target == null && m_Owner is Component owner)
            {
                PrefabData.Call(this, owner, m_MethodName);
            }
            System.Reflection.MethodInfo m = m_Target != null ? Array.Find(m_Target.GetType().GetMethods(), x => x.Name == m_MethodName && x.GetParameters().Length <= 1) : null;
            // an object argument that the event's object did not hold yet when the prefab was made is found as it calls
            Type p = m != null && m.GetParameters().Length == 1 ? m.GetParameters()[0].ParameterType : null;
            m?.Invoke(m_Target, p == null ? null : new[] { m_ObjectArgument ?? PrefabData.Argument(p, (Component)m_Owner) ?? (m_Argument != null ? PrefabData.Parse(m_Argument, p) : arg) });
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { m_Calls.Add(call); }
        public void RemoveListener(UnityAction call) { m_Calls.Remove(call); }

        public void Invoke()
        {
            foreach (Delegate d in m_Calls.ToArray())
            {
                ((UnityAction)d)();
            }
            InvokePersistent(null);
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { m_Calls.Remove(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in m_Calls.ToArray())
            {
                ((UnityAction<T0>)d)(arg0);
            }
            InvokePersistent(arg0);
        }
    }
}
