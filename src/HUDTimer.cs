/*
 * Countdown display. SetTimer starts the count and shows the object, and Update ticks it down. In
 * the last tenth, Update turns the text to the alarm color and posts one alarm sound. At zero it
 * hides the object, which posts the stop sound through OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;
using DortaTix;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/HUD/HUD Timer")]
    public class HUDTimer : Singleton<HUDTimer>
    {
        [SerializeField]
        private Text _timerText;
        private float _timer;
        private float _alarmTime;
        [SerializeField]
        private Color _normalColor = Color.white;
        [SerializeField]
        private Color _alarmColor = Color.red;

        public float Timer { get { return _timer; } private set { _timer = value; } }

        private void Update()
        {
            if (Timer > 0)
            {
                Timer -= Time.deltaTime;
            }

            if (Timer > 0)
            {
                if (Timer < _alarmTime)
                {
                    _timerText.color = _alarmColor;
                    AkSoundEngine.PostEvent("Play_Timer", gameObject);
                    // Zeroing the threshold stops the alarm from firing again on later frames;
                    // SetTimer sets it back.
                    _alarmTime = 0;
                }
                _timerText.text = GetTimeFormat(Timer);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        private void OnDisable()
        {
            AkSoundEngine.PostEvent("Stop_Timer", gameObject);
        }

        public void SetTimer(float timeInSeconds)
        {
            Timer = timeInSeconds;
            // The alarm starts once a tenth of the time is left, so a 120-second timer alarms at
            // 12 seconds.
            _alarmTime = Timer * 0.1f;
            _timerText.color = _normalColor;
            gameObject.SetActive(true);
        }

        private string GetTimeFormat(float time)
        {
            // Minutes and seconds are both floored and padded to two digits, so 125.7 gives
            // "02:05". From 100 minutes up, the minutes show three digits.
            int minutes = Mathf.FloorToInt(time / 60F);
            int seconds = Mathf.FloorToInt(time) % 60;

            if (minutes < 10)
            {
                if (seconds < 10)
                    return "0" + minutes + ":" + "0" + seconds;
                else
                    return "0" + minutes + ":" + seconds;
            }
            else
            {
                if (seconds < 10)
                    return minutes + ":" + "0" + seconds;
                else
                    return minutes + ":" + seconds;
            }
        }
    }
}
