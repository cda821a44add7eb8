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
        /// <summary>
        /// Every frame lasts exactly this long in game time, while Unity measures the real time
        /// between frames.
        /// </summary>
        internal const float Step = 1f / 60f;

        internal static List<GameObject> objects = new List<GameObject>();      // live scene objects, creation order
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<GameObject> deferredObjects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<GameObject> toDestroy = new List<GameObject>();
        internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static List<string> log = new List<string>();
        internal static List<string> sounds = new List<string>();
        internal static string activeScene = "";
        internal static int makingPrefab, frameCount;
        internal static bool building;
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
            toDestroy = new List<GameObject>();
            scenes = new Dictionary<string, Action>();
            assets = new Dictionary<string, Object>();
            loads = new List<AsyncOperation>();
            log = new List<string>();
            sounds = new List<string>();
            activeScene = "";
            makingPrefab = frameCount = 0;
            building = false;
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
            if (building) { go.deferred = true; deferredObjects.Add(go); }
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.go = go;
            go.components.Add(c);
            if (c is MonoBehaviour mb && !go.isAsset) behaviours.Add(mb);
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
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls the behaviour's parameterless method of that name (declared below
        /// MonoBehaviour), if any; an exception it throws is logged, as the engine does.</summary>
        static void Send(MonoBehaviour mb, string name)
        {
            var t = mb.GetType();
            if (!methods.TryGetValue((t, name), out var found))
            {
                for (var ty = t; found == null && ty != typeof(MonoBehaviour); ty = ty.BaseType)
                    foreach (var m in ty.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        if (m.Name == name && m.GetParameters().Length == 0) { found = m; break; }
                methods[(t, name)] = found;
            }
            if (found == null) return;
            try { found.Invoke(mb, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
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
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb) RefreshBehaviour(mb);
        }

        /// <summary>Awake once active; OnEnable each time it turns enabled on an active object.</summary>
        internal static void RefreshBehaviour(MonoBehaviour mb)
        {
            var go = mb.go;
            if (mb.destroyed || go.isAsset || go.deferred) return;
            if (!mb.awoken && go.activeInHierarchy)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            bool want = mb.awoken && mb.enabledFlag && go.activeInHierarchy;
            if (want == mb.live) return;
            mb.live = want;
            // Turning off sends nothing here, while Unity sends OnDisable when an enabled
            // behaviour is disabled or its object is deactivated.
            if (want) Send(mb, "OnEnable");
        }

        /// <summary>Runs a scene builder: lifecycle of what it made after it returns, in creation order.</summary>
        static void Build(Action builder)
        {
            building = true;
            try { builder(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { building = false; }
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
                Send(mb, "Start");
            }
            // FixedUpdate runs exactly once per frame here, while Unity runs it zero or more times
            // per frame at its own fixed timestep.
            CallAll("FixedUpdate");
            CallAll("Update");
            RunInvokes();
            RunCoroutines(false);
            CallAll("LateUpdate");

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

        static void CallAll(string message)
        {
            foreach (var mb in behaviours.ToArray())
            {
                if (hasQuit) return;
                if (mb.live && mb.started && !mb.destroyed) Send(mb, message);
            }
        }

        static void Prune()
        {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.done);
        }

        // Coroutines -----------------------------------------------------------------------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.go.activeInHierarchy || owner.go.isAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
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
            else if (y is Coroutine other && !other.done) other.waiters.Add(c);
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            foreach (var w in c.waiters)
                if (!w.done && Alive(w)) Resume(w);
        }

        static bool Alive(Coroutine c) => !c.owner.destroyed && c.owner.go.activeInHierarchy;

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
                inv.due += inv.interval;
                Send(inv.owner, inv.method);
            }
        }

        // Destruction ----------------------------------------------------------------------
        static void RunDestroys()
        {
            var due = toDestroy;
            toDestroy = new List<GameObject>();
            foreach (var go in due) DestroyNow(go);
        }

        /// <summary>OnDestroy for the awoken behaviours of the tree, then it is gone.</summary>
        internal static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            var tree = new List<GameObject>();
            Gather(go, tree);
            foreach (var g in tree)
                foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
            go.transform.parentTransform?.children.Remove(go.transform);
            go.transform.parentTransform = null;
            foreach (var g in tree)
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
            }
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
            op.progress = 0.9f;
            if (!op.allowSceneActivation) return;
            loads.RemoveAt(0);
            foreach (var go in Roots(false)) DestroyNow(go);
            activeScene = op.sceneName;
            Build(scenes[activeScene]);
            op.progress = 1f;
            op.isDone = true;
        }

        /// <summary>Live root objects, kept by DontDestroyOnLoad or not, in creation order.</summary>
        static IEnumerable<GameObject> Roots(bool kept)
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parentTransform == null && go.kept == kept) yield return go;
        }

        // As in the player, the quit takes effect at the end of the frame.
        internal static void Quit() => quitting = true;

        static void QuitNow()
        {
            quitting = false;
            hasQuit = true;
            // No OnApplicationQuit message goes out before this teardown, unlike Unity, which
            // sends it to the game objects before quitting.
            foreach (var go in Roots(false)) DestroyNow(go);
            foreach (var go in Roots(true)) DestroyNow(go);
            PlayerPrefs.Save();
            Prune();
        }

        internal static List<GameObject> RootObjects()
        {
            var list = new List<GameObject>(Roots(true));
            list.AddRange(Roots(false));
            return list;
        }
    }
}
