// Stands in for Unity Analytics' AnalyticsEvent: each event is written to the log with Debug.Log.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    /// <summary>
    /// Each event is only logged and the methods return nothing, where Unity's return an
    /// AnalyticsResult.
    /// </summary>
    public static class AnalyticsEvent
    {
        public static void Custom(string customEventName, IDictionary<string, object> eventData)
        {
            Log(customEventName, eventData);
        }

        public static void LevelStart(string levelName, int levelIndex, IDictionary<string, object> eventData)
        {
            Log("level_start " + levelName + " #" + levelIndex, eventData);
        }

        public static void LevelFail(string levelName, int levelIndex, IDictionary<string, object> eventData)
        {
            Log("level_fail " + levelName + " #" + levelIndex, eventData);
        }

        public static void LevelComplete(string levelName, int levelIndex, IDictionary<string, object> eventData)
        {
            Log("level_complete " + levelName + " #" + levelIndex, eventData);
        }

        private static void Log(string eventName, IDictionary<string, object> eventData)
        {
            string data = eventData == null
                ? string.Empty
                : string.Join(", ", eventData.Select(pair => pair.Key + "=" + pair.Value));
            Debug.Log("Analytics: " + eventName + " {" + data + "}");
        }
    }
}
