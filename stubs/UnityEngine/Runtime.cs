// Stand-in for the engine's player loop: object registry, lifecycle messages, frames,
// coroutines, Invoke, end-of-frame destruction and scene switching.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Runtime
    {
        internal const float Step = 1f / 60f;

        internal static List<GameObject> objects = new List<GameObject>();      // live scene objects, creation order
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<GameObject> deferredObjects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<(Object obj, double due)> toDestroy = new List<(Object, double)>();
        internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static List<string> log = new List<string>();
        internal static List<string> sounds = new List<string>();
        internal static string activeScene = "";
        internal static int building, makingPrefab, frameCount;
        internal static double time;
        internal static float deltaTime;
        internal static bool hasQuit, quitting;

        internal sealed class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
            internal float interval;
        }

        internal static void Reset()
        {
            foreach (var go in objects)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects = new List<GameObject>();
            behaviours = new List<MonoBehaviour>();
            deferredObjects = new List<GameObject>();
            coroutines = new List<Coroutine>();
            invokes = new List<Invocation>();
            toDestroy = new List<(Object, double)>();
            scenes = new Dictionary<string, Action>();
            assets = new Dictionary<string, Object>();
            loads = new List<AsyncOperation>();
            log = new List<string>();
            sounds = new List<string>();
            activeScene = "";
            building = makingPrefab = frameCount = 0;
            time = 0; deltaTime = 0;
            hasQuit = quitting = false;
            Input.Reset();
            PlayerPrefs.Drop();
            Debug.Restart();
        }

        // Registry -------------------------------------------------------------------------
        internal static void Register(GameObject go)
        {
            if (makingPrefab > 0) { go.isAsset = true; return; }
            objects.Add(go);
            if (building > 0) { go.deferred = true; deferredObjects.Add(go); }
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.go = go;
            go.components.Add(c);
            if (c is MonoBehaviour mb && !go.isAsset) behaviours.Add(mb);
        }

        internal static RectTransform SwapToRect(GameObject go)
        {
            var old = go.transform;
            var rt = new RectTransform();
            rt.go = go;
            rt.CopyFrom(old);
            rt.parentTransform = old.parentTransform;
            if (old.parentTransform != null)
                old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = rt;
            rt.children.AddRange(old.children);
            foreach (var ch in rt.children) ch.parentTransform = rt;
            go.components[0] = rt;
            old.destroyed = true;
            return rt;
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed) yield return go;
        }

        internal static IEnumerable<Component> ActiveComponents()
        {
            foreach (var go in LiveObjects())
                if (go.activeInHierarchy)
                    foreach (var c in go.components.ToArray())
                        if (!c.destroyed) yield return c;
        }

        // Messages -------------------------------------------------------------------------
        sealed class Messages { internal MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy; }
        static readonly Dictionary<Type, Messages> messageCache = new Dictionary<Type, Messages>();

        static Messages MessagesOf(Type t)
        {
            if (!messageCache.TryGetValue(t, out var m))
            {
                m = new Messages
                {
                    Awake = FindMethod(t, "Awake", 0), OnEnable = FindMethod(t, "OnEnable", 0),
                    Start = FindMethod(t, "Start", 0), FixedUpdate = FindMethod(t, "FixedUpdate", 0),
                    Update = FindMethod(t, "Update", 0), LateUpdate = FindMethod(t, "LateUpdate", 0),
                    OnDisable = FindMethod(t, "OnDisable", 0), OnDestroy = FindMethod(t, "OnDestroy", 0),
                };
                messageCache[t] = m;
            }
            return m;
        }

        internal static MethodInfo FindMethod(Type t, string name, int parameters)
        {
            for (var ty = t; ty != null && ty != typeof(MonoBehaviour); ty = ty.BaseType)
                foreach (var m in ty.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (m.Name == name && m.GetParameters().Length == parameters) return m;
            return null;
        }

        /// <summary>Calls a method; an exception it throws is logged, as the engine does.</summary>
        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            if (m == null) return null;
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        // Lifecycle ------------------------------------------------------------------------
        internal static void Refresh(GameObject go)
        {
            RefreshOne(go);
            foreach (var child in go.transform.children.ToArray())
                Refresh(child.gameObject);
        }

        internal static void RefreshOne(GameObject go)
        {
            if (go.isAsset || go.deferred || go.destroyed) return;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb) RefreshBehaviour(mb);
        }

        internal static void RefreshBehaviour(MonoBehaviour mb)
        {
            var go = mb.go;
            if (mb.destroyed || go.isAsset || go.deferred || go.destroyed) return;
            var msg = MessagesOf(mb.GetType());
            if (!mb.awoken && go.activeInHierarchy)
            {
                mb.awoken = true;
                Invoke(msg.Awake, mb, null);
            }
            bool want = mb.awoken && !mb.destroyed && mb.enabledFlag && go.activeInHierarchy;
            if (want == mb.live) return;
            mb.live = want;
            Invoke(want ? msg.OnEnable : msg.OnDisable, mb, null);
        }

        /// <summary>Runs a scene builder: lifecycle of what it made after it returns, in creation order.</summary>
        internal static void Build(Action builder)
        {
            building++;
            try { builder(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { building--; }
            if (building > 0) return;
            var made = deferredObjects;
            deferredObjects = new List<GameObject>();
            foreach (var go in made) go.deferred = false;
            foreach (var go in made) RefreshOne(go);
        }

        // Frame ----------------------------------------------------------------------------
        internal static void Frame()
        {
            if (hasQuit) return;
            Input.BeginFrame();
            frameCount++;
            deltaTime = Step;
            time += Step;

            foreach (var mb in behaviours.ToArray())
            {
                if (!mb.live || mb.started || mb.destroyed) continue;
                mb.started = true;
                if (Invoke(MessagesOf(mb.GetType()).Start, mb, null) is IEnumerator routine && !hasQuit)
                    StartCoroutine(mb, routine, null);
            }
            CallAll(m => m.FixedUpdate);
            CallAll(m => m.Update);
            RunInvokes();
            RunCoroutines(false);
            CallAll(m => m.LateUpdate);

            RunCoroutines(true);
            if (!hasQuit)
            {
                RunDestroys();
                RunLoads();
            }
            if (quitting) QuitNow();
            Prune();
            Input.EndFrame();
        }

        static void CallAll(Func<Messages, MethodInfo> pick)
        {
            foreach (var mb in behaviours.ToArray())
            {
                if (hasQuit) return;
                if (!mb.live || !mb.started || mb.destroyed) continue;
                var m = pick(MessagesOf(mb.GetType()));
                if (m != null) Invoke(m, mb, null);
            }
        }

        static void Prune()
        {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.done);
        }

        // Coroutines -----------------------------------------------------------------------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.go.activeInHierarchy || owner.go.isAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, method = method };
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        static void Resume(Coroutine c)
        {
            c.steppedFrame = frameCount;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (c.done) return;
            if (!more) { Finish(c); return; }
            object y = c.routine.Current;
            c.waitFor = y;
            if (y is WaitForSeconds w) c.resumeAt = time + w.seconds;
            else if (y is IEnumerator nested)
            {
                var n = StartCoroutine(c.owner, nested, null);
                c.waitFor = n;
                if (n != null && !n.done) n.waiters.Add(c);
            }
            else if (y is Coroutine other && !other.done) other.waiters.Add(c);
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            foreach (var w in c.waiters)
                if (!w.done && Alive(w)) Resume(w);
        }

        static bool Alive(Coroutine c) => !c.owner.destroyed && !c.owner.go.destroyed && c.owner.go.activeInHierarchy;

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (hasQuit) return;
                if (c.done) continue;
                if (!Alive(c)) { c.done = true; continue; }
                object y = c.waitFor;
                if (endOfFrame)
                {
                    if (y is WaitForEndOfFrame) Resume(c);
                    continue;
                }
                if (c.steppedFrame == frameCount) continue;
                if (y is WaitForEndOfFrame) continue;
                if (y is Coroutine other) { if (other.done) Resume(c); continue; }
                if (y is WaitForSeconds && time + 1e-6 < c.resumeAt) continue;
                if (y is AsyncOperation op && !op.isDone) continue;
                Resume(c);
            }
        }

        // Invoke ---------------------------------------------------------------------------
        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (hasQuit) return;
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (time + 1e-6 < inv.due) continue;
                if (inv.interval > 0) inv.due += inv.interval;
                else invokes.Remove(inv);
                var m = FindMethod(inv.owner.GetType(), inv.method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                else Invoke(m, inv.owner, null);
            }
        }

        // Destruction ----------------------------------------------------------------------
        static void RunDestroys()
        {
            var due = toDestroy.FindAll(d => d.due <= time + 1e-6);
            toDestroy.RemoveAll(d => d.due <= time + 1e-6);
            foreach (var d in due) DestroyNow(d.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go)
            {
                var tree = new List<GameObject>();
                Gather(go, tree);
                foreach (var g in tree)
                    foreach (var c in g.components.ToArray())
                        if (c is MonoBehaviour mb && mb.live && !mb.destroyed) { mb.live = false; Invoke(MessagesOf(mb.GetType()).OnDisable, mb, null); }
                foreach (var g in tree)
                    foreach (var c in g.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Invoke(MessagesOf(mb.GetType()).OnDestroy, mb, null);
                var parent = go.transform.parentTransform;
                if (parent != null) parent.children.Remove(go.transform);
                go.transform.parentTransform = null;
                foreach (var g in tree)
                {
                    g.destroyed = true;
                    foreach (var c in g.components) c.destroyed = true;
                }
            }
            else if (obj is Component comp)
            {
                if (comp is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
                if (comp is MonoBehaviour mb)
                {
                    if (mb.live) { mb.live = false; Invoke(MessagesOf(mb.GetType()).OnDisable, mb, null); }
                    if (mb.awoken) Invoke(MessagesOf(mb.GetType()).OnDestroy, mb, null);
                }
                comp.go.components.Remove(comp);
                comp.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void Gather(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (var ch in go.transform.children.ToArray()) Gather(ch.gameObject, into);
        }

        // Scenes ---------------------------------------------------------------------------
        static void RunLoads()
        {
            if (loads.Count == 0) return;
            var op = loads[0];
            op.progressValue = 0.9f;
            if (!op.allowSceneActivation) return;
            loads.RemoveAt(0);
            SwitchTo(op.sceneName);
            op.progressValue = 1f;
            op.done = true;
        }

        internal static void SwitchTo(string name)
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parentTransform == null && !go.kept) DestroyNow(go);
            toDestroy.RemoveAll(d => Object.IsNull(d.obj));
            activeScene = name;
            Build(scenes[name]);
        }

        // As in the player, the quit takes effect at the end of the frame.
        internal static void Quit() => quitting = true;

        static void QuitNow()
        {
            quitting = false;
            hasQuit = true;
            foreach (bool kept in new[] { false, true })
                foreach (var go in objects.ToArray())
                    if (!go.destroyed && go.transform.parentTransform == null && go.kept == kept) DestroyNow(go);
            PlayerPrefs.Save();
            Prune();
        }

        internal static List<GameObject> RootObjects()
        {
            var list = new List<GameObject>();
            foreach (bool kept in new[] { true, false })
                foreach (var go in objects)
                    if (!go.destroyed && go.transform.parentTransform == null && go.kept == kept) list.Add(go);
            return list;
        }
    }
}
