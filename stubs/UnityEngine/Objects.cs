// Stand-in for the Unity 3.x engine (not Unity's code): scene objects and components, no rendering, no physics.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName;
        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static void Destroy(Object obj) { Engine.MarkDestroy(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.kept = true;
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            // The clone ignores the rotation and copies no children, where Unity applies the
            // rotation and clones the whole hierarchy.
            GameObject clone = new GameObject(source.name + "(Clone)");
            clone.transform.position = position;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component copy = (Component)c.MemberwiseCloneComponent();
                copy.gameObject = clone;
                MonoBehaviour script = copy as MonoBehaviour;
                if (script != null) script.awoken = script.started = false;
                clone.Attach(copy);
            }
            return clone;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool kept;
        internal bool isAsset;
        private bool activeSelf = true;
        public Transform transform;

        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (!asset) Engine.objects.Add(this);
        }

        public bool active
        {
            get { return activeSelf; }
            set
            {
                activeSelf = value;
                if (value) foreach (Component c in components.ToArray()) Engine.AwakeIfReady(c as MonoBehaviour);
            }
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components) if (c is T) return (T)c;
            // A missing component of a non-abstract type from this assembly is made and attached,
            // where Unity returns null.
            if (typeof(T).Assembly != typeof(GameObject).Assembly || typeof(T).IsAbstract) return null;
            T made = (T)System.Activator.CreateInstance(typeof(T), true);
            made.gameObject = this;
            Attach(made);
            return made;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            Attach(c);
            return c;
        }

        internal void Attach(Component c)
        {
            components.Add(c);
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && !isAsset)
            {
                Engine.behaviours.Add(b);
                Engine.AwakeIfReady(b);
            }
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value)
        {
            // A message nobody receives passes silently, while Unity's SendMessage logs an error
            // by default.
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null) Engine.Call(b, methodName, value);
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.objects)
                if (go.name == name && go.active && !go.destroyed) return go;
            // A name with no active live match yields a new empty object instead of Unity's null.
            return new GameObject(name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public Renderer renderer { get { return gameObject.renderer; } }
        public AudioSource audio { get { return gameObject.audio; } }
        public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
        public Animation animation { get { return gameObject.animation; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        internal object MemberwiseCloneComponent() { return MemberwiseClone(); }
    }

    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
            }
        }
        public int GetChildCount() { return children.Count; }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
        /// <summary>
        /// Does nothing, so rotation never changes, unlike Unity.
        /// </summary>
        public void Rotate(Vector3 eulerAngles) { }
        public void Translate(float x, float y, float z) { position = position + new Vector3(x, y, z); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Engine.StartRoutine(this, routine);
            return new Coroutine();
        }

        public void Invoke(string methodName, float time) { Engine.pending.Add(new Engine.Pending(this, methodName, Time.time + time)); }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Rigidbody : Component
    {
        internal bool sleeping;
        private Vector3 v;
        public Vector3 velocity { get { return v; } set { v = value; sleeping = false; } }
        public void Sleep() { sleeping = true; }
        public void WakeUp() { sleeping = false; }
    }

    public class Animation : Behaviour
    {
        /// <summary>
        /// Plays nothing and changes no state.
        /// </summary>
        public void Play() { }
    }

    public class Collider : Component { }

    public class Collision
    {
        public Collider collider;
    }
}
