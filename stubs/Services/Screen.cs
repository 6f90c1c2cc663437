// Stand-in for Unity's UnityEngine.Screen: the screen size and the listed resolutions, as the host sets them.
namespace UnityEngine
{
    public static class Screen
    {
        // Host: the screen width in pixels (default 1920).
        public static int width { get; set; } = 1920;

        // Host: the screen height in pixels (default 1080).
        public static int height { get; set; } = 1080;

        // Host: the resolutions the device lists (default none).
        public static Resolution[] resolutions { get; set; } = new Resolution[0];

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }

        // Back to 1920x1080 with no listed resolutions.
        internal static void Reset()
        {
            width = 1920;
            height = 1080;
            resolutions = new Resolution[0];
        }
    }
}
