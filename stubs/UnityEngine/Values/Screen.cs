// Stand-in for UnityEngine.Screen, Resolution, FullScreenMode and QualitySettings: one 1920x1080 monitor with a fixed list of display modes; the window size and mode are stored.
namespace UnityEngine
{
    public enum FullScreenMode
    {
        FullScreenWindow
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
    }

    public static class Screen
    {
        public static Resolution[] resolutions { get; } =
        {
            Mode(1024, 768), Mode(1280, 720), Mode(1366, 768), Mode(1600, 900), Mode(1920, 1080), Mode(2560, 1440)
        };

        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;

        static Resolution Mode(int w, int h) => new Resolution { width = w, height = h, refreshRate = 60 };

        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            // Width and height change at once here, unlike Unity, where the switch happens only
            // after the current frame ends.
            Screen.width = width;
            Screen.height = height;
            fullScreenMode = fullscreenMode;
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }
}
