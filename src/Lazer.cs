/*
 * Draws an aiming laser from this transform while its character is alive and aiming with a gun.
 * The laser ends at the first hit within gun range, or at full range.
 */
using UnityEngine;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/Character/Lazer")]
    public class Lazer : MonoBehaviour
    {
        [SerializeField]
        private LineRenderer _lineRenderer;
        [SerializeField]
        private CoverShooter.CharacterMotor _characterMotor;
        [SerializeField]
        private CoverShooter.CharacterHealth _characterHealth;

        /// <summary>
        /// Hit buffer reused for the raycast each frame.
        /// </summary>
        private RaycastHit _hit;

        private void Update()
        {
            UpdateLazer();
        }

        private void UpdateLazer()
        {
            // Any other state, dead or not aiming, hides the line.
            if (_characterHealth.Health > 0 && _characterMotor.IsAiming)
            {
                if (_lineRenderer.enabled == false)
                {
                    _lineRenderer.enabled = true;
                }
                if (_characterMotor.Gun)
                {
                    // The ray tests every layer but ignores trigger colliders.
                    if (Physics.Raycast(transform.position, transform.forward, out _hit, _characterMotor.Gun.Distance, Physics.AllLayers, QueryTriggerInteraction.Ignore))
                    {
                        // The hit point is converted to this transform's local space, matching the
                        // fallback below, which measures along local forward.
                        _lineRenderer.SetPosition(1, transform.InverseTransformPoint(_hit.point));
                    }
                    else
                    {
                        // With a gun range of 50, the end point is (0, 0, 50) in local space.
                        _lineRenderer.SetPosition(1, new Vector3(0, 0, _characterMotor.Gun.Distance));
                    }
                }
                else if (_lineRenderer.enabled)
                {
                    // Aiming without a gun hides the line.
                    _lineRenderer.enabled = false;
                }
            }
            else if (_lineRenderer.enabled)
            {
                _lineRenderer.enabled = false;
            }
        }
    }
}
