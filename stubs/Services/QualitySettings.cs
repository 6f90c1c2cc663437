// Stand-in for Unity's UnityEngine.QualitySettings: holds the quality level; renders nothing.
namespace UnityEngine
{
    public static class QualitySettings
    {
        private static int s_Level;

        public static int GetQualityLevel()
        {
            return s_Level;
        }

        public static void SetQualityLevel(int index)
        {
            s_Level = index;
        }

        // Back to level 0.
        internal static void Reset()
        {
            s_Level = 0;
        }
    }
}
