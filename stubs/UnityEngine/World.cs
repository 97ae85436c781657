// Part of the UnityEngine stand-in: the scene's bookkeeping (objects in creation order, deferred
// Awake while loading or cloning, end-of-frame Destroy) behind Object, GameObject and EngineHost.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Only scene bookkeeping is kept here: Destroy takes effect at the end of a frame, and Awake
    /// is held back while loading or cloning.
    /// </summary>
    internal static class World
    {
        internal static List<GameObject> s_Objects = new List<GameObject>();
        internal static List<Component> s_Components = new List<Component>();
        internal static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        internal static int Suspend;

        internal static bool Deferred { get { return Suspend > 0 || EngineHost.Loading; } }

        /// <summary>
        /// Every object is marked destroyed without OnDisable or OnDestroy, unlike Unity, which
        /// sends both to active behaviours when their scene is unloaded.
        /// </summary>
        internal static void Clear()
        {
            foreach (GameObject go in s_Objects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
            }
            s_Objects.Clear();
            s_Components.Clear();
            s_Behaviours.Clear();
            s_Destroys.Clear();
            Suspend = 0;
        }

        internal static void Register(GameObject go) { s_Objects.Add(go); }
        internal static void RegisterComponent(Component c)
        {
            s_Components.Add(c);
            if (c is MonoBehaviour) s_Behaviours.Add((MonoBehaviour)c);
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (go.InScene) yield return go;
        }

        // the live scene behaviours, in creation order
        internal static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>(s_Behaviours.Count);
            foreach (MonoBehaviour mb in s_Behaviours)
                if (!mb.m_Destroyed && mb.m_GameObject.InScene) list.Add(mb);
            return list;
        }

        // the active scene objects (or their components) of a type
        internal static IEnumerable<Object> FindObjects(Type type)
        {
            if (type == typeof(GameObject))
            {
                foreach (GameObject go in LiveObjects()) if (go.activeInHierarchy) yield return go;
                yield break;
            }
            foreach (Component c in s_Components.ToArray())
                if (!c.m_Destroyed && type.IsInstanceOfType(c) && c.m_GameObject.InScene && c.m_GameObject.activeInHierarchy)
                    yield return c;
        }

        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }

        // ---- activation ----
        internal static void Activate(GameObject root) { if (!Deferred) RefreshTree(root); }
        internal static void Activate(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !Deferred) mb.Refresh();
        }
        internal static void RefreshTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) mb.Refresh();
            }
            foreach (Transform t in go.transform.m_Children.ToArray()) RefreshTree(t.gameObject);
        }
        // Awake/OnEnable for everything created while loading, in creation order
        internal static void RefreshAll()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray()) mb.Refresh();
        }

        // ---- Destroy ----
        internal static void ScheduleDestroy(Object obj, float time)
        {
            s_Destroys.Add(new KeyValuePair<Object, float>(obj, time));
        }

        internal static void ProcessDestroys()
        {
            for (int i = 0; i < s_Destroys.Count; i++)
            {
                if (s_Destroys[i].Value > Time.time) continue;
                Object obj = s_Destroys[i].Key;
                s_Destroys.RemoveAt(i--);
                if (obj) DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go != null) { DestroyTree(go); return; }
            if (obj is Transform) { Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead."); return; }
            Component c = obj as Component;
            if (c != null)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    if (mb.m_EnabledCalled) { mb.m_EnabledCalled = false; mb.Message("OnDisable", null); }
                    if (mb.m_Awoken) mb.Message("OnDestroy", null);
                    Forget(mb);
                }
                c.m_Destroyed = true;
                c.m_GameObject.m_Components.Remove(c);
                s_Components.Remove(c);
                if (mb != null) s_Behaviours.Remove(mb);
                return;
            }
            obj.m_Destroyed = true;
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform t in go.transform.m_Children) Collect(t.gameObject, into);
        }

        static void DestroyTree(GameObject root)
        {
            var tree = new List<GameObject>();
            Collect(root, tree);
            foreach (GameObject g in tree)
                foreach (Component c in g.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.m_Destroyed && mb.m_EnabledCalled) { mb.m_EnabledCalled = false; mb.Message("OnDisable", null); }
                }
            foreach (GameObject g in tree)
                foreach (Component c in g.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.m_Destroyed && mb.m_Awoken) mb.Message("OnDestroy", null);
                }
            foreach (GameObject g in tree)
            {
                g.m_Destroyed = true;
                foreach (Component c in g.m_Components)
                {
                    c.m_Destroyed = true;
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null) Forget(mb);
                }
                s_Objects.Remove(g);
            }
            s_Components.RemoveAll(c => c.m_Destroyed);
            s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
            Transform p = root.transform.m_Parent;
            if (p != null) p.m_Children.Remove(root.transform);
        }

        static void Forget(MonoBehaviour mb)
        {
            foreach (Coroutine co in mb.m_Coroutines.ToArray()) co.m_Done = true;
            mb.m_Coroutines.Clear();
        }
    }
}
