/*
 * Slides between two pages titled Weapons and Skins with arrow buttons. Start places page 0 on
 * screen and page 1 off to the right, and sets the top panel's titles. Each arrow click moves the
 * page index, restarts the slide coroutine, and keeps the arrows and title in step. The coroutine
 * moves both pages together and deactivates the page that left once it finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using DortaTix;
using System.Collections;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/Gears/Gears Panel")]
    public class GearsPanel : Singleton<GearsPanel>
    {
        [SerializeField]
        private Button _leftButton;
        [SerializeField]
        private Button _rightButton;
        [SerializeField]
        private RectTransform[] _seasonPanels;
        [SerializeField]
        private SeasonTopPanel _topPanel;

        /// <summary>
        /// Index of the page on screen, 0 or 1; each arrow button is disabled at its end, so clicks
        /// stay within that range.
        /// </summary>
        private int _activeSeasonPanel;
        [SerializeField]
        private float _panelOffPos = 1920;

        private void Start()
        {
            _seasonPanels[0].localPosition = new Vector3(0, _seasonPanels[0].localPosition.y, 0);
            _seasonPanels[1].localPosition = new Vector3(_panelOffPos, _seasonPanels[1].localPosition.y, 0);
            _seasonPanels[1].gameObject.SetActive(false);

            _activeSeasonPanel = 0;
            _leftButton.interactable = false;


            _topPanel.Titles = new string[2];
            _topPanel.Titles[0] = "Weapons";
            _topPanel.Titles[1] = "Skins";
            _topPanel.SetTitleDirect(0);
        }

        public void LeftButtonClick()
        {
            if (_activeSeasonPanel > 0)
            { 
                _activeSeasonPanel--;
                // Stops an unfinished slide first; the new one recomputes both positions from
                // fixed endpoints, so a half-moved page snaps to its start.
                StopAllCoroutines();
                StartCoroutine(SetActiveSeason(-1));
                _rightButton.interactable = true;

                if (_activeSeasonPanel == 0)
                {
                    _leftButton.interactable = false;
                }

                _topPanel.SetPreviousTitle();
            }
        }

        public void RightButtonClick()
        {
            if (_activeSeasonPanel < 2)
            { 
                _activeSeasonPanel++;
                StopAllCoroutines();
                StartCoroutine(SetActiveSeason());
                _leftButton.interactable = true;

                if (_activeSeasonPanel == 1)
                {
                    _rightButton.interactable = false;
                }

                _topPanel.SetNextTitle();
            }
        }

        /// <summary>
        /// direction is 1 to slide the new page in from the right and -1 from the left; the old page
        /// leaves toward the opposite side.
        /// </summary>
        private IEnumerator SetActiveSeason(int direction = 1)
        {
            int _lastActivePanel;
            if (_activeSeasonPanel == 0)
            {
                _lastActivePanel = 1;
            }
            else
            {
                _lastActivePanel = 0;
            }
            _seasonPanels[_activeSeasonPanel].gameObject.SetActive(true);

            float timer = 0.0f;
            bool continueLoop = true;
            while (continueLoop)
            {
                continueLoop = false;
                // Example with direction 1 and 1920: the new page goes from x 1920 to 0 while the
                // old goes from 0 to -1920, both following the same eased progress.
                _seasonPanels[_activeSeasonPanel].localPosition = new Vector3(Mathf.Lerp(_panelOffPos * direction, 0, EasingEquations.easeOutQuad(0, 1f, timer)), _seasonPanels[_activeSeasonPanel].localPosition.y, 0);
                _seasonPanels[_lastActivePanel].localPosition = new Vector3(Mathf.Lerp(0, -(_panelOffPos * direction), EasingEquations.easeOutQuad(0, 1f, timer)), _seasonPanels[_lastActivePanel].localPosition.y, 0);

                // The check comes after positioning, so one more pass draws the pages at timer 1
                // before the loop ends.
                if (timer < 1f)
                {
                    // Unscaled time keeps the slide moving when timeScale is 0; at 2.5 per second
                    // it takes 0.4 s, about 24 frames at 60 fps.
                    timer += Time.unscaledDeltaTime * 2.5f;
                    timer = Mathf.Clamp01(timer);
                    continueLoop = true;
                }
                
                yield return null;
            }

            _seasonPanels[_lastActivePanel].gameObject.SetActive(false);
        }
    }
}
