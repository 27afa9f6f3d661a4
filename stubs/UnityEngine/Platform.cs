// Stand-in for Unity's Application, Time, Debug, PlayerPrefs, Input, SystemInfo, LayerMask and GUILayout
// (written for this project from Unity's public API; not Unity's code).
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        // Raised by every Debug.Log* call.
        public static event LogCallback logMessageReceived;

        // A desktop player, never a phone: native store and SDK branches stay off.
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static string dataPath
        {
            // Unity's Linux player reads its data from a folder named after the executable with
            // "_Data" appended; this stub always uses a folder named "Data" under the program's
            // base directory.
            get { return Path.Combine(AppContext.BaseDirectory, "Data"); }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(dataPath, "StreamingAssets"); }
        }

        public static string persistentDataPath
        {
            get
            {
                // Unity puts this folder under the user's config directory, per company and
                // product; here it sits beside the program, and every read of the property creates
                // it if it is missing.
                var path = Path.Combine(AppContext.BaseDirectory, "PersistentData");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        // No browser is opened by this player: the request is logged.
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            var handler = logMessageReceived;
            if (handler != null)
            {
                handler(condition, stackTrace, type);
            }
        }
    }

    // Game time, advanced only by EngineLoop.Step.
    public static class Time
    {
        private static float s_Time;
        private static float s_DeltaTime;
        private static int s_FrameCount;

        public static float time { get { return s_Time; } }
        public static float deltaTime { get { return s_DeltaTime; } }
        internal static int frameCount { get { return s_FrameCount; } }

        internal static void Advance(float deltaTime)
        {
            s_FrameCount++;
            s_DeltaTime = deltaTime;
            s_Time += deltaTime;
        }

        internal static void Reset()
        {
            s_Time = 0f;
            s_DeltaTime = 0f;
            s_FrameCount = 0;
        }
    }

    // Each message is written as one line to standard output and raised on Application.logMessageReceived.
    public static class Debug
    {
        // This player is a release (non-development) build.
        public static bool isDebugBuild
        {
            get { return false; }
        }

        public static void Log(object message)
        {
            Write(LogType.Log, Text(message));
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, Text(message));
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, Text(message));
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write(LogType.Log, string.Format(format, args));
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Write(LogType.Error, string.Format(format, args));
        }

        // Exceptions thrown by messages and coroutines (Unity logs them and goes on).
        internal static void Exception(Exception e)
        {
            Write(LogType.Exception, e.GetType().FullName + ": " + e.Message, e.StackTrace ?? string.Empty);
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        private static void Write(LogType type, string text)
        {
            Write(type, text, new System.Diagnostics.StackTrace(2, false).ToString());
        }

        private static void Write(LogType type, string text, string stackTrace)
        {
            // Unity's log keeps line breaks; here each message is flattened onto one output line,
            // while handlers on logMessageReceived still get the text unchanged.
            Console.Out.WriteLine(text.Replace("\r", " ").Replace("\n", " "));
            Application.RaiseLog(text, stackTrace, type);
        }
    }

    // In memory; loaded from persistentDataPath/PlayerPrefs.json on first use, written there by Save().
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> s_Values;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null)
                {
                    s_Values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        foreach (var p in JObject.Parse(File.ReadAllText(FilePath)).Properties())
                        {
                            switch (p.Value.Type)
                            {
                                case JTokenType.Integer: s_Values[p.Name] = p.Value.Value<int>(); break;
                                default: s_Values[p.Name] = p.Value.Value<string>(); break;
                            }
                        }
                    }
                }
                return s_Values;
            }
        }

        internal static void Forget()
        {
            s_Values = null;
        }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        /// <summary>
        /// Unity also writes preferences when the application quits; in this stub, changes reach
        /// PlayerPrefs.json only through an explicit Save call.
        /// </summary>
        public static void Save()
        {
            var json = new JObject();
            foreach (var pair in Values)
            {
                json[pair.Key] = JToken.FromObject(pair.Value);
            }
            File.WriteAllText(FilePath, json.ToString(Formatting.Indented));
        }
    }

    public enum KeyCode
    {
        None = 0,
        RightArrow = 275,
        LeftArrow = 276,
    }

    // No keyboard or touch screen: no key is down and there are no touches.
    public static class Input
    {
        public static bool GetKey(KeyCode key)
        {
            return false;
        }

        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touchCount)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            return new Touch();
        }
    }

    public static class SystemInfo
    {
        private static string s_Id;

        // Stable for this machine: a SHA-1 of the machine name, as 40 hex digits.
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_Id == null)
                {
                    var hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
                    s_Id = Convert.ToHexString(hash).ToLowerInvariant();
                }
                return s_Id;
            }
        }
    }

    // Unity's built-in layers plus the project's "Tutorial" and "Hide".
    public struct LayerMask
    {
        private static readonly string[] s_Layers = BuildLayers();

        private static string[] BuildLayers()
        {
            var layers = new string[32];
            layers[0] = "Default";
            layers[1] = "TransparentFX";
            layers[2] = "Ignore Raycast";
            layers[4] = "Water";
            layers[5] = "UI";
            layers[8] = "Tutorial";
            layers[9] = "Hide";
            return layers;
        }

        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(s_Layers, layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }

    // No immediate-mode GUI is drawn, so no button is ever pressed.
    public static class GUILayout
    {
        public static bool Button(string text)
        {
            return false;
        }
    }
}
