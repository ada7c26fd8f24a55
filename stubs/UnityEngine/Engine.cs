// Stand-in for the Unity engine (UnityEngine): logging, time, input, the application and device, PlayerPrefs,
// assets, audio and the Android bridge. What the engine would show or play is printed as one line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using StandIn;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// True in the editor and a development build; the host sets it.
        /// </summary>
        public static bool isDebugBuild { get; internal set; } = true;

        public static void Log(object message) { Host.Print(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Host.Print("Warning: " + message); }
        public static void LogError(object message) { Host.Print("Error: " + message); }
        public static void LogException(Exception exception) { Host.Print("Exception: " + exception); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode
    {
        A,
        I,
        LeftArrow,
        RightArrow
    }

    public static class Input
    {
        internal static HashSet<KeyCode> s_setKeysDown = new HashSet<KeyCode>();

        /// <summary>
        /// True during the frame that the key was pressed in.
        /// </summary>
        public static bool GetKeyDown(KeyCode eKey)
        {
            return s_setKeysDown.Contains(eKey);
        }
    }

    public static class Application
    {
        internal static string s_sPersistentDataPath;
        internal static string s_sBundleIdentifier = "com.example.game";

        public static string persistentDataPath { get { return s_sPersistentDataPath; } }
        public static string bundleIdentifier { get { return s_sBundleIdentifier; } }

        public static void OpenURL(string url)
        {
            Host.Print("Application.OpenURL: " + url);
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Returns the same fixed value on every run, where Unity gives an identifier specific to
        /// the device.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return "stand-in-device-0001"; } }
        public static string deviceModel { get { return "Stand-in device"; } }
    }

    public enum ConnectionTesterStatus
    {
        Undetermined
    }

    public static class Network
    {
        public static string connectionTesterIP = "127.0.0.1";

        public static ConnectionTesterStatus TestConnection()
        {
            return ConnectionTesterStatus.Undetermined;
        }
    }

    /// <summary>
    /// Kept in PlayerPrefs.json under Application.persistentDataPath, written on Save.
    /// </summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static Store s_pStore;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        static Store Data
        {
            get
            {
                if (s_pStore == null)
                    s_pStore = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                return s_pStore;
            }
        }

        internal static void Unload()
        {
            s_pStore = null;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int nValue;
            return Data.Ints.TryGetValue(key, out nValue) ? nValue : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Data.Strings.Remove(key);
            Data.Ints[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string sValue;
            return Data.Strings.TryGetValue(key, out sValue) ? sValue : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Data.Ints.Remove(key);
            Data.Strings[key] = value;
        }

        /// <summary>
        /// Only Save writes the file; Unity also saves PlayerPrefs on its own when the application
        /// quits, which this stub never does.
        /// </summary>
        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    /// <summary>
    /// Reads Resources/&lt;path&gt;.json or .txt beside the program.
    /// </summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : TextAsset, new()
        {
            foreach (string sExtension in new[] { ".json", ".txt" })
            {
                string sFile = Path.Combine(AppContext.BaseDirectory, "Resources", path + sExtension);
                if (File.Exists(sFile))
                    return new T { name = Path.GetFileName(path), text = File.ReadAllText(sFile) };
            }
            return null;
        }
    }

    public sealed class WaitForSeconds
    {
        internal float m_fSeconds;

        public WaitForSeconds(float seconds)
        {
            m_fSeconds = seconds;
        }
    }

    public class AsyncOperation
    {
        internal string m_sScene;
        internal bool m_bIsAdditive;
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
    }

    public class Texture2D : Object
    {
        public int width;
        public int height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;

        /// <summary>
        /// pivot and pixelsPerUnit are ignored here, while Unity uses them to set the sprite's
        /// pivot and its size in world units.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, name = texture.name };
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;

        /// <summary>
        /// Stays true from Play until Pause, because nothing really plays; in Unity it turns false
        /// once a clip that doesn't loop has ended.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void PlayOneShot(AudioClip pClip)
        {
            Host.Print("AudioSource(" + gameObject.name + "): play once " + pClip);
        }

        public void Play()
        {
            isPlaying = true;
            Host.Print("AudioSource(" + gameObject.name + "): play " + clip + (loop ? ", looping" : ""));
        }

        public void Pause()
        {
            isPlaying = false;
            Host.Print("AudioSource(" + gameObject.name + "): pause");
        }

        public void UnPause()
        {
            isPlaying = true;
            Host.Print("AudioSource(" + gameObject.name + "): unpause");
        }
    }

    /// <summary>
    /// A device whose installed packages the host sets: the package manager answers a launch intent for them.
    /// </summary>
    public class AndroidJavaObject
    {
        protected string m_sClassName;

        /// <summary>
        /// The arguments are ignored, where Unity passes them to the Java constructor.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            m_sClassName = className;
        }

        /// <summary>
        /// Only getPackageManager and getLaunchIntentForPackage are answered, the second from
        /// Host.InstalledPackages; any other method name throws, while Unity calls the named Java
        /// method through JNI.
        /// </summary>
        public T Call<T>(string methodName, params object[] args) where T : AndroidJavaObject
        {
            if (methodName == "getPackageManager")
                return (T)new AndroidJavaObject("android.content.pm.PackageManager");
            if (methodName == "getLaunchIntentForPackage" && m_sClassName == "android.content.pm.PackageManager")
                return Host.InstalledPackages.Contains((string)args[0]) ? (T)new AndroidJavaObject("android.content.Intent") : null;
            throw new InvalidOperationException("No method " + methodName + " on " + m_sClassName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
        {
            if (m_sClassName == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
                return (T)new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
            throw new InvalidOperationException("No field " + fieldName + " on " + m_sClassName);
        }
    }
}
