/*
 * Scrolls the credits by moving the content's anchored position each frame. It restarts from the
 * top when enabled and stops once the ScrollRect's normalized position is near (0, 0).
 */
using UnityEngine;
using UnityEngine.UI;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/Credits AutoScroll")]
    public class CreditsAutoScroll : MonoBehaviour
    {
        public ScrollRect scrollRect;
        public RectTransform contentRectTransform;
        public bool scroll = true;
        public Vector2 scrollSpeed = new Vector2(0, 1);

        private void OnEnable()
        {
            // Resets y to 0 but keeps x, and turns scrolling back on each time the object is
            // enabled.
            contentRectTransform.anchoredPosition = new Vector2(contentRectTransform.anchoredPosition.x, 0);
            scroll = true;
        }

        private void Update()
        {
            // A normalized position near (0, 0) means the bottom of a vertical list. With
            // scrollSpeed (0, 1), scrolling stops once the content reaches its end; StartScrolling
            // there is undone on the next frame.
            if (scrollRect.normalizedPosition.magnitude < 0.01f && scroll)
            {
                scroll = false;
            }
            if (scroll)
            {
                contentRectTransform.anchoredPosition += scrollSpeed * Time.deltaTime;
            }
        }

        public void StartScrolling()
        {
            scroll = true;
        }

        public void StopScrolling()
        {
            scroll = false;
        }
    }
}
