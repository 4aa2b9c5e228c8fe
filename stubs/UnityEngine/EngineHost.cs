// Stand-in for Unity's engine: the player loop that Unity runs and hides. It keeps the scene, calls
// the life cycle by name (Awake, OnEnable, OnDisable, Start, Update, LateUpdate), delivers messages,
// runs invokes and coroutines, and gives the host what it needs to drive a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 1f / 60;

        internal static readonly object NoArgument = new object();
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<Routine> routines = new List<Routine>();
        static Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

        public static int frameCount { get; private set; }
        public static bool quit { get; internal set; }
        /// <summary>Exceptions that scripts threw; Unity logs them and goes on, and so does this.</summary>
        public static List<Exception> exceptions { get; } = new List<Exception>();

        #region HOST

        /// <summary>Runs one frame of 1/60 s.</summary>
        public static void Frame()
        {
            frameCount++;
            // deltaTime here is always 1/60 s times timeScale, whatever the wall clock does,
            // unlike Unity, which measures the real length of each frame.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            // realtimeSinceStartup grows by a fixed 1/60 s per Frame call and ignores timeScale,
            // unlike Unity, which reads the real clock.
            Time.realtimeSinceStartup += FrameTime;
            Physics.Simulate();
            List<MonoBehaviour> behaviours = LiveComponents().OfType<MonoBehaviour>().OrderBy(b => b.order).ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => b.on && !b.started))
            {
                b.started = true;
                Call(b, "Start", NoArgument);
            }
            foreach (MonoBehaviour b in behaviours.Where(b => b.on && b.started))
                Call(b, "Update", NoArgument);
            RunInvokes();
            RunRoutines(false);
            foreach (MonoBehaviour b in behaviours.Where(b => b.on && b.started))
                Call(b, "LateUpdate", NoArgument);
            RunRoutines(true);
            Input.touches = new Touch[0];
            Input.keys.Clear();
        }

        /// <summary>Fingers down at these screen pixels during the next frame.</summary>
        public static void SetTouches(params Vector2[] positions) =>
            Input.touches = positions.Select((p, i) => new Touch { position = p, fingerId = i }).ToArray();

        /// <summary>A key pressed during the next frame.</summary>
        public static void PressKey(KeyCode key) => Input.keys.Add(key);

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        public static void SetPrefsFile(string path) => PlayerPrefs.Open(path);

        /// <summary>Destroys the scene and clears the engine's state.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects)
                g.destroyed = true;
            objects.Clear();
            invokes.Clear();
            routines.Clear();
            exceptions.Clear();
            Physics.contacts.Clear();
            Input.touches = new Touch[0];
            Input.keys.Clear();
            frameCount = 0;
            quit = false;
            Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0;
            Time.timeScale = 1;
            AudioListener.volume = 1;
            Social.Active = null;
            PlayerPrefs.Open(null);
        }

        #endregion

        internal static IEnumerable<Component> LiveComponents() => objects.Where(g => g.live).SelectMany(g => g.components).ToList();

        /// <summary>Awake once when first active in the hierarchy, then OnEnable or OnDisable on a change; parent first.</summary>
        internal static void Refresh(GameObject g)
        {
            foreach (Component c in g.components.ToList())
                Refresh(c);
            foreach (Transform child in g.transform.children.ToList())
                Refresh(child.gameObject);
        }

        internal static void Refresh(Component c)
        {
            if (!(c is MonoBehaviour b))
                return;
            if (b.gameObject.live && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake", NoArgument);
            }
            bool on = b.gameObject.live && b.enabled;
            if (on == b.on)
                return;
            b.on = on;
            Call(b, on ? "OnEnable" : "OnDisable", NoArgument);
            if (!b.gameObject.live)
                routines.RemoveAll(r => r.owner == b);
        }

        internal static void Deliver(List<GameObject> targets, string method, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject g in targets)
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                    if (g.live && Call(b, method, value))
                        received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        /// <summary>Calls a method by name, private ones too; one that returns IEnumerator runs as a coroutine.</summary>
        internal static bool Call(MonoBehaviour b, string method, object value, string routineName = null)
        {
            MethodInfo[] found = Methods(b.GetType(), method);
            MethodInfo m = found.FirstOrDefault(x => value != NoArgument && x.GetParameters().Length == 1 &&
                    (value == null || x.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
                ?? found.FirstOrDefault(x => x.GetParameters().Length == 0);
            if (m == null)
                return false;
            try
            {
                object result = m.Invoke(b, m.GetParameters().Length == 1 ? new[] { value } : null);
                if (result is IEnumerator body)
                    Start(new Routine { owner = b, body = body, name = routineName });
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
            return true;
        }

        static MethodInfo[] Methods(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo[] found))
            {
                var list = new List<MethodInfo>();
                for (Type t = type; t != null; t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name));
                methods[(type, name)] = found = list.ToArray();
            }
            return found;
        }

        static void Report(Exception e)
        {
            exceptions.Add(e);
            Console.Error.WriteLine(e);
        }

        #region INVOKES AND COROUTINES

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due, repeat;
        }

        internal class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator body;
            public object wait;
            public float until;
            public int frame;
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.Where(i => i.due <= Time.time).ToList())
            {
                if (!invokes.Contains(i))
                    continue;
                if (i.repeat > 0)
                    i.due += i.repeat;
                else
                    invokes.Remove(i);
                if (i.owner)
                    Call(i.owner, i.method, NoArgument);
            }
        }

        internal static void Start(Routine r)
        {
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            bool more = false;
            try
            {
                more = r.body.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
            }
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            r.wait = r.body.Current;
            r.frame = frameCount;
            if (r.wait is WaitForSeconds w)
                r.until = Time.time + w.seconds;
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (Routine r in routines.ToList())
                if (routines.Contains(r) && Ready(r, endOfFrame))
                    Step(r);
        }

        static bool Ready(Routine r, bool endOfFrame)
        {
            if (r.wait is WaitForEndOfFrame)
                return endOfFrame;
            if (endOfFrame || r.frame == frameCount)
                return false;
            return !(r.wait is WaitForSeconds) || Time.time >= r.until;
        }

        #endregion
    }
}
