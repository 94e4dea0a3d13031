// Stand-in for Unity's services: time, screen, scenes, camera, plain box physics, animator and
// audio kept as state, in-memory PlayerPrefs and Resources. Only the members the game calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return 1f / 60; } }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 2208;
        public static int height { get; private set; } = 1080;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public float aspect { get { return Screen.width * 1f / Screen.height; } }

        public static Camera main
        {
            get
            {
                GameObject go = Host.WorldObjects().FirstOrDefault(o => o.tag == "MainCamera" && o.activeInHierarchy && o.GetComponent<Camera>() != null);
                return go == null ? null : go.GetComponent<Camera>();
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal bool Overlaps(BoxCollider other)
        {
            Vector3 a = transform.position + center;
            Vector3 b = other.transform.position + other.center;
            return Math.Abs(a.x - b.x) * 2 < size.x + other.size.x
                && Math.Abs(a.y - b.y) * 2 < size.y + other.size.y
                && Math.Abs(a.z - b.z) * 2 < size.z + other.size.z;
        }
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class CharacterController : Collider
    {
        public void Move(Vector3 motion)
        {
            if (enabled)
            {
                transform.position = transform.position + motion;
            }
        }
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        private readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        public void SetInteger(string name, int value) { integers[name] = value; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        public AudioClip lastOneShot { get; private set; }

        public void Play() { isPlaying = true; }

        public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        private static T Get<T>(string key, T defaultValue) { return values.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            return Host.prefabs.TryGetValue(path, out Object prefab) ? prefab : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (typeof(T) == typeof(TextAsset))
            {
                return File.Exists(file) ? (T)(Object)new TextAsset { name = path, text = File.ReadAllText(file) } : null;
            }
            return Load(path) as T;
        }

        public static void UnloadUnusedAssets() { }
    }

    public class AsyncOperation
    {
        private readonly string scene;

        public float progress { get; private set; }
        public bool allowSceneActivation = true;
        public bool isDone { get; private set; }

        internal AsyncOperation(string scene) { this.scene = scene; }

        internal void Advance()
        {
            progress = Math.Min(0.9f, progress + 0.1f);
            if (progress >= 0.9f && allowSceneActivation && !isDone)
            {
                isDone = true;
                progress = 1;
                Host.loads.Remove(this);
                SceneManagement.SceneManager.LoadScene(scene);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }

        public GameObject[] GetRootGameObjects() { return Host.SceneRoots().ToArray(); }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = Host.activeScene }; }

        public static void LoadScene(string sceneName) { Host.pendingScene = sceneName; }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var operation = new AsyncOperation(sceneName);
            Host.loads.Add(operation);
            return operation;
        }
    }
}
