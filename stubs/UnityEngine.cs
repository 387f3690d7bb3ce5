// Stand-in for Unity's UnityEngine library: only the members that the scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 right => new Vector2(1, 0);

        public static Vector2 up => new Vector2(0, 1);

        public static Vector2 operator -(Vector2 v) => new Vector2(-v.x, -v.y);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float a;
    }

    public struct Bounds
    {
        public Vector3 min;
        public Vector3 max;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.min = new Vector3(center.x - 0.5f * size.x, center.y - 0.5f * size.y, center.z - 0.5f * size.z);
            this.max = new Vector3(center.x + 0.5f * size.x, center.y + 0.5f * size.y, center.z + 0.5f * size.z);
        }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;

        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public enum KeyCode
    {
        Space,
        Alpha5,
        Escape
    }

    public class HideInInspector : Attribute
    {
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));

        public static float Round(float f) => (float)Math.Round(f);
    }

    public static class Random
    {
        static System.Random random = new System.Random(0);

        /// <summary>
        /// Seeded with 0, so every run draws the same sequence, unlike Unity, which seeds
        /// differently each run.
        /// </summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    public static class Input
    {
        public static Dictionary<string, float> held = new Dictionary<string, float>();
        internal static HashSet<string> last = new HashSet<string>();

        /// <summary>
        /// Returns the held value at once, with none of the smoothing Unity applies to keyboard
        /// axes.
        /// </summary>
        public static float GetAxis(string axisName) => held.TryGetValue(axisName, out var value) ? value : 0;

        public static bool GetButton(string buttonName) => held.ContainsKey(buttonName);

        public static bool GetButtonDown(string buttonName) => held.ContainsKey(buttonName) && !last.Contains(buttonName);

        public static bool GetButtonUp(string buttonName) => !held.ContainsKey(buttonName) && last.Contains(buttonName);

        public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString());

        public static bool GetKeyUp(KeyCode key) => GetButtonUp(key.ToString());
    }

    public static class Application
    {
        public static string loadedLevelName = "";

        public static void LoadLevel(string name) => Engine.loading = name;

        public static void Quit() => Engine.quit = true;
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object x, Object y) => Dead(x) ? Dead(y) : ReferenceEquals(x, y);

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object exists) => !Dead(exists);

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Copy((GameObject)original, map);
            foreach (var part in map.Values)
            {
                for (var type = part.GetType(); type != null; type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(part) is Object value && map.TryGetValue(value, out var mapped))
                        {
                            field.SetValue(part, mapped);
                        }
                    }
                }
            }
            copy.transform.parent = null;
            copy.transform.position = position;
            Engine.Wake();
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = (GameObject)original.MemberwiseClone();
            map[original] = copy;
            Engine.objects.Add(copy);
            copy.components = new List<Component>();
            foreach (var component in original.components)
            {
                var part = (Component)component.MemberwiseClone();
                if (part is Animator animator)
                {
                    animator.bools = new Dictionary<string, bool>(animator.bools);
                }
                map[component] = part;
                copy.components.Add(part);
            }
            copy.transform.children = original.transform.children.Select(child => Copy(child.gameObject, map).transform).ToList();
            return copy;
        }

        /// <summary>
        /// Doomed objects are cast to GameObject when the step removes them, so destroying a
        /// component fails here, where Unity removes just that component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0) => Engine.doomed.Add((obj, Time.time + t));

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal List<Component> components = new List<Component>();
        internal bool kept;

        public GameObject(string name)
        {
            this.name = name;
            this.AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;

        public Transform transform => (Transform)this.components[0];

        public Collider2D collider2D => (Collider2D)this.GetComponent(typeof(Collider2D));

        public Rigidbody2D rigidbody2D => (Rigidbody2D)this.GetComponent(typeof(Rigidbody2D));

        public AudioSource audio => (AudioSource)this.GetComponent(typeof(AudioSource));

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            component.gameObject = this;
            this.components.Add(component);
            return component;
        }

        public Component GetComponent(Type type) => this.components.FirstOrDefault(type.IsInstanceOfType);

        public Component GetComponent(string type) => this.components.FirstOrDefault(c => c.GetType().Name == type);

        public Component[] GetComponents(Type type) => this.components.Where(type.IsInstanceOfType).ToArray();

        public Component GetComponentInParent(Type type) => this.GetComponent(type) ?? this.transform.parent?.gameObject.GetComponentInParent(type);
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => this.gameObject.transform;

        public Collider2D collider2D => this.gameObject.collider2D;

        public Component GetComponent(Type type) => this.gameObject.GetComponent(type);

        public Component[] GetComponents(Type type) => this.gameObject.GetComponents(type);

        public Component GetComponentInParent(Type type) => this.gameObject.GetComponentInParent(type);
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Writes to standard output rather than to Unity's log.
        /// </summary>
        public static void print(object message) => Console.WriteLine(message);
    }

    public class Transform : Component
    {
        public Transform parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // World position is the parent's position plus the local one, ignoring the parent's
            // rotation and scale, which Unity applies.
            get => this.parent == null ? this.localPosition : this.parent.position + this.localPosition;
            set => this.localPosition = this.parent == null ? value : value - this.parent.position;
        }

        public void SetParent(Transform parent)
        {
            // Keeps the local position, so the world position moves, unlike Unity's SetParent,
            // which keeps the world position by default.
            this.parent = parent;
            parent.children.Add(this);
        }

        /// <summary>
        /// Returns the direction unchanged, where Unity rotates it by the transform.
        /// </summary>
        public Vector3 TransformDirection(Vector3 direction) => direction;
    }

    public abstract class Collider2D : Component
    {
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size;

        public override Bounds bounds => new Bounds(this.transform.position, this.size);
    }

    public class Rigidbody2D : Component
    {
        /// <summary>
        /// Nothing in this stub moves a body by its velocity, unlike Unity's physics.
        /// </summary>
        public Vector2 velocity;
    }

    public class Animator : Component
    {
        internal Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => this.bools[name] = value;

        public bool GetBool(string name) => this.bools.TryGetValue(name, out var value) && value;
    }

    public class AudioSource : Component
    {
        public bool loop;

        public bool isPlaying { get; internal set; }

        public void Play() => this.isPlaying = true;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var length = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            var hit = new RaycastHit2D();
            var nearest = float.MaxValue;
            foreach (var collider in Engine.objects.Where(o => (layerMask & 1 << o.layer) != 0).SelectMany(o => o.components).OfType<Collider2D>())
            {
                var bounds = collider.bounds;
                float near = 0, far = distance;
                if (Slab(origin.x, direction.x / length, bounds.min.x, bounds.max.x, ref near, ref far) && Slab(origin.y, direction.y / length, bounds.min.y, bounds.max.y, ref near, ref far) && near < nearest)
                {
                    nearest = near;
                    hit.collider = collider;
                }
            }
            return hit;
        }

        static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far)
        {
            if (direction == 0)
            {
                return origin >= min && origin <= max;
            }
            var a = (min - origin) / direction;
            var b = (max - origin) / direction;
            near = Math.Max(near, Math.Min(a, b));
            far = Math.Min(far, Math.Max(a, b));
            return near <= far;
        }
    }
}
