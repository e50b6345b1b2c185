// Stand-in for the Unity player loop: loads a scene built in code, then runs frames with a fixed
// delta time (Start, Invoke timers, Update, coroutines, tweens, LateUpdate, OnGUI).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public double at;
            public Action action;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Timer> invokes = new List<Timer>();
        internal static readonly List<Action> tweens = new List<Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static bool loading { get; private set; }

        public static bool quitRequested { get; internal set; }

        public static int frameCount { get; private set; }

        /// <summary>Clears the scene and the clocks; objects made until EndLoad are woken together, as a loaded scene is.</summary>
        public static void BeginLoad()
        {
            foreach (GameObject go in roots.ToArray())
            {
                go.Destroy();
            }
            roots.Clear();
            coroutines.Clear();
            invokes.Clear();
            tweens.Clear();
            Time.timeExact = 0;
            frameCount = 0;
            quitRequested = false;
            // Every load reseeds Random with 1, so each run draws the same numbers, whereas Unity
            // does not reseed on a scene load.
            Random.InitState(1);
            Input.Reset();
            loading = true;
        }

        public static void EndLoad()
        {
            loading = false;
            foreach (GameObject go in roots.ToArray())
            {
                if (go.activeSelf)
                {
                    go.Activated(true);
                }
            }
        }

        /// <summary>Removes a prefab from the scene: it is kept only as a source for Instantiate.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            roots.Remove(go);
            return go;
        }

        internal static void Register(GameObject go)
        {
            roots.Add(go);
        }

        internal static void After(float seconds, Action action)
        {
            invokes.Add(new Timer { at = Time.time + seconds, action = action });
        }

        public static IEnumerable<GameObject> All()
        {
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject root in roots.ToArray())
            {
                Walk(root, all);
            }
            return all;
        }

        private static void Walk(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (GameObject child in go.children)
            {
                Walk(child, all);
            }
        }

        private static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in All())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour mb && mb.enabled && mb.awoken)
                    {
                        list.Add(mb);
                    }
                }
            }
            return list;
        }

        private static bool Runs(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        public static void Frame()
        {
            Time.timeExact += Time.deltaTime;
            frameCount++;
            List<MonoBehaviour> running = Running();
            foreach (MonoBehaviour mb in running)
            {
                if (!mb.started && Runs(mb))
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            foreach (Timer t in invokes.ToArray())
            {
                if (t.at <= Time.time + 1e-6)
                {
                    invokes.Remove(t);
                    if (t.action != null)
                    {
                        Guard(t.action);
                    }
                    else if (Runs(t.owner))
                    {
                        Send(t.owner, t.method);
                    }
                }
            }
            Each(running, "Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done)
                {
                    coroutines.Remove(c);
                }
                else if (c.Ready)
                {
                    c.Step();
                }
            }
            foreach (Action tween in tweens.ToArray())
            {
                Guard(tween);
            }
            Each(running, "LateUpdate");
            GUI.BeginFrame();
            Each(running, "OnGUI");
            GUI.EndFrame();
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.deltaTime);
            for (int i = 0; i < frames && !quitRequested; i++)
            {
                Frame();
            }
        }

        private static void Each(List<MonoBehaviour> running, string message)
        {
            foreach (MonoBehaviour mb in running)
            {
                if (mb.started && Runs(mb))
                {
                    Send(mb, message);
                }
            }
        }

        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            }
            methods[(type, name)] = found;
            return found;
        }

        /// <summary>Calls a message by name, private ones too; an exception is logged, as the engine does.</summary>
        public static void Send(MonoBehaviour target, string message)
        {
            MethodInfo m = FindMethod(target.GetType(), message);
            if (m == null)
            {
                return;
            }
            try
            {
                object result = m.Invoke(target, null);
                if (result is System.Collections.IEnumerator routine)
                {
                    target.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }
}
