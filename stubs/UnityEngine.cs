// Stand-in for the Unity engine (UnityEngine): a plain host for the game's scripts, not a rebuilt engine.
// It holds only the members that src/, the example and the tests call. There is no physics, rendering,
// audio device or input: the host (the example or a test) runs frames with Engine.RunFrame, moves boxes,
// and sends collisions and button presses with GameObject.SendMessage.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[assembly: InternalsVisibleTo("Tests")]

namespace UnityEngine
{
    /// <summary>
    /// What the host does in the engine's place: it registers the scenes, runs frames and, in tests,
    /// starts from an empty world.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<KeyValuePair<string, System.Action>> scenes = new List<KeyValuePair<string, System.Action>>();

        /// <summary>Registers a scene in build-index order, with the method that creates its objects.</summary>
        public static void AddScene(string name, System.Action build) {
            scenes.Add(new KeyValuePair<string, System.Action>(name, build));
        }

        /// <summary>
        /// One frame: Time.time advances by seconds * Time.timeScale, every behaviour active in the
        /// hierarchy gets Start once and then Update, then the coroutines resume.
        /// </summary>
        public static void RunFrame(float seconds) {
            Time.time += seconds * Time.timeScale;
            EachActiveBehaviour(b => { if (!b.started) { b.started = true; b.Call("Start"); } });
            EachActiveBehaviour(b => { if (b.started) b.Call("Update"); });
            EachActiveBehaviour(b => b.ResumeCoroutines());
        }

        /// <summary>Empties the world, the scene list and PlayerPrefs, and lets time run again.</summary>
        public static void Reset() {
            GameObject.all.Clear();
            scenes.Clear();
            PlayerPrefs.DeleteAll();
            Time.timeScale = 1f;
        }

