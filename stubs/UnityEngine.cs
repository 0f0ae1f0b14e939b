// Stand-in for the Unity engine, not the engine itself: only the members that the game's scripts
// call, with a plain frame loop, 2D box triggers and host controls (Engine) for the example and tests.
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

        // A GameObject goes at once with its children; a component goes alone.
        public static void Destroy(Object target)
        {
            // The object goes at once, while Unity destroys it only at the end of the current
            // frame, so here later lines of the same frame already see it as null.
            if (target is GameObject gameObject)
            {
                gameObject.transform.parent?.children.Remove(gameObject.transform);
                gameObject.Remove();
            }
            else
            {
                target.destroyed = true;
                ((Component)target).gameObject.components.Remove((Component)target);
            }
        }

        public static GameObject Instantiate(GameObject original)
        {
            return original.build();
        }

        /// <summary>
        /// worldPositionStays is ignored and the parent setter always keeps the world position,
        /// whereas Unity with false keeps the local position instead.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent, bool worldPositionStays)
        {
            GameObject instance = original.build();
            instance.transform.parent = parent;
            return instance;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Nothing is unloaded here.
        }

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            return a?.destroyed != false ? b?.destroyed != false : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag;
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal Func<GameObject> build;
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        internal bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes. Unity also sends OnEnable or OnDisable to the object's scripts
        /// when it turns on or off.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.Find(found => found.name == name && found.activeInHierarchy);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Awake runs at once even when the object is inactive, and OnEnable waits for the next
        /// Frame. Unity runs Awake only once the object is active, and sends OnEnable right after
        /// it.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            (component as MonoBehaviour)?.Send("Awake");
            return component;
        }

        internal void Remove()
        {
            destroyed = true;
            Engine.objects.Remove(this);
            components.ForEach(component => component.destroyed = true);
            foreach (Transform child in transform)
            {
                child.gameObject.Remove();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation;
        public Vector3 localScale = new Vector3(1, 1, 1);

        // Setting the parent keeps the world position and angle.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        // The world position follows the parents' positions and z angles; scale is left out.
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + Turn(localPosition, parent.rotation.angle); }
            set { localPosition = parent == null ? value : Turn(value - parent.position, -parent.rotation.angle); }
        }

        public Quaternion rotation
        {
            get { return new Quaternion(localRotation.angle + (parent == null ? 0 : parent.rotation.angle)); }
            set { localRotation = new Quaternion(value.angle - (parent == null ? 0 : parent.rotation.angle)); }
        }

        internal Transform root => parent == null ? this : parent.root;

        /// <summary>
        /// Only a direct child with exactly this name is found, while Unity's Find also takes a
        /// path of names separated by slashes.
        /// </summary>
        public Transform Find(string name)
        {
            return children.Find(child => child.gameObject.name == name);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return children.GetEnumerator();
        }

        private static Vector3 Turn(Vector3 vector, float degrees)
        {
            double radians = degrees * Math.PI / 180;
            return new Vector3((float)(vector.x * Math.Cos(radians) - vector.y * Math.Sin(radians)), (float)(vector.x * Math.Sin(radians) + vector.y * Math.Cos(radians)), vector.z);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(this, routine);
        }

        // Calls a message such as Update, private or not, where the script has it.
        internal void Send(string message, params object[] arguments)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, arguments);
        }
    }

    public class Rigidbody2D : Component
    {
        public float rotation
        {
            get { return transform.rotation.angle; }
            set { transform.rotation = new Quaternion(value); }
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    // A trigger box centred on its object.
    public class Collider2D : Component
    {
        /// <summary>
        /// Unity's Collider2D has no size, since BoxCollider2D carries it. This box also needs no
        /// Rigidbody2D to trigger, unlike Unity.
        /// </summary>
        public Vector3 size;

        // Boxes that only touch, or differ by float rounding, do not overlap.
        internal bool Overlaps(Collider2D other)
        {
            Vector3 distance = transform.position - other.transform.position;
            Vector3 reach = HalfSize() + other.HalfSize();
            return Math.Abs(distance.x) < reach.x - 0.001f && Math.Abs(distance.y) < reach.y - 0.001f;
        }

        // An odd number of quarter turns swaps the box's sides.
        private Vector3 HalfSize()
        {
            bool swapped = Math.Round(transform.rotation.angle / 90) % 2 != 0;
            return swapped ? new Vector3(size.y / 2, size.x / 2, 0) : new Vector3(size.x / 2, size.y / 2, 0);
        }
    }

    /// <summary>
    /// Equality here is exact in each component, while Unity's == on Vector3 also counts vectors
    /// within about 1e-5 of each other as equal.
    /// </summary>
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(float factor, Vector3 vector) => new Vector3(factor * vector.x, factor * vector.y, factor * vector.z);
    }

    // Only the angle around z, in degrees.
    public record struct Quaternion(float angle)
    {
        public static Quaternion identity => new Quaternion(0);
    }

    public record struct Color(float r, float g, float b, float a);

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180);

        public static float Sin(float radians) => (float)Math.Sin(radians);

        public static int FloorToInt(float value) => (int)Math.Floor(value);
    }

    public class Camera
    {
        public static Camera main = new Camera();

        // Screen and world units are the same here.
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public enum KeyCode
    {
        R
    }

    // What the host holds now; Down and Up are the edges against the last frame.
    public static class Input
    {
        public static Vector3 mousePosition;
        internal static HashSet<object> held = new HashSet<object>();
        internal static HashSet<object> heldLastFrame = new HashSet<object>();

        public static void SetMouseButton(int button, bool isHeld) => Set(button, isHeld);
        public static void SetKey(KeyCode key, bool isHeld) => Set(key, isHeld);
        public static bool GetMouseButton(int button) => held.Contains(button);
        public static bool GetMouseButtonDown(int button) => Down(button);
        public static bool GetMouseButtonUp(int button) => heldLastFrame.Contains(button) && !held.Contains(button);
        public static bool GetKeyDown(KeyCode key) => Down(key);

        private static bool Down(object input) => held.Contains(input) && !heldLastFrame.Contains(input);

        private static void Set(object input, bool isHeld)
        {
            if (isHeld) held.Add(input);
            else held.Remove(input);
        }
    }

    public record WaitForSeconds(float seconds);

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    // The host's controls: what the Unity player does between frames.
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        private static List<(MonoBehaviour owner, IEnumerator routine, int frame)> coroutines = new List<(MonoBehaviour, IEnumerator, int)>();
        private static HashSet<(Collider2D own, Collider2D other)> touching = new HashSet<(Collider2D, Collider2D)>();
        private static int frame;

        // An object outside the scene; Instantiate turns it into a fresh build().
        public static GameObject Prefab(Func<GameObject> build)
        {
            GameObject prefab = new GameObject("Prefab");
            prefab.build = build;
            objects.Remove(prefab);
            return prefab;
        }

        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            touching.Clear();
            Input.held.Clear();
            Input.heldLastFrame.Clear();
        }

        // One frame of 1/60 s: OnEnable and Start once, triggers, Update, then the coroutines that are due.
        public static void Frame()
        {
            frame++;
            List<MonoBehaviour> behaviours = Active<MonoBehaviour>();
            // OnEnable is sent only once, together with Start. Unity sends it each time a
            // behaviour becomes enabled again.
            foreach (MonoBehaviour behaviour in behaviours.Where(behaviour => !behaviour.started))
            {
                behaviour.started = true;
                behaviour.Send("OnEnable");
                behaviour.Send("Start");
            }
            Triggers();
            foreach (MonoBehaviour behaviour in behaviours.Where(behaviour => !behaviour.destroyed && behaviour.gameObject.activeInHierarchy))
            {
                behaviour.Send("Update");
            }
            foreach (var coroutine in coroutines.Where(coroutine => coroutine.frame <= frame).ToList())
            {
                coroutines.Remove(coroutine);
                Resume(coroutine.owner, coroutine.routine);
            }
            Input.heldLastFrame = new HashSet<object>(Input.held);
        }

        // Runs a coroutine to its next yield; a destroyed owner's coroutines stop.
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.destroyed && routine.MoveNext())
            {
                float seconds = (routine.Current as WaitForSeconds)?.seconds ?? 0;
                coroutines.Add((owner, routine, frame + (int)Math.Round(seconds * 60)));
            }
        }

        private static List<T> Active<T>()
        {
            return objects.Where(found => found.activeInHierarchy).SelectMany(found => found.components.OfType<T>()).ToList();
        }

        // Active colliders of different root objects that begin or stop overlapping.
        private static void Triggers()
        {
            List<Collider2D> colliders = Active<Collider2D>();
            HashSet<(Collider2D own, Collider2D other)> overlapping = new HashSet<(Collider2D, Collider2D)>();
            foreach (Collider2D own in colliders)
            {
                foreach (Collider2D other in colliders.Where(other => other.transform.root != own.transform.root && own.Overlaps(other)))
                {
                    overlapping.Add((own, other));
                }
            }
            foreach (var pair in overlapping.Except(touching))
            {
                Send(pair, "OnTriggerEnter2D");
            }
            foreach (var pair in touching.Except(overlapping))
            {
                Send(pair, "OnTriggerExit2D");
            }
            touching = overlapping;
        }

        private static void Send((Collider2D own, Collider2D other) pair, string message)
        {
            foreach (MonoBehaviour behaviour in pair.own.gameObject.components.OfType<MonoBehaviour>().Where(behaviour => !behaviour.destroyed).ToList())
            {
                behaviour.Send(message, pair.other);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public bool raycastTarget = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public record struct Scene(string name);

    public static class SceneManager
    {
        private static string loaded;

        // Records the scene's name; nothing is unloaded.
        public static void LoadScene(string sceneName)
        {
            loaded = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return new Scene(loaded);
        }
    }
}
