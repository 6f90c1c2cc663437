// Stand-in for Unity's UnityEngine.Application: folders, identity and language of the app; Quit and
// OpenURL only record the request.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        private static string s_PersistentDataPath;

        // Host: the save folder (default "savedata" in the working directory); made when missing.
        public static string persistentDataPath
        {
            get
            {
                string path = s_PersistentDataPath ?? Path.Combine(Environment.CurrentDirectory, "savedata");
                Directory.CreateDirectory(path);
                return path;
            }
            set
            {
                s_PersistentDataPath = Path.GetFullPath(value);
                Directory.CreateDirectory(s_PersistentDataPath);
            }
        }

        // The game's data folder: "data" in the working directory (Unity's Assets folder).
        public static string dataPath => Path.Combine(Environment.CurrentDirectory, "data");

        public static string identifier => "com.commandox.game";

        // Host: the language the device reports (default English).
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        // Host: true once the game has called Quit().
        public static bool quitRequested { get; set; }

        // Host: the last address the game asked to open with OpenURL (null if none).
        public static string lastOpenedURL { get; set; }

        public static void Quit()
        {
            quitRequested = true;
        }

        public static void OpenURL(string url)
        {
            lastOpenedURL = url;
        }

        // Forgets the Quit and OpenURL requests and sets the language back to English; keeps the save folder.
        internal static void Reset()
        {
            quitRequested = false;
            lastOpenedURL = null;
            systemLanguage = SystemLanguage.English;
        }
    }
}
