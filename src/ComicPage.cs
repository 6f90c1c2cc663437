/*
 * Reveals a page's child panels one after another. StartAnimation runs UpdatePanels, which fades
 * each panel's CanvasGroup in, hides the panel before it, and holds for that panel's time.
 * Animating reports whether the coroutine handle is set, and ComicAnimator polls it before moving
 * on.
 */
using System.Collections;
using UnityEngine;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/Story/Comic Page")]
    public class ComicPage : MonoBehaviour
    {
        [Tooltip("Camera start distance from page")]
        public float startDistance = 850f;
        public float fadeSpeed = 1f;
        public float crossFadeSpeed = 1f;

        private ComicPagePanel[] _comicPagePanels;
        private int _activePanel;
        private Coroutine _animationCoroutine;

        public bool Animating { get { return _animationCoroutine != null; } }

        private void Awake()
        {
            // Only panels active at this point are collected; all are then hidden, so UpdatePanels
            // controls when each one appears.
            _comicPagePanels = GetComponentsInChildren<ComicPagePanel>();

            for (int i = 0; i < _comicPagePanels.Length; i += 1)
            {
                _comicPagePanels[i].gameObject.SetActive(false);
            }

            _activePanel = -1;
        }

        public Vector3 GetStartTargetPos()
        {
            // Returns the page position moved startDistance units back along the page's forward
            // axis, 850 units by default.
            return transform.position - transform.forward * startDistance;
        }

        public void StartAnimation()
        {
            _animationCoroutine = StartCoroutine(UpdatePanels());
        }

        private IEnumerator UpdatePanels()
        {
            while (_activePanel < _comicPagePanels.Length - 1)
            {
                _activePanel += 1;
                _comicPagePanels[_activePanel].gameObject.SetActive(true);

                float t = 0.0f;
                bool continueLoop = true;
                while (continueLoop)
                {
                    _comicPagePanels[_activePanel].CanvasGroup.alpha = Mathf.Lerp(0f, 1f, t);

                    if (t < 1.0f)
                    {
                        // With crossFadeSpeed 1, a panel fades in over about one second.
                        t += Time.deltaTime * crossFadeSpeed;
                        t = Mathf.Clamp(t, 0.0f, 1.0f);
                    }
                    else
                    {
                        continueLoop = false;
                    }

                    yield return null;
                }

                // The previous panel is hidden only after the new one is fully opaque, which gives
                // a cross-fade; the last panel stays visible when the loop ends.
                if (_activePanel > 0)
                {
                    _comicPagePanels[_activePanel - 1].gameObject.SetActive(false);

                }
                yield return new WaitForSeconds(_comicPagePanels[_activePanel].time);

            }

            _animationCoroutine = null;
        }
    }
}
