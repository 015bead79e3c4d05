// A plain stand-in for the Unity engine, written so that the game's scripts build and run outside
// the Unity editor; it is not Unity's code. It holds only what src/ and the example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        /// <summary>
        /// Destroys at once here, unlike Unity, where Object.Destroy takes effect only after the
        /// current Update loop; the object compares equal to null right after the call.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj) obj.OnDestroyed();
        }

        internal virtual void OnDestroyed() => destroyed = true;

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Host.Refresh(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour) Host.Refresh(behaviour);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public bool CompareTag(string tag) => this.tag == tag;
        /// <summary>
        /// Any string works as a tag here; Unity throws for a tag that is not defined in the Tag
        /// Manager.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Host.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);

        public void SendMessage(string methodName, object value = null)
        {
            if (Message(methodName, value) == 0) Debug.LogError($"SendMessage {methodName} has no receiver!");
        }

        internal int Message(string methodName, object value) =>
            components.OfType<MonoBehaviour>().ToList().Count(b => b.Call(methodName, value));

        internal override void OnDestroyed()
        {
            foreach (Transform child in transform) Destroy(child.gameObject);
            destroyed = true;
            components.ForEach(c => c.destroyed = true);
            Host.Refresh(this);
            transform.SetParent(null);
            Host.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                isEnabled = value;
                if (this is MonoBehaviour behaviour) Host.Refresh(behaviour);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, isOn, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            if (coroutine.Step()) Host.coroutines.Add(coroutine);
            return coroutine;
        }

        // Calls a script's message method, private or public, as Unity does; an exception is logged
        // and the frame goes on.
        internal bool Call(string methodName, object value = null)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return false;
            var parameters = method.GetParameters();
            if (parameters.Length > 0 && value is IConvertible && !parameters[0].ParameterType.IsInstanceOfType(value))
                value = Convert.ChangeType(value, parameters[0].ParameterType);
            try
            {
                method.Invoke(this, parameters.Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError($"{e.InnerException.GetType().Name}: {e.InnerException.Message}");
            }
            return true;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        float resumeAt;

        // Runs the routine to its next yield once its wait is over; false when it has ended.
        internal bool Step()
        {
            if (Time.time < resumeAt) return true;
            if (!routine.MoveNext()) return false;
            resumeAt = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Transform parent { get; private set; }

        public Vector3 position
        {
            // Adds only the parent's position, unlike Unity, which also applies the parents'
            // rotation and scale.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            var world = position;
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
            if (worldPositionStays) position = world;
            Host.Refresh(gameObject);
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    /// <summary>
    /// The host's part: what the Unity player does around the scripts. The example and the tests
    /// register the scenes, run frames, deliver input and start and end contacts through it.
    /// </summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly List<(Collider2D a, Collider2D b)> contacts = new List<(Collider2D, Collider2D)>();
        static bool building;
        static float fixedTime;

        public static IReadOnlyList<GameObject> Objects => objects;
        public static bool quitRequested { get; internal set; }

        /// <summary>Adds a scene to the build list; its builder creates the scene's objects.</summary>
        public static void RegisterScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>Runs one frame that lasts the given real time.</summary>
        public static void Frame(float seconds)
        {
            Time.frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            var running = coroutines.ToList();
            foreach (var b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
                FixedStep();
            foreach (var b in Behaviours()) if (b.isOn && b.started) b.Call("Update");
            // Coroutines end here when their owner is disabled, unlike Unity, where disabling a
            // behaviour leaves its coroutines running and only deactivating or destroying its
            // object stops them.
            foreach (var c in running) if (!c.owner.isOn || !c.Step()) coroutines.Remove(c);
            if (SceneManager.pending is int index) Load(index);
        }

        /// <summary>Starts a contact between two objects' colliders.</summary>
        public static void Touch(GameObject a, GameObject b) => Contact(a.GetComponent<Collider2D>(), b.GetComponent<Collider2D>(), true);

        /// <summary>Ends a contact between two objects' colliders.</summary>
        public static void Untouch(GameObject a, GameObject b) => Contact(a.GetComponent<Collider2D>(), b.GetComponent<Collider2D>(), false);

        /// <summary>Performs every input action of that name, with a value kept while held; false for an unknown name.</summary>
        public static bool Perform(string action, Vector2 value = default) => EachAction(action, a => a.Perform(value));

        /// <summary>Releases every input action of that name; false for an unknown name.</summary>
        public static bool Release(string action) => EachAction(action, a => a.Release());

        static bool EachAction(string name, Action<InputAction> act)
        {
            var found = InputActionMap.all.SelectMany(m => m.actions).Where(a => a.name == name).ToList();
            found.ForEach(act);
            return found.Count > 0;
        }

        static List<MonoBehaviour> Behaviours() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.isOn).ToList();

        static void FixedStep()
        {
            foreach (var b in Behaviours()) if (b.started) b.Call("FixedUpdate");
            // Bodies move by velocity alone, with no gravity or collision response, unlike a
            // default dynamic Rigidbody2D in Unity.
            foreach (var body in objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody2D>()).Where(r => r != null).ToList())
                body.transform.position += (Vector3)(body.linearVelocity * Time.fixedDeltaTime);
            contacts.RemoveAll(c => !c.a || !c.b);
            // Only triggers get a stay message here; Unity also sends OnCollisionStay2D for
            // touching non-trigger colliders.
            foreach (var (a, b) in contacts.ToList())
                if ((a.isTrigger || b.isTrigger) && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                    Send(a, b, "OnTriggerStay2D");
        }

        static void Contact(Collider2D a, Collider2D b, bool start)
        {
            if (start) contacts.Add((a, b));
            else contacts.RemoveAll(c => (c.a == a && c.b == b) || (c.a == b && c.b == a));
            // Contacts start and end only through Touch and Untouch and need no Rigidbody2D,
            // unlike Unity, which detects contacts itself and needs a Rigidbody2D on one of the
            // pair.
            Send(a, b, (a.isTrigger || b.isTrigger ? "OnTrigger" : "OnCollision") + (start ? "Enter2D" : "Exit2D"));
        }

        static void Send(Collider2D a, Collider2D b, string message)
        {
            bool trigger = message.StartsWith("OnTrigger");
            a.gameObject.Message(message, trigger ? b : new Collision2D(b.gameObject));
            b.gameObject.Message(message, trigger ? a : new Collision2D(a.gameObject));
        }

        // Awake and OnEnable when a behaviour first becomes active and enabled, OnEnable/OnDisable
        // when that changes; nothing while a scene is being built.
        internal static void Refresh(MonoBehaviour b)
        {
            if (building) return;
            bool on = b.enabled && b.gameObject.activeInHierarchy && !b.gameObject.destroyed;
            if (on && !b.awoken)
            {
                b.awoken = true;
                b.Call("Awake");
            }
            if (on == b.isOn) return;
            b.isOn = on;
            b.Call(on ? "OnEnable" : "OnDisable");
        }

        internal static void Refresh(GameObject o)
        {
            foreach (var b in o.components.OfType<MonoBehaviour>().ToList()) Refresh(b);
            foreach (Transform child in o.transform) Refresh(child.gameObject);
        }

        // Destroys the old scene's objects, builds the new scene and wakes its objects in creation
        // order, [DefaultExecutionOrder] first.
        static void Load(int index)
        {
            SceneManager.pending = null;
            foreach (var o in objects.Where(o => o.transform.parent == null).ToList()) Object.Destroy(o);
            contacts.Clear();
            coroutines.Clear();
            InputActionMap.all.Clear();
            SceneManager.active = new Scene { name = scenes[index].name, buildIndex = index };
            building = true;
            scenes[index].build();
            building = false;
            foreach (var b in objects.SelectMany(o => o.components.OfType<MonoBehaviour>())
                         .OrderBy(b => b.GetType().GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0).ToList())
                Refresh(b);
        }
    }
}
