// Stand-in for Unity's object lifecycle: scene registry, activation, messages and destruction
// (written for this project from Unity's documented behaviour; not Unity's code).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // The messages a behaviour type answers, found once per type by reflection (private methods too,
    // the most derived declaration wins, as Unity does).
    internal sealed class Messages
    {
        internal MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy;

        private static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();

        internal static Messages For(Type type)
        {
            Messages m;
            if (!cache.TryGetValue(type, out m))
            {
                m = new Messages
                {
                    Awake = Find(type, "Awake"),
                    OnEnable = Find(type, "OnEnable"),
                    Start = Find(type, "Start"),
                    FixedUpdate = Find(type, "FixedUpdate"),
                    Update = Find(type, "Update"),
                    LateUpdate = Find(type, "LateUpdate"),
                    OnDisable = Find(type, "OnDisable"),
                    OnDestroy = Find(type, "OnDestroy"),
                };
                cache[type] = m;
            }
            return m;
        }

        private static MethodInfo Find(Type type, string name)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                    null, Type.EmptyTypes, null);
                if (m != null)
                {
                    return m;
                }
            }
            return null;
        }

        // An exception in a message is logged and the frame goes on, as in Unity. A Start that
        // returns IEnumerator runs as a coroutine.
        internal static void Call(MonoBehaviour target, MethodInfo method)
        {
            if (method == null)
            {
                return;
            }
            try
            {
                var routine = method.Invoke(target, null) as IEnumerator;
                if (routine != null)
                {
                    target.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.Exception(e.InnerException ?? e);
            }
        }
    }

    internal static class Lifecycle
    {
        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();

        // ---- activation
        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (go.isAsset || go.destroyed)
            {
                return;
            }
            bool now = go.activeInHierarchy;
            if (now == wasActive)
            {
                return;
            }
            if (now)
            {
                BecameActive(go);
            }
            else
            {
                BecameInactive(go);
            }
        }

        // Awake (first time) and OnEnable for each behaviour, parent before children.
        internal static void BecameActive(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                var mb = c as MonoBehaviour;
                if (mb != null)
                {
                    Wake(mb);
                }
            }
            foreach (var child in go.transform.children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf && go.activeInHierarchy && !child.destroyed)
                {
                    BecameActive(child.m_GameObject);
                }
            }
        }

        // OnDisable for each enabled behaviour; its coroutines stop, as in Unity.
        private static void BecameInactive(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed)
                {
                    if (mb.enabledActive)
                    {
                        Disable(mb);
                    }
                    Coroutines.StopAll(mb);
                }
            }
            foreach (var child in go.transform.children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf && !child.destroyed)
                {
                    BecameInactive(child.m_GameObject);
                }
            }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed)
            {
                return;
            }
            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Call(mb, mb.messages.Awake);
            }
            if (!mb.destroyed && mb.m_Enabled && !mb.enabledActive && mb.m_GameObject.activeInHierarchy)
            {
                Enable(mb);
            }
        }

        private static void Enable(MonoBehaviour mb)
        {
            mb.enabledActive = true;
            if (!mb.started && !mb.startQueued)
            {
                mb.startQueued = true;
                pendingStart.Add(mb);
            }
            Messages.Call(mb, mb.messages.OnEnable);
        }

        private static void Disable(MonoBehaviour mb)
        {
            mb.enabledActive = false;
            Messages.Call(mb, mb.messages.OnDisable);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.destroyed || mb.m_GameObject.isAsset || !mb.awoken || !mb.m_GameObject.activeInHierarchy)
            {
                return;
            }
            if (mb.m_Enabled && !mb.enabledActive)
            {
                Enable(mb);
            }
            else if (!mb.m_Enabled && mb.enabledActive)
            {
                Disable(mb);
            }
        }

        // Start for every behaviour enabled since the last frame (and for those that these Starts enable).
        internal static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                var batch = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (var mb in batch)
                {
                    mb.startQueued = false;
                    if (mb.destroyed || mb.started || !mb.enabledActive)
                    {
                        continue;   // queued again by its next OnEnable
                    }
                    mb.started = true;
                    Messages.Call(mb, mb.messages.Start);
                }
            }
        }

        internal static void Send(Func<Messages, MethodInfo> message)
        {
            foreach (var mb in behaviours.ToArray())
            {
                if (mb.started && mb.enabledActive && !mb.destroyed)
                {
                    var m = message(mb.messages);
                    if (m != null)
                    {
                        Messages.Call(mb, m);
                    }
                }
            }
        }

        // ---- destruction
        internal static void Destroy(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            // Outside EngineLoop.inStep this stub destroys the object at once. Unity's Destroy
            // always delays destruction until after the current Update loop.
            if (EngineLoop.inStep)
            {
                if (!pendingDestroy.Contains(obj))
                {
                    pendingDestroy.Add(obj);
                }
            }
            else
            {
                DestroyNow(obj);
            }
        }

        internal static void FlushDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                var batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var obj in batch)
                {
                    DestroyNow(obj);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            var go = obj as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            var c = obj as Component;
            if (c != null)
            {
                DestroyComponent(c);
                return;
            }
            obj.destroyed = true;
        }

        private static void DestroyGameObject(GameObject go)
        {
            var all = new List<GameObject>();
            Collect(go, all);
            // An asset GameObject is still destroyed in this stub, only without messages. Unity's
            // Destroy refuses to destroy assets and logs an error.
            if (!go.isAsset)
            {
                foreach (var g in all)
                {
                    foreach (var c in g.components.ToArray())
                    {
                        var mb = c as MonoBehaviour;
                        if (mb != null && mb.enabledActive && !mb.destroyed)
                        {
                            Disable(mb);
                        }
                    }
                }
                foreach (var g in all)
                {
                    foreach (var c in g.components.ToArray())
                    {
                        var mb = c as MonoBehaviour;
                        if (mb != null && mb.awoken && !mb.destroyed)
                        {
                            Coroutines.Forget(mb);
                            Messages.Call(mb, mb.messages.OnDestroy);
                        }
                    }
                }
            }
            go.transform.Attach(null);
            foreach (var g in all)
            {
                g.destroyed = true;
                foreach (var c in g.components)
                {
                    c.destroyed = true;
                    var mb = c as MonoBehaviour;
                    if (mb != null)
                    {
                        Coroutines.Forget(mb);
                    }
                }
            }
            sceneObjects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        private static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (var child in go.transform.children)
            {
                Collect(child.m_GameObject, all);
            }
        }

        private static void DestroyComponent(Component c)
        {
            var mb = c as MonoBehaviour;
            // A component that another component on the object requires through [RequireComponent]
            // is removed here anyway. Unity refuses to remove it and logs an error.
            if (mb != null && !c.m_GameObject.isAsset)
            {
                if (mb.enabledActive)
                {
                    Disable(mb);
                }
                if (mb.awoken)
                {
                    Messages.Call(mb, mb.messages.OnDestroy);
                }
                Coroutines.Forget(mb);
                behaviours.Remove(mb);
            }
            c.m_GameObject.components.Remove(c);
            c.destroyed = true;
        }

        // ---- searches
        internal static IEnumerable<Object> LiveComponents(Type type)
        {
            foreach (var go in sceneObjects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                    continue;
                }
                foreach (var c in go.components.ToArray())
                {
                    if (!c.destroyed && type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        internal static int RootIndex(GameObject go)
        {
            int i = 0;
            foreach (var g in sceneObjects)
            {
                if (g == go)
                {
                    return i;
                }
                if (g.transform.m_Parent == null)
                {
                    i++;
                }
            }
            return -1;
        }

        internal static void Clear()
        {
            foreach (var go in sceneObjects.ToArray())
            {
                if (!go.destroyed && go.transform.m_Parent == null)
                {
                    DestroyNow(go);
                }
            }
            sceneObjects.Clear();
            behaviours.Clear();
            pendingStart.Clear();
            pendingDestroy.Clear();
        }
    }
}
