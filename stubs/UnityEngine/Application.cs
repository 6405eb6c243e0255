// Stand-in for Unity's Application, Debug, LogType, RuntimePlatform and PlayerPrefs.
// All paths lie under one root folder: env var PLAYER_ROOT (default ~/.ixvatixGenerator), read on every access.
// companyName/productName/version come from the assembly attributes that Program.csproj sets.
// Debug.Log* prints to standard output and raises Application.logMessageReceived.
// PlayerPrefs live in <persistentDataPath>/PlayerPrefs.json, written on every change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event Func<bool> wantsToQuit;

        private static Assembly Asm => typeof(Application).Assembly;
        public static string companyName => Asm.GetCustomAttribute<AssemblyCompanyAttribute>()?.Company ?? "DefaultCompany";
        public static string productName => Asm.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? Asm.GetName().Name;
        public static string version
        {
            get
            {
                string v = Asm.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion ?? Asm.GetName().Version?.ToString() ?? "";
                // The informational version is cut at the first '+', so "1.4.2+build7" gives
                // "1.4.2"; Unity instead reports the version set in the player settings.
                int plus = v.IndexOf('+');
                return plus >= 0 ? v.Substring(0, plus) : v;
            }
        }

        private static string RootPath
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("PLAYER_ROOT");
                if (string.IsNullOrEmpty(root))
                    root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".ixvatixGenerator");
                return Path.GetFullPath(root);
            }
        }
        private static string Dir(string sub) { string p = Path.Combine(RootPath, sub); Directory.CreateDirectory(p); return p; }
        /// <summary>
        /// Data lies under the same writable root as the other paths, whereas a Unity player gives
        /// its read-only data folder beside the executable.
        /// </summary>
        public static string dataPath => Dir("Data");
        public static string persistentDataPath => Dir("persistent");
        public static string temporaryCachePath => Dir("cache");

        /// <summary>
        /// Only the three desktop player values can come back, never an editor value, unlike Unity,
        /// which reports an editor platform inside the Editor.
        /// </summary>
        public static RuntimePlatform platform =>
            RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? RuntimePlatform.WindowsPlayer :
            RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

        /// <summary>
        /// Only prints the address; unlike Unity, nothing is opened.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

        /// <summary>Asks every wantsToQuit handler (but those of objects destroyed since); any false cancels. Otherwise stops the player.</summary>
        public static void Quit()
        {
            if (wantsToQuit != null)
                foreach (Func<bool> handler in wantsToQuit.GetInvocationList())
                    if ((!(handler.Target is Object owner) || owner != null) && !handler()) return;
            Engine.QuitRequested = true;
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);
    }

    public static class Debug
    {
        private static readonly object gate = new object();

        private static void Write(LogType type, object message, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            string prefix = type switch { LogType.Warning => "Warning: ", LogType.Error => "Error: ", LogType.Exception => "Exception: ", LogType.Assert => "Assert: ", _ => "" };
            // Like Unity's player log, an exception is followed by its stack trace.
            lock (gate) Console.WriteLine(prefix + text + (type == LogType.Exception && !string.IsNullOrEmpty(stackTrace) ? "\n" + stackTrace : ""));
            Application.RaiseLog(text, stackTrace ?? "", type);
        }

        public static void Log(object message) => Write(LogType.Log, message, "");
        public static void LogWarning(object message) => Write(LogType.Warning, message, "");
        public static void LogError(object message) => Write(LogType.Error, message, "");
        /// <summary>
        /// The context is ignored here; Unity uses it to point at that object in the Editor.
        /// </summary>
        public static void LogError(object message, Object context) => Write(LogType.Error, message, "");
        public static void LogException(Exception exception) => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);
    }

    public static class PlayerPrefs
    {
        private static string loadedFrom;
        private static Dictionary<string, object> values = new Dictionary<string, object>();

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Dictionary<string, object> Values
        {
            get
            {
                string path = FilePath;
                if (path != loadedFrom)
                {
                    loadedFrom = path;
                    values = new Dictionary<string, object>();
                    if (File.Exists(path))
                    {
                        foreach (var p in JObject.Parse(File.ReadAllText(path)).Properties())
                        {
                            if (p.Value.Type == JTokenType.Integer) values[p.Name] = p.Value.Value<int>();
                            else if (p.Value.Type == JTokenType.Float) values[p.Name] = p.Value.Value<float>();
                            else values[p.Name] = p.Value.Value<string>();
                        }
                    }
                }
                return values;
            }
        }

        /// <summary>
        /// Every set rewrites the whole file at once, while Unity keeps changes in memory until
        /// Save or quit.
        /// </summary>
        private static void Set(string key, object value) { Values[key] = value; Save(); }

        public static void Save()
        {
            string path = FilePath, tmp = path + ".tmp";
            File.WriteAllText(tmp, JsonConvert.SerializeObject(Values, Formatting.Indented));
            File.Move(tmp, path, true);
        }

        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static void SetInt(string key, int value) => Set(key, value);
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
    }
}
