// Stand-in for Unity's events (UnityEngine.Events) and the editor's UnityEventTools (UnityEditor.Events):
// UnityEvent / UnityEvent<T0> with persistent listeners (what a scene wires in the inspector, kept as
// target object + method so a clone can re-target them) and runtime listeners (AddListener). Not Unity's code.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    // One inspector-wired call. The target is a UnityEngine.Object field, so cloning a hierarchy
    // points it at the clone's copy of the object.
    [Serializable]
    internal class PersistentCall
    {
        public Object target;
        public MethodInfo method;
        // A bool the inspector gives the call (Unity's AddBoolPersistentListener), when set.
        public bool hasBoolArgument;
        public bool boolArgument;

        // Calls the method on the target; a destroyed target is skipped, as in Unity.
        internal void Invoke()
        {
            if (target == null)
                return;
            if (hasBoolArgument)
            {
                ((UnityAction<bool>)Delegate.CreateDelegate(typeof(UnityAction<bool>), target, method))(boolArgument);
                return;
            }
            ((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, method))();
        }

        // A method with no parameter may be wired to an event that has one (a "void" listener).
        internal void Invoke<T0>(T0 arg0)
        {
            if (method.GetParameters().Length == 0 || hasBoolArgument)
            {
                Invoke();
                return;
            }
            if (target == null)
                return;
            ((UnityAction<T0>)Delegate.CreateDelegate(typeof(UnityAction<T0>), target, method))(arg0);
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        public int GetPersistentEventCount()
        {
            return m_PersistentCalls.Count;
        }

        // As Unity: the target must be a UnityEngine.Object and the method not static.
        internal PersistentCall AddPersistentCall(Delegate call)
        {
            Object target = call.Target as Object;
            if (target == null || call.Method.IsStatic)
                throw new ArgumentException("Could not register callback " + call.Method.Name + ": the target must be a UnityEngine.Object and the method not static.");
            PersistentCall persistentCall = new PersistentCall();
            persistentCall.target = target;
            persistentCall.method = call.Method;
            m_PersistentCalls.Add(persistentCall);
            return persistentCall;
        }

        // As Unity's InvokableCall: a listener whose target object was destroyed is skipped.
        internal static bool AllowInvoke(Delegate call)
        {
            Object target = call.Target as Object;
            return ReferenceEquals(target, null) || target != null;
        }

        internal PersistentCall[] GetPersistentCalls()
        {
            return m_PersistentCalls.ToArray();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        // Runtime listeners are not serialized in Unity, so a clone does not carry them.
        [NonSerialized] private List<UnityAction> m_Calls;

        public void AddListener(UnityAction call)
        {
            if (m_Calls == null)
                m_Calls = new List<UnityAction>();
            m_Calls.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            if (m_Calls != null)
                m_Calls.Remove(call);
        }

        // Removes the runtime listeners only; the persistent ones stay.
        public void RemoveAllListeners()
        {
            if (m_Calls != null)
                m_Calls.Clear();
        }

        // Persistent listeners first, then runtime ones. Listeners added or removed while invoking
        // take effect from the next Invoke.
        public void Invoke()
        {
            PersistentCall[] persistentCalls = GetPersistentCalls();
            UnityAction[] calls = m_Calls != null ? m_Calls.ToArray() : new UnityAction[0];
            for (int i = 0; i < persistentCalls.Length; i++)
                persistentCalls[i].Invoke();
            for (int i = 0; i < calls.Length; i++)
                if (AllowInvoke(calls[i]))
                    calls[i]();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] private List<UnityAction<T0>> m_Calls;

        public void AddListener(UnityAction<T0> call)
        {
            if (m_Calls == null)
                m_Calls = new List<UnityAction<T0>>();
            m_Calls.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            if (m_Calls != null)
                m_Calls.Remove(call);
        }

        public void RemoveAllListeners()
        {
            if (m_Calls != null)
                m_Calls.Clear();
        }

        public void Invoke(T0 arg0)
        {
            PersistentCall[] persistentCalls = GetPersistentCalls();
            UnityAction<T0>[] calls = m_Calls != null ? m_Calls.ToArray() : new UnityAction<T0>[0];
            for (int i = 0; i < persistentCalls.Length; i++)
                persistentCalls[i].Invoke(arg0);
            for (int i = 0; i < calls.Length; i++)
                if (AllowInvoke(calls[i]))
                    calls[i](arg0);
        }
    }
}

namespace UnityEditor.Events
{
    using UnityEngine.Events;

    // What the scene code uses to wire inspector (persistent) listeners.
    public static class UnityEventTools
    {
        // Takes any event, so a method without parameters can also be wired to an event with one
        // (Unity's AddVoidPersistentListener).
        public static void AddPersistentListener(UnityEventBase unityEvent, UnityAction call)
        {
            unityEvent.AddPersistentCall(call);
        }

        public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call)
        {
            unityEvent.AddPersistentCall(call);
        }

        // A call with a bool set in the inspector, such as GameObject.SetActive(true).
        public static void AddBoolPersistentListener(UnityEventBase unityEvent, UnityAction<bool> call, bool argument)
        {
            PersistentCall persistentCall = unityEvent.AddPersistentCall(call);
            persistentCall.hasBoolArgument = true;
            persistentCall.boolArgument = argument;
        }
    }
}
