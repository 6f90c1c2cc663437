// Stand-in for Unity's UnityEngine.SystemInfo: the device facts, as the host sets them.
namespace UnityEngine
{
    public static class SystemInfo
    {
        // Host: the kind of device (default Desktop).
        public static DeviceType deviceType { get; set; } = DeviceType.Desktop;

        // Host: the memory in MB (default 8192).
        public static int systemMemorySize { get; set; } = 8192;

        // Host: the graphics memory in MB (default 2048).
        public static int graphicsMemorySize { get; set; } = 2048;

        // Back to the defaults.
        internal static void Reset()
        {
            deviceType = DeviceType.Desktop;
            systemMemorySize = 8192;
            graphicsMemorySize = 2048;
        }
    }
}
