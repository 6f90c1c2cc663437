/*
 * Holds a panel's display time and its CanvasGroup, which is set fully transparent on Awake so
 * ComicPage can fade it in.
 */
using UnityEngine;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/Story/ComicPagePanel")]
    public class ComicPagePanel : MonoBehaviour
    {
        public float time = 2.0f;

        public CanvasGroup CanvasGroup { get; private set; }

        private void Awake()
        {
            CanvasGroup = GetComponent<CanvasGroup>();
            CanvasGroup.alpha = 0f;
        }
    }
}
