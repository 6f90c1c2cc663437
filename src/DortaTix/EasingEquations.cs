using UnityEngine;

namespace DortaTix
{
    /// <summary>
    /// Easing curves: each maps value, from 0 to 1, onto the range from start to end.
    /// </summary>
    public static class EasingEquations
    {
        public delegate float EasingFunction(float start, float end, float value);

        public enum EaseType
        {
            linear,
            easeOutQuad
        }

        public static EasingFunction GetEasingFunction(EaseType easingFunction)
        {
            switch (easingFunction)
            {
                case EaseType.easeOutQuad:
                    return easeOutQuad;
                default:
                    return linear;
            }
        }

        public static float linear(float start, float end, float value)
        {
            return Mathf.Lerp(start, end, value);
        }

        /// <summary>
        /// Fast at first and slowing to a stop at end.
        /// </summary>
        public static float easeOutQuad(float start, float end, float value)
        {
            end -= start;
            return -end * value * (value - 2) + start;
        }
    }
}
