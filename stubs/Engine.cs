// Stand-in for the Unity engine: the player loop that runs the scripts, and the host's side that the example and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroying = new List<Object>();
        internal static readonly List<(MonoBehaviour owner, string method, double at)> timers = new List<(MonoBehaviour, string, double)>();
        internal static readonly List<(string folder, Object asset)> assets = new List<(string, Object)>();
        internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly List<Routine> routines = new List<Routine>();
        internal static double time;
        static int frame;
        static bool loading;
        internal static int activeScene;
        internal static int? sceneToLoad;
        internal static bool pointerDown;
        internal static bool pointerOverUI;

        public static bool QuitCalled { get; internal set; }

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double resumeAt;
        }

        /// <summary>
        /// Destroys the scene and forgets the assets, scenes, timers and the quit.
        /// </summary>
        public static void Reset()
        {
            roots.ToList().ForEach(Destroyed);
            destroying.Clear();
            timers.Clear();
            assets.Clear();
            scenes.Clear();
            routines.Clear();
            time = 0;
            frame = 0;
            sceneToLoad = null;
            pointerDown = pointerOverUI = false;
            QuitCalled = false;
        }

        /// <summary>
        /// Registers an asset for Resources.LoadAll under folder; it leaves the scene.
        /// </summary>
        public static void RegisterAsset(string folder, Object asset)
        {
            if (asset is GameObject obj)
            {
                roots.Remove(obj);
            }
            assets.Add((folder, asset));
        }

        public static void RegisterScene(int buildIndex, Action build)
        {
            scenes[buildIndex] = build;
        }

        /// <summary>
        /// Destroys every object of the scene and builds scene buildIndex; its scripts wake once all its objects exist.
        /// </summary>
        public static void Load(int buildIndex)
        {
            roots.ToList().ForEach(Destroyed);
            activeScene = buildIndex;
            loading = true;
            scenes[buildIndex]();
            loading = false;
            Activate(Scripts());
        }

        /// <summary>
        /// Sets the pointer for the next frame: pressed, and whether over UI.
        /// </summary>
        public static void SetPointer(bool down, bool overUI)
        {
            pointerDown = down;
            pointerOverUI = overUI;
        }

        /// <summary>
        /// Calls the button's onClick listeners in order.
        /// </summary>
        public static void Click(Button button)
        {
            button.onClick.listeners.ToList().ForEach(listener => Try(() => listener()));
        }

        /// <summary>
        /// One frame of 1/60 s: Start where due, Update, coroutines, Invoke timers, animators, then Destroys and a scene load.
        /// </summary>
        public static void Frame()
        {
            frame++;
            time += Time.deltaTime;
            List<MonoBehaviour> scripts = Scripts();
            foreach (MonoBehaviour script in scripts.Where(script => Active(script) && !script.started))
            {
                script.started = true;
                script.Send("Start");
            }
            foreach (MonoBehaviour script in scripts.Where(script => Active(script) && script.started))
            {
                script.Send("Update");
            }
            foreach (Routine routine in routines.ToList())
            {
                if (!Active(routine.owner))
                {
                    routines.Remove(routine);
                }
                else if (routine.frame < frame && time >= routine.resumeAt)
                {
                    Step(routine);
                }
            }
            foreach (var timer in timers.Where(timer => time >= timer.at).ToList())
            {
                timers.Remove(timer);
                if (!timer.owner.destroyed)
                {
                    timer.owner.Send(timer.method);
                }
            }
            foreach (Animator animator in Scene().SelectMany(obj => obj.components.OfType<Animator>()).ToList())
            {
                animator.Step();
            }
            destroying.Distinct().ToList().ForEach(Destroyed);
            destroying.Clear();
            if (sceneToLoad is int index)
            {
                sceneToLoad = null;
                Load(index);
            }
            pointerDown = pointerOverUI = false;
        }

        internal static IEnumerable<GameObject> Scene() => roots.Where(obj => obj.activeSelf).SelectMany(obj => obj.Tree());

        static List<MonoBehaviour> Scripts() => roots.Where(obj => obj.activeSelf).SelectMany(obj => obj.Scripts()).ToList();

        static bool Active(MonoBehaviour script) => !script.destroyed && script.gameObject.activeInHierarchy;

        /// <summary>
        /// Awake once, then OnEnable, for each script that is active, unless a scene is being built.
        /// </summary>
        internal static void Activate(List<MonoBehaviour> scripts)
        {
            if (loading)
            {
                return;
            }
            foreach (MonoBehaviour script in scripts.Where(Active))
            {
                if (!script.awoken)
                {
                    script.awoken = true;
                    script.Send("Awake");
                }
                script.Send("OnEnable");
            }
        }

        static void Destroyed(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.transform.Detach();
                gameObject.Kill();
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                component.destroyed = true;
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        /// <summary>
        /// Runs a coroutine to its next yield: null resumes it next frame, WaitForSeconds once that much game time has passed.
        /// </summary>
        static void Step(Routine routine)
        {
            routine.frame = frame;
            bool more = false;
            Try(() => more = routine.body.MoveNext());
            if (!more)
            {
                routines.Remove(routine);
                return;
            }
            routine.resumeAt = routine.body.Current is WaitForSeconds wait ? time + wait.seconds : 0;
        }

        /// <summary>
        /// Runs the action; an exception thrown out of it is printed on one line, as Unity's console does, and play goes on.
        /// </summary>
        internal static void Try(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                Debug.Log(e.GetType().Name + ": " + e.Message);
            }
        }
    }
}
