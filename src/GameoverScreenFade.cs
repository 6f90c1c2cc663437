/*
 * Runs a fade each time the object is enabled. The black backdrop fades in over about two seconds,
 * then the background image over about one second. After 0.2 s of real time it pauses the game and
 * shows the content. Unscaled time keeps the fade running even when the time scale is zero.
 */
using DortaTix;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/HUD/Gameover Screen Fade")]
    public class GameoverScreenFade : MonoBehaviour
    {
        [SerializeField] private Image _bgBlackImage;
        [SerializeField] private Image _bgImage;
        [SerializeField] private GameObject _contentPanel;

        private void OnEnable()
        {
            // Re-enabling the object mid-fade restarts the fade from the beginning.
            StopAllCoroutines();
            StartCoroutine(FadeIn());
        }

        private IEnumerator FadeIn()
        {
            _bgBlackImage.color = new Color(0f,0f,0f,0f);
            _bgImage.color = new Color(1f, 1f, 1f, 0f);
            _contentPanel.SetActive(false);

            float t = 0f;
            while (t < 1f)
            {
                _bgBlackImage.color = new Color(0f, 0f, 0f, t);

                t += Time.unscaledDeltaTime * 0.5f;
                
                yield return null;
            }

            // Sets full opacity because the loop exits with the last frame's alpha still below 1.
            _bgBlackImage.color = Color.black;

            t = 0f;
            while (t < 1f)
            {
                _bgImage.color = new Color(1f, 1f, 1f, t);
                
                t += Time.unscaledDeltaTime * 1f;

                yield return null;
            }

            _bgImage.color = Color.white;

            yield return new WaitForSecondsRealtime(0.2f);
            Singleton<TimeManager>.Instance.PauseGame();
            _contentPanel.SetActive(true);
        }
    } 
}
