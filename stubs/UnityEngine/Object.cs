// Stand-in for the Unity engine: objects, GameObjects, components and transforms, with only the
// members the game's scripts call. Not Unity's code; behaviour follows Unity's documentation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;
        private string _name;

        public virtual string name { get { return _name; } set { _name = value; } }

        private static bool IsNull(Object o) => o is null || o._destroyed;

        public static implicit operator bool(Object o) => !IsNull(o);

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);

        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original) => EngineLoop.Clone(original, null);

        public static GameObject Instantiate(GameObject original, Transform parent) => EngineLoop.Clone(original, parent);

        public static void Destroy(Object obj) => EngineLoop.Destroy(obj);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            EngineLoop.Register(this);
        }

        public Transform transform { get; private set; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal void Attach(Component component)
        {
            component._gameObject = this;
            if (component is Transform t && t != transform)
            {
                // A RectTransform takes the place of the plain Transform, as in Unity.
                _components.Remove(transform);
                t.CopyPose(transform);
                transform = t;
            }
            _components.Add(component);
        }

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T), true);
            Attach(component);
            if (activeInHierarchy) EngineLoop.Awaken(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (var c in _components)
            {
                if (c is T found) return found;
            }
            return default(T);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            EngineLoop.ActiveChanged(this, was);
        }

        /// <summary>Calls the named method (private too) on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var c in _components.ToArray())
            {
                if (c is MonoBehaviour mb) EngineLoop.Call(mb, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject.transform;
        public override string name => _gameObject.name;
        public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }

        public T GetComponent<T>() => _gameObject.GetComponent<T>();

        public bool CompareTag(string tag) => _gameObject.CompareTag(tag);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain flag here: toggling it calls nothing, whereas Unity calls OnEnable or OnDisable
        /// on a MonoBehaviour.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool _awoken;
        [NonSerialized] internal bool _started;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine);

        public Coroutine StartCoroutine(string methodName) => EngineLoop.StartCoroutine(this, (IEnumerator)EngineLoop.Call(this, methodName, null));

        public void StopAllCoroutines() => EngineLoop.StopCoroutines(this);

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        private Vector3 _position;
        private Quaternion _rotation = Quaternion.identity;
        [NonSerialized] private Transform _parent;
        [NonSerialized] internal readonly List<Transform> _children = new List<Transform>();

        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>World position; a moving parent does not carry its children.</summary>
        public Vector3 position { get { return _position; } set { _position = value; } }

        public Quaternion rotation { get { return _rotation; } set { _rotation = value.Normalized(); } }

        /// <summary>
        /// Write-only here; Unity's eulerAngles can also be read back.
        /// </summary>
        public Vector3 eulerAngles { set { _rotation = Quaternion.Euler(value.x, value.y, value.z); } }

        public Vector3 right => _rotation * Vector3.right;

        public Transform parent => _parent;

        internal void CopyPose(Transform other)
        {
            _position = other._position;
            _rotation = other._rotation;
            localScale = other.localScale;
        }

        /// <summary>Keeps the world pose, as Unity's SetParent(parent) does.</summary>
        public void SetParent(Transform parent)
        {
            bool was = gameObject.activeInHierarchy;
            _parent?._children.Remove(this);
            _parent = parent;
            _parent?._children.Add(this);
            EngineLoop.ActiveChanged(gameObject, was);
        }

        /// <summary>
        /// Matches direct children by exact name only and gives null otherwise. Unity's
        /// Transform.Find also accepts a slash-separated path to a deeper child.
        /// </summary>
        public Transform Find(string name) => _children.Find(c => c.name == name);

        public Transform GetChild(int index) => _children[index];
    }

    public class RectTransform : Transform
    {
    }
}
