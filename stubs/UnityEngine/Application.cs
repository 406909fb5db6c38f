// Stand-in for the Unity engine (UnityEngine): only what the game's scripts and the host use.
// Application, Input, Debug, Time and the KeyCode, RuntimePlatform and SystemLanguage enums.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>The setter is stand-in only (the host picks the platform). Default LinuxPlayer.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        /// <summary>Default English.</summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        /// <summary>Prints `OpenURL: url`.</summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

        /// <summary>A call into the web page: prints `ExternalCall: fn(arg1, arg2)`.</summary>
        public static void ExternalCall(string functionName, params object[] args) =>
            Console.WriteLine("ExternalCall: " + functionName + "(" +
                string.Join(", ", (args ?? new object[0]).Select(a => Convert.ToString(a, CultureInfo.InvariantCulture))) + ")");

        /// <summary>Sets Engine.QuitRequested.</summary>
        public static void Quit() => Engine.QuitRequested = true;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;

        /// <summary>Stand-in only: the axis keeps this value until changed.</summary>
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        /// <summary>Stand-in only: the key is down during the next frame only.</summary>
        public static void PressKey(KeyCode key) => pressed.Add(key);

        internal static void BeginFrame() { down.Clear(); down.UnionWith(pressed); pressed.Clear(); }
        internal static void EndFrame() => down.Clear();
        internal static void Clear() { pressed.Clear(); down.Clear(); axes.Clear(); }
    }

    /// <summary>Prints one line per call to stdout.</summary>
    public static class Debug
    {
        /// <summary>Stand-in only: how many errors and exceptions were logged (also those caught from messages and coroutines).</summary>
        public static int errorCount { get; internal set; }

        static string Text(object message) => message == null ? "Null" : message.ToString();
        public static void Log(object message) => Console.WriteLine(Text(message));
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + Text(message));
        public static void LogError(object message) { errorCount++; Console.WriteLine("Error: " + Text(message)); }
        /// <summary>Prints the exception's type, message and stack.</summary>
        public static void LogException(Exception exception) { errorCount++; Console.WriteLine("Error: " + exception); }
    }

    public static class Time
    {
        /// <summary>Scales deltaTime, time and WaitForSeconds; 0 freezes them.</summary>
        public static float timeScale { get; set; } = 1f;
        /// <summary>(1/60) * timeScale.</summary>
        public static float deltaTime => Engine.FrameTime * timeScale;
        /// <summary>Scaled time accumulated over the frames.</summary>
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17,
    }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7,
        Danish = 8, Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15,
        Greek = 16, Hebrew = 17, Hungarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22,
        Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29,
        Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36,
        Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41,
        Unknown = 42, Hindi = 43,
    }
}
