/*
 * Shows a page's dialogue panels one at a time: each waits dialogueChangeDelay in real time,
 * appears for its own scaled time, then is hidden before the next. Animating stays true until the
 * coroutine clears its handle.
 */
using System.Collections;
using UnityEngine;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/Story/Comic Page Dialogue")]
    public class ComicPageDialogues : MonoBehaviour
    {
        public float dialogueChangeDelay = 0.5f;

        private ComicPageDialoguesPanel[] _comicPageDialoguesPanels;
        private int _activePanel;

        private Coroutine _animationCoroutine;

        public bool Animating { get { return _animationCoroutine != null; } }

        private void Awake()
        {
            _comicPageDialoguesPanels = GetComponentsInChildren<ComicPageDialoguesPanel>();

            for (int i = 0; i < _comicPageDialoguesPanels.Length; i += 1)
            {
                _comicPageDialoguesPanels[i].gameObject.SetActive(false);
            }

            _activePanel = -1;
        }

        public void StartAnimation()
        {
            _animationCoroutine = StartCoroutine(UpdatePanels());
        }

        private IEnumerator UpdatePanels()
        {
            // Runs one extra pass after the last panel so that it is hidden too; with two panels
            // of time 2 and a 0.5 delay, the sequence lasts about 5 seconds.
            while (_activePanel < _comicPageDialoguesPanels.Length)
            {
                if (_activePanel >= 0)
                {
                    _comicPageDialoguesPanels[_activePanel].gameObject.SetActive(false);
                }
                _activePanel += 1;
                if (_activePanel < _comicPageDialoguesPanels.Length)
                {
                    yield return new WaitForSecondsRealtime(dialogueChangeDelay);

                    _comicPageDialoguesPanels[_activePanel].gameObject.SetActive(true);
                    yield return new WaitForSeconds(_comicPageDialoguesPanels[_activePanel].time);
                }
            }

            _animationCoroutine = null;
        }
    }
}
