// Stand-in for UnityEngine's object model: Object, GameObject, Component, Transform, Behaviour and
// MonoBehaviour with coroutines. The frame loop that sends their messages is in Engine.cs.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;
        public override string ToString() => name + " (" + GetType().Name + ")";

        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => o is Object other ? this == other : o is null && destroyed;
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = Engine.Copy(original, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Wake(copy);
            return copy;
        }
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copy = Engine.Copy(original, parent);
            Engine.Wake(copy);
            return copy;
        }
        /// <summary>Removes the object at the end of the frame.</summary>
        public static void Destroy(Object obj) { if (obj) Engine.toDestroy.Add(obj); }

        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Live().SelectMany(g => g.components).OfType<T>().ToArray();
        public static T FindAnyObjectByType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T FindFirstObjectByType<T>() where T : Object => FindAnyObjectByType<T>();
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        /// <summary>A new object is in the loaded scene; one parented under a prefab is kept out of it.</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            inScene = true;
            Engine.objects.Add(this);
        }
        /// <summary>For the host: an object kept out of the scene, to be copied by Instantiate.</summary>
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go.inScene = false;
            Engine.objects.Remove(go);
            return go;
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            // Unlike Unity, where AddComponent on an active object runs the new component's Awake
            // and OnEnable before returning, this stub only adds it to the list.
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            var before = Engine.Subtree(this).Where(g => g.activeInHierarchy).ToList();
            activeSelf = value;
            if (!inScene) return;
            if (value) Engine.Wake(this);
            else
            {
                foreach (var g in before)
                {
                    Engine.coroutines.RemoveAll(c => c.owner.gameObject == g);
                    foreach (var b in g.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList())
                        Engine.Send(b, "OnDisable");
                }
            }
        }

        public bool CompareTag(string t) => tag == t;

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>()
        {
            foreach (var g in Engine.Subtree(this))
                if (g == this || g.activeInHierarchy)
                {
                    var c = g.GetComponent<T>();
                    if (c != null) return c;
                }
            return default;
        }
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().FirstOrDefault(g => g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        /// <summary>Throws for a destroyed component, as Unity does.</summary>
        public Transform transform => destroyed ? throw new MissingReferenceException($"The object of type '{GetType().Name}' has been destroyed but you are still trying to access it.") : gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        /// <summary>Gives a copy made by Instantiate its own mutable state.</summary>
        internal virtual void Copied() { }
    }

    public class MissingReferenceException : System.Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here: turning it off or on sends no OnDisable or OnEnable, which Unity's
        /// Behaviour.enabled property does on an active object.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            Engine.Resume(c);
            return c;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal int resumeFrame;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Position, rotation about z and scale, each relative to the parent.</summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// Read-only in this stub; in Unity, assigning parent works like SetParent(p) and keeps the
        /// world position.
        /// </summary>
        public Transform parent => parentTransform;
        /// <summary>Keeps the local values; a child takes its parent's place in or out of the scene.</summary>
        public void SetParent(Transform p)
        {
            // Unity's SetParent(p) keeps the world position, rotation and scale and changes the
            // local ones; this stub leaves the local values as they are, so the world pose moves
            // with the new parent.
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (p != null)
                foreach (var g in Engine.Subtree(gameObject))
                {
                    if (g.inScene && !p.gameObject.inScene) Engine.objects.Remove(g);
                    if (!g.inScene && p.gameObject.inScene) Engine.objects.Add(g);
                    g.inScene = p.gameObject.inScene;
                }
        }
        public Transform GetChild(int i) => children[i];

        Vector3 FromLocal(Vector3 p) => localPosition + localRotation * new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
        static float Div(float a, float b) => b == 0 ? 0 : a / b;
        Vector3 ToLocal(Vector3 p)
        {
            var q = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(Div(q.x, localScale.x), Div(q.y, localScale.y), Div(q.z, localScale.z));
        }
        public Vector3 TransformPoint(Vector3 p) => parent == null ? FromLocal(p) : parent.TransformPoint(FromLocal(p));
        Vector3 InverseTransformPoint(Vector3 p) => ToLocal(parent == null ? p : parent.InverseTransformPoint(p));

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }
        public Vector3 lossyScale
        {
            get
            {
                var s = parent == null ? Vector3.one : parent.lossyScale;
                return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
            }
        }
        /// <summary>A size in this object's space, measured in the world: scaled by the parents too, rotation ignored.</summary>
        internal Vector3 Scaled(Vector2 size) { var s = lossyScale; return new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0); }
        public Vector3 right
        {
            get => rotation * Vector3.right;
            set => rotation = Quaternion.FromToRotation(Vector3.right, value);
        }
        public void Translate(Vector3 v) => position += rotation * v;
    }

    [System.AttributeUsage(System.AttributeTargets.Field)] public class SerializeField : System.Attribute { }
    [System.AttributeUsage(System.AttributeTargets.Field)] public class HideInInspector : System.Attribute { }
    /// <summary>
    /// Header, Tooltip and Range drop their constructor arguments here, while Unity's attributes
    /// keep them as public fields for the Inspector.
    /// </summary>
    public class HeaderAttribute : System.Attribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : System.Attribute { public TooltipAttribute(string tooltip) { } }
    public class RangeAttribute : System.Attribute { public RangeAttribute(float min, float max) { } }
}
