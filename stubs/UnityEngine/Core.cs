/*
 * Stand-in for the Unity engine, not the engine: objects, components, transforms and the frame
 * that runs the scripts, as the game's scripts use them. Engine is the host's side: the example
 * program builds scenes, feeds input and runs frames through it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("example")]
[assembly: InternalsVisibleTo("Tests")]

namespace UnityEngine
{
    public class Object
    {
        string ownName;
        public virtual string name { get => ownName; set => ownName = value; }

        /// <summary>
        /// Only null is false in this stub, unlike Unity, where a destroyed object also tests
        /// false.
        /// </summary>
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null);

        // Clones the component's object, its components and children, and gives the clone's
        // component; the clone is active even where the original, a prefab, is kept inactive out
        // of the scene.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // The original must be a component in this stub, so a GameObject fails the cast,
            // unlike Unity, which clones any Object; the clone also keeps its name, without the
            // "(Clone)" that Unity adds.
            GameObject source = ((Component)original).gameObject;
            GameObject copy = source.Clone(null);
            copy.active = true;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy.components[source.components.IndexOf((Component)original)];
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public AudioSource audio => GetComponent<AudioSource>();

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public Component GetComponent(string type) => gameObject.GetComponent(type);

        /// <summary>
        /// A shallow copy in this stub: reference fields still point at the original's objects,
        /// unlike Unity's Instantiate, which points references inside the cloned hierarchy at their
        /// clones.
        /// </summary>
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored in this stub, unlike Unity, which adds the required component when
        /// the script is added.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        List<(IEnumerator body, float resumeAt)> routines = new List<(IEnumerator, float)>();

        public static void print(object message) => Debug.Log(message);

        // Runs the routine up to its first yield at once, then on later frames.
        public void StartCoroutine(IEnumerator routine) => Advance((routine, 0));

        internal void RunCoroutines()
        {
            var due = routines.Where(r => Time.time >= r.resumeAt).ToList();
            routines.RemoveAll(due.Contains);
            foreach (var r in due)
                Engine.Guard(() => Advance(r));
        }

        void Advance((IEnumerator body, float resumeAt) r)
        {
            if (r.body.MoveNext())
                routines.Add((r.body, Time.time + (r.body.Current is WaitForSeconds w ? w.seconds : 0)));
        }

        internal override Component Copy()
        {
            var copy = (MonoBehaviour)base.Copy();
            copy.started = false;
            copy.routines = new List<(IEnumerator, float)>();
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public bool active { get; set; } = true;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        internal bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // A public string field that the script leaves null starts empty, as the engine's
        // serialized fields do.
        public Component AddComponent(Type type)
        {
            // No Awake or OnEnable runs here in this stub, unlike Unity, which calls them from
            // AddComponent.
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            foreach (var f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (f.FieldType == typeof(string) && f.GetValue(c) == null)
                    f.SetValue(c, "");
            return c;
        }

        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);

        public Camera camera => GetComponent<Camera>();
        public GUIText guiText => GetComponent<GUIText>();
        public Renderer renderer => GetComponent<Renderer>();
        public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();

        /// <summary>
        /// The name is matched whole in this stub, unlike Unity, which also takes a path through
        /// the hierarchy with slashes.
        /// </summary>
        public static GameObject Find(string name) => scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        /// <summary>
        /// Any tag is accepted and one not found gives null in this stub, unlike Unity, which
        /// throws for a tag that is not defined.
        /// </summary>
        public static GameObject FindWithTag(string tag) => scene.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (var child in transform.children)
                child.gameObject.SetActiveRecursively(state);
        }

        internal GameObject Clone(Transform parent)
        {
            var copy = new GameObject(name) { tag = tag, layer = layer, active = active };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            foreach (var c in components.Where(c => !(c is Transform)))
            {
                Component k = c.Copy();
                k.gameObject = copy;
                copy.components.Add(k);
            }
            foreach (var child in transform.children.ToList())
                child.gameObject.Clone(copy.transform);
            return copy;
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        internal Quaternion localRotation { get; set; } = Quaternion.identity;

        internal Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        internal Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : parent.rotation.inverse * value;
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right => rotation * Vector3.right;

        public void Rotate(float x, float y, float z) => Rotate(x, y, z, Space.Self);

        public void Rotate(float x, float y, float z, Space relativeTo)
        {
            Quaternion turn = Quaternion.Euler(new Vector3(x, y, z));
            if (relativeTo == Space.Self)
                localRotation = localRotation * turn;
            else
                rotation = turn * rotation;
        }

        public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);
        public void LookAt(Transform target) => forward = target.position - position;
        public Vector3 TransformPoint(Vector3 point) => position + rotation * point;
        public Vector3 InverseTransformPoint(Vector3 point) => rotation.inverse * (point - position);

        internal bool IsChildOf(Transform other) => this == other || (parent != null && parent.IsChildOf(other));
    }

    // The host's side of the engine: the scene, the frame, input and what the GUI drew.
    internal static class Engine
    {
        static Engine()
        {
            // As the engine's runtime does, an exception on a script's own thread is logged and
            // ends that thread only.
            System.Runtime.ExceptionServices.ExceptionHandling.SetUnhandledExceptionHandler(e =>
            {
                Debug.Log("Unhandled " + e.GetType().Name + ": " + e.Message);
                return true;
            });
        }

        internal static int LevelToLoad = -1;
        internal static bool Quitting;

        internal static void Clear()
        {
            GameObject.scene.Clear();
            LevelToLoad = -1;
            Quitting = false;
            Time.timeScale = 1;
            RenderSettings.skybox = null;
            GUI.Clear();
            Input.Set(new string[0], false);
        }

        internal static IEnumerable<T> Live<T>() =>
            GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

        static bool Running(MonoBehaviour s) => s.enabled && s.started && s.gameObject.activeInHierarchy;

        // Start once, before the first Update, for enabled scripts on active objects; then Update,
        // coroutines and OnGUI.
        internal static void Frame()
        {
            foreach (var s in Live<MonoBehaviour>())
                if (s.enabled && !s.started && s.gameObject.activeInHierarchy)
                {
                    s.started = true;
                    Call(s, "Start");
                }
            foreach (var s in Live<MonoBehaviour>().Where(Running))
                Call(s, "Update");
            foreach (var s in Live<MonoBehaviour>())
                s.RunCoroutines();
            GUI.Drawn = new List<string>();
            foreach (var s in Live<MonoBehaviour>().Where(Running))
            {
                GUI.BeginCall();
                Call(s, "OnGUI");
            }
            Time.time += Time.deltaTime;
        }

        // Calls the method on every started script that has it; tells how many had it.
        internal static int Broadcast(string method, params object[] args) =>
            Live<MonoBehaviour>().Count(s => s.started && Call(s, method, args));

        internal static bool Call(MonoBehaviour script, string method, params object[] args)
        {
            MethodInfo m = script.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                null, args.Select(a => a.GetType()).ToArray(), null);
            if (m == null)
                return false;
            Guard(() => m.Invoke(script, args));
            return true;
        }

        // An exception in one call is printed, and the frame goes on.
        internal static void Guard(Action call)
        {
            try
            {
                call();
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null)
                    e = e.InnerException;
                Debug.Log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace?.Split('\n').FirstOrDefault());
            }
        }
    }
}
