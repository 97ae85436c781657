// Stand-ins for UnityEngine.Time, Screen, Application, Random and Debug.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeScale { get; set; }
        public static float fixedDeltaTime { get; set; }
        public static float maximumDeltaTime { get; set; }
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            maximumDeltaTime = 1f / 3f;
            frameCount = 0;
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            // This stub never caps deltaTime at maximumDeltaTime, while Unity does.
            deltaTime = dt * timeScale;
            time += deltaTime;
            unscaledTime += dt;
            // This advances by the given step rather than by the real clock as in Unity, so it
            // matches unscaledTime.
            realtimeSinceStartup += dt;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8,
        Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public static class Application
    {
        static string s_DataPath = ".";

        /// <summary>
        /// This stub always reports Android and always reports that it is playing, whatever the
        /// host.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isPlaying { get { return true; } }
        public static string persistentDataPath { get { return s_DataPath; } internal set { s_DataPath = value; } }
        public static string dataPath { get { return s_DataPath; } }
        public static int targetFrameRate { get; set; } = -1;

        public static void Quit() { EngineHost.QuitRequested = true; }
        public static void OpenURL(string url) { Console.WriteLine("[Application] OpenURL " + url); }
        public static void ExternalEval(string script) { Console.WriteLine("[Application] ExternalEval " + script); }
    }

    public static class Random
    {
        static System.Random s_Random = new System.Random(0);
        static int s_Seed;

        public static int seed { get { return s_Seed; } set { InitState(value); } }
        public static void InitState(int seed) { s_Seed = seed; s_Random = new System.Random(seed); }

        // float: min and max inclusive
        public static float Range(float min, float max) { return min + (float)s_Random.NextDouble() * (max - min); }
        // int: max exclusive (min when max <= min)
        public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }
        public static float value { get { return (float)s_Random.NextDouble(); } }
        public static Quaternion rotation { get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(Text(message)); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + Text(message)); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + Text(message)); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { Console.WriteLine("Error: " + exception); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) LogError(message); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void Break() { }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }
    }
}
