// Stand-in for the Unity engine's runtime services: Time, Debug, Application, Screen, Input,
// PlayerPrefs (in memory, optionally kept in a JSON file), Resources and scene management.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime, unscaledTime, unscaledDeltaTime, realtimeSinceStartup;
        public static float timeScale = 1;
        public static int frameCount;

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            deltaTime = step * timeScale;
            time += deltaTime;
            unscaledTime += step;
            // Real time advances by the fixed step, not by the wall clock as in Unity, so
            // realtimeSinceStartup and unscaledTime stay equal.
            realtimeSinceStartup += step;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = 0;
            timeScale = 1;
            frameCount = 0;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public enum ThreadPriority { Low, BelowNormal, Normal, High }

    public static class Application
    {
        public static ThreadPriority backgroundLoadingPriority;
        /// <summary>
        /// Prints the address to the console instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed unless the host sets these fields; Unity reports the real
        /// display.
        /// </summary>
        public static int width = 1920, height = 1080;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>Axes and touches are whatever the host sets for the coming frame.</summary>
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Touch[] touches = new Touch[0];
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;

        internal static void Reset()
        {
            axes.Clear();
            touches = new Touch[0];
        }
    }

    /// <summary>Preferences in memory; when FilePath is set they are read from it and every change is written back.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string filePath;

        public static string FilePath
        {
            get => filePath;
            set
            {
                filePath = value;
                if (!File.Exists(value))
                    return;
                foreach (KeyValuePair<string, JsonElement> p in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(value)))
                {
                    values[p.Key] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString()
                        : p.Value.TryGetInt32(out int i) ? i : (object)p.Value.GetSingle();
                }
            }
        }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) ? Convert.ToInt32(v) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out object v) ? Convert.ToSingle(v) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) ? v.ToString() : defaultValue;

        public static void DeleteKey(string key)
        {
            values.Remove(key);
            Save();
        }

        /// <summary>
        /// Every Set and DeleteKey writes the whole file at once, whereas Unity keeps changes in
        /// memory until Save or quit.
        /// </summary>
        static void Set(string key, object value)
        {
            values[key] = value;
            Save();
        }

        public static void Save()
        {
            if (filePath != null)
                File.WriteAllText(filePath, JsonSerializer.Serialize(values));
        }

        internal static void Reset()
        {
            values.Clear();
            filePath = null;
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    /// <summary>Assets the host registered by path; else the JSON file Resources/&lt;path&gt;.json beside the program.</summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static void Register(string path, Object asset) => assets[path] = asset;

        public static Object Load(string path)
        {
            if (assets.TryGetValue(path, out Object asset))
                return asset;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
        }
    }

    public class AsyncOperation
    {
        public float progress;
        public bool isDone;
        public bool allowSceneActivation = true;
        internal int index;
        internal SceneManagement.LoadSceneMode mode;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    /// <summary>The host registers each scene's builder; loads happen at the end of the frame.</summary>
    public static class SceneManager
    {
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static readonly List<(int index, LoadSceneMode mode)> pending = new List<(int, LoadSceneMode)>();
        static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        internal static Scene active = new Scene { name = "", buildIndex = -2 };

        public static void Register(int index, string name, Action build) => scenes[index] = (name, build);

        public static Scene GetActiveScene() => active;
        public static void LoadScene(int index) => pending.Add((index, LoadSceneMode.Single));
        public static void LoadScene(string name) => LoadScene(IndexOf(name));

        public static AsyncOperation LoadSceneAsync(int index, LoadSceneMode mode)
        {
            var op = new AsyncOperation { index = index, mode = mode };
            operations.Add(op);
            return op;
        }

        /// <summary>Removes the objects that belong to the named scene.</summary>
        public static void UnloadScene(string name)
        {
            int index = IndexOf(name);
            foreach (GameObject g in Engine.objects.Where(g => g.sceneIndex == index && g.transform.parent == null).ToList())
                Engine.DestroyNow(g);
        }

        /// <summary>
        /// An unregistered name throws InvalidOperationException from First; Unity's LoadScene with
        /// an unknown name logs an error instead of throwing.
        /// </summary>
        static int IndexOf(string name) => scenes.First(s => s.Value.name == name).Key;

        /// <summary>Async loads rise 0.3 a frame to 0.9, wait there for activation, then load.</summary>
        internal static void EndOfFrame()
        {
            foreach (AsyncOperation op in operations.ToList())
            {
                // Progress rises by a fixed 0.3 each frame, not with real loading work as in
                // Unity: 0.3, 0.6, then 0.9, where it stops until activation is allowed.
                op.progress = Math.Min(0.9f, op.progress + 0.3f);
                if (op.progress >= 0.9f && op.allowSceneActivation)
                {
                    operations.Remove(op);
                    pending.Add((op.index, op.mode));
                    op.progress = 1;
                    op.isDone = true;
                }
            }
            List<(int index, LoadSceneMode mode)> loads = pending.ToList();
            pending.Clear();
            foreach ((int index, LoadSceneMode mode) in loads)
                Load(index, mode);
        }

        static void Load(int index, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject g in Engine.objects.Where(g => g.sceneIndex != -1 && g.transform.parent == null).ToList())
                    Engine.DestroyNow(g);
                active = new Scene { name = scenes[index].name, buildIndex = index };
            }
            int first = Engine.objects.Count;
            Engine.buildingScene = index;
            try { scenes[index].build(); }
            finally { Engine.buildingScene = null; }
            foreach (GameObject g in Engine.objects.Skip(first).ToList())
                Engine.Wake(g);
        }

        internal static void Reset()
        {
            scenes.Clear();
            pending.Clear();
            operations.Clear();
            active = new Scene { name = "", buildIndex = -2 };
        }
    }
}
