// Stand-in for Unity's player loop: the host hooks (scenes, prefabs, frames, input) and the script lifecycle.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        internal sealed class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double at;
            internal float repeat;
            internal bool dead;
        }

        const double Eps = 1e-6;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
        static readonly Dictionary<string, Func<GameObject>> prefabMakers = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int prefabDepth;
        internal static bool building;
        internal static string pendingScene;
        internal static double time;
        internal static double unscaledTime;
        static int frame;
        static bool inFrame;
        static bool atEndOfFrame;

        public static bool QuitRequested { get; internal set; }

        public static string ActiveScene { get; private set; } = "";

        // Live scene objects (also DontDestroyOnLoad ones and children) in creation order; never prefabs.
        public static IEnumerable<GameObject> SceneObjects
        {
            get { return objects.FindAll(o => !o.destroyed); }
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void RegisterPrefab(string path, Func<GameObject> make)
        {
            prefabMakers[path] = make;
            prefabs.Remove(path);
        }

        // Made on first use, outside any scene: no Awake, never found or destroyed by the scene.
        internal static GameObject Prefab(string path)
        {
            if (!prefabs.TryGetValue(path, out GameObject go) && prefabMakers.TryGetValue(path, out Func<GameObject> make))
            {
                prefabDepth++;
                try
                {
                    go = prefabs[path] = make();
                }
                finally
                {
                    prefabDepth--;
                }
            }
            return go;
        }

        public static void SetAxis(string name, float value)
        {
            Input.axes[name] = value;
        }

        public static void Tap(float x, float y)
        {
            Input.nextTap = true;
            Input.nextTouches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(x, y) } };
        }

        public static void Drag(float dx, float dy)
        {
            Input.nextTouches = new[] { new Touch { phase = TouchPhase.Moved, position = new Vector2(Screen.width / 2f + dx, Screen.height / 2f + dy), deltaPosition = new Vector2(dx, dy) } };
        }

        public static void Back()
        {
            Input.nextBack = true;
        }

        public static void Pause(bool paused)
        {
            foreach (GameObject go in objects.ToArray())
            {
                foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                {
                    if (mb.awoken && !go.destroyed && go.activeInHierarchy)
                    {
                        Send(mb, "OnApplicationPause", paused);
                    }
                }
            }
        }

        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                go.comps.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            destroyQueue.Clear();
            invokes.Clear();
            routines.Clear();
            scenes.Clear();
            pendingStarts.Clear();
            prefabMakers.Clear();
            prefabs.Clear();
            prefabDepth = 0;
            building = false;
            pendingScene = null;
            frame = 0;
            inFrame = false;
            atEndOfFrame = false;
            QuitRequested = false;
            ActiveScene = "";
            Time.Reset();
            Input.Reset();
            LayerMask.Reset();
            PlayerPrefs.Reset();
            Random.Reset();
        }

        // One frame: Starts, Update, agents, OnAnimatorMove, invokes and coroutines, end of frame, destroys, scene load.
        public static void Step()
        {
            // A step sends only Start, Update, OnAnimatorMove, invoked methods, coroutine steps
            // and OnDestroy; Unity's player loop also sends FixedUpdate, LateUpdate, OnEnable and
            // OnDisable, none of which run here.
            if (pendingScene != null)
            {
                LoadScene();
            }
            frame++;
            Time.Advance();
            Input.BeginFrame();
            inFrame = true;
            try
            {
                RunStarts();
                ForEachRunning(mb => Send(mb, "Update"));
                foreach (GameObject go in objects.ToArray())
                {
                    foreach (NavMeshAgent agent in go.GetComponents<NavMeshAgent>())
                    {
                        if (agent.enabled && !go.destroyed && go.activeInHierarchy)
                        {
                            agent.Step(Time.deltaTime);
                        }
                    }
                }
                ForEachRunning(mb =>
                {
                    Animator a = mb.GetComponent<Animator>();
                    if (a != null && a.enabled)
                    {
                        Send(mb, "OnAnimatorMove");
                    }
                });
                RunInvokes();
                RunRoutines(false);
                atEndOfFrame = true;
                RunRoutines(true);
                atEndOfFrame = false;
                DestroyQueued();
                if (pendingScene != null)
                {
                    LoadScene();
                }
            }
            finally
            {
                inFrame = false;
                atEndOfFrame = false;
                Input.EndFrame();
            }
        }

        // The vertex stream as the UI would build it (Image: a quad; Text: a quad per character), after the mesh effects.
        public static List<UIVertex> BuildMesh(Graphic g)
        {
            var vh = new VertexHelper();
            if (g is Text text)
            {
                // Each character gets a fixed 10 by 10 quad, laid left to right from the origin
                // with no font, size, wrapping or alignment; Unity's Text sizes and places its
                // quads from the font's glyphs.
                for (int i = 0; i < text.text.Length; i++)
                {
                    Quad(vh, g.color, i * 10, 0, i * 10 + 10, 10, new[] { 1, 2, 3, 1, 3, 0 });
                }
            }
            else
            {
                // The quad is centred on the origin from sizeDelta alone, so pivot, sprite and
                // image type have no effect, unlike Unity's Image.
                Vector2 size = g.rectTransform != null ? g.rectTransform.sizeDelta : default(Vector2);
                Quad(vh, g.color, -size.x / 2, -size.y / 2, size.x / 2, size.y / 2, new[] { 0, 1, 2, 2, 3, 0 });
            }
            foreach (BaseMeshEffect effect in g.gameObject.GetComponents<BaseMeshEffect>())
            {
                if (effect.enabled)
                {
                    effect.ModifyMesh(vh);
                }
            }
            return new List<UIVertex>(vh.stream);
        }

        // Corners 0 bottom-left, 1 top-left, 2 top-right, 3 bottom-right, emitted in the given triangle order.
        static void Quad(VertexHelper vh, Color color, float x0, float y0, float x1, float y1, int[] order)
        {
            var corners = new[] { new Vector3(x0, y0, 0), new Vector3(x0, y1, 0), new Vector3(x1, y1, 0), new Vector3(x1, y0, 0) };
            foreach (int i in order)
            {
                vh.stream.Add(new UIVertex { position = corners[i], color = color });
            }
        }

        static void LoadScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects)
            {
                if (go.transform.parentT == null && !go.dontDestroy)
                {
                    destroyQueue.Add(go);
                }
            }
            DestroyQueued();
            ActiveScene = name;
            int first = objects.Count;
            building = true;
            try
            {
                scenes[name]();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.GetRange(first, objects.Count - first))
            {
                if (!go.destroyed && go.activeInHierarchy)
                {
                    foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                    {
                        if (!mb.awoken)
                        {
                            AwakeOne(mb);
                        }
                    }
                }
            }
        }

        // Awake for every not yet awoken behaviour of an object that is now active, and of its children.
        internal static void Activate(GameObject go)
        {
            if (building || !go.inScene || !go.activeInHierarchy)
            {
                return;
            }
            foreach (GameObject g in go.Tree())
            {
                foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
                {
                    if (!mb.awoken && g.activeInHierarchy)
                    {
                        AwakeOne(mb);
                    }
                }
            }
        }

        internal static void AwakeOne(MonoBehaviour mb)
        {
            mb.awoken = true;
            pendingStarts.Add(mb);
            Send(mb, "Awake");
        }

        // Coroutines stop when their object goes inactive.
        internal static void Deactivated(GameObject go)
        {
            foreach (GameObject g in go.Tree())
            {
                routines.ForEach(c => c.dead |= ReferenceEquals(c.owner.gameObject, g));
            }
        }

        static void RunStarts()
        {
            for (bool again = true; again;)
            {
                again = false;
                foreach (MonoBehaviour mb in pendingStarts.ToArray())
                {
                    if (mb.destroyed)
                    {
                        pendingStarts.Remove(mb);
                    }
                    else if (mb.enabled && mb.gameObject.activeInHierarchy)
                    {
                        pendingStarts.Remove(mb);
                        mb.started = true;
                        Send(mb, "Start");
                        again = true;
                    }
                }
            }
        }

        static void ForEachRunning(Action<MonoBehaviour> act)
        {
            foreach (GameObject go in objects.ToArray())
            {
                foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                {
                    if (mb.started && mb.enabled && !mb.destroyed && go.activeInHierarchy)
                    {
                        act(mb);
                    }
                }
            }
        }

        static void RunInvokes()
        {
            foreach (Invocation iv in invokes.ToArray())
            {
                if (iv.dead || time + Eps < iv.at)
                {
                    continue;
                }
                if (iv.owner.destroyed)
                {
                    iv.dead = true;
                    continue;
                }
                if (iv.repeat > 0)
                {
                    iv.at += iv.repeat;
                }
                else
                {
                    iv.dead = true;
                }
                if (Method(iv.owner.GetType(), iv.method, 0) == null)
                {
                    Debug.Log("Trying to Invoke method: " + iv.owner.GetType().Name + "." + iv.method + " couldn't be called.");
                }
                Send(iv.owner, iv.method);
            }
            invokes.RemoveAll(i => i.dead);
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (Coroutine co in routines.ToArray())
            {
                GameObject go = co.owner.gameObject;
                if (co.owner.destroyed || (go != null && !go.activeInHierarchy))
                {
                    co.dead = true;
                }
                if (!co.dead && co.endOfFrame == endOfFrame && frame >= co.frame && time + Eps >= co.at)
                {
                    Advance(co);
                }
            }
            routines.RemoveAll(c => c.dead);
        }

        // Runs a coroutine to its next yield and notes when it may go on.
        internal static void Advance(Coroutine co)
        {
            bool more;
            try
            {
                more = co.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.Log(e);
                more = false;
            }
            if (!more)
            {
                co.dead = true;
                return;
            }
            object y = co.body.Current;
            // Only WaitForEndOfFrame and WaitForSeconds are told apart; any other yielded value,
            // such as a nested coroutine or WaitUntil, resumes next frame, where Unity would wait
            // for it to finish or for its condition.
            co.endOfFrame = y is WaitForEndOfFrame;
            co.frame = co.endOfFrame && inFrame && !atEndOfFrame ? frame : frame + 1;
            co.at = y is WaitForSeconds w ? time + w.seconds : 0;
        }

        // At the end of the frame: each destroyed object with its children, OnDestroy on the awoken behaviours.
        static void DestroyQueued()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (o.destroyed)
                {
                    continue;
                }
                if (o is GameObject root)
                {
                    var tree = new List<GameObject>(root.Tree());
                    foreach (GameObject g in tree)
                    {
                        foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
                        {
                            if (mb.awoken && !mb.destroyed)
                            {
                                Send(mb, "OnDestroy");
                            }
                        }
                    }
                    foreach (GameObject g in tree)
                    {
                        g.destroyed = true;
                        g.comps.ForEach(c => c.destroyed = true);
                        objects.Remove(g);
                    }
                    root.transform.parentT?.children.Remove(root.transform);
                }
                else if (o is Component c && !(c is Transform))
                {
                    if (c is MonoBehaviour mb && mb.awoken)
                    {
                        Send(mb, "OnDestroy");
                    }
                    c.destroyed = true;
                    c.gameObject.comps.Remove(c);
                }
                else
                {
                    o.destroyed = true;
                }
            }
        }

        static MethodInfo Method(Type type, string name, int args)
        {
            if (!methods.TryGetValue((type, name, args), out MethodInfo found))
            {
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                {
                    found = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                        m => m.Name == name && m.GetParameters().Length == args);
                }
                methods[(type, name, args)] = found;
            }
            return found;
        }

        // A message by name (private too); an exception in a script is logged and the frame goes on, as in Unity.
        static void Send(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = Method(mb.GetType(), name, args.Length);
            if (m == null)
            {
                return;
            }
            try
            {
                m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }
    }
}
