// Stand-in for UnityEngine.MonoBehaviour: messages found by name, the lifecycle and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unity's MonoBehaviour also has StopCoroutine, Invoke, InvokeRepeating and CancelInvoke, but
    /// this stub has none of them, so a single coroutine can't be stopped on its own here;
    /// StopAllCoroutines is the only way.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Awoken, m_Started, m_EnabledCalled;
        [NonSerialized] internal List<Coroutine> m_Coroutines = new List<Coroutine>();

        // ---- lifecycle ----
        internal void Refresh()
        {
            if (m_Destroyed || m_GameObject == null) return;
            if (!m_GameObject.activeInHierarchy || !m_GameObject.InScene)
            {
                if (m_EnabledCalled) { m_EnabledCalled = false; Message("OnDisable", null); }
                if (!m_GameObject.activeInHierarchy) StopAllCoroutines();
                return;
            }
            if (World.Deferred) return;
            if (!m_Awoken)
            {
                m_Awoken = true;
                Message("Awake", null);
                if (m_Destroyed || !m_GameObject.activeInHierarchy) return;
            }
            if (enabled && !m_EnabledCalled) { m_EnabledCalled = true; Message("OnEnable", null); }
            else if (!enabled && m_EnabledCalled) { m_EnabledCalled = false; Message("OnDisable", null); }
        }

        // ---- messages: any access level, inherited, cached per type ----
        internal sealed class Handler { public MethodInfo method; public Type parameter; }
        static readonly Dictionary<Type, Dictionary<string, Handler[]>> s_Methods = new Dictionary<Type, Dictionary<string, Handler[]>>();

        // the methods called name that take at most one parameter, most derived first
        internal static Handler[] Methods(Type type, string name)
        {
            Dictionary<string, Handler[]> byName;
            if (!s_Methods.TryGetValue(type, out byName)) s_Methods[type] = byName = new Dictionary<string, Handler[]>();
            Handler[] result;
            if (byName.TryGetValue(name, out result)) return result;
            var list = new List<Handler>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length <= 1) list.Add(new Handler { method = m, parameter = ps.Length == 0 ? null : ps[0].ParameterType });
                }
            byName[name] = result = list.ToArray();
            return result;
        }

        // calls the method called name (with value if it takes one); false when there is none
        internal bool Message(string name, object value)
        {
            Handler[] ms = Methods(GetType(), name);
            if (ms.Length == 0) return false;
            Handler pick = null;
            object[] args = null;
            foreach (Handler h in ms)
            {
                if (value != null)
                {
                    if (h.parameter != null && h.parameter.IsInstanceOfType(value)) { pick = h; args = new object[] { value }; break; }
                    if (h.parameter == null && pick == null) pick = h;
                }
                else
                {
                    if (h.parameter == null) { pick = h; args = null; break; }
                    if (pick == null)
                    {
                        pick = h;
                        args = new object[] { h.parameter.IsValueType ? Activator.CreateInstance(h.parameter) : null };
                    }
                }
            }
            if (pick == null) return false;
            object result = World.Invoke(pick.method, this, args);
            IEnumerator routine = result as IEnumerator;
            if (routine != null) StartCoroutine(routine);
            return true;
        }

        // ---- coroutines ----
        public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine); }
        /// <summary>
        /// Unity also offers StartCoroutine(string) with just a method name, but here the name form
        /// always takes a value argument as well, though that value may be null.
        /// </summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            foreach (Handler h in Methods(GetType(), methodName))
            {
                if (!typeof(IEnumerator).IsAssignableFrom(h.method.ReturnType)) continue;
                if (h.parameter != null || value == null)
                {
                    object[] args = h.parameter == null ? null : new object[] { value };
                    var routine = (IEnumerator)World.Invoke(h.method, this, args);
                    return routine == null ? null : Begin(routine);
                }
            }
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in m_Coroutines.ToArray()) co.Stop();
        }

        Coroutine Begin(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_GameObject == null || !m_GameObject.activeInHierarchy || !m_GameObject.InScene)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            m_Coroutines.Add(co);
            co.Advance();
            return co;
        }

        internal void RunCoroutines(bool endOfFrame)
        {
            if (m_Coroutines.Count == 0) return;
            foreach (Coroutine co in m_Coroutines.ToArray())
            {
                if (m_Destroyed) return;
                if (co.Ready(endOfFrame)) co.Advance();
            }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        enum Wait { Frame, Seconds, EndOfFrame, Routine }

        internal readonly MonoBehaviour m_Owner;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        Wait m_Wait;
        int m_Frame;
        float m_Until;
        Coroutine m_WaitOn;

        internal Coroutine(MonoBehaviour owner, IEnumerator root)
        {
            m_Owner = owner;
            m_Stack.Push(root);
        }

        internal void Stop()
        {
            m_Done = true;
            m_Owner.m_Coroutines.Remove(this);
        }

        internal bool Ready(bool endOfFrame)
        {
            if (m_Done) return false;
            if (endOfFrame) return m_Wait == Wait.EndOfFrame;
            switch (m_Wait)
            {
                case Wait.Frame: return m_Frame < Time.frameCount;
                case Wait.Seconds: return Time.time >= m_Until;
                case Wait.Routine: return m_WaitOn.m_Done;
                default: return false;
            }
        }

        internal void Advance()
        {
            while (!m_Done)
            {
                if (m_Owner.m_Destroyed || !m_Owner.gameObject.activeInHierarchy) { Stop(); return; }
                IEnumerator top = m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (m_Done) return;
                if (!more)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0) { Stop(); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator) { m_Stack.Push((IEnumerator)y); continue; }
                Coroutine other = y as Coroutine;
                if (other != null)
                {
                    if (other.m_Done) continue;
                    m_Wait = Wait.Routine; m_WaitOn = other;
                    return;
                }
                WaitForSeconds ws = y as WaitForSeconds;
                if (ws != null)
                {
                    m_Wait = Wait.Seconds; m_Until = Time.time + ws.m_Seconds;
                    return;
                }
                if (y is WaitForEndOfFrame) { m_Wait = Wait.EndOfFrame; return; }
                // Any yielded value not handled above resumes after one frame in this stub. Unity
                // instead holds a coroutine that yields an AsyncOperation until it finishes, and
                // one that yields WaitForFixedUpdate until the next physics step.
                m_Wait = Wait.Frame; m_Frame = Time.frameCount;
                return;
            }
        }
    }
}
