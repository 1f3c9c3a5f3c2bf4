// Stand-in of the Unity engine, not the engine: what only the host calls (the scene registry and one
// frame with its held buttons, axes and touching pairs) and the loop the engine runs in that frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static HashSet<string> held = new HashSet<string>();
        internal static HashSet<string> heldBefore = new HashSet<string>();
        internal static IDictionary<string, float> axes = new Dictionary<string, float>();
        internal static string pendingScene;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<Routine> routines = new List<Routine>();
        static List<(GameObject, GameObject)> touching = new List<(GameObject, GameObject)>();
        static bool building;
        static int frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public bool fixedStep;
            public float seconds;
            public int frame;
        }

        public static void Register(string scene, Action build)
        {
            scenes[scene] = build;
        }

        /// <summary>
        /// Every object leaves; the scene is built, then its active behaviours get Awake.
        /// </summary>
        public static void Load(string scene)
        {
            // Old objects are dropped without OnDisable or OnDestroy messages, and their destroyed
            // flag stays false. Unity sends OnDestroy to the behaviours of a scene it unloads.
            objects.Clear();
            routines.Clear();
            touching.Clear();
            building = true;
            scenes[scene]();
            building = false;
            Awake(null);
        }

        /// <summary>
        /// One frame: input; Start for new behaviours; the fixed step (FixedUpdate, contacts,
        /// WaitForFixedUpdate) unless timeScale is 0; Update; the other coroutines; a pending scene load.
        /// </summary>
        public static void Frame(IEnumerable<string> buttons, IDictionary<string, float> axisValues, IEnumerable<(GameObject, GameObject)> pairs)
        {
            frame++;
            heldBefore = held;
            held = new HashSet<string>(buttons);
            axes = axisValues;
            Each(null);
            if (Time.timeScale > 0)
            {
                Each("FixedUpdate");
                Contacts(pairs.ToList());
                Resume(true);
            }
            Each("Update");
            Resume(false);
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                Load(scene);
            }
        }

        internal static void Awake(GameObject root)
        {
            if (building) return;
            foreach (var o in objects.Where(o => o.activeInHierarchy && Below(o.transform, root)).ToList())
            {
                foreach (var behaviour in o.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                }
            }
        }

        static bool Below(Transform transform, GameObject root)
        {
            return root == null || transform != null && (transform == root.transform || Below(transform.parent, root));
        }

        static void Each(string message)
        {
            foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (behaviour.destroyed || !behaviour.enabled || !behaviour.gameObject.activeInHierarchy) continue;
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
                if (message != null) Send(behaviour, message);
            }
        }

        static void Send(MonoBehaviour behaviour, string message, object argument = null)
        {
            var key = (behaviour.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            // An exception thrown by a message leaves Frame and stops the program's loop, skipping
            // every behaviour after it. Unity logs such an exception and goes on with the rest of
            // the frame.
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { argument }, null);
        }

        /// <summary>
        /// A pair touches when both have an enabled Collider2D. Exit when it stops, Enter when it starts, Stay
        /// every touching step: OnTrigger when either is a trigger, else OnCollision unless ignored.
        /// </summary>
        static void Contacts(List<(GameObject a, GameObject b)> pairs)
        {
            // Here a pair needs only two enabled colliders to touch, while Unity sends no trigger
            // or collision message unless at least one of the two objects has a Rigidbody2D.
            var now = pairs.Where(p => Touches(p.a) && Touches(p.b)).ToList();
            foreach (var pair in touching.Where(t => !now.Any(p => Same(t, p))))
            {
                Contact(pair, "Exit");
            }
            foreach (var pair in now)
            {
                if (!touching.Any(t => Same(t, pair))) Contact(pair, "Enter");
                Contact(pair, "Stay");
            }
            touching = now;
        }

        static bool Touches(GameObject o)
        {
            var collider = o.GetComponent<Collider2D>();
            return collider != null && collider.enabled;
        }

        static bool Same((GameObject a, GameObject b) p, (GameObject a, GameObject b) q)
        {
            return p.a == q.a && p.b == q.b || p.a == q.b && p.b == q.a;
        }

        static void Contact((GameObject a, GameObject b) pair, string phase)
        {
            Collider2D a = pair.a.GetComponent<Collider2D>(), b = pair.b.GetComponent<Collider2D>();
            if (a.isTrigger || b.isTrigger)
            {
                Tell(pair.a, "OnTrigger" + phase + "2D", b);
                Tell(pair.b, "OnTrigger" + phase + "2D", a);
            }
            else if (!Physics2D.GetIgnoreCollision(a, b))
            {
                Tell(pair.a, "OnCollision" + phase + "2D", new Collision2D(b));
                Tell(pair.b, "OnCollision" + phase + "2D", new Collision2D(a));
            }
        }

        static void Tell(GameObject o, string message, object argument)
        {
            foreach (var behaviour in o.components.OfType<MonoBehaviour>().ToList())
            {
                Send(behaviour, message, argument);
            }
        }

        internal static void Run(MonoBehaviour owner, IEnumerator body)
        {
            Step(new Routine { owner = owner, body = body });
        }

        static void Step(Routine routine)
        {
            if (!routine.body.MoveNext()) return;
            routine.fixedStep = routine.body.Current is WaitForFixedUpdate;
            routine.seconds = (routine.body.Current as WaitForSeconds)?.seconds ?? 0;
            routine.frame = frame;
            routines.Add(routine);
        }

        /// <summary>
        /// Resumes what waited since an earlier frame; a coroutine stops once its object is destroyed or inactive.
        /// </summary>
        static void Resume(bool fixedStep)
        {
            foreach (var routine in routines.Where(r => r.fixedStep == fixedStep && r.frame < frame).ToList())
            {
                if (routine.owner.destroyed || !routine.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                }
                else if ((routine.seconds -= Time.deltaTime) <= 0)
                {
                    routines.Remove(routine);
                    Step(routine);
                }
            }
        }
    }
}
