/*
 * Shows the active level's elapsed time as minutes and seconds, rebuilt every frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/HUD/HUD Level Time")]
    public class HUDLevelTime : MonoBehaviour
    {
        [SerializeField] private Text _timeText;

        private void Update()
        {
            _timeText.text = GetTimeFormat(Level.ActiveLevel.TimePassed);
        }

        /// <summary>
        /// Adds a leading zero to minutes and seconds below ten. For example, 125.7 s is 2 minutes
        /// and 5 seconds, shown as 02:05, and 725 s shows as 12:05. Minutes never roll over into
        /// hours.
        /// </summary>
        private string GetTimeFormat(float time)
        {
            var minutes = Mathf.FloorToInt(time / 60);
            var seconds = Mathf.FloorToInt(time) % 60;

            if (minutes < 10)
            {
                if (seconds < 10)
                {
                    return "0" + minutes + ":0" + seconds;
                }
                else
                {
                    return "0" + minutes + ":" + seconds;
                }
            }

            if (seconds < 10)
            {
                return minutes + ":0" + seconds;
            }
            else
            {
                return minutes + ":" + seconds;
            }
        }
    }
}
