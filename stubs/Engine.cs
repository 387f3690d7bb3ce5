// Stand-in for the Unity player: the scenes, the frame loop and the messages that it sends to the scripts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static List<GameObject> objects = new List<GameObject>();
        public static bool quit;
        internal static string loading;
        internal static List<(Object, float)> doomed = new List<(Object, float)>();
        static HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
        static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static int frame;

        public static void Reset()
        {
            objects.Clear();
            doomed.Clear();
            awoken.Clear();
            started.Clear();
            touching.Clear();
            Input.held.Clear();
            Input.last.Clear();
            loading = null;
            quit = false;
            frame = 0;
            Time.time = 0;
        }

        public static void Load(string name)
        {
            objects.Where(o => !Root(o).kept).ToList().ForEach(Kill);
            var scene = scenes.Keys.First(key => string.Equals(key, name, StringComparison.OrdinalIgnoreCase));
            Application.loadedLevelName = scene;
            scenes[scene]();
            Wake();
            objects.ToList().ForEach(o => Send(o, "OnLevelWasLoaded"));
        }

        public static void Step()
        {
            // Each step advances Time.time by exactly 1/60 s, so frame 60 reads 1.00, unlike
            // Unity, where time follows the real clock.
            Time.time = ++frame / 60f;
            foreach (var audio in Components<AudioSource>())
            {
                // A sound that does not loop counts as playing only until the next step, unlike
                // Unity, which reports it playing for the clip's length.
                audio.isPlaying &= audio.loop;
            }
            Wake();
            foreach (var behaviour in Components<MonoBehaviour>())
            {
                if (behaviour && started.Add(behaviour))
                {
                    Call(behaviour, "Start");
                }
            }
            Touch();
            foreach (var behaviour in Components<MonoBehaviour>())
            {
                if (behaviour)
                {
                    Call(behaviour, "Update");
                }
            }
            foreach (var doom in doomed.Where(d => d.Item2 <= Time.time).ToList())
            {
                doomed.Remove(doom);
                Kill((GameObject)doom.Item1);
            }
            if (loading != null)
            {
                var name = loading;
                loading = null;
                Load(name);
            }
            Input.last = new HashSet<string>(Input.held.Keys);
        }

        public static void Prefab(GameObject original)
        {
            objects.Remove(original);
            original.transform.children.ForEach(child => Prefab(child.gameObject));
        }

        public static void Send(GameObject target, string message, params object[] args)
        {
            target.components.OfType<MonoBehaviour>().ToList().ForEach(behaviour => Call(behaviour, message, args));
        }

        internal static void Wake()
        {
            Components<MonoBehaviour>().Where(awoken.Add).ToList().ForEach(behaviour => Call(behaviour, "Awake"));
        }

        static void Call(MonoBehaviour behaviour, string message, params object[] args)
        {
            behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        static List<T> Components<T>() => objects.SelectMany(o => o.components).OfType<T>().ToList();

        static GameObject Root(GameObject o) => o.transform.parent == null ? o : Root(o.transform.parent.gameObject);

        static void Kill(GameObject target)
        {
            target.destroyed = true;
            target.components.ForEach(component => component.destroyed = true);
            objects.Remove(target);
            target.transform.children.ForEach(child => Kill(child.gameObject));
        }

        static void Touch()
        {
            var colliders = Components<Collider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (var i = 0; i < colliders.Count; i++)
            {
                for (var j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Bounds p = a.bounds, q = b.bounds;
                    // Only OnTriggerEnter2D is sent, once per new overlap of two boxes under
                    // different roots; Unity would also send stay and exit messages.
                    if (Root(a.gameObject) != Root(b.gameObject) && p.min.x < q.max.x && q.min.x < p.max.x && p.min.y < q.max.y && q.min.y < p.max.y && now.Add((a, b)) && !touching.Contains((a, b)))
                    {
                        Send(a.gameObject, "OnTriggerEnter2D", b);
                        Send(b.gameObject, "OnTriggerEnter2D", a);
                    }
                }
            }
            touching = now;
        }
    }
}
