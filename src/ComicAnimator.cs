/*
 * Plays a comic story: pages and their dialogue sets are paired by index, shown one at a time
 * between fades of a full-screen black image, and the scene is left once the last page finishes.
 * Start launches AnimateStory, which calls SetNextPage, starts both animations, fades in, waits
 * until neither reports Animating, then fades out again. Update pushes the camera forward the
 * whole time, while SetNextPage snaps it back to each page's start position.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DortaTix;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/Story/Comic Animator")]
    public class ComicAnimator : MonoBehaviour
    {
        public Image blackImage;
        public Text captionText;
        public Transform comicPagesContainer;
        public Transform comicPageDialogusContainer;
        public Transform targetCamera;

        public float speedMultiplier = 1.0f;
        public float fadeSpeedMultiplier = 1.0f;

        private ComicPage[] _comicPages;
        private ComicPageDialogues[] _comicPageDialogues;
        private int _activePage;

        private bool _zooming;

        private void Awake()
        {
            // Both arrays are indexed by the same page number, so the two containers need their
            // children in matching order and count.
            _comicPages = comicPagesContainer.GetComponentsInChildren<ComicPage>();
            _comicPageDialogues = comicPageDialogusContainer.GetComponentsInChildren<ComicPageDialogues>();

            // -1 means no page has been shown yet; SetNextPage treats it as the signal to hide
            // every page first.
            _activePage = -1;

            // Starts fully opaque so the first page fades in from black.
            blackImage.color = Color.black;
        }

        private void Start()
        {
            StartCoroutine(AnimateStory());
        }

        private void Update()
        {
            targetCamera.position += Vector3.forward * Time.deltaTime * speedMultiplier;
        }

        public void SkipToNextPage()
        {

        }

        private IEnumerator AnimateStory()
        {
            // Realtime wait, so it ignores Time.timeScale, while the fades below advance with
            // scaled deltaTime.
            yield return new WaitForSecondsRealtime(1.5f);

            while (_activePage < _comicPages.Length)
            {
                if (_activePage >= 0)
                {
                    yield return StartCoroutine(ChangeBlackImageColorTo(1f, _comicPages[_activePage].fadeSpeed));
                }
                // With 3 pages: after index 2 fades out, 2 is not below 2, so the loop breaks and
                // the story ends.
                if (_activePage < _comicPages.Length - 1)
                {
                    SetNextPage();

                    _comicPages[_activePage].StartAnimation();
                    _comicPageDialogues[_activePage].StartAnimation();
                    yield return StartCoroutine(ChangeBlackImageColorTo(0f, _comicPages[_activePage].fadeSpeed));

                    while (_comicPages[_activePage].Animating || _comicPageDialogues[_activePage].Animating)
                    {
                        yield return null;
                    }
                }
                else
                {
                    break;
                }
            }


            // Leaves through the loading screen's SkipStory when that instance is present,
            // otherwise loads the Main scene directly.
            if (Singleton<LoadingScreen>.Instance)
            {
                Singleton<LoadingScreen>.Instance.SkipStory();
            }
            else
            {
                SceneManager.LoadScene("Main");
            }
        }

        private void SetNextPage()
        {
            if (_activePage >= 0)
            {
                _comicPages[_activePage].gameObject.SetActive(false);
                _comicPageDialogues[_activePage].gameObject.SetActive(false);
                // The guard keeps the index in range; at the last page it reactivates that same
                // page.
                if (_activePage < _comicPages.Length - 1)
                {
                    _activePage++;
                }
            }
            else
            {
                for (int i = 0; i < _comicPages.Length; i += 1)
                {
                    _comicPages[i].gameObject.SetActive(false);
                    _comicPageDialogues[i].gameObject.SetActive(false);
                }
                _activePage = 0;
            }

            _comicPages[_activePage].gameObject.SetActive(true);
            _comicPageDialogues[_activePage].gameObject.SetActive(true);

            // Each page resets the camera to its own start point, undoing the drift applied by
            // Update.
            targetCamera.position = _comicPages[_activePage].GetStartTargetPos();
        }

        private IEnumerator ChangeBlackImageColorTo(float alpha, float fadeSpeed)
        {
            // The fade starts from the current alpha, so it continues from wherever an earlier
            // fade left off.
            float startAlpha = blackImage.color.a;
            float t = 0.0f;

            bool continueLoop = true;
            while (continueLoop)
            {
                blackImage.color = new Vector4(0, 0, 0, Mathf.Lerp(startAlpha, alpha, t));

                if (t < 1.0f)
                {
                    // With fadeSpeed 1 and fadeSpeedMultiplier 1 the fade takes about one second;
                    // the clamp lets the last pass set the exact target alpha before the loop
                    // exits.
                    t += Time.deltaTime * fadeSpeed * fadeSpeedMultiplier;
                    t = Mathf.Clamp(t, 0.0f, 1.0f);
                }
                else
                {
                    continueLoop = false;
                }
                yield return null;
            }
        }

        private IEnumerator MoveToPosition(Vector3 targetPos, float moveSpeed, float startDelay, float endWait, EasingEquations.EasingFunction easingFunction, System.Action completeCallback)
        {
            yield return new WaitForSeconds(startDelay);

            Vector3 startPos = targetCamera.position;
            Vector3 toTarget = targetPos - startPos;
            // t runs in distance units, so the duration is distance over moveSpeed times
            // speedMultiplier: 100 units at speed 50 take about two seconds.
            float distance = toTarget.magnitude;
            float t = 0.0f;

            bool continueLoop = true;
            while (continueLoop)
            {
                // t / distance is the 0-to-1 progress fed to the easing function, which shapes the
                // Lerp from start to target.
                targetCamera.position = Vector3.Lerp(startPos, targetPos, easingFunction(0f, 1f, t / distance));

                if (t < distance)
                {
                    t += Time.deltaTime * moveSpeed * speedMultiplier;
                    t = Mathf.Clamp(t, 0.0f, distance);
                }
                else
                {
                    continueLoop = false;
                }

                yield return null;
            }

            // Both waits use scaled time; the optional callback runs only after the move and the
            // end pause.
            yield return new WaitForSeconds(endWait);

            completeCallback?.Invoke();
        }
    }
}
