// Stand-in for the Unity engine: the player loop that the start and the tests drive a frame at a
// time, with time, input, scenes and the one log (standard error). Contacts are in their plainest
// form: every collider is a sphere about its transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float at;
        }

        internal static readonly List<GameObject> all = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(Object target, float at)> doomed = new List<(Object, float)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static int frames;

        /// <summary>The live objects of the loaded scene; prefabs are not in it.</summary>
        public static List<GameObject> Objects => all.Where(g => !g.transform.root.gameObject.prefab).ToList();

        /// <summary>The scene's objects that are active, with their parents.</summary>
        public static List<GameObject> Active => Objects.Where(g => g.activeInHierarchy).ToList();

        public static void Log(string line) => Console.Error.WriteLine(line);

        /// <summary>One frame: input, contacts, the on-screen buttons, Start and Update,
        /// animators and agents, coroutines, destruction, then a scene load that was asked for.</summary>
        public static void Frame(IEnumerable<KeyCode> held, Action buttons = null)
        {
            Time.time = ++frames * Time.deltaTime;
            Input.last = Input.now;
            Input.now = new HashSet<KeyCode>(held);
            Contacts();
            var live = Active.SelectMany(g => g.components).ToList();
            foreach (var script in live.OfType<MonoBehaviour>().Where(s => !s.started))
            {
                script.started = true;
                Send(script, "Start");
            }
            Guard(buttons, "button");
            foreach (var script in live.OfType<MonoBehaviour>())
                Send(script, "Update");
            foreach (var component in live)
            {
                (component as Animator)?.Tick();
                (component as NavMeshAgent)?.Tick();
            }
            foreach (var routine in routines.ToList())
                if (routines.Contains(routine) && Due(routine.at))
                    Step(routine);
            foreach (var entry in doomed.Where(d => Due(d.at)).ToList())
            {
                doomed.Remove(entry);
                // Only a GameObject is removed; destroying a component does nothing in this stub,
                // while Unity removes that component.
                if (entry.target is GameObject g && g)
                {
                    g.transform.parent?.children.Remove(g.transform);
                    Forget(g);
                }
            }
            if (SceneManager.next != null)
                Load(SceneManager.next);
        }

        /// <summary>Every object of the old scene goes; the new one is built by what the start
        /// registered under that name, then woken.</summary>
        public static void Load(string scene)
        {
            SceneManager.next = null;
            all.ToList().ForEach(Forget);
            routines.Clear();
            doomed.Clear();
            touching.Clear();
            Input.now.Clear();
            Input.last.Clear();
            Log("load scene " + scene);
            SceneManager.current = scene;
            SceneManager.builders[scene]();
            // Every object of the new scene is woken, inactive ones too; Unity calls Awake on an
            // inactive object only once it is activated.
            Objects.ForEach(Wake);
        }

        internal static void Wake(GameObject g)
        {
            foreach (var script in g.GetComponents<MonoBehaviour>().Where(s => !s.awoken))
            {
                script.awoken = true;
                Send(script, "Awake");
            }
        }

        static bool Due(float at) => Time.time + 0.001f >= at;

        internal static void Destroy(Object target, float seconds) => doomed.Add((target, Time.time + seconds));

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        internal static void StopCoroutines(MonoBehaviour owner) => routines.RemoveAll(r => r.owner == owner);

        static void Step(Routine routine)
        {
            bool more = false;
            if (routine.owner)
                Guard(() => more = routine.body.MoveNext(), routine.owner.GetType().Name + " coroutine");
            if (!more)
                routines.Remove(routine);
            else
                routine.at = Time.time + Math.Max((routine.body.Current as WaitForSeconds)?.seconds ?? 0, Time.deltaTime);
        }

        static void Forget(GameObject g)
        {
            g.destroyed = true;
            all.Remove(g);
            g.components.ForEach(c => c.destroyed = true);
            foreach (Transform child in g.transform)
                Forget(child.gameObject);
        }

        /// <summary>
        /// Unlike Unity, no Rigidbody is needed here, and OnTriggerEnter, OnTriggerExit and
        /// OnCollisionExit are never sent.
        /// </summary>
        static void Contacts()
        {
            var colliders = Active.SelectMany(g => g.GetComponents<Collider>()).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.transform.root == b.transform.root
                        || Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius)
                        continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Message(a, "OnTriggerStay", b);
                        Message(b, "OnTriggerStay", a);
                        continue;
                    }
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                    {
                        Message(a, "OnCollisionEnter", new Collision(b.transform));
                        Message(b, "OnCollisionEnter", new Collision(a.transform));
                    }
                    Message(a, "OnCollisionStay", new Collision(b.transform));
                    Message(b, "OnCollisionStay", new Collision(a.transform));
                }
            touching = now;
        }

        static void Message(Collider to, string message, object argument)
        {
            foreach (var script in to.gameObject.GetComponents<MonoBehaviour>())
                Send(script, message, argument);
        }

        /// <summary>Calls a message by name, private or public, as Unity does.</summary>
        static void Send(MonoBehaviour script, string message, params object[] arguments)
        {
            var method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
                Guard(() => method.Invoke(script, arguments), script.GetType().Name + "." + message);
        }

        /// <summary>An exception is logged in one line and the frame goes on.</summary>
        static void Guard(Action action, string where)
        {
            try
            {
                action?.Invoke();
            }
            catch (Exception e)
            {
                var cause = e is TargetInvocationException { InnerException: not null } ? e.InnerException : e;
                Log($"{cause.GetType().Name} in {where}: {cause.Message}");
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 1/60 s, so 60 frames are one second; Unity's deltaTime varies from frame to
        /// frame.
        /// </summary>
        public static float deltaTime => 1f / 60;
        public static float time { get; internal set; }
    }

    public enum KeyCode { A, D, J, K, L, M, S, W, LeftShift }

    public static class Input
    {
        internal static HashSet<KeyCode> now = new HashSet<KeyCode>(), last = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) => now.Contains(key);
        public static bool GetKeyDown(KeyCode key) => now.Contains(key) && !last.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !now.Contains(key) && last.Contains(key);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Application
    {
        /// <summary>
        /// A flag here, where Unity has an event of this name; Quit only sets it and logs, and the
        /// start stops reading input when it sees it.
        /// </summary>
        public static bool quitting { get; private set; }

        public static void Quit()
        {
            quitting = true;
            Engine.Log("quit");
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string next, current;

        /// <summary>Stand-in only: the start builds each scene in code.</summary>
        public static void Register(string name, Action build) => builders[name] = build;

        /// <summary>The load happens at the end of the frame.</summary>
        public static void LoadScene(string name) => next = name;

        public static Scene GetActiveScene() => new Scene { name = current };
    }
}
