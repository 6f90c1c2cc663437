/*
 * Floating text that, once SetText starts it, rises 500 units and fades out over about two
 * seconds, then deactivates itself.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using DortaTix;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/HUD/PopUp Text")]
    [RequireComponent(typeof(Text))]
    public class PopUpText : MonoBehaviour
    {
        private Vector3 _worldPos;
        private Text _text;
        private float _startYPos;

        private void Awake()
        {
            _text = GetComponent<Text>();
        }

        public void SetText(Vector3 worldPos, string text, Color color)
        {
            _worldPos = worldPos;
            _text.text = text;
            _text.color = color;
            StartCoroutine(Animate());
        }

        private IEnumerator Animate()
        {
            _startYPos = transform.localPosition.y;
            float t = 0;
            while (t < 1)
            {
                transform.position = PopUpTextPanel.Instance.MainCamera.WorldToScreenPoint(_worldPos);
                // The position is first snapped to the world point's screen position. The height
                // is then replaced by the start height plus the eased rise, so only the horizontal
                // position keeps following the world point.
                transform.localPosition = new Vector3(transform.localPosition.x, _startYPos + 500 * EasingEquations.easeOutQuad(0, 1, t), transform.localPosition.z);
                _text.color = new Color(_text.color.r, _text.color.g, _text.color.b, 1 - EasingEquations.easeOutQuad(0, 1, t));

                // At half a unit per second, t reaches 1 after about two seconds.
                t += Time.deltaTime * 0.5f;

                yield return null;
            }

            gameObject.SetActive(false);
        }
    }
}
