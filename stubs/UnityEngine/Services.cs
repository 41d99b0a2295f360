// Stand-in for Unity's static services: Time, Input, Application, Screen, Debug, JsonUtility,
// Social and SceneManager. Input is the state that the host sets for each frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static float time;
        public static float timeSinceLevelLoad;
    }

    public enum KeyCode
    {
        Escape = 27,
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        internal static bool button;
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static bool lastButton;
        static HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();

        public static int touchCount { get { return 0; } }
        public static bool anyKey { get { return keys.Count > 0 || button; } }

        /// <summary>
        /// Only button 0 exists here, so other indexes always give false, where Unity reports the
        /// right and middle buttons too.
        /// </summary>
        public static bool GetMouseButton(int index) { return index == 0 && button; }
        public static bool GetMouseButtonDown(int index) { return index == 0 && button && !lastButton; }
        public static bool GetMouseButtonUp(int index) { return index == 0 && !button && lastButton; }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !lastKeys.Contains(key); }

        internal static void EndFrame()
        {
            lastButton = button;
            lastKeys = new HashSet<KeyCode>(keys);
        }
    }

    public static class Application
    {
        static string dataPath;

        // A folder under $XDG_CONFIG_HOME, else ~/.config, made on first use.
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    string config = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
                    if (string.IsNullOrEmpty(config))
                        config = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config");
                    dataPath = Path.Combine(config, "strategy-game");
                }
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            // Unity's persistentDataPath is read-only; this setter lets a caller choose the
            // folder, which each read still creates.
            set { dataPath = value; }
        }

        public static void Quit()
        {
            Engine.quitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("(open " + url + ")");
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + exception);
        }
    }

    // Public fields only; malformed JSON throws ArgumentException, as Unity's does.
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj)
        {
            // System.Text.Json also writes public properties, unlike Unity's JsonUtility, which
            // writes only serialized fields.
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            try
            {
                return JsonSerializer.Deserialize<T>(json, options);
            }
            catch (JsonException e)
            {
                throw new ArgumentException(e.Message, e);
            }
        }
    }

    // Passes every call on to the active platform.
    public static class Social
    {
        /// <summary>
        /// Null until a platform is set, so every member below throws until then; Unity starts with
        /// a default platform.
        /// </summary>
        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }
    }

    public class AsyncOperation
    {
        public float progress;
        public bool isDone;
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
    }

    public interface ILocalUser
    {
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    // A load switches scenes at the end of the frame; an async load first lets its progress climb.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.RequestScene(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Engine.pendingAsync = new AsyncOperation();
            Engine.pendingAsyncScene = sceneName;
            return Engine.pendingAsync;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.activeScene };
        }
    }
}
