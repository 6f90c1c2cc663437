/*
 * Slide-out HUD panel that lists the active level's objectives, each drawn as either completed or
 * normal. On Awake it fills one text per slot from the saved active level and sizes the panel to
 * the longest objective. It then snaps the panel closed and starts the open animation. The open
 * coroutine slides the panel in, holds it for ten seconds, then slides it back, and OpenPanel
 * replays this whenever it is called. Completion flags are kept only here and are read and set by
 * objective index.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DortaTix;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/HUD/HUD Objective Panel")]
    public class HUDObjectivePanel : Singleton<HUDObjectivePanel>
    {
        [SerializeField]
        private RectTransform _panelTransform;
        [SerializeField]
        private Image[] _objectivesImage;
        [SerializeField]
        private Text[] _objectivesText;
        private bool[] _objectivesComplete;
        private float _panelWidth = 360;

        protected override void Awake()
        {
            base.Awake();
            // There is one flag per text slot. The level's objectives list must have at least this
            // many entries, because each slot reads objectives[i].
            _objectivesComplete = new bool[_objectivesText.Length];
            int maxLength = 0;
            for (int i = 0; i < _objectivesText.Length; i++)
            {
                string objectiveString = SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.ActiveLevel.objectives[i];
                _objectivesText[i].text = objectiveString;
                if (objectiveString.Length > maxLength)
                {
                    maxLength = objectiveString.Length;
                }
                SetObjectiveStatus(i, false);
            }

            // Width grows by 15 units per character of the longest objective, plus 100, and is
            // kept between 340 and 440. For example, 20 characters give 400, while 30 give 550,
            // which is clamped to 440.
            _panelWidth = Mathf.Clamp((maxLength * 15) + 100, 340, 440);
            _panelTransform.sizeDelta = new Vector2(_panelWidth, _panelTransform.sizeDelta.y);

            ClosePanelDirect();
            OpenPanel();
        }

        private void OnEnable()
        {
            ClosePanelDirect();
        }

        public void OpenPanel()
        {
            // Stopping running coroutines first makes a repeated call restart the slide, rather
            // than leave two animations fighting over the position.
            StopAllCoroutines();
            StartCoroutine(OpenPanelCoroutine());
        }

        public bool GetObjectiveStatus(int objectiveId)
        {
            return _objectivesComplete[objectiveId];
        }

        public void SetObjectiveStatus(int objectiveId, bool complete)
        {
            _objectivesComplete[objectiveId] = complete;
            if (complete)
            {
                _objectivesText[objectiveId].color = ColorManager.Instance.CompleteObjectiveColor;
                _objectivesImage[objectiveId].sprite = SpriteManager.Instance.ObjectiveCompleted;
            }
            else
            {
                _objectivesText[objectiveId].color = ColorManager.Instance.NormalObjectiveColor;
                _objectivesImage[objectiveId].sprite = SpriteManager.Instance.ObjectiveNormal;
            }
        }

        private void ClosePanelDirect()
        {
            // The closed offset is the computed width minus 80, so it follows whatever width Awake
            // chose.
            _panelTransform.anchoredPosition3D = new Vector3(-(_panelWidth - 80), _panelTransform.anchoredPosition3D.y, _panelTransform.anchoredPosition3D.z);
        }

        IEnumerator OpenPanelCoroutine(float speed = 8)
        {
            // Open PopUp Panel.
            Vector3 targetPos = new Vector3(0, _panelTransform.anchoredPosition3D.y, _panelTransform.anchoredPosition3D.z);
            // Each frame lerps by a fraction of the remaining distance, which eases the motion
            // out. The loop stops once it is within 0.1 units instead of waiting for an exact
            // match.
            while (Mathf.Abs(_panelTransform.anchoredPosition3D.x - targetPos.x) > 0.1f)
            {
                _panelTransform.anchoredPosition3D = Vector3.Lerp(_panelTransform.anchoredPosition3D, targetPos, Time.deltaTime * speed);
                yield return null;
            }

            yield return new WaitForSeconds(10f);

            //Close PopUp Panel.
            targetPos = new Vector3(-(_panelWidth - 80), _panelTransform.anchoredPosition3D.y, _panelTransform.anchoredPosition3D.z);
            while (Mathf.Abs(_panelTransform.anchoredPosition3D.x - targetPos.x) > 0.1f)
            {
                _panelTransform.anchoredPosition3D = Vector3.Lerp(_panelTransform.anchoredPosition3D, targetPos, Time.deltaTime * speed);
                yield return null;
            }
        }
    }
}
