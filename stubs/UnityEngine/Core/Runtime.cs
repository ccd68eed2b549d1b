// Stand-in for Unity's Time, Debug and Application (simulated clock, console log, recorded URL opens).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now, unscaled, levelStart;
        internal static float frameDelta;
        internal static bool inFixed;
        internal static int frameCount;

        public static float deltaTime
        {
            get { return inFixed ? fixedDeltaTime : frameDelta; }
        }

        public static float fixedDeltaTime { get; } = 0.02f;

        public static float time
        {
            get { return (float)now; }
        }

        public static float timeScale { get; set; } = 1f;

        public static float realtimeSinceStartup
        {
            get { return (float)unscaled; }
        }

        public static float timeSinceLevelLoad
        {
            get { return (float)(now - levelStart); }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: " + exception);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }
    }

    public static class Application
    {
        public static string identifier
        {
            get { return "com.example.citydriving"; }
        }

        public static string productName
        {
            get { return "City Driving"; }
        }

        public static string version
        {
            get { return "1.0"; }
        }

        public static string persistentDataPath
        {
            // Each read creates a "persistent" folder beside the program if it is absent, while
            // Unity gives a per-platform user data folder.
            get { return Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "persistent")).FullName; }
        }

        public static void OpenURL(string url)
        {
            Host.OpenedUrls.Add(url);
        }

        public static void CaptureScreenshot(string filename)
        {
            // An empty file is written at once in place of the image, while Unity writes a PNG of
            // the rendered frame.
            File.WriteAllBytes(Path.Combine(persistentDataPath, filename), new byte[0]);
        }
    }
}