        private static void EachActiveBehaviour(System.Action<MonoBehaviour> action) {
            foreach (MonoBehaviour behaviour in GameObject.all.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList()) {
                if (!behaviour.gameObject.destroyed && behaviour.gameObject.activeInHierarchy) {
                    action(behaviour);
                }
            }
        }
    }

    public class Object
    {
        /// <summary>
        /// Destroy here accepts only a GameObject, and a component throws InvalidCastException. It
        /// removes the object at once and leaves its children in the world. Unity also destroys
        /// components, waits until the end of the frame, and destroys children along with their
        /// object.
        /// </summary>
        public static void Destroy(Object obj) {
            GameObject gameObject = (GameObject)obj;
            gameObject.destroyed = true;
            GameObject.all.Remove(gameObject);
        }

        public static void DontDestroyOnLoad(Object obj) {
            ((GameObject)obj).keptOnLoad = true;
        }

        /// <summary>A copy of the object with copies of its components' fields; Awake runs on the copy.</summary>
        public static GameObject Instantiate(GameObject original) {
            // Only this object is copied, not its children, whereas Unity's Instantiate clones the
            // whole hierarchy.
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.activeSelf = original.activeSelf;
            copy.components = original.components.Select(c => c.CloneFor(copy)).ToList();
            copy.transform.localPosition = original.transform.position;
            copy.components.ForEach(c => c.RunAwake());
            return copy;
        }

        public static T[] FindObjectsOfType<T>() where T : Component {
            return GameObject.all.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal GameObject parent;
        internal bool destroyed, keptOnLoad;

        public string name;
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;

        public GameObject(string name = "New Game Object") {
            this.name = name;
            Attach(new Transform());
            all.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && (parent == null || parent.activeInHierarchy);

        public void SetActive(bool value) {
            // Only the flag changes, so an object activated here gets no Awake. Unity runs Awake
            // when an object first becomes active.
            activeSelf = value;
        }

        public T GetComponent<T>() {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>() {
            return components.OfType<T>().ToArray();
        }

        /// <summary>Awake runs at once on an active object. A Text or Image brings a RectTransform.</summary>
        public T AddComponent<T>() where T : Component, new() {
            T component = new T();
            if (component is Graphic && !(transform is RectTransform)) {
                components[0] = new RectTransform { gameObject = this, localPosition = transform.localPosition, localScale = transform.localScale };
            }
            Attach(component);
            component.RunAwake();
            return component;
        }

        /// <summary>Calls the method on each component that has it, private ones too.</summary>
        public void SendMessage(string methodName, object value = null) {
            bool received = false;
            foreach (Component component in components.ToList()) {
                MethodInfo method = component.GetType().GetMethod(methodName, Component.METHOD_FLAGS);
                if (method != null) {
                    received = true;
                    component.Invoke(method, value);
                }
            }
            if (!received) {
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
        }

        public static GameObject Find(string name) {
            return all.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public static GameObject FindWithTag(string tag) {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) {
            return all.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }

        private void Attach(Component component) {
            component.gameObject = this;
            components.Add(component);
        }
    }

    public class Component : Object
    {
        internal const BindingFlags METHOD_FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }

        /// <summary>Calls a method of the script by name, if it has one; a lone parameter gets value.</summary>
        internal object Call(string methodName, object value = null) {
            MethodInfo method = GetType().GetMethod(methodName, METHOD_FLAGS);
            return method == null ? null : Invoke(method, value);
        }

        internal object Invoke(MethodInfo method, object value) {
            object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
            return method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal void RunAwake() {
            if (gameObject.activeInHierarchy) {
                Call("Awake");
            }
        }

        internal virtual Component CloneFor(GameObject owner) {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        private List<KeyValuePair<string, IEnumerator>> coroutines = new List<KeyValuePair<string, IEnumerator>>();

        /// <summary>Runs the routine up to its first yield; the rest resumes frame by frame.</summary>
        public void StartCoroutine(IEnumerator routine) {
            Run(null, routine);
        }

        public void StartCoroutine(string methodName) {
            Run(methodName, (IEnumerator)Call(methodName));
        }

        public void StopCoroutine(string methodName) {
            coroutines.RemoveAll(c => c.Key == methodName);
        }

        internal void ResumeCoroutines() {
            foreach (KeyValuePair<string, IEnumerator> coroutine in coroutines.ToList()) {
                bool waiting = coroutine.Value.Current is YieldInstruction instruction && !instruction.IsDone;
                if (coroutines.Contains(coroutine) && !waiting && !coroutine.Value.MoveNext()) {
                    coroutines.Remove(coroutine);
                }
            }
        }

        internal override Component CloneFor(GameObject owner) {
            MonoBehaviour copy = (MonoBehaviour)base.CloneFor(owner);
            copy.started = false;
            copy.coroutines = new List<KeyValuePair<string, IEnumerator>>();
            return copy;
        }

        private void Run(string name, IEnumerator routine) {
            if (routine.MoveNext()) {
                coroutines.Add(new KeyValuePair<string, IEnumerator>(name, routine));
            }
        }
    }

    public class YieldInstruction
    {
        internal virtual bool IsDone => true;
    }

    /// <summary>
    /// With no override of IsDone, a coroutine that yields an AsyncOperation resumes on the next
    /// frame, whereas Unity waits for the operation to finish.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        private readonly float end;

        public WaitForSeconds(float seconds) {
            end = Time.time + seconds;
        }

        internal override bool IsDone => Time.time >= end;
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Transform parent => gameObject.parent?.transform;
        public int childCount => GameObject.all.Count(o => o.parent == gameObject);

        public Vector3 position {
            // Only the parent's position is added, and the parent's rotation and scale are
            // ignored, unlike Unity.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public void SetParent(Transform newParent) {
            // The local position is kept, so the world position moves with the new parent. Unity's
            // SetParent keeps the world position by default.
            gameObject.parent = newParent?.gameObject;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 pivot;
        public Vector2 sizeDelta;

        public Rect rect => new Rect { width = sizeDelta.x, height = sizeDelta.y };
    }

    public class Camera : Component
    {
        /// <summary>The camera on the object tagged MainCamera.</summary>
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
    }

    /// <summary>A track plays from Play until it is stopped.</summary>
    public class AudioSource : Component
    {
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play() {
            isPlaying = true;
        }

        public void Stop() {
            isPlaying = false;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class Rigidbody2D : Component
    {
        public float mass = 1f;
    }

    public class AreaEffector2D : Component
    {
        public float forceMagnitude;
        public float forceAngle;
    }

    /// <summary>Built by the host for the other object of a collision.</summary>
    public class Collision2D
    {
        public Collision2D(GameObject other) {
            gameObject = other;
        }

        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }

    public class Sprite : Object
    {
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        /// <summary>Both ends included.</summary>
        public static float Range(float min, float max) {
            return min + (float)(generator.Next(0, int.MaxValue) / (double)(int.MaxValue - 1)) * (max - min);
        }

        /// <summary>max excluded.</summary>
        public static int Range(int min, int max) {
            return generator.Next(min, max);
        }
    }

    public static class Debug
    {
        public static void Log(object message) {
            System.Console.WriteLine(message);
        }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;

        public static void DeleteAll() {
            values.Clear();
        }

        private static T Get<T>(string key, T defaultValue) {
            return values.TryGetValue(key, out object value) && value is T stored ? stored : defaultValue;
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) => System.Math.Abs(f);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0f) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Rect
    {
        public float width, height;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public Color color = new Color(1f, 1f, 1f);
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        private static int activeIndex;

        public static Scene GetActiveScene() {
            return new Scene { buildIndex = activeIndex };
        }

        public static void LoadScene(string sceneName) {
            // An unknown name gives index -1, and the call below then throws
            // ArgumentOutOfRangeException, where Unity logs an error instead.
            LoadScene(Engine.scenes.FindIndex(scene => scene.Key == sceneName));
        }

        /// <summary>Destroys every object not kept by DontDestroyOnLoad, then builds the scene.</summary>
        public static void LoadScene(int sceneBuildIndex) {
            // The old scene is cleared and the new one built at once, inside this call, whereas
            // Unity's LoadScene completes in the next frame.
            System.Action build = Engine.scenes[sceneBuildIndex].Value;
            foreach (GameObject gameObject in GameObject.all.ToList()) {
                GameObject root = gameObject;
                while (root.parent != null) {
                    root = root.parent;
                }
                if (!root.keptOnLoad) {
                    Object.Destroy(gameObject);
                }
            }
            activeIndex = sceneBuildIndex;
            build();
        }
    }
}
