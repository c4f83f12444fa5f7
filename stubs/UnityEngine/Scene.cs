// Stand-in for the Unity engine (no renderer): objects, the scene hierarchy, components and their life cycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string mName;
        public virtual string name { get => mName; set => mName = value; }

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object x, Object y) => Alive(x) || Alive(y) ? ReferenceEquals(x, y) : true;
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static void Destroy(Object obj) { if (obj) Engine.destroyQueue.Add(obj); }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>();
            var copy = source.Clone(map);
            copy.name = source.name + "(Clone)";
            foreach (var value in map.Values.ToList())
                if (value is GameObject g) g.isAsset = false;
                else if (!(value is Transform)) Engine.Remap((Component)value, map);
            if (parent) copy.transform.SetParent(parent, false);
            else
            {
                Engine.roots.Add(copy);
                copy.Activate();
            }
            return (T)map[original];
        }

        public static T FindObjectOfType<T>() where T : Object => Engine.SceneComponents().OfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.SceneComponents().OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        bool active = true;

        public GameObject(string name = "New Game Object") : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            // Every object gets a RectTransform here, where Unity gives a plain Transform to
            // objects without UI components, so casting transform to RectTransform succeeds in
            // this stub.
            Attach(new RectTransform());
            if (inScene) Engine.roots.Add(this);
            else isAsset = true;
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent ? transform.parent.gameObject.activeInHierarchy : !isAsset);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            // Only Awake runs on activation. OnEnable and OnDisable, which Unity calls when the
            // active state changes, are not called here.
            if (value) Activate();
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (activeInHierarchy) Engine.Awake(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        internal void Activate()
        {
            if (!activeInHierarchy) return;
            foreach (var c in components.ToList()) Engine.Awake(c);
            foreach (var child in transform.children.ToList()) child.gameObject.Activate();
        }

        internal GameObject Clone(Dictionary<object, object> map)
        {
            var copy = new GameObject(name, false) { active = active };
            copy.components.Clear();
            map[this] = copy;
            foreach (var c in components)
            {
                var cc = c.CloneComponent();
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (var child in transform.children)
                child.gameObject.Clone(map).transform.SetParent(copy.transform, false);
            return copy;
        }

        public static GameObject Find(string name)
        {
            var parts = name.Split('/');
            if (parts.Length == 1) return Engine.SceneComponents().OfType<Transform>().FirstOrDefault(t => t.name == name)?.gameObject;
            var root = Engine.roots.FirstOrDefault(g => g.name == parts[0] && g.activeInHierarchy);
            var found = root ? root.transform.Find(string.Join("/", parts.Skip(1))) : null;
            return found && found.gameObject.activeInHierarchy ? found.gameObject : null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            void Walk(Transform t)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) return;
                found.AddRange(t.gameObject.components.OfType<T>());
                foreach (var child in t.children) Walk(child);
            }
            Walk(transform);
            return found.ToArray();
        }

        internal virtual Component CloneComponent()
        {
            // The copy is shallow, so fields holding lists or other plain objects stay shared with
            // the original. Remap replaces only references to objects inside the copied hierarchy,
            // Object arrays and UnityEvents. Unity's Instantiate gives the copy its own serialized
            // lists and arrays.
            var c = (Component)MemberwiseClone();
            c.awoken = c.started = false;
            return c;
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform mParent;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation;

        public Transform parent
        {
            get => mParent;
            set => SetParent(value);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => mParent ? Vector3.Scale(mParent.lossyScale, localScale) : localScale;

        public Vector3 position
        {
            // Rotation is ignored: the world position adds the parent's position and its scaled
            // local offset, so a parent at (10, 0, 0) with scale 2 puts a child at local (1, 1, 0)
            // at (12, 2, 0) however either is rotated. Unity also rotates the offset by the
            // parents' rotations.
            get => mParent ? mParent.position + Vector3.Scale(mParent.lossyScale, localPosition) : localPosition;
            set
            {
                if (!mParent) { localPosition = value; return; }
                Vector3 s = mParent.lossyScale, d = value - mParent.position;
                localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            var world = position;
            if (mParent) mParent.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            mParent = newParent;
            if (newParent) newParent.children.Add(this);
            else if (!gameObject.isAsset) Engine.roots.Add(gameObject);
            if (worldPositionStays) position = world;
            gameObject.Activate();
        }

        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        internal override Component CloneComponent()
        {
            var t = (Transform)base.CloneComponent();
            t.children = new List<Transform>();
            t.mParent = null;
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        /// <summary>
        /// Computed from sizeDelta alone, as if the pivot were the center and the anchors met at
        /// one point, while Unity also takes anchors and pivot into account. anchoredPosition above
        /// is likewise just localPosition. For example, sizeDelta (100, 40) gives x -50, y -20,
        /// width 100, height 40.
        /// </summary>
        public Rect rect => new Rect(sizeDelta * -0.5f, sizeDelta);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here: Step calls Start and Update on disabled behaviours too, whereas
        /// Unity skips them while enabled is false.
        /// </summary>
        public bool enabled = true;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : YieldInstruction, IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal object waitingOn;
        internal float resumeAt;
        internal bool done;
        internal int frame;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, frame = Engine.frame };
            co.stack.Push(routine);
            Engine.coroutines.Add(co);
            Engine.Resume(co);
            return co;
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Invoke { owner = this, method = methodName, at = Time.time + time, rate = repeatRate });

        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
    }

    // The host's frame loop: Step runs one frame of the given length, as the engine's player loop would.
    public static class Engine
    {
        internal class Invoke { public MonoBehaviour owner; public string method; public float at, rate; }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invoke> invokes = new List<Invoke>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static int frame;
        public static IEnumerable<GameObject> Roots => roots.ToList();

        internal static IEnumerable<Component> SceneComponents()
        {
            IEnumerable<Component> Walk(GameObject g) => g.activeInHierarchy
                ? g.components.Concat(g.transform.children.SelectMany(c => Walk(c.gameObject))) : Enumerable.Empty<Component>();
            return roots.ToList().SelectMany(Walk).Where(c => c);
        }

        static object Call(Component c, string name)
        {
            var key = (c.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = c.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            try
            {
                return m?.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        internal static void Awake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            Call(c, "Awake");
        }

        public static void Step(float dt)
        {
            UnityEngine.Networking.UnityWebRequest.WaitForPending();
            Time.deltaTime = dt;
            Time.time += dt;
            frame++;
            foreach (var c in SceneComponents().OfType<MonoBehaviour>().Where(m => m.awoken && !m.started).ToList())
            {
                c.started = true;
                if (Call(c, "Start") is IEnumerator routine) c.StartCoroutine(routine);
            }
            foreach (var c in SceneComponents().OfType<MonoBehaviour>().Where(m => m.started).ToList())
                if (c && c.gameObject.activeInHierarchy) Call(c, "Update");
            foreach (var co in coroutines.ToList())
                if (co.frame != frame) Resume(co);
            foreach (var i in invokes.ToList())
                if (i.owner && Time.time >= i.at && invokes.Contains(i))
                {
                    i.at += i.rate;
                    Call(i.owner, i.method);
                }
            FlushDestroyed();
        }

        public static void Run(float seconds, float dt = 1 / 30f)
        {
            for (float t = 0; t < seconds - dt / 2; t += dt) Step(dt);
        }

        // Clears the scene and timers, as loading an empty scene would.
        public static void Reset()
        {
            foreach (var g in roots.ToList()) Object.Destroy(g);
            FlushDestroyed();
            coroutines.Clear();
            invokes.Clear();
            Resources.cache.Clear();
        }

        static void FlushDestroyed()
        {
            foreach (var o in destroyQueue.ToList())
            {
                var go = o as GameObject;
                if (go == null)
                {
                    if (!(o is Component c)) { o.destroyed = true; continue; }
                    if (c is Transform) go = c.gameObject;
                    else
                    {
                        if (c.awoken) Call(c, "OnDestroy");
                        c.gameObject.components.Remove(c);
                        c.destroyed = true;
                        continue;
                    }
                }
                if (go.destroyed) continue;
                foreach (var c in go.transform.GetComponentsInChildren<Component>(true))
                    if (c.awoken && !(c is Transform)) Call(c, "OnDestroy");
                foreach (var c in go.transform.GetComponentsInChildren<Component>(true)) c.destroyed = c.gameObject.destroyed = true;
                if (go.transform.parent) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
            }
            destroyQueue.Clear();
            coroutines.RemoveAll(co => co.done || !co.owner);
            invokes.RemoveAll(i => !i.owner);
        }

        internal static void Resume(Coroutine co)
        {
            if (co.done) return;
            if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; return; }
            switch (co.waitingOn)
            {
                case WaitForSeconds _ when Time.time < co.resumeAt - 1e-4f: return;
                case Coroutine other when !other.done: return;
                case AsyncOperation op when !op.isDone: return;
            }
            co.waitingOn = null;
            while (co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    break;
                }
                if (!more) { co.stack.Pop(); continue; }
                if (top is CustomYieldInstruction) return;
                var y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitingOn = y;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
            co.done = true;
        }

        internal static void Remap(Component c, Dictionary<object, object> map)
        {
            for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
                    else if (v is Object[] array && array.Any(x => x != null && map.ContainsKey(x)))
                    {
                        var copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (array[i] != null && map.TryGetValue(array[i], out var m)) copy.SetValue(m, i);
                        f.SetValue(c, copy);
                    }
                    else if (v is Events.UnityEvent e) f.SetValue(c, e.Copy());
                }
        }
    }
}
