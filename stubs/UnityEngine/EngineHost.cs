// Stand-in for the Unity engine (UnityEngine), not the engine: the frame loop that calls the
// scripts as Unity does (Awake, Start, Update, OnTriggerEnter2D, coroutines, Invoke) in simulated
// time, time, input, scenes and the console. EngineHost is the host's side: the example and the
// tests run frames, set the input, name the scene and reset the stand-in with it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public string method;
            public double at;
            public int frame;
        }

        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>Simulated seconds per frame.</summary>
        public static float step = 0.02f;

        /// <summary>The scenes of the build, by build index.</summary>
        public static string[] buildScenes = new string[0];

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Routine> invokes = new List<Routine>();
        internal static readonly List<Object> destroying = new List<Object>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static int frame;
        internal static bool adding;
        internal static double time;

        /// <summary>A prefab: an object outside the scene that runs nothing and can be instantiated.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { asset = true };

        /// <summary>Makes the named scene of the build the active one, as if it had been loaded.</summary>
        public static void SetScene(string name) => SceneManager.active = new Scene(name, Array.IndexOf(buildScenes, name));

        /// <summary>The mouse button goes down at the point on the next frame and stays held.</summary>
        public static void Press(Vector2 point)
        {
            Input.mouse = point;
            Input.held = true;
            Input.downFrame = frame + 1;
        }

        public static void MoveMouse(Vector2 point) => Input.mouse = point;

        public static void Release()
        {
            Input.held = false;
            Input.upFrame = frame + 1;
        }

        /// <summary>Press and release at the point, a frame each.</summary>
        public static void Tap(Vector2 point)
        {
            Press(point);
            Frame();
            Release();
            Frame();
        }

        public static void SetTouches(params Touch[] touches) => Input.touches = touches;

        public static void Run(float seconds)
        {
            for (double end = time + seconds - 1e-6; time < end;) Frame();
        }

        public static void Frame()
        {
            frame++;
            time += step;
            foreach (MonoBehaviour m in Behaviours())
            {
                Awaken(m);
                if (!m.started && Runs(m))
                {
                    m.started = true;
                    Call(m, "Start");
                }
            }
            Physics2D.Step();
            foreach (MonoBehaviour m in Behaviours())
                if (m.started && Runs(m)) Call(m, "Update");
            foreach (Routine r in invokes.Where(Due).OrderBy(r => r.at).ToList())
            {
                invokes.Remove(r);
                if (r.owner) Call(r.owner, r.method);
            }
            foreach (Routine r in routines.Where(Due).ToList())
            {
                if (!routines.Contains(r)) continue;
                if (Runs(r.owner)) Resume(r);
                else routines.Remove(r);
            }
            foreach (Object o in destroying.ToList()) Kill(o);
            destroying.Clear();
            foreach (AsyncOperation op in loads.ToList())
            {
                if (op.progress < 0.9f)
                {
                    op.progress += 0.45f;
                    continue;
                }
                loads.Remove(op);
                foreach (GameObject g in objects.Where(g => g.transform.parent is null && !g.asset && !g.kept).ToList()) Kill(g);
                SetScene(op.scene);
                op.progress = 1;
                op.isDone = true;
            }
        }

        /// <summary>Destroys every object and clears time, input, scene and the stand-ins' state.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToList()) Kill(g);
            routines.Clear();
            invokes.Clear();
            destroying.Clear();
            loads.Clear();
            Physics2D.touching.Clear();
            frame = 0;
            time = 0;
            Input.held = false;
            Input.downFrame = Input.upFrame = -1;
            Input.touches = new Touch[0];
            SceneManager.active = new Scene("", -1);
            UnityPurchasing.paid = false;
            Advertisement.ready = false;
            Advertisement.resultForTest = ShowResult.Finished;
            RewardBasedVideoAd.Instance = new RewardBasedVideoAd();
            RewardBasedVideoAd.rewardAmountForTest = 1;
            RewardBasedVideoAd.loadFailsForTest = false;
        }

        static bool Due(Routine r) => r.frame <= frame && r.at <= time + 1e-4;

        internal static bool Runs(MonoBehaviour m) => m && m.enabled && m.gameObject.Running;

        static MonoBehaviour[] Behaviours() => Object.FindObjectsOfType<MonoBehaviour>();

        internal static void Awaken(MonoBehaviour m)
        {
            if (m.awoken || !m.gameObject.Running) return;
            m.awoken = true;
            Call(m, "Awake");
        }

        internal static void Resume(Routine r)
        {
            if (!r.routine.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.frame = frame + (r.routine.Current is WaitForSeconds ? 0 : 1);
            r.at = time + ((r.routine.Current as WaitForSeconds)?.seconds ?? 0);
        }

        /// <summary>Calls the script's method of that name, private ones too, if it has one.</summary>
        internal static void Call(MonoBehaviour m, string method, params object[] args)
        {
            try
            {
                m.GetType().GetMethod(method, Members)?.Invoke(m, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        static void Kill(Object o)
        {
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList()) Kill(child.gameObject);
                g.transform.parent?.children.Remove(g.transform);
                objects.Remove(g);
                g.components.ForEach(c => c.destroyed = true);
            }
            o.destroyed = true;
        }

        /// <summary>
        /// A new component. Like the engine, a script that has only constructors with parameters is
        /// still made: its field initialisers run, its constructor's body does not.
        /// </summary>
        internal static Component Create(Type type)
        {
            if (type.GetConstructor(Members, Type.EmptyTypes) != null) return (Component)Activator.CreateInstance(type, true);
            var c = (Component)RuntimeHelpers.GetUninitializedObject(type);
            type.BaseType.GetConstructor(Members, Type.EmptyTypes).Invoke(c, null);
            ConstructorInfo ctor = type.GetConstructors(Members)[0];
            byte[] il = ctor.GetMethodBody().GetILAsByteArray();
            Module module = ctor.Module;
            var stack = new Stack<object>();
            // The initialisers come before the call to the base constructor: ldarg.0, a constant
            // or a new object, stfld.
            for (int i = 0; i < il.Length;)
            {
                byte op = il[i++];
                if (op == 0x00) continue;
                else if (op == 0x02) stack.Push(c);
                else if (op == 0x14) stack.Push(null);
                else if (op >= 0x15 && op <= 0x1E) stack.Push(op - 0x16);
                else if (op == 0x1F) stack.Push((int)(sbyte)il[i++]);
                else if (op == 0x20) stack.Push(BitConverter.ToInt32(il, i));
                else if (op == 0x22) stack.Push(BitConverter.ToSingle(il, i));
                else if (op == 0x23) stack.Push(BitConverter.ToDouble(il, i));
                else if (op == 0x72) stack.Push(module.ResolveString(BitConverter.ToInt32(il, i)));
                else if (op == 0x73) stack.Push(((ConstructorInfo)module.ResolveMethod(BitConverter.ToInt32(il, i))).Invoke(new object[0]));
                else if (op == 0x7D)
                {
                    FieldInfo f = module.ResolveField(BitConverter.ToInt32(il, i));
                    object value = stack.Pop();
                    f.SetValue(stack.Pop(), f.FieldType == typeof(bool) ? (int)value != 0 : f.FieldType.IsPrimitive ? Convert.ChangeType(value, f.FieldType) : value);
                }
                else break;
                i += op == 0x23 ? 8 : op >= 0x20 ? 4 : 0;
            }
            return c;
        }
    }

    public static class Time
    {
        public static float deltaTime => EngineHost.step;
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    public static class Input
    {
        internal static Vector3 mouse;
        internal static bool held;
        internal static int downFrame = -1, upFrame = -1;
        internal static Touch[] touches = new Touch[0];

        public static Vector3 mousePosition => mouse;
        public static bool GetMouseButtonDown(int button) => button == 0 && downFrame == EngineHost.frame;
        public static bool GetButton(string buttonName) => buttonName == "Fire1" && held;
        public static bool GetButtonUp(string buttonName) => buttonName == "Fire1" && upFrame == EngineHost.frame;
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public static RuntimePlatform platform =>
            RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer :
            RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? RuntimePlatform.WindowsPlayer : RuntimePlatform.LinuxPlayer;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine { }

    public class AsyncOperation
    {
        internal string scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public string name { get; }
        public int buildIndex { get; }
    }

    /// <summary>A load ends the scene's objects, but those kept by DontDestroyOnLoad and prefabs.</summary>
    public static class SceneManager
    {
        internal static Scene active = new Scene("", -1);

        public static Scene GetActiveScene() => active;

        /// <summary>Loads at the end of this frame.</summary>
        public static void LoadScene(string sceneName) => EngineHost.loads.Add(new AsyncOperation { scene = sceneName, progress = 0.9f });

        /// <summary>Progress moves over the next frames; the scene loads at the end of the third.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation { scene = EngineHost.buildScenes[sceneBuildIndex] };
            EngineHost.loads.Add(op);
            return op;
        }
    }
}
