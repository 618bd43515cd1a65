// Stand-in for the Unity engine, the host the scripts were written for; the engine itself is not
// rebuilt. Objects, components and the frame loop, with only the members the scripts call, plus
// the Host members with which example/ plays the host's part.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int count;
        internal readonly int id = ++count;
        internal bool destroyed;
        public string name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Host.Copy(original, null);
            copy.name = original.name + "(Clone)";
            copy.transform.rotation = rotation;
            copy.transform.position = position;
            return copy;
        }

        // Takes effect at the end of the frame in which t seconds of scaled time have passed.
        public static void Destroy(GameObject obj, float t = 0f)
        {
            if ((object)obj != null)
                Host.destroys.Add((obj, Host.time + t));
        }

        // A destroyed object equals null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aLive = (object)a != null && !a.destroyed, bLive = (object)b != null && !b.destroyed;
            return aLive ? ReferenceEquals(a, b) : !bLive;
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => id;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        // Host: a prefab the scene holds only to be copied; it is not updated, found or hit.
        public bool isPrefab;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => !destroyed && activeSelf && !isPrefab
            && ((object)transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new() => Attach(new T());

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Host.Live().FirstOrDefault(o => o.name == name);

        /// <summary>
        /// A tag that no live object carries gives null here, and an empty array from
        /// FindGameObjectsWithTag. Unity throws instead when the tag is not defined in the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Live().Where(o => o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        Vector3 place;
        internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// Setting rotation moves and turns no children in this stub, unlike Unity, where children
        /// turn around their parent.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;
        public Transform parent { get; private set; }

        // Children keep their offset when the parent moves.
        public Vector3 position
        {
            get => place;
            set
            {
                Vector3 move = value - place;
                place = value;
                foreach (Transform child in children)
                    child.position += move;
            }
        }

        public Vector3 forward => rotation * new Vector3(0, 0, 1);

        public void Translate(float x, float y, float z, Space relativeTo) => Translate(new Vector3(x, y, z), relativeTo);

        public void Translate(Vector3 translation, Space relativeTo) => position += translation;

        // Keeps the world position, as the engine does by default.
        public void SetParent(Transform newParent)
        {
            if ((object)parent != null)
                parent.children.Remove(this);
            parent = newParent;
            if ((object)parent != null)
                parent.children.Add(this);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Host.time + time));

        public void StartCoroutine(IEnumerator routine)
        {
            var run = new Host.Routine { owner = this, body = routine };
            if (run.Step())
                Host.routines.Add(run);
        }

        public static void print(object message) => System.Console.WriteLine(message);

        // Messages are found by name, private ones included.
        internal void Send(string message, params object[] args)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null && method.GetParameters().Length == args.Length)
                method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// The stub moves a body only by this velocity, with no gravity or mass. A Unity Rigidbody
        /// falls under gravity by default.
        /// </summary>
        public Vector3 velocity;
    }

    // A box of the given size around the object's position.
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);

        /// <summary>
        /// Boxes stay aligned with the world axes whatever the rotation, and any two overlapping
        /// colliders trigger in this stub. Unity sends OnTriggerEnter only when one collider is a
        /// trigger and one of the objects has a Rigidbody.
        /// </summary>
        internal bool Overlaps(Collider other)
        {
            Vector3 gap = transform.position - other.transform.position, reach = (size + other.size) * 0.5f;
            return System.Math.Abs(gap.x) < reach.x && System.Math.Abs(gap.y) < reach.y && System.Math.Abs(gap.z) < reach.z;
        }
    }

    public class Camera : Component
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public enum Space { World }

    /// <summary>
    /// The host's side: the scene list, the objects of the loaded scene and one frame step.
    /// </summary>
    public static class Host
    {
        public static readonly List<(string name, System.Action build)> levels = new List<(string, System.Action)>();
        // Set by Application.Quit; the host ends the run.
        public static bool quit;
        internal static double time;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(GameObject obj, double due)> destroys = new List<(GameObject, double)>();
        internal static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(int, int)> touching = new HashSet<(int, int)>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double due;

            public bool Step()
            {
                if (!body.MoveNext())
                    return false;
                due = time + (body.Current is WaitForSeconds wait ? wait.seconds : 0);
                return true;
            }
        }

        /// <summary>
        /// One frame of the given length: Start, physics, Update, coroutines and Invokes,
        /// LateUpdate, then the frame's destroys. Play counts scaled time.
        /// </summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = Time.smoothDeltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
                if (Running(behaviour))
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            // Physics runs once per frame with that frame's deltaTime, not at Unity's fixed
            // physics step.
            Physics();
            Send("Update");
            // A coroutine whose object is inactive is only paused here and goes on once the object
            // is active again. Unity stops an object's coroutines when the object is deactivated.
            foreach (Routine run in routines.ToList())
                if (Running(run.owner) && time >= run.due && !run.Step())
                    routines.Remove(run);
            foreach (var call in invokes.ToList())
                if (Running(call.owner) && time >= call.due)
                {
                    invokes.Remove(call);
                    call.owner.Send(call.method);
                }
            Send("LateUpdate");
            foreach (var destroy in destroys.ToList())
                if (time >= destroy.due)
                {
                    destroys.Remove(destroy);
                    Remove(destroy.obj);
                }
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(o => o.activeInHierarchy);

        static bool Running(MonoBehaviour behaviour) => behaviour.gameObject.activeInHierarchy;

        static List<MonoBehaviour> Behaviours() => Live().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static void Send(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
                if (Running(behaviour) && behaviour.started)
                    behaviour.Send(message);
        }

        // Rigidbodies move by their velocity; colliders that begin to overlap get OnTriggerEnter.
        static void Physics()
        {
            foreach (GameObject obj in Live().ToList())
            {
                Rigidbody body = obj.GetComponent<Rigidbody>();
                if (body != null)
                    obj.transform.position += body.velocity * Time.deltaTime;
            }
            List<Collider> colliders = Live().Select(o => o.GetComponent<Collider>()).Where(c => c != null).ToList();
            var now = new HashSet<(int, int)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    var pair = a.id < b.id ? (a.id, b.id) : (b.id, a.id);
                    if (!a.Overlaps(b) || !now.Add(pair) || touching.Contains(pair))
                        continue;
                    Trigger(a.gameObject, b);
                    Trigger(b.gameObject, a);
                }
            touching = now;
        }

        static void Trigger(GameObject obj, Collider other)
        {
            foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().ToList())
                if (Running(behaviour))
                    behaviour.Send("OnTriggerEnter", other);
        }

        // Destroys an object and its children at once.
        internal static void Remove(GameObject obj)
        {
            if (obj.destroyed)
                return;
            foreach (Transform child in obj.transform.children.ToList())
                Remove(child.gameObject);
            obj.transform.SetParent(null);
            obj.destroyed = true;
            foreach (Component component in obj.components)
                component.destroyed = true;
            objects.Remove(obj);
        }

        // A live copy of an object, its components' field values and its children.
        internal static GameObject Copy(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            copy.transform.SetParent(parent);
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)System.Activator.CreateInstance(component.GetType());
                // Field values are copied as they are, so a field that points at the original's
                // child or component still points there in the copy. Unity's Instantiate points
                // such references at the copy's matching objects.
                for (System.Type type = component.GetType(); type != typeof(Component) && type != typeof(MonoBehaviour); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        field.SetValue(clone, field.GetValue(component));
                copy.Attach(clone);
            }
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, copy.transform);
            return copy;
        }

        // Clears the scene and builds the numbered one.
        internal static void Load(int index)
        {
            foreach (GameObject obj in objects.ToList())
                Remove(obj);
            destroys.Clear();
            invokes.Clear();
            routines.Clear();
            touching.Clear();
            Application.loadedLevel = index;
            levels[index].build();
        }
    }
}
