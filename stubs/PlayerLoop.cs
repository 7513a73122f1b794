// Stand-in for Unity's player loop: the scene, Awake and Start, and frames of 1/60 s of game time
// (scaled by Time.timeScale) that run FixedUpdate steps, tweens, Update, coroutines,
// InvokeRepeating, video preparation and end-of-frame work. What the engine prints goes to
// standard output behind the game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Video;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due, repeat;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Action> endOfFrame = new List<Action>();
        static readonly List<IEnumerator> routines = new List<IEnumerator>();
        internal static double time;
        static double fixedTime;
        static Action buildScene;
        internal static bool sceneToLoad;

        // Starts the engine anew with the scene that build makes.
        public static void Start(Action build)
        {
            time = fixedTime = 0;
            Time.fixedDeltaTime = 0.02f;
            Time.timeScale = 1;
            Input.gyro = new Gyroscope();
            DG.Tweening.DOTween.tweens.Clear();
            endOfFrame.Clear();
            buildScene = build;
            LoadScene();
        }

        static void LoadScene()
        {
            sceneToLoad = false;
            objects.Clear();
            invokes.Clear();
            routines.Clear();
            buildScene();
            foreach (var behaviour in Behaviours()) Message(behaviour, "Awake");
            StartBehaviours();
        }

        public static void Frame()
        {
            if (sceneToLoad) LoadScene();
            var deltaTime = Time.timeScale / 60.0;
            time += deltaTime;
            StartBehaviours();
            for (; fixedTime + Time.fixedDeltaTime <= time + 1e-9; fixedTime += Time.fixedDeltaTime)
                foreach (var behaviour in Behaviours().Where(b => b.enabled)) Message(behaviour, "FixedUpdate");
            DG.Tweening.DOTween.Update(deltaTime);
            foreach (var behaviour in Behaviours().Where(b => b.enabled)) Message(behaviour, "Update");
            foreach (var routine in routines.ToList())
                if (!(routine.Current is AsyncOperation operation) || operation.isDone) Step(routine);
            foreach (var invocation in invokes.Where(i => time + 1e-9 >= i.due).ToList())
            {
                invocation.due += invocation.repeat;
                Message(invocation.owner, invocation.method);
            }
            foreach (var player in objects.SelectMany(o => o.components.OfType<VideoPlayer>()).ToList()) player.Step();
            var work = endOfFrame.ToList();
            endOfFrame.Clear();
            work.ForEach(Run);
        }

        static List<MonoBehaviour> Behaviours() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static void StartBehaviours()
        {
            foreach (var behaviour in Behaviours().Where(b => b.enabled && !b.started))
            {
                behaviour.started = true;
                Message(behaviour, "Start");
            }
        }

        // Calls the method of that name, of any visibility, with the value where it takes one.
        internal static bool Message(MonoBehaviour behaviour, string name, object value = null)
        {
            var method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null) Run(() => method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value }));
            return method != null;
        }

        // Runs until the first yield; null waits a frame, an operation until it is done.
        internal static void StartCoroutine(IEnumerator routine)
        {
            routines.Add(routine);
            Step(routine);
        }

        static void Step(IEnumerator routine)
        {
            var more = false;
            Run(() => more = routine.MoveNext());
            if (!more) routines.Remove(routine);
        }

        // As in Unity, a script's exception is logged and the loop goes on.
        internal static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException) e = e.InnerException;
                Debug.LogError(e.GetType().Name + ": " + e.Message);
            }
        }

        internal static void Print(string text) => Console.WriteLine("[" + time.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture) + "] " + text);
    }
}
