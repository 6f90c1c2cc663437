/*
 * Slides an options dropdown open and closed. Click toggles it, any left mouse release while it is
 * open closes it, and BackButtonManager closes it through the back button while it is open. Each
 * open or close stops the running slide and starts a new one, so the latest request decides the
 * final position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DortaTix;

namespace CommandoX {

    [RequireComponent(typeof(UnityEngine.UI.Button))]
    [AddComponentMenu("CommandoX/GUI/Home/Menu Options Button")]
    public class MenuOptionsButton : MonoBehaviour {

        [SerializeField] private RectTransform _optionDropdownTransform;
        [SerializeField] private GameObject _notificationIcon;

        /// <summary>
        /// Set by the slide coroutine one frame after the request, not by OpenDropdown or
        /// CloseDropdown.
        /// </summary>
        private bool _dropdownOpen = false;

        void Update() {
            if (_dropdownOpen) {
                // A release inside the dropdown also closes it, because the release position is
                // not checked.
                if (Input.GetMouseButtonUp(0)) {
                    CloseDropdown();
                }
            }
        }

        public void SetNotificationIconStatus(bool enabled) {
            _notificationIcon.SetActive(enabled);
        }

        public void Click() {
            if (_dropdownOpen) {
                CloseDropdown();
            } else {
                OpenDropdown();
            }
        }

        private void OpenDropdown() {
            StopAllCoroutines();
            StartCoroutine(DropdownCorutine(true));
            // Registering on open and removing on close ties the back action to the open dropdown.
            BackButtonManager.Instance.RegisterBackAction(CloseDropdown);
        }

        private void CloseDropdown() {
            StopAllCoroutines();
            StartCoroutine(DropdownCorutine(false));
            BackButtonManager.Instance.UnRegisterBackAction(CloseDropdown);
        }

        private IEnumerator DropdownCorutine(bool open, float speed = 8f) {
            // Setting the flag a frame later keeps Update from treating the release that made the
            // opening click as a close.
            yield return null;
            _dropdownOpen = open;

            Vector2 targetPos;
            if (open) {
                // Opening raises the panel by its own height, e.g. to 200 for a 200-high dropdown;
                // closing returns it to 0.
                targetPos = new Vector2(_optionDropdownTransform.anchoredPosition.x, _optionDropdownTransform.sizeDelta.y);
            } else {
                targetPos = new Vector2(_optionDropdownTransform.anchoredPosition.x, 0f);
            }

            while (Mathf.Abs(_optionDropdownTransform.anchoredPosition.y - targetPos.y) > 0.1f) {
                // Each frame closes deltaTime times 8 of the remaining gap (about 13% at 60 fps)
                // and stops within 0.1 of the target.
                _optionDropdownTransform.anchoredPosition = Vector2.Lerp(_optionDropdownTransform.anchoredPosition, targetPos, Time.deltaTime * speed);
                yield return null;
            }
        }
    }
}
