// Stand-in for Unity's UnityEngine: Application (data folder, quit request) and Screen
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string sPersistentDataPath;

        public static int targetFrameRate = -1;

        public static bool QuitRequested { get; set; }

        static Application()
        {
            Engine.Resetting += Reset;
        }

        static void Reset()
        {
            QuitRequested = false;
        }

        public static string persistentDataPath
        {
            get
            {
                string path = sPersistentDataPath;
                if (string.IsNullOrEmpty(path))
                    path = Environment.GetEnvironmentVariable("SPACEDUCK_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "spaceduck");
                Directory.CreateDirectory(path);
                return path;
            }
            set { sPersistentDataPath = value; }
        }

        public static void Quit()
        {
            // Only records the request; unlike Unity, the process keeps running and callers must
            // poll QuitRequested.
            QuitRequested = true;
        }
    }

    public static class Screen
    {
        static int sWidth = 1920;
        static int sHeight = 1080;

        public static bool fullScreen = true;

        public static int width
        {
            get { return sWidth; }
        }

        public static int height
        {
            get { return sHeight; }
        }

        public static float dpi
        {
            // Always 0, which Unity reports only when the screen density is unknown.
            get { return 0f; }
        }

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            sWidth = width;
            sHeight = height;
            fullScreen = fullscreen;
        }
    }
}
