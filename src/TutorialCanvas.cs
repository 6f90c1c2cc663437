/*
 * Singleton that exposes the ReverseMask assigned in the inspector as a read-only property, so
 * other code reaches it through this canvas.
 */
using UnityEngine;
using DortaTix;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/Tutorial Canvas")]
    public class TutorialCanvas : Singleton<TutorialCanvas>
    {
        [SerializeField] private ReverseMask _reverseMask;

        public ReverseMask ReverseMask
        {
            get
            {
                return _reverseMask;
            }
        }
    }
}
