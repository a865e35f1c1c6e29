// Stand-in for Unity's renderers, materials, sprites, camera, Animator and Tilemap. Nothing is drawn:
// art is a named placeholder with a size, and an Animator is a set of named states with a clip length.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material
    {
        public string name;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Material(string name) { this.name = name; }
        public void SetFloat(string property, float value) => floats[property] = value;
        public float GetFloat(string property) => floats.TryGetValue(property, out var v) ? v : 0;
        public bool HasFloat(string property) => floats.ContainsKey(property);
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        /// <summary>The placeholder art's size in units, centred on the object; set by the host.</summary>
        public Vector2 size = Vector2.one;
        public Bounds bounds
        {
            get => new Bounds(transform.position, transform.Scaled(size));
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int pixelWidth = 800, pixelHeight = 600;
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
        /// <summary>Orthographic: the screen centre is the camera's position, half the height is orthographicSize.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = orthographicSize / (pixelHeight / 2f);
            var c = transform.position;
            return new Vector3(c.x + (p.x - pixelWidth / 2f) * unit, c.y + (p.y - pixelHeight / 2f) * unit, c.z + p.z);
        }
    }

    public struct AnimatorStateInfo
    {
        public float length;
    }

    /// <summary>States the host defines by name, with a clip length and events that call a method by name.</summary>
    public class Animator : Behaviour
    {
        class State { public string name, whileBool; public float length; public bool loop, returns; public List<(float time, string method)> events = new List<(float, string)>(); }
        Dictionary<string, State> states = new Dictionary<string, State>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        HashSet<string> triggers = new HashSet<string>();
        State current, first;
        float time;

        /// <summary>For the host: adds a state; the first one added is the default. whileBool: played while that bool is true;
        /// returns: once the clip ends, the state of a true bool or the default one plays.</summary>
        public Animator AddState(string name, float length, bool loop = false, string whileBool = null, bool returns = false, params (float time, string method)[] events)
        {
            var s = new State { name = name, length = length, loop = loop, whileBool = whileBool, returns = returns };
            s.events.AddRange(events);
            states[name] = s;
            if (first == null) current = first = s;
            return this;
        }
        public string currentState => current?.name;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;

        public void Play(string stateName)
        {
            if (!states.TryGetValue(stateName, out var s)) { Debug.LogWarning($"Animator.Play: state '{stateName}' could not be found on {name}"); return; }
            if (s == current) return;
            current = s;
            time = 0;
        }

        public void SetBool(string name, bool value)
        {
            if (GetBool(name) == value) { bools[name] = value; return; }
            bools[name] = value;
            var s = states.Values.FirstOrDefault(x => x.whileBool == name);
            if (s == null) return;
            if (value) Play(s.name);
            else if (current == s) Play(first.name);
        }
        public void SetTrigger(string name) => triggers.Add(name);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { length = current?.length ?? 0 };

        internal override void Copied()
        {
            bools = new Dictionary<string, bool>(bools);
            triggers = new HashSet<string>(triggers);
        }

        /// <summary>Moves the current state's time on and calls the events it passes on every MonoBehaviour of this object.</summary>
        internal void Advance(float dt)
        {
            if (current == null || !enabled) return;
            var s = current;
            float from = time, to = time + dt;
            var passed = s.events.Where(e => e.time >= from && e.time < to).ToList();
            if (s.loop && to >= s.length && s.length > 0)
            {
                to -= s.length;
                passed.AddRange(s.events.Where(e => e.time < to));
            }
            time = s.loop ? to : Mathf.Min(to, s.length);
            foreach (var e in passed)
                if (gameObject.components.OfType<MonoBehaviour>().ToList().Count(m => m.enabled && Engine.Send(m, e.method)) == 0)
                    Debug.LogError($"'{name}' AnimationEvent '{e.method}' has no receiver!");
            if (s.returns && current == s && time >= s.length)
                Play(states.Values.FirstOrDefault(x => x.whileBool != null && GetBool(x.whileBool))?.name ?? first.name);
        }
    }
}

namespace UnityEngine.Tilemaps
{
    /// <summary>A grid whose origin is the tilemap's position.</summary>
    public class Tilemap : Component
    {
        public Vector3 cellSize = new Vector3(1, 1, 0);
        public Vector3Int WorldToCell(Vector3 p)
        {
            var o = transform.position;
            return new Vector3Int((int)System.Math.Floor((p.x - o.x) / cellSize.x), (int)System.Math.Floor((p.y - o.y) / cellSize.y), 0);
        }
        public Vector3 GetCellCenterWorld(Vector3Int c)
        {
            var o = transform.position;
            return new Vector3(o.x + (c.x + 0.5f) * cellSize.x, o.y + (c.y + 0.5f) * cellSize.y, o.z);
        }
    }
}
