/*
 * Pauses by setting timeScale to 0.00001, which slows scaled time 100,000-fold instead of stopping
 * it, and resumes at 1.
 */
using DortaTix;

namespace CommandoX
{
    [UnityEngine.AddComponentMenu("CommandoX/Managers/Time Manager")]
    public class TimeManager : Singleton<TimeManager>
    {
        public void PauseGame()
        {
            UnityEngine.Time.timeScale = 0.00001f;
        }

        public void ResumeGame()
        {
            UnityEngine.Time.timeScale = 1f;
        }
    }
}
