// Stand-in for the Unity engine: the frame loop that runs the scene's scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// One frame: time advances, playing sounds advance, due Invoke calls run, pending Starts,
    /// Updates, coroutines resume, Animators evaluate, end-of-frame coroutines resume, then the
    /// objects destroyed during the frame go.
    /// </summary>
    public static class PlayerLoop
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public bool done;
        }

        static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int frame;

        /// <summary>
        /// When set, Run keeps to real time.
        /// </summary>
        internal static bool Paced;

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--)
            {
                Frame();
                if (Paced)
                    Thread.Sleep(TimeSpan.FromSeconds(Time.deltaTime));
            }
        }

        public static void Frame()
        {
            frame++;
            Time.time += Time.deltaTime;
            Input.NextFrame();

            foreach (var source in Active<AudioSource>())
                source.Advance(Time.deltaTime);

            foreach (var call in invokes.Where(call => call.time <= Time.time).ToList())
            {
                invokes.Remove(call);
                if (call.target)
                    Call(call.target, call.method);
            }

            foreach (var script in Active<MonoBehaviour>().Where(script => !script.started))
                if (script.gameObject.activeInHierarchy)
                {
                    script.started = true;
                    Call(script, "Start");
                }

            foreach (var script in Active<MonoBehaviour>().Where(script => script.started))
                if (script.gameObject.activeInHierarchy)
                    Call(script, "Update");

            Resume(false);

            foreach (var animator in Active<Animator>())
                animator.Evaluate();

            Resume(true);

            foreach (var gameObject in doomed.ToList())
                Kill(gameObject);
            doomed.Clear();
        }

        /// <summary>
        /// Empties the scene, for a host that builds a new one.
        /// </summary>
        public static void Reset()
        {
            foreach (var root in Transform.roots.ToList())
                Kill(root.gameObject);
            routines.Clear();
            invokes.Clear();
            doomed.Clear();
        }

        static List<T> Active<T>() => Transform.roots.ToList().SelectMany(root => root.gameObject.GetComponentsInChildren<T>()).ToList();

        static void Call(object target, string name)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            // An exception thrown inside a script's method leaves Frame here, wrapped in a
            // TargetInvocationException, unlike Unity, which logs it and goes on with the frame.
            method?.Invoke(target, null);
        }

        /// <summary>
        /// Awake for each component that is active in the hierarchy for the first time.
        /// </summary>
        internal static void Awaken(GameObject gameObject)
        {
            foreach (var component in gameObject.GetComponentsInChildren<Component>())
                if (!component.awoken)
                {
                    component.awoken = true;
                    Call(component, "Awake");
                }
        }

        static void Kill(GameObject gameObject)
        {
            gameObject.transform.Siblings.Remove(gameObject.transform);
            // Destroying only marks the components and the object as destroyed and calls no
            // OnDisable or OnDestroy, unlike Unity, which calls OnDestroy on each destroyed
            // MonoBehaviour that had awoken.
            foreach (var component in gameObject.GetComponentsInChildren<Component>(true))
                component.destroyed = component.gameObject.destroyed = true;
            StopInactiveRoutines();
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        internal static void StopRoutines(Predicate<Routine> match)
        {
            foreach (var routine in routines.Where(routine => match(routine)))
                routine.done = true;
            routines.RemoveAll(match);
        }

        internal static void StopInactiveRoutines() => StopRoutines(routine => !routine.owner.gameObject.activeInHierarchy);

        static void Step(Routine routine)
        {
            if (routine.done)
                return;
            routine.frame = frame;
            if (!routine.body.MoveNext())
                StopRoutines(r => r == routine);
        }

        /// <summary>
        /// Resumes the routines whose wait is over: end-of-frame ones, or else those that yielded
        /// in an earlier frame and whose CustomYieldInstruction no longer keeps waiting.
        /// </summary>
        static void Resume(bool endOfFrame)
        {
            foreach (var routine in routines.ToList())
            {
                var wait = routine.body.Current;
                if (endOfFrame ? wait is WaitForEndOfFrame
                    : !(wait is WaitForEndOfFrame) && routine.frame < frame && !(wait is CustomYieldInstruction instruction && instruction.keepWaiting))
                    Step(routine);
            }
        }
    }
}
