/*
 * A fill image that follows a world transform on screen. Each frame it moves itself to the
 * target's screen point from the assigned camera, and callers set the fill amount.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/HUD/HUD Filled Image")]
    public class HUDFilledImage : MonoBehaviour
    {
        [SerializeField] private Image _fillImage;
        [SerializeField] private Transform _targetTransform;
        [SerializeField] private Camera _targetCamera;

        private void Update()
        {
            // Skips positioning until both camera and target are set, leaving the last position in
            // place.
            if (!_targetCamera || !_targetTransform)
            {
                return;
            }

            transform.position = _targetCamera.WorldToScreenPoint(_targetTransform.position);
        }

        public void SetTargetTransform(Transform transform)
        {
            _targetTransform = transform;
        }

        public void SetTargetCamera(Camera camera)
        {
            _targetCamera = camera;
        }

        public void SetFillAmount(float amount)
        {
            _fillImage.fillAmount = amount;
        }
    } 
}
