// Stand-in for the part of the Unity engine that the scripts call: objects and components, the
// player loop (Awake, OnEnable, Start, Update, LateUpdate, OnAnimatorIK, coroutines), time, prefs,
// sound and UI values, and logging to the console. There is no physics, rendering or input: the
// host delivers triggers and taps, and runs frames through PlayerLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static implicit operator bool(Object o)
        {
            // This is only a null test; Unity also reports a destroyed object as false.
            return !ReferenceEquals(o, null);
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; }
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            PlayerLoop.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Unlike Unity, which runs Awake and OnEnable at once when a component is added to an
            // active object, the new component here wakes only on the next RunFrame or
            // SetActive(true).
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Only this object's own flag changes; in Unity an inactive parent also deactivates its
        /// children, but here children stay active for Find and the player loop.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            foreach (Behaviour b in components.OfType<Behaviour>().ToArray())
            {
                if (value) PlayerLoop.Wake(b);
                else if (b.awake && b.enabled) PlayerLoop.Call(b, "OnDisable");
            }
            if (!value) PlayerLoop.coroutines.RemoveAll(r => r.owner.gameObject == this);
        }

        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (Component c in components.ToArray()) received |= PlayerLoop.Call(c, methodName, value);
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// This checks only the object's own active flag; Unity's Find checks the active hierarchy
        /// and also accepts paths with slashes.
        /// </summary>
        public static GameObject Find(string name)
        {
            return PlayerLoop.objects.FirstOrDefault(o => o.activeSelf && o.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool awake, started;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            PlayerLoop.coroutines.Add(c);
            PlayerLoop.Step(c);
            return c;
        }

        public void StopAllCoroutines()
        {
            PlayerLoop.coroutines.RemoveAll(c => c.owner == this);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float wait;
        internal int frame;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>The host's side of the engine: runs one frame at a time, or clears the scene.</summary>
    public static class PlayerLoop
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static int frame;

        public static void Clear()
        {
            objects.Clear();
            coroutines.Clear();
            SceneManagement.SceneManager.requested = null;
        }

        public static void RunFrame(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            foreach (Behaviour b in Behaviours()) if (!b.awake && b.gameObject.activeSelf) Wake(b);
            foreach (Behaviour b in Behaviours())
            {
                if (b.gameObject.activeSelf && b.enabled && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            Send("Update");
            Send("LateUpdate");
            Send("OnAnimatorIK", 0);
            // Coroutines resume here, after LateUpdate; Unity resumes yield null and
            // WaitForSeconds after Update and before LateUpdate.
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.frame != frame && coroutines.Contains(c) && (c.wait -= Time.deltaTime) <= 0) Step(c);
            }
        }

        static List<Behaviour> Behaviours()
        {
            return objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<Behaviour>().ToList();
        }

        static void Send(string message, object arg = null)
        {
            foreach (Behaviour b in Behaviours())
            {
                bool ik = message != "OnAnimatorIK" || b.GetComponent<Animator>() != null;
                if (ik && b.gameObject.activeSelf && b.enabled && b.started) Call(b, message, arg);
            }
        }

        internal static void Wake(Behaviour b)
        {
            if (!b.awake)
            {
                b.awake = true;
                Call(b, "Awake");
            }
            if (b.enabled) Call(b, "OnEnable");
        }

        internal static void Step(Coroutine c)
        {
            c.frame = frame;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.Log(e); more = false; }
            if (!more) coroutines.Remove(c);
            else c.wait = c.routine.Current is WaitForSeconds w ? w.seconds : 0;
        }

        // Message methods are found by name, public or not, as Unity does.
        internal static bool Call(Component c, string message, object arg = null)
        {
            MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
            }
            catch (Exception e)
            {
                Debug.Log(e.InnerException ?? e);
            }
            return true;
        }
    }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Quaternion rotation = Quaternion.identity;

        // A child follows its parent's position; rotation and scale of parents are ignored.
        public Vector3 position
        {
            get { return parent ? parent.position + localPosition : localPosition; }
            set { localPosition = parent ? value - parent.position : value; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parent = newParent;
            position = world;
        }

        public void LookAt(Transform target)
        {
            rotation = Quaternion.LookRotation(target.position - position);
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public static readonly Vector3 zero = new Vector3(0, 0, 0);
        public static readonly Vector3 forward = new Vector3(0, 0, 1);

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        /// <summary>
        /// A zero vector gives NaN components here; Unity returns the zero vector.
        /// </summary>
        public Vector3 normalized { get { return this * (1 / magnitude); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        public override string ToString()
        {
            return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ", " + z.ToString("F2") + ")";
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static readonly Quaternion identity = new Quaternion(0, 0, 0, 1);

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        // Turns about Y (yaw), then about X (pitch), so that forward points along the direction.
        public static Quaternion LookRotation(Vector3 direction)
        {
            double yaw = Math.Atan2(direction.x, direction.z) / 2, pitch = -Math.Asin(direction.y / direction.magnitude) / 2;
            float a = (float)Math.Cos(yaw), b = (float)Math.Sin(yaw), c = (float)Math.Sin(pitch), d = (float)Math.Cos(pitch);
            return new Quaternion(a * c, b * d, -b * c, a * d);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        // Components are clamped to 0..1.
        public Color(float r, float g, float b, float a)
        {
            // Unity's Color constructor keeps values outside 0..1; this one clamps them.
            this.r = Mathf.Clamp01(r);
            this.g = Mathf.Clamp01(g);
            this.b = Mathf.Clamp01(b);
            this.a = Mathf.Clamp01(a);
        }
    }

    public static class Mathf
    {
        public static float Clamp01(float value)
        {
            return Math.Clamp(value, 0f, 1f);
        }

        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp01(t);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static string identifier = "com.company.product";

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }
    }

    /// <summary>Kept in memory; values lists what is stored.</summary>
    public static class PlayerPrefs
    {
        public static readonly SortedDictionary<string, int> values = new SortedDictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class Collider : Component { }

    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

    /// <summary>Stores the IK goals and weights set on it, for the host to read back.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<AvatarIKGoal, Vector3> positions = new Dictionary<AvatarIKGoal, Vector3>();
        readonly Dictionary<AvatarIKGoal, float> positionWeights = new Dictionary<AvatarIKGoal, float>();
        readonly Dictionary<AvatarIKGoal, Quaternion> rotations = new Dictionary<AvatarIKGoal, Quaternion>();
        readonly Dictionary<AvatarIKGoal, float> rotationWeights = new Dictionary<AvatarIKGoal, float>();
        public float lookAtWeight;
        public Vector3 lookAtPosition;

        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { positions[goal] = goalPosition; }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { rotations[goal] = goalRotation; }
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { positionWeights[goal] = value; }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { rotationWeights[goal] = value; }
        public void SetLookAtWeight(float weight) { lookAtWeight = weight; }
        public void SetLookAtPosition(Vector3 lookAtPosition) { this.lookAtPosition = lookAtPosition; }
        public Vector3 GetIKPosition(AvatarIKGoal goal) { return positions.GetValueOrDefault(goal); }
        public float GetIKPositionWeight(AvatarIKGoal goal) { return positionWeights.GetValueOrDefault(goal); }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public void Play()
        {
            // This only logs; no audio plays.
            Debug.Log("Sound: " + clip.name + (loop ? " (loop)" : ""));
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            Debug.Log("Sound: " + oneShot.name);
        }
    }

    public class HideInInspector : Attribute { }

    public class Header : Attribute
    {
        public Header(string header) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        float fill = 1;
        public Color color;

        // Clamped to 0..1.
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene last asked for, for the host to load; cleared with the scene.</summary>
        public static string requested;

        public static void LoadScene(string sceneName)
        {
            // Unlike Unity, nothing is loaded: the call only logs and records the name for the
            // host.
            Debug.Log("LoadScene " + sceneName);
            requested = sceneName;
        }
    }
}
