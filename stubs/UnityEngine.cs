/*
 * Stand-in for the Unity engine (namespace UnityEngine). It is not the engine: it holds only the types and
 * members that the scripts in src/ and the start in example/ call, each doing its work plainly. Engine, at the
 * end, is the stand-in's own driver: the start registers a builder for each scene with it, loads the first
 * scene and steps frames at 60 a second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Vector4
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static implicit operator Color(Vector4 v) => new Color(v.x, v.y, v.z, v.w);
        public static implicit operator Vector4(Color c) => new Vector4(c.r, c.g, c.b, c.a);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    /// <summary>Kept as Euler angles: nothing here draws a rotation.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
    }

    public class Object
    {
        public string name;
        internal bool dead;
        internal virtual bool Alive => !dead;
        public static implicit operator bool(Object o) => o is not null && o.Alive;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null && !b) || (b is null && !a);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>A copy of the whole hierarchy; an inactive original gives an inactive copy.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var g = Engine.Copy(original, null);
            g.transform.position = position;
            g.transform.rotation = rotation;
            Engine.Wake(g);
            return g;
        }

        /// <summary>At the end of the frame, or after t seconds of scaled time.</summary>
        public static void Destroy(Object obj, float t = 0)
        {
            var g = (GameObject)obj;
            // Only a GameObject can be passed here; a component fails the cast, whereas Unity
            // destroys just that component.
            if (t > 0) Engine.Later(t, null, () => Engine.doomed.Add(g));
            else Engine.doomed.Add(g);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public readonly Transform transform;
        internal bool prefab;
        internal readonly List<Component> parts = new();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { go = this };
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// The Transform is not among the parts, so GetComponent&lt;Transform&gt;() gives null
        /// here; Unity returns the object's Transform.
        /// </summary>
        public T GetComponent<T>() => parts.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => parts.OfType<T>().ToArray();
        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component c)
        {
            c.go = this;
            parts.Add(c);
            return c;
        }

        public void SetActive(bool on)
        {
            if (on == activeSelf) return;
            activeSelf = on;
            if (on) Engine.Wake(this);
            else Engine.jobs.RemoveAll(j => j.routine && j.owner.transform.IsIn(transform));
        }

        public static GameObject Find(string name) => Engine.Scene().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag => go.tag;
        internal override bool Alive => go.Alive;
        public T GetComponent<T>() => go.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t is not null; t = t.parent)
                if (t.go.GetComponent<T>() is T c) return c;
            return default;
        }
    }

    /// <summary>World position is the parent's plus the local one; translation is along the world axes.</summary>
    public class Transform : Component
    {
        Transform up;
        internal readonly List<Transform> kids = new();
        public Vector3 localPosition;
        public Quaternion rotation;

        public Vector3 position
        {
            // The world position ignores the parents' rotation and scale, which Unity applies to
            // the local offset.
            get => up is null ? localPosition : up.position + localPosition;
            set => localPosition = up is null ? value : value - up.position;
        }

        /// <summary>Setting the parent keeps the world position.</summary>
        public Transform parent
        {
            get => up;
            set
            {
                var p = position;
                up?.kids.Remove(this);
                up = value;
                value?.kids.Add(this);
                position = p;
            }
        }

        public Transform GetChild(int index) => kids[index];
        /// <summary>
        /// Unity's Translate moves along the object's own rotated axes by default; here the vector
        /// is added to localPosition unrotated.
        /// </summary>
        public void Translate(Vector3 v) => localPosition += v;
        public void Rotate(Vector3 angles) => rotation.eulerAngles += angles;
        internal bool IsIn(Transform root) => this == root || (up is not null && up.IsIn(root));
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        public void Invoke(string methodName, float time) => Engine.Later(time, this, () => Engine.Call(this, methodName), methodName);
        public void CancelInvoke(string methodName) => Engine.jobs.RemoveAll(j => j.owner == this && j.name == methodName);

        public void StartCoroutine(string methodName)
        {
            // On an inactive object nothing happens and nothing is reported, where Unity logs an
            // error.
            if (go.activeInHierarchy) Engine.Step(this, (IEnumerator)Engine.Call(this, methodName));
        }

        public void StopAllCoroutines() => Engine.jobs.RemoveAll(j => j.owner == this && j.routine);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => PlayClipAtPoint(clip, default);

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            if (!AudioListener.pause) Console.WriteLine("sound: " + clip?.name);
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> values = new();
        public void SetBool(string name, bool value) => values[name] = value;
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1, 1);
        internal bool seen;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// aspect is fixed at 16:9, while Unity's follows the screen or render target.
        /// </summary>
        public float orthographicSize = 5, aspect = 16 / 9f;

        public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

        /// <summary>Whether a point lies in this orthographic view, x and y only.</summary>
        public bool Sees(Vector3 p)
        {
            var c = transform.position;
            return Math.Abs(p.x - c.x) <= orthographicSize * aspect && Math.Abs(p.y - c.y) <= orthographicSize;
        }
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1;
        public Vector2 velocity;
    }

    /// <summary>Colliders are circles or boxes, never rotated.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal virtual float Radius => 0;
        internal virtual Vector2 Half => default;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float Radius => radius;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Half => new Vector2(size.x / 2, size.y / 2);
    }

    /// <summary>Taken as a short box.</summary>
    public class EdgeCollider2D : BoxCollider2D { }

    public class Collision2D
    {
        public Collider2D collider;
    }

    public enum KeyCode { Space }
    public enum TouchPhase { Began }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>The start sets the keys and touches for one frame.</summary>
    public static class Input
    {
        public static readonly List<KeyCode> keys = new();
        public static readonly List<Touch> touches = new();
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
    }

    public static class Time
    {
        public static float timeScale = 1;
    }

    public static class Random
    {
        static System.Random random = new();
        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int min, int max) => max > min ? random.Next(min, max) : min;
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    /// <summary>Kept in a plain text file of key=value lines, whose path the start sets.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values = new();
        static string file;

        public static string path
        {
            get => file;
            set
            {
                file = value;
                values = File.Exists(value) ? File.ReadLines(value).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new();
            }
        }

        public static int GetInt(string key) => values.GetValueOrDefault(key);

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            // The whole file is rewritten on every SetInt, whereas Unity keeps changes in memory
            // until PlayerPrefs.Save or quitting.
            if (file != null) File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Application
    {
        public static void LoadLevel(string name) => Engine.next = name;

        public static void Quit()
        {
            foreach (var g in Engine.Scene().Where(g => g.activeInHierarchy).ToList()) Engine.Send(g, "OnApplicationQuit");
            Engine.quit = true;
        }
    }

    /// <summary>The stand-in's driver: scenes, messages, timers, plain physics and visibility.</summary>
    public static class Engine
    {
        internal class Job
        {
            public double due;
            public MonoBehaviour owner;
            public string name;
            public bool routine;
            public Action run;
        }

        public static readonly Dictionary<string, Action> scenes = new();
        public static bool quit;
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<Job> jobs = new();
        internal static readonly List<GameObject> doomed = new();
        internal static string next;
        static HashSet<(Collider2D, Collider2D)> touching = new();
        static double now;

        /// <summary>The objects of the loaded scene, prefabs left out.</summary>
        public static IEnumerable<GameObject> Scene() => objects.Where(g => !g.prefab);

        internal static IEnumerable<T> Live<T>() => Scene().Where(g => g.activeInHierarchy).SelectMany(g => g.parts.OfType<T>()).ToList();

        /// <summary>Keeps an object and its children out of the scene, as a prefab.</summary>
        public static GameObject Prefab(GameObject g)
        {
            g.prefab = true;
            foreach (var k in g.transform.kids) Prefab(k.gameObject);
            return g;
        }

        /// <summary>Starts the program afresh with the first scene.</summary>
        public static void Boot(string firstScene)
        {
            objects.Clear();
            jobs.Clear();
            doomed.Clear();
            touching.Clear();
            quit = false;
            now = 0;
            Time.timeScale = 1;
            AudioListener.pause = false;
            Load(firstScene);
        }

        /// <summary>Builds the scene, wakes its objects and runs its first frame.</summary>
        static void Load(string name)
        {
            Console.WriteLine("scene: " + name);
            scenes[name]();
            foreach (var g in objects.Where(g => g.transform.parent is null).ToList()) Wake(g);
            Frame();
        }

        public static void Frame()
        {
            float dt = Time.timeScale / 60f;
            now += dt;
            foreach (var b in Live<MonoBehaviour>())
                if (b.awake && !b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            Physics(dt);
            Each("Update");
            foreach (var j in jobs.Where(j => j.due <= now).OrderBy(j => j.due).ToList())
                if (jobs.Remove(j) && (j.owner is null || j.owner)) j.run();
            Each("LateUpdate");
            Visibility();
            foreach (var g in doomed.ToList()) Kill(g);
            doomed.Clear();
            Input.keys.Clear();
            Input.touches.Clear();
            if (next == null) return;
            var name = next;
            next = null;
            foreach (var g in objects.Where(g => g.transform.parent is null).ToList()) Kill(g);
            objects.Clear();
            jobs.Clear();
            touching.Clear();
            Load(name);
        }

        static void Each(string message)
        {
            foreach (var b in Live<MonoBehaviour>())
                if (b.started && b.isActiveAndEnabled && b) Call(b, message);
        }

        internal static object Call(MonoBehaviour b, string method, params object[] args)
        {
            var m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
        }

        internal static void Send(GameObject g, string message, object arg = null)
        {
            foreach (var b in g.parts.OfType<MonoBehaviour>().ToList()) Call(b, message, arg);
        }

        /// <summary>Awake the first time, then OnEnable, for the scripts of an object that is now active.</summary>
        internal static void Wake(GameObject g)
        {
            if (g.prefab || !g.activeInHierarchy) return;
            foreach (var b in g.parts.OfType<MonoBehaviour>().ToList())
            {
                if (!b.awake)
                {
                    b.awake = true;
                    Call(b, "Awake");
                }
                if (b.enabled) Call(b, "OnEnable");
            }
            foreach (var k in g.transform.kids.ToList()) Wake(k.gameObject);
        }

        internal static void Later(double seconds, MonoBehaviour owner, Action run, string name = null, bool routine = false) =>
            jobs.Add(new Job { due = now + seconds, owner = owner, run = run, name = name, routine = routine });

        /// <summary>Runs a coroutine to its next yield: WaitForSeconds waits in scaled time, anything else a frame.</summary>
        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext()) Later((routine.Current as WaitForSeconds)?.seconds ?? 0, owner, () => Step(owner, routine), null, true);
        }

        internal static GameObject Copy(GameObject original, Transform parent)
        {
            var g = new GameObject(original.name) { tag = original.tag };
            g.SetActive(original.activeSelf);
            g.transform.parent = parent;
            g.transform.localPosition = original.transform.localPosition;
            g.transform.rotation = original.transform.rotation;
            foreach (var c in original.parts)
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                // Only public fields are copied, and references keep pointing at the original's
                // objects. Unity also copies private fields marked SerializeField and points
                // references inside the copied hierarchy at the copies.
                foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) f.SetValue(n, f.GetValue(c));
                g.Add(n);
            }
            foreach (var k in original.transform.kids) Copy(k.gameObject, g.transform);
            return g;
        }

        static void Kill(GameObject g)
        {
            if (g.dead) return;
            foreach (var k in g.transform.kids.ToList()) Kill(k.gameObject);
            foreach (var b in g.parts.OfType<MonoBehaviour>().Where(b => b.awake).ToList()) Call(b, "OnDestroy");
            g.dead = true;
            objects.Remove(g);
            g.transform.parent?.kids.Remove(g.transform);
        }

        /// <summary>
        /// Moves rigidbodies by their velocity under gravity, then sends OnTriggerEnter2D or OnCollisionEnter2D for
        /// each pair of colliders that begins to overlap, where at least one belongs to a rigidbody.
        /// </summary>
        static void Physics(float dt)
        {
            foreach (var rb in Live<Rigidbody2D>())
            {
                rb.velocity.y -= 9.81f * rb.gravityScale * dt;
                rb.transform.localPosition += new Vector2(rb.velocity.x * dt, rb.velocity.y * dt);
            }
            var cs = Live<Collider2D>().Where(c => c.enabled).ToList();
            var overlaps = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cs.Count; i++)
                for (int j = i + 1; j < cs.Count; j++)
                {
                    Collider2D a = cs[i], b = cs[j];
                    var ra = a.GetComponentInParent<Rigidbody2D>();
                    var rb = b.GetComponentInParent<Rigidbody2D>();
                    if ((ra is null && rb is null) || ReferenceEquals(ra, rb) || !Overlap(a, b)) continue;
                    overlaps.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    Enter(a, b, ra, trigger);
                    Enter(b, a, rb, trigger);
                }
            touching = overlaps;
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector3 d = a.transform.position - b.transform.position;
            float dx = Math.Max(0, Math.Abs(d.x) - a.Half.x - b.Half.x), dy = Math.Max(0, Math.Abs(d.y) - a.Half.y - b.Half.y);
            float r = a.Radius + b.Radius;
            return dx * dx + dy * dy <= r * r;
        }

        static void Enter(Collider2D self, Collider2D other, Rigidbody2D body, bool trigger)
        {
            object arg = trigger ? other : new Collision2D { collider = other };
            var message = trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D";
            Send(self.gameObject, message, arg);
            if (body is not null && body.gameObject != self.gameObject) Send(body.gameObject, message, arg);
        }

        /// <summary>OnBecameInvisible for a sprite that was inside an enabled camera's view and is now inside none.</summary>
        static void Visibility()
        {
            var cams = Live<Camera>().Where(c => c.enabled).ToList();
            foreach (var r in Scene().SelectMany(g => g.parts.OfType<SpriteRenderer>()).ToList())
            {
                bool active = r.gameObject.activeInHierarchy;
                // Only the object's position is tested, not the sprite's bounds as in Unity, so a
                // sprite counts as gone once its centre leaves every view.
                if (active && cams.Any(c => c.Sees(r.transform.position))) r.seen = true;
                else if (r.seen)
                {
                    r.seen = false;
                    if (active) Send(r.gameObject, "OnBecameInvisible");
                }
            }
        }
    }
}
