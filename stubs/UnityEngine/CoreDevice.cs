// Stand-in for the Unity engine's device and player services (Time, Debug, Application, Screen, Input,
// QualitySettings, Handheld, Android bridge, inspector attributes): not the real engine. The host sets
// the screen, the save folder, the network state and the touches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float smoothDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Counts only the frame lengths passed to Advance, so it stands still between frames,
        /// unlike Unity, where it reads the real clock.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get { return time; } }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Advance(float delta)
        {
            unscaledDeltaTime = delta;
            deltaTime = delta * timeScale;
            // No smoothing in this stub: it equals this frame's deltaTime, where Unity averages
            // over recent frames.
            smoothDeltaTime = deltaTime;
            time += deltaTime;
            unscaledTime += delta;
            frameCount++;
        }

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = smoothDeltaTime = time = unscaledTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public static class Debug
    {
        /// <summary>Whether Log lines are printed; warnings and errors always are.</summary>
        public static bool logEnabled = true;

        public static void Log(object message) { if (logEnabled) Console.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception exception) { Engine.Report(exception); }
        /// <summary>
        /// Draws nothing in this stub; Unity draws the line in the scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f) { }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, tvOS = 31 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { English = 10, Unknown = 42 }

    public static class Application
    {
        /// <summary>The folder saves go to; the host sets it.</summary>
        public static string persistentDataPath { get; set; } = System.IO.Path.GetTempPath();
        /// <summary>
        /// Always the Linux player here, whatever the host; Unity reports the platform it runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        /// <summary>A setting of the host: the network is on unless it is set off.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        public static bool isShowingSplashScreen { get { return false; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }
        /// <summary>
        /// A fixed value in this stub, where Unity gives the version set for the project.
        /// </summary>
        public static string version { get { return "1.0"; } }
        /// <summary>
        /// Always English here, where Unity reads the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        /// <summary>Every address OpenURL was asked to open.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        /// <summary>
        /// Records and prints the address instead of opening it, as Unity does.
        /// </summary>
        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
            Console.WriteLine("OpenURL: " + url);
        }
        /// <summary>
        /// Only prints; Unity ends the player when not in the editor.
        /// </summary>
        public static void Quit() { Console.WriteLine("Application.Quit"); }

        internal static void ResetStatics() { OpenedUrls.Clear(); internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 640;
        public static int height { get; set; } = 1136;
        /// <summary>
        /// A fixed value, not the display's, unlike Unity.
        /// </summary>
        public static float dpi { get { return 326f; } }
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static int sleepTimeout { get; set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public enum KeyCode { None = 0, Escape = 27, Space = 32, Mouse0 = 323 }

    public static class Input
    {
        private static readonly List<Touch> _touches = new List<Touch>();

        public static bool multiTouchEnabled { get; set; } = true;
        /// <summary>The device's tilt, in g; the host sets it.</summary>
        public static Vector3 acceleration { get; set; }
        public static Vector3 mousePosition { get; set; }
        public static int touchCount { get { return _touches.Count; } }
        public static Touch[] touches { get { return _touches.ToArray(); } }
        public static Touch GetTouch(int index) { return _touches[index]; }
        /// <summary>
        /// Mouse and key queries always give false in this stub; Unity reports the real buttons and
        /// keys.
        /// </summary>
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetKey(KeyCode key) { return false; }

        /// <summary>The host's touches for the coming frames.</summary>
        public static void SetTouches(params Touch[] touches)
        {
            _touches.Clear();
            _touches.AddRange(touches);
        }

        internal static void Reset()
        {
            _touches.Clear();
            acceleration = Vector3.zero;
            mousePosition = Vector3.zero;
        }
    }

    public static class QualitySettings
    {
        private static int _level = 2;
        /// <summary>
        /// Fixed names, where Unity lists the quality levels set up in the project.
        /// </summary>
        public static string[] names { get { return new[] { "Low", "Medium", "High" }; } }
        public static int GetQualityLevel() { return _level; }
        public static void SetQualityLevel(int index) { _level = index; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { _level = index; }
        public static int vSyncCount { get; set; }
    }

    public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }

    /// <summary>The device's spinner: there is no device, so it does nothing.</summary>
    public static class Handheld
    {
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
        public static void Vibrate() { }
    }

    /// <summary>The Android bridge: declared so the Android-only code compiles; there is no device, so use throws.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { throw new PlatformNotSupportedException("No Android device: " + className); }
        public T Call<T>(string methodName, params object[] args) { throw new PlatformNotSupportedException(methodName); }
        public void Call(string methodName, params object[] args) { throw new PlatformNotSupportedException(methodName); }
        public T Get<T>(string fieldName) { throw new PlatformNotSupportedException(fieldName); }
        public T GetStatic<T>(string fieldName) { throw new PlatformNotSupportedException(fieldName); }
        public T CallStatic<T>(string methodName, params object[] args) { throw new PlatformNotSupportedException(methodName); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// These attribute constructors drop their arguments, where Unity's attributes keep them
    /// (RangeAttribute's min and max, for example).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
        public RequireComponent(Type type, Type type2) { }
    }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}

namespace UnityEngine
{
    /// <summary>Form data for a web request: the fields and files as added.</summary>
    public class WWWForm
    {
        public readonly System.Collections.Generic.Dictionary<string, string> fields = new System.Collections.Generic.Dictionary<string, string>();
        public readonly System.Collections.Generic.Dictionary<string, byte[]> files = new System.Collections.Generic.Dictionary<string, byte[]>();

        public void AddField(string fieldName, string value) { fields[fieldName] = value; }
        /// <summary>
        /// The file name is dropped here, while Unity's form sends it along with the file data.
        /// </summary>
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { files[fieldName] = contents; }
    }
}
