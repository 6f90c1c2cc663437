/*
 * Small banner showing the active season and level name. It slides in shortly after load and
 * whenever the top menu has no panel open, and slides away while a panel is open. Update reacts
 * only to a left mouse release, comparing the top menu's state with the banner's open flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DortaTix;

namespace CommandoX {

    [AddComponentMenu("CommandoX/GUI/Home/Small Level Image")]
    public class SmallLevelImage : MonoBehaviour {

        /// <summary>
        /// An ActivePanel below 0 means no panel is open.
        /// </summary>
        [SerializeField] private MultiPanel _topMenuMultiPanel;
        [SerializeField] private Text _levelText;
        [SerializeField] private RectTransform _rectTransform;

        private bool _dropdownOpen = false;

        IEnumerator Start() {
            // Waits one frame before the first opening.
            yield return null;
            OpenDropdown();
        }

        void Update() {
            // Checked only on release, so the banner follows the top menu only after a click ends.
            if (Input.GetMouseButtonUp(0)) {
                if (_topMenuMultiPanel.ActivePanel < 0) {
                    if (!_dropdownOpen) {
                        OpenDropdown();
                    }
                } else {
                    if (_dropdownOpen) {
                        CloseDropdown();
                    }
                }
            }
        }

        private void OpenDropdown() {
            // activeEnvironment is zero-based, so 0 shows "Season 1: " followed by the active
            // level's name. The text is refreshed on each opening.
            _levelText.text = "Season " + (SavegameManager.Instance.userData.missionSelectionData.activeEnvironment + 1) + ": " + SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.ActiveLevel.name;
            StopAllCoroutines();
            StartCoroutine(DropdownCorutine(true));
        }

        private void CloseDropdown() {
            StopAllCoroutines();
            StartCoroutine(DropdownCorutine(false));
        }

        private IEnumerator DropdownCorutine(bool open, float speed = 8f) {
            // The flag changes at once, so repeated releases do not restart an opening that is
            // already under way.
            _dropdownOpen = open;
            yield return null;

            Vector2 targetPos;
            if (open) {
                targetPos = new Vector2(_rectTransform.anchoredPosition.x, 50);
                // Opening waits half a scaled second before moving to y 50; closing heads toward 0
                // straight away.
                yield return new WaitForSeconds(0.5f);
            } else {
                targetPos = new Vector2(_rectTransform.anchoredPosition.x, 0f);
            }

            while (Mathf.Abs(transform.localPosition.y - targetPos.y) > 0.1f) {
                // Each frame closes deltaTime times 8 of the gap to the target.
                _rectTransform.anchoredPosition = Vector2.Lerp(_rectTransform.anchoredPosition, targetPos, Time.deltaTime * speed);
                yield return null;
            }
        }
    }

}
