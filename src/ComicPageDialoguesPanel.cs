/*
 * Holds how many seconds ComicPageDialogues keeps this panel shown.
 */
using UnityEngine;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/Story/ComicPageDialoguesPanel")]
    public class ComicPageDialoguesPanel : MonoBehaviour
    {
        public float time = 2.0f;
    }
}
