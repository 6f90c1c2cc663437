/*
 * Singleton that holds two objective colors set in the inspector, one for normal and one for
 * complete objectives, and exposes them as read-only properties.
 */
using UnityEngine;
using DortaTix;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/Managers/ColorManager")]
    public class ColorManager : Singleton<ColorManager>
    {
        [SerializeField] private Color _normalObjectiveColor;
        [SerializeField] private Color _completeObjectiveColor;

        public Color NormalObjectiveColor
        {
            get
            {
                return _normalObjectiveColor;
            }
        }

        public Color CompleteObjectiveColor
        {
            get
            {
                return _completeObjectiveColor;
            }
        }
    }
}
