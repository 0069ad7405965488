// Headless engine stand-in (not Unity): coroutines, yield instructions, Time, Debug, Application, PlayerPrefs,
// Input, Screen, SystemInfo and the attributes scripts carry.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine.Headless;

namespace UnityEngine
{
    public partial class YieldInstruction { }

    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed partial class WaitForEndOfFrame : YieldInstruction { }
    public sealed partial class WaitForFixedUpdate : YieldInstruction { }

    public abstract partial class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed partial class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_until = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (m_until < 0) m_until = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < m_until) return true;
                m_until = -1;
                return false;
            }
        }
    }

    public sealed partial class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting => !m_predicate();
    }

    public sealed partial class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitWhile(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting => m_predicate();
    }

    public partial class AsyncOperation : YieldInstruction
    {
        internal Func<bool> m_done = () => true;
        public bool isDone => m_done();
        public float progress => isDone ? 1 : 0;
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed;
        internal void Complete() => completed?.Invoke(this);
    }

    public sealed partial class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_root;
        internal string m_methodName;
        readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        object m_wait;
        float m_waitUntil;
        internal bool m_done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_owner = owner; m_root = routine; m_stack.Push(routine); }

        internal void Stop() { m_done = true; m_stack.Clear(); m_owner.m_coroutines.Remove(this); }

        bool Waiting()
        {
            switch (m_wait)
            {
                case null: return false;
                case WaitForSeconds _: return Time.time < m_waitUntil;
                case Coroutine c: return !c.m_done;
                case AsyncOperation op: return !op.isDone;
                // WaitForFixedUpdate lands here, so it resumes on the next frame, unlike Unity,
                // which resumes it after the next FixedUpdate.
                default: return false;
            }
        }

        /// <summary>Resumes once a frame; `endOfFrame` is the pass after LateUpdate for WaitForEndOfFrame.</summary>
        internal void Resume(bool endOfFrame)
        {
            if (m_done) return;
            if (m_wait is WaitForEndOfFrame && !endOfFrame) return;
            if (Waiting()) return;
            Step();
        }

        internal void Step()
        {
            try
            {
                while (m_stack.Count > 0)
                {
                    var top = m_stack.Peek();
                    bool more = top.MoveNext();
                    if (m_done) return; // stopped from inside the step (its object was disabled or destroyed)
                    if (!more) { m_stack.Pop(); continue; }
                    var cur = top.Current;
                    if (cur is IEnumerator nested) { m_stack.Push(nested); continue; }
                    m_wait = cur;
                    if (cur is WaitForSeconds w) m_waitUntil = Time.time + w.m_Seconds;
                    if (cur is WaitForEndOfFrame) Engine.AddEndOfFrame(this);
                    return;
                }
            }
            catch (Exception e) { Engine.Report(e); }
            Stop();
        }
    }

    public static partial class Time
    {
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// This equals deltaTime in this stub, while Unity smooths it over recent frames.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get; private set; }
        public static float timeScale { get; set; } = 1;
        public static float realtimeSinceStartup { get; private set; }
        /// <summary>
        /// A scene load does not reset this here, unlike Unity, where it counts from the latest
        /// level load.
        /// </summary>
        public static float timeSinceLevelLoad => time;
        public static int frameCount { get; private set; }

        internal static void Reset() { time = unscaledTime = deltaTime = unscaledDeltaTime = realtimeSinceStartup = fixedTime = 0; timeScale = 1; frameCount = 0; }
        /// <summary>Moves fixedTime on by one fixed step while one is due by the frame's time (as Unity runs FixedUpdate).</summary>
        internal static bool NextFixedStep()
        {
            if (fixedTime + fixedDeltaTime > time) return false;
            fixedTime += fixedDeltaTime;
            return true;
        }
        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
            time += deltaTime;
            frameCount++;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static partial class Debug
    {
        /// <summary>Every line logged, for tests to read.</summary>
        public static readonly List<string> Lines = new List<string>();
        /// <summary>
        /// Always true in this stub, while in Unity it is true only in the editor and development
        /// builds.
        /// </summary>
        public static bool isDebugBuild => true;
        static void Write(string kind, object message)
        {
            var line = kind + message;
            lock (Lines) { Lines.Add(line); if (Lines.Count > 5000) Lines.RemoveRange(0, 1000); }
            Console.Error.WriteLine(line);
        }
        public static void Log(object message) => Write("", message);
        public static void Log(object message, Object context) => Write("", message);
        public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogWarning(object message, Object context) => Write("Warning: ", message);
        public static void LogWarningFormat(string format, params object[] args) => Write("Warning: ", string.Format(format, args));
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogError(object message, Object context) => Write("Error: ", message);
        public static void LogErrorFormat(string format, params object[] args) => Write("Error: ", string.Format(format, args));
        public static void LogException(Exception e) => Write("Exception: ", e);
        public static void Assert(bool condition, object message = null) { if (!condition) Write("Assert: ", message); }
        public static void DrawLine(Vector3 a, Vector3 b, Color c = default, float d = 0) { }
        public static void DrawRay(Vector3 a, Vector3 b, Color c = default, float d = 0) { }
        public static void Break() { }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Korean = 23, English = 10, Japanese = 22, ChineseSimplified = 40, ChineseTraditional = 41, German = 15, French = 14, Spanish = 34, Russian = 30, Portuguese = 28, Unknown = 42 }

    /// <summary>Settings of the stand-in come from environment variables: UNITY_PERSISTENT_DATA_PATH, UNITY_PLATFORM,
    /// UNITY_NETWORK (none = no network), UNITY_LANGUAGE.</summary>
    public static partial class Application
    {
        internal static string s_persistentDataPath;
        public static string persistentDataPath
        {
            get
            {
                var p = s_persistentDataPath ?? Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-standin");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static string dataPath => AppContext.BaseDirectory;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string temporaryCachePath => Path.GetTempPath();
        /// <summary>
        /// An unset or unknown UNITY_PLATFORM gives Android whatever the host is, while Unity
        /// reports the platform it runs on.
        /// </summary>
        public static RuntimePlatform platform => Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_PLATFORM"), out RuntimePlatform p) ? p : RuntimePlatform.Android;
        public static bool isEditor => platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.LinuxEditor;
        public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        public static bool isPlaying => true;
        public static NetworkReachability internetReachability =>
            Environment.GetEnvironmentVariable("UNITY_NETWORK") == "none" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage => Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_LANGUAGE"), out SystemLanguage l) ? l : SystemLanguage.English;
        /// <summary>
        /// These are fixed values here, while Unity returns the version and bundle identifier from
        /// the player settings.
        /// </summary>
        public static string version => "1.0.0";
        public static string identifier => "com.standin.game";
        public static int targetFrameRate { get; set; } = 30;
        public static bool runInBackground { get; set; }
        public static readonly List<string> OpenedUrls = new List<string>();
        public static void OpenURL(string url) { OpenedUrls.Add(url); Debug.Log("OpenURL " + url); }
        public static bool QuitRequested { get; private set; }
        /// <summary>
        /// This only sets a flag: unlike Unity, nothing shuts down and the quitting event is never
        /// raised.
        /// </summary>
        public static void Quit() { QuitRequested = true; Debug.Log("Application.Quit"); }
        public static event Action quitting;
    }

    /// <summary>Kept in PlayerPrefs.json under Application.persistentDataPath.</summary>
    public static partial class PlayerPrefs
    {
        static Dictionary<string, object> s_values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, object> Values
        {
            get
            {
                if (s_values == null)
                    s_values = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, object>() : new Dictionary<string, object>();
                return s_values;
            }
        }
        internal static void Reload() => s_values = null;
        public static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
        /// <summary>
        /// Every set writes the file at once, while Unity keeps changes in memory until Save or
        /// quit.
        /// </summary>
        static void Set(string key, object v) { Values[key] = v; Save(); }
        public static void SetString(string key, string value) => Set(key, value);
        public static void SetInt(string key, int value) => Set(key, (long)value);
        public static void SetFloat(string key, float value) => Set(key, (double)value);
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is long l ? (int)l : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out var v) && (v is double || v is long) ? Convert.ToSingle(v) : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public partial struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>The host sets keys, the pointer and touches for the next frame.</summary>
    public static partial class Input
    {
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_nextDown = new HashSet<KeyCode>(), s_nextUp = new HashSet<KeyCode>();
        static bool s_pointer, s_nextPointer, s_released;
        static TouchPhase s_phase = TouchPhase.Ended;
        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; }
        public static bool touchSupported => true;

        internal static void Reset() { s_held.Clear(); s_down.Clear(); s_up.Clear(); s_nextDown.Clear(); s_nextUp.Clear(); s_pointer = s_nextPointer = s_released = false; s_phase = TouchPhase.Ended; mousePosition = Vector3.zero; }

        /// <summary>Presses a key for one frame.</summary>
        public static void PressKey(KeyCode key) { s_nextDown.Add(key); s_nextUp.Add(key); }
        /// <summary>Holds or releases the pointer (mouse button 0 and one touch) from the next frame.</summary>
        public static void SetPointer(bool held) { s_nextPointer = held; }

        internal static void BeginFrame()
        {
            s_down.Clear(); s_up.Clear();
            foreach (var k in s_nextDown) { s_down.Add(k); s_held.Add(k); }
            s_nextDown.Clear();
            s_released = s_pointer && !s_nextPointer;
            s_phase = !s_pointer && s_nextPointer ? TouchPhase.Began : s_released ? TouchPhase.Ended : TouchPhase.Stationary;
            s_pointer = s_nextPointer;
        }
        internal static void EndFrame()
        {
            foreach (var k in s_nextUp) { s_held.Remove(k); s_up.Add(k); }
            s_nextUp.Clear();
        }

        public static bool GetKeyDown(KeyCode key) => s_down.Contains(key);
        public static bool GetKey(KeyCode key) => s_held.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s_up.Contains(key);
        public static bool GetKeyDown(string key) => Enum.TryParse(key, true, out KeyCode k) && GetKeyDown(k);
        public static bool GetMouseButtonDown(int button) => button == 0 && s_pointer && s_phase == TouchPhase.Began;
        public static bool GetMouseButton(int button) => button == 0 && s_pointer;
        public static bool GetMouseButtonUp(int button) => button == 0 && s_released;
        public static int touchCount => s_pointer || s_released ? 1 : 0;
        public static Touch GetTouch(int index) => new Touch { fingerId = 0, position = mousePosition, phase = s_phase };
        /// <summary>
        /// Always 0 here, while Unity returns the axis input and throws for an axis that is not set
        /// up.
        /// </summary>
        public static float GetAxis(string axis) => 0;
        /// <summary>
        /// Only Cancel, mapped to Escape, is known, and any other name gives false, where Unity
        /// throws for an undefined button.
        /// </summary>
        public static bool GetButtonDown(string name) => name == "Cancel" && GetKeyDown(KeyCode.Escape);
        public static bool anyKeyDown => s_down.Count > 0 || s_phase == TouchPhase.Began;
    }

    public static partial class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi => 320;
        public static int sleepTimeout { get; set; }
        public static bool fullScreen { get; set; }
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
    }

    public static partial class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static partial class SystemInfo
    {
        public static string deviceUniqueIdentifier => Environment.GetEnvironmentVariable("UNITY_DEVICE_ID") ?? ("device-" + Environment.MachineName);
        public static string deviceModel => "Headless";
        public static string deviceName => Environment.MachineName;
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static DeviceType deviceType => DeviceType.Handheld;
        public static int systemMemorySize => 4096;
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute(int min = 3, int max = 3) { } }
    [AttributeUsage(AttributeTargets.Field)] public class MultilineAttribute : Attribute { public MultilineAttribute(int lines = 3) { } }
    [AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu(string name) { } }
    [AttributeUsage(AttributeTargets.Class)] public class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
    [AttributeUsage(AttributeTargets.Class)] public class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed partial class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type t) { m_Type0 = t; }
        public RequireComponent(Type t, Type t2) { m_Type0 = t; m_Type1 = t2; }
        public RequireComponent(Type t, Type t2, Type t3) { m_Type0 = t; m_Type1 = t2; m_Type2 = t3; }
    }
    [AttributeUsage(AttributeTargets.Method)] public class RuntimeInitializeOnLoadMethodAttribute : Attribute { }

    public static partial class JsonUtility
    {
        static readonly JsonSerializerSettings s_settings = new JsonSerializerSettings { ContractResolver = new Headless.UnityContractResolver() };
        public static string ToJson(object obj, bool prettyPrint = false) => JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, s_settings);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, s_settings);
        public static object FromJson(string json, Type type) => JsonConvert.DeserializeObject(json, type, s_settings);
        public static void FromJsonOverwrite(string json, object target) => JsonConvert.PopulateObject(json, target, s_settings);
    }
}

namespace UnityEngine.Headless
{
    using System.Linq;
    using System.Reflection;
    using Newtonsoft.Json.Serialization;

    /// <summary>Serializes what Unity's JsonUtility does: public and [SerializeField] fields, not properties.</summary>
    public partial class UnityContractResolver : DefaultContractResolver
    {
        protected override List<MemberInfo> GetSerializableMembers(Type objectType) =>
            objectType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))).Cast<MemberInfo>().ToList();
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization ms)
        {
            var p = base.CreateProperty(member, ms);
            p.Readable = p.Writable = true;
            return p;
        }
    }

}
