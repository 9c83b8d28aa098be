// Stand-in for the game engine (Unity), which can't be had here: the frame loop and messages, time, input,
// screen and application. Engine is the host's side: it builds a scene, then runs frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Pending { public MonoBehaviour owner; public string method; public float due; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        // While a scene loads no message is sent; Loaded sends OnEnable to what is active.
        static bool loading = true;
        internal static float time;
        internal static int frameCount;
        public static bool quitRequested { get; internal set; }

        public static void Clear()
        {
            objects.Clear();
            destroyQueue.Clear();
            invokes.Clear();
            coroutines.Clear();
            Input.Clear();
            time = 0;
            frameCount = 0;
            quitRequested = false;
            loading = true;
        }

        // A prefab is kept out of the frame loop; Instantiate makes live copies of it.
        public static GameObject Prefab(string name)
        {
            return new GameObject(name) { prefab = true };
        }

        public static void Loaded()
        {
            loading = false;
            // No Awake is ever sent, though Unity calls Awake before OnEnable; only OnEnable goes
            // out here.
            objects.SelectMany(Own).ToList().ForEach(Sync);
        }

        public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }

        public static void Click(Vector3 position)
        {
            Input.mousePosition = position;
            Input.mouseDown = Input.mouseUp = true;
        }

        // Sends OnApplicationFocus, OnApplicationPause or OnApplicationQuit to every running behaviour.
        public static void SendMessage(string message, params object[] args)
        {
            foreach (Behaviour b in objects.SelectMany(Own).ToList())
                if (b.Running) Message(b, message, args);
        }

        // One frame: Starts, the host's input, Updates, due invokes and coroutines, OnRenderImage, destroys.
        public static void Frame(float deltaTime, Action input = null)
        {
            Time.deltaTime = deltaTime;
            time += deltaTime;
            frameCount++;
            foreach (Behaviour b in objects.SelectMany(Own).ToList())
                if (b.Running && !b.started) { b.started = true; Message(b, "Start"); }
            input?.Invoke();
            // No FixedUpdate or LateUpdate is sent, unlike Unity, which also calls both.
            foreach (Behaviour b in objects.SelectMany(Own).ToList())
                if (b.Running && b.started) Message(b, "Update");
            foreach (Pending p in invokes.Where(p => p.due <= time).ToList())
            {
                invokes.Remove(p);
                if (p.owner) Message(p.owner, p.method);
            }
            foreach (Coroutine co in coroutines.ToList()) co.Step();
            coroutines.RemoveAll(co => co.done);
            foreach (Camera cam in Live<Camera>().ToList())
                foreach (Behaviour b in Own(cam.gameObject))
                    if (b.Running) Message(b, "OnRenderImage", new RenderTexture(), new RenderTexture());
            while (destroyQueue.Count > 0)
            {
                var go = destroyQueue[0] as GameObject;
                destroyQueue.RemoveAt(0);
                if (!go) continue;
                List<GameObject> tree = Tree(go).ToList();
                // Destroyed objects get OnDisable here but never OnDestroy, which Unity also
                // sends.
                Change(tree.SelectMany(Own), () => tree.ForEach(g => { g.destroyed = true; g.components.ForEach(c => c.destroyed = true); }));
                go.transform.SetParent(null);
                objects.RemoveAll(tree.Contains);
            }
            Input.Clear();
        }

        public static IEnumerable<T> Live<T>()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>())
                .Where(c => !(c is Behaviour b) || b.isEnabled);
        }

        static IEnumerable<Behaviour> Own(GameObject go) { return go.components.OfType<Behaviour>(); }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            return new[] { go }.Concat(go.transform.Cast<Transform>().SelectMany(t => Tree(t.gameObject)));
        }

        internal static IEnumerable<Behaviour> Behaviours(GameObject go) { return Tree(go).SelectMany(Own); }

        // After the change, each behaviour in scope that now runs gets OnEnable, and each that stopped gets
        // OnDisable, once; one that an earlier OnEnable stopped again gets neither.
        internal static void Change(IEnumerable<Behaviour> scope, Action change)
        {
            List<Behaviour> list = scope.ToList();
            change();
            list.ForEach(Sync);
        }

        internal static void Sync(Behaviour b)
        {
            if (loading || b.Running == b.live) return;
            b.live = !b.live;
            Message(b, b.live ? "OnEnable" : "OnDisable");
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                methods[key] = method;
            }
            return method;
        }

        // Messages reach private methods too, as in the engine.
        internal static void Message(Behaviour b, string name, params object[] args)
        {
            if (loading) return;
            MethodInfo method = FindMethod(b.GetType(), name, args.Length);
            try
            {
                method?.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        Escape = 27,
        Alpha1 = 49,
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool mouseDown, mouseUp;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        /// <summary>
        /// Only button 0 is ever down here; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

        internal static void Clear()
        {
            keysDown.Clear();
            mouseDown = mouseUp = false;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed at 1080 by 1920 unless set, unlike Unity's read-only values taken from
        /// the real display.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public enum RuntimePlatform
    {
        OSXEditor,
        Android,
    }

    public static class Application
    {
        // The game's target.
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string identifier { get; set; } = "com.example.doors";
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// Only sets a flag; Unity's Quit ends the player, while here Host sends OnApplicationQuit
        /// afterwards.
        /// </summary>
        public static void Quit() { Engine.quitRequested = true; }

        // No browser here: the URL is printed.
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }
}
