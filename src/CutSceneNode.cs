/*
 * Describes one camera waypoint for cut-scenes: delay, field of view, speed, and ease types for
 * movement, rotation and FOV. The three easing delegates are only assigned in UpdateEaseFunction,
 * which looks each one up from its serialized ease type. It must therefore run before the
 * delegates are read.
 */
using UnityEngine;

using DortaTix;
using static DortaTix.EasingEquations;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/Camera/CutSceneNode")]
    public class CutSceneNode : MonoBehaviour
    {
        public float delay = 0;
        public float camFieldOfView = 50;
        public float speed = 1;

        public EasingFunction moveEasingFunction, rotateEasingFunction, fovEasingFunction;

        [SerializeField]
        private EaseType _moveEaseType = EaseType.linear, _rotateEaseType = EaseType.linear, _fovEaseType = EaseType.linear;

        public void UpdateEaseFunction()
        {
            moveEasingFunction = EasingEquations.GetEasingFunction(_moveEaseType);
            rotateEasingFunction = EasingEquations.GetEasingFunction(_rotateEaseType);
            fovEasingFunction = EasingEquations.GetEasingFunction(_fovEaseType);
        }
    }
}
