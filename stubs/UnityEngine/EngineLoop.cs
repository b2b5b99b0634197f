// Stand-in for the Unity engine's player loop, coroutines, Instantiate and scene loading. EngineLoop
// is the stand-in's own driver (not Unity API): the host runs frames with it and the tests reset it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 60f;

        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static int _loading;
        private static int _frame;

        /// <summary>Runs one frame: a pending scene load, Start, Update, coroutines, LateUpdate, end of frame.</summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            _frame++;
            SceneManager.LoadPending();
            foreach (var mb in Behaviours())
            {
                if (!mb._started && Runs(mb))
                {
                    mb._started = true;
                    // A Start declared as IEnumerator only builds its iterator here, so its body
                    // never runs; Unity starts such a Start as a coroutine.
                    Call(mb, "Start", null);
                }
            }
            CallAll("Update");
            Resume(false);
            CallAll("LateUpdate");
            Resume(true);
            // While a web request is in flight, frames take their real time, as the network does.
            if (_coroutines.Exists(co => co.Wait is AsyncOperation operation && !operation.isDone))
            {
                Thread.Sleep(TimeSpan.FromSeconds(deltaTime));
            }
        }

        /// <summary>Runs frames of 1/60 s for the given span of simulated time.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Mathf.RoundToInt(seconds / FrameTime); i++) Frame(FrameTime);
        }

        /// <summary>Destroys every object and clears the engine's static state.</summary>
        public static void Reset()
        {
            foreach (var go in _objects.ToArray()) Destroy(go);
            _coroutines.Clear();
            _loading = 0;
            Time.time = 0;
            Time.deltaTime = 0;
            SceneManager.Clear();
        }

        /// <summary>Every live object, in creation order, for the host to look objects up.</summary>
        public static GameObject[] Objects() => _objects.ToArray();

        internal static void Register(GameObject go) => _objects.Add(go);

        internal static IEnumerable<GameObject> Roots()
        {
            foreach (var go in _objects.ToArray())
            {
                if (go.transform.parent == null) yield return go;
            }
        }

        /// <summary>Builds objects without lifecycle calls, then wakes the new active roots, as a scene load does.</summary>
        internal static void Build(Action build)
        {
            int first = _objects.Count;
            _loading++;
            try { build(); }
            finally { _loading--; }
            foreach (var go in _objects.GetRange(first, _objects.Count - first))
            {
                if (go.transform.parent == null && go.activeInHierarchy) Activated(go);
            }
        }

        private static bool Runs(MonoBehaviour mb) => !mb._destroyed && mb.enabled && mb.gameObject.activeInHierarchy;

        private static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in _objects.ToArray())
            {
                foreach (var c in go._components)
                {
                    if (c is MonoBehaviour mb) list.Add(mb);
                }
            }
            return list;
        }

        private static void CallAll(string method)
        {
            foreach (var mb in Behaviours())
            {
                if (mb._started && Runs(mb)) Call(mb, method, null);
            }
        }

        /// <summary>Calls a method by name as Unity does, private too; an exception is logged and the loop goes on.</summary>
        internal static object Call(MonoBehaviour mb, string method, object arg)
        {
            for (var type = mb.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (var m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != method || m.GetParameters().Length > 1) continue;
                    try
                    {
                        return m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogError(e.InnerException);
                        return null;
                    }
                }
            }
            return null;
        }

        internal static void Awaken(Component component)
        {
            if (_loading > 0 || !(component is MonoBehaviour mb)) return;
            if (!mb._awoken)
            {
                mb._awoken = true;
                Call(mb, "Awake", null);
            }
            if (Runs(mb)) Call(mb, "OnEnable", null);
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (_loading > 0 || go._destroyed) return;
            bool now = go.activeInHierarchy;
            if (!was && now) Activated(go);
            if (was && !now) Deactivated(go);
        }

        private static void Activated(GameObject go)
        {
            foreach (var c in go._components.ToArray()) Awaken(c);
            foreach (var child in go.transform._children.ToArray())
            {
                if (child.gameObject.activeSelf) Activated(child.gameObject);
            }
        }

        /// <summary>
        /// Only coroutines are stopped; unlike Unity, no OnDisable reaches the object's scripts.
        /// </summary>
        private static void Deactivated(GameObject go)
        {
            _coroutines.RemoveAll(co => ReferenceEquals(co.Owner.gameObject, go));
            foreach (var child in go.transform._children.ToArray()) Deactivated(child.gameObject);
        }

        /// <summary>
        /// Takes effect at once and calls neither OnDisable nor OnDestroy. Unity's Object.Destroy
        /// waits until the end of the frame and sends both.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (obj is Component component)
            {
                component._destroyed = true;
                component.gameObject._components.RemoveAll(c => ReferenceEquals(c, component));
                _coroutines.RemoveAll(co => ReferenceEquals(co.Owner, component));
                return;
            }
            var go = (GameObject)obj;
            foreach (var child in go.transform._children.ToArray()) Destroy(child.gameObject);
            go.transform.parent?._children.RemoveAll(t => ReferenceEquals(t, go.transform));
            foreach (var c in go._components) c._destroyed = true;
            go._destroyed = true;
            _objects.RemoveAll(o => ReferenceEquals(o, go));
            _coroutines.RemoveAll(co => ReferenceEquals(co.Owner.gameObject, go));
        }

        // Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            _coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner) => _coroutines.RemoveAll(co => ReferenceEquals(co.Owner, owner));

        private static void Step(Coroutine co)
        {
            while (true)
            {
                var top = co.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    _coroutines.Remove(co);
                    return;
                }
                if (!moved)
                {
                    co.Stack.Pop();
                    if (co.Stack.Count == 0)
                    {
                        _coroutines.Remove(co);
                        return;
                    }
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    co.Stack.Push(nested);
                    continue;
                }
                // A yielded Coroutine is kept as an ordinary wait and resumes on the next frame;
                // in Unity the caller waits until that coroutine finishes.
                co.Wait = top.Current;
                co.Frame = _frame;
                if (co.Wait is WaitForSeconds seconds) co.Until = Time.time + seconds.Seconds;
                return;
            }
        }

        private static void Resume(bool endOfFrame)
        {
            foreach (var co in _coroutines.ToArray())
            {
                if (!_coroutines.Contains(co)) continue;
                bool ready;
                switch (co.Wait)
                {
                    case WaitForEndOfFrame _:
                        ready = endOfFrame;
                        break;
                    case WaitForSeconds _:
                        ready = !endOfFrame && Time.time >= co.Until;
                        break;
                    case AsyncOperation operation:
                        ready = !endOfFrame && operation.isDone;
                        break;
                    default:
                        ready = !endOfFrame && co.Frame < _frame;
                        break;
                }
                if (ready) Step(co);
            }
        }

        // Instantiate

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root;
            _loading++;
            try
            {
                root = CopyTree(original, null, map, pairs);
                foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, map);
                root.name = original.name + "(Clone)";
                if (parent != null)
                {
                    // The clone's root lands exactly on the parent's position and rotation. With
                    // the original at (2,0,0) and the parent at (5,1,0), the offset is (3,1,0) and
                    // the root goes to (5,1,0). Unity keeps the original's transform as local
                    // values under the parent, giving (7,1,0) for an unrotated, unscaled parent.
                    var offset = parent.position - original.transform.position;
                    Move(root.transform, offset);
                    root.transform.rotation = parent.rotation;
                    root.transform.SetParent(parent);
                }
            }
            finally { _loading--; }
            if (root.activeInHierarchy) Activated(root);
            return root;
        }

        private static void Move(Transform t, Vector3 offset)
        {
            t.position += offset;
            foreach (var child in t._children) Move(child, offset);
        }

        private static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy._activeSelf = original._activeSelf;
            map[original] = copy;
            foreach (var c in original._components)
            {
                Component cc = c == original.transform && c.GetType() == typeof(Transform)
                    ? copy.transform
                    : (Component)Activator.CreateInstance(c.GetType(), true);
                if (cc != copy.transform) copy.Attach(cc);
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            copy.transform.SetParent(parent);
            foreach (var child in original.transform._children) CopyTree(child.gameObject, copy.transform, map, pairs);
            return copy;
        }

        /// <summary>Serialized fields (public or [SerializeField], and the engine's own state) are copied;
        /// references into the copied hierarchy point at the copies.</summary>
        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var type = from.GetType(); type != typeof(Component); type = type.BaseType)
            {
                bool engine = type.Namespace != null && type.Namespace.StartsWith("UnityEngine");
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
                    if (engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                    {
                        f.SetValue(to, Map(f.GetValue(from), map));
                    }
                }
            }
        }

        private static object Map(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Map(copy.GetValue(i), map), i);
                return copy;
            }
            // Other values, such as a List or a [Serializable] class instance, are shared by
            // reference between the original and the clone; Unity's Instantiate gives the clone
            // its own copies.
            return value;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Wait;
        internal float Until;
        internal int Frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Stack.Push(routine);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Func<bool> Done = () => true;

        public bool isDone => Done();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        private static readonly List<KeyValuePair<string, Action>> _scenes = new List<KeyValuePair<string, Action>>();
        private static int _active = -1;
        private static int _pending = -1;

        /// <summary>Stand-in only: the host registers its build list, a name and a build delegate a scene.</summary>
        public static void RegisterScene(string name, Action build) => _scenes.Add(new KeyValuePair<string, Action>(name, build));

        public static Scene GetActiveScene() => new Scene { name = _active < 0 ? "" : _scenes[_active].Key, buildIndex = _active };

        /// <summary>The load happens at the start of the next frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => _pending = sceneBuildIndex;

        /// <summary>
        /// An unknown name gives -1, which cancels any pending load without a message; Unity logs
        /// an error.
        /// </summary>
        public static void LoadScene(string sceneName) => _pending = _scenes.FindIndex(s => s.Key == sceneName);

        internal static void LoadPending()
        {
            if (_pending < 0) return;
            _active = _pending;
            _pending = -1;
            // Every root is destroyed, and since Destroy acts at once the old scene is gone before
            // the new one wakes. Unity keeps objects marked DontDestroyOnLoad.
            foreach (var go in EngineLoop.Roots()) Object.Destroy(go);
            // An index outside the registered scenes throws here, on the next frame; Unity logs an
            // error at the LoadScene call instead.
            EngineLoop.Build(_scenes[_active].Value);
        }

        internal static void Clear()
        {
            _scenes.Clear();
            _active = -1;
            _pending = -1;
        }
    }
}
