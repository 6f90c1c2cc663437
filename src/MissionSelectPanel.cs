/*
 * Runs a season picker that shows one environment's levels at a time and slides between
 * environments using two SeasonPanel instances in turn. Awake clones the serialized panel so there
 * are two, and Start puts the first on screen, hides the second and loads the saved active
 * environment. Left and right clicks change _currentDisplayEnvironment and start the
 * SetActiveEnvironment coroutine. The coroutine flips which panel is active, fills it, slides it
 * in while the old one slides out, and then refreshes the buttons and title row. Level clicks
 * write the chosen environment and level back into the SavegameManager mission data, passing
 * through a lock dialog when the level is locked.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DortaTix;

namespace CommandoX
{
	[AddComponentMenu("CommandoX/GUI/Missions/Mission Select Panel")]
	public class MissionSelectPanel : Singleton<MissionSelectPanel>
	{
		/// <summary>
		/// Template panel; Awake clones it, so this object is panel slot 0 and the clone is slot 1.
		/// </summary>
		[SerializeField] private GameObject _seasonPanelObject = default;
		[SerializeField] private Button _leftButton = default;
		[SerializeField] private Button _rightButton = default;
		[SerializeField] private RectTransform _titleBar = default;
		[SerializeField] private Text[] _titleTexts = default;
		[SerializeField] private GameObject[] _titleImages = default;
		[SerializeField] private GameObject[] _titleLineImages = default;
		/// <summary>
		/// Horizontal distance of the off-screen position; it is multiplied by the slide direction
		/// (+1 or -1) to choose the side.
		/// </summary>
		[SerializeField] private float _panelOffPos = 1920f;
		[SerializeField] private LevelLockDialog _levelLockDialog = default;

		private SeasonPanel[] _seasonPanels;
		/// <summary>
		/// Index (0 or 1) into _seasonPanels of the panel now on screen; each transition flips it
		/// before filling the new panel.
		/// </summary>
		private int _activeSeasonPanel;
		/// <summary>
		/// Read once in Awake; during a transition the title bar shifts by half this width.
		/// </summary>
		private float _titleBarWidth;
		/// <summary>
		/// Environment being shown, which can differ from the saved activeEnvironment until a level
		/// in it is chosen.
		/// </summary>
		private int _currentDisplayEnvironment;

		

		protected override void Awake()
		{
			base.Awake();

			_seasonPanels = new SeasonPanel[2];

			GameObject tmpClone = GameObject.Instantiate(_seasonPanelObject, _seasonPanelObject.transform.parent, false);
			// Places the clone directly after the original among its siblings.
			tmpClone.transform.SetSiblingIndex(_seasonPanelObject.transform.GetSiblingIndex() + 1);
			

			_seasonPanels[0] = _seasonPanelObject.GetComponent<SeasonPanel>();
			_seasonPanels[1] = tmpClone.GetComponent<SeasonPanel>();
			for (int i = 0; i < _seasonPanels.Length; i++)
			{
				_seasonPanels[i].Initiate();
			}

			_titleBarWidth = _titleBar.sizeDelta.x;
		}

		void Start()
		{
			// _activeSeasonPanel is still 0 here, so both panels take their y from panel 0.
			_seasonPanels[0].panel.localPosition = new Vector3(0f, _seasonPanels[_activeSeasonPanel].panel.localPosition.y, 0f);
			_seasonPanels[1].panel.localPosition = new Vector3(_panelOffPos, _seasonPanels[_activeSeasonPanel].panel.localPosition.y, 0f);
			_seasonPanels[1].panel.gameObject.SetActive(false);
			_activeSeasonPanel = 0;

			_currentDisplayEnvironment = SavegameManager.Instance.userData.missionSelectionData.activeEnvironment;

			if (_currentDisplayEnvironment == 0)
			{
				_leftButton.interactable = false;
			}
			else if (_currentDisplayEnvironment == (SavegameManager.Instance.userData.missionSelectionData.TotalEnvironements - 1))
			{
				_rightButton.interactable = false;
			}

			SetActiveEnvironmentDirect(_currentDisplayEnvironment);
			SetEnvironmentTitleDirect(_currentDisplayEnvironment);

		}

		void Update()
		{
			// Refreshes the visible panel only on every tenth frame instead of every frame.
			if (Time.frameCount % 10 == 0) { UpdateSeasonDisplay(); }
		}

		public void EnvironmentLeftButtonClick()
		{
			if (_currentDisplayEnvironment > 0)
			{
				_currentDisplayEnvironment -= 1;
				// Abandons any slide in progress, leaving the panels where they are, before the
				// new slide flips panels again.
				StopAllCoroutines();
				StartCoroutine(SetActiveEnvironment(_currentDisplayEnvironment, -1));
			}
		}

		public void EnvironmentRightButtonClick()
		{
			if (_currentDisplayEnvironment < (SavegameManager.Instance.userData.missionSelectionData.TotalEnvironements - 1))
			{
				_currentDisplayEnvironment += 1;
				StopAllCoroutines();
				StartCoroutine(SetActiveEnvironment(_currentDisplayEnvironment, 1));
			}
		}

		public void UpdateSeasonDisplay()
		{
			_seasonPanels[_activeSeasonPanel].UpdateSeasonDisplay(_currentDisplayEnvironment);
		}

		public void SetActiveEnvironmentDirect(int environmentId)
		{
			_seasonPanels[_activeSeasonPanel].SetupSeasonDisplay(environmentId);

			// Only the saved active environment gets its chosen level marked and its scroll
			// restored; other environments keep what SetupSeasonDisplay set.
			if (environmentId == SavegameManager.Instance.userData.missionSelectionData.activeEnvironment)
			{
				_seasonPanels[_activeSeasonPanel].SetActiveLevel(SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.activeLevel);
				// For example, activeLevel 3 of 7 levels gives 3 / 6 = 0.5, and level 0 gives a
				// scroll position of 1 - 0 = 1.
				float normalizedLevel = SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.activeLevel / (SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.levels.Length - 1f);
				_seasonPanels[_activeSeasonPanel].SetNormalizedScrollPosition(1f - normalizedLevel);
			}
		}

		
		/// <summary>
		/// A locked level is not selected right away: the dialog receives its unlock cost and a
		/// callback that selects it.
		/// </summary>
		public void ClickLevel(int level)
		{
			if(SavegameManager.Instance.userData.missionSelectionData.environments[_currentDisplayEnvironment].levels[level].lockStatus
				!= LevelSelectButton.ButtonStatus.Locked)
			{
				SetActiveLevel(level);
			}
			else
			{
				_levelLockDialog.OpenDialog(_currentDisplayEnvironment,level,
					SavegameManager.Instance.userData.missionSelectionData.environments[_currentDisplayEnvironment].levels[level].unlockCost,
					() =>
					{
						SetActiveLevel(level);
					});

			}
		}

		/// <summary>
		/// Box i shows environment environmentId + i - 2, so for id 3 box 0 shows environment 1 and
		/// box 2 shows environment 3.
		/// </summary>
		public void SetEnvironmentTitleDirect(int environmentId)
		{

			// Boxes blanked on an earlier call must be turned back on before in-range boxes are
			// filled again.
			EnableAllTitleImages();
			for (int i = 0; i < _titleTexts.Length; i++)
			{
				SetEnvironmentTitlePerBox(i, environmentId + i - 2);
			}
		}

		/// <summary>
		/// Marks the level on the visible panel and saves both the displayed environment and the
		/// level as the active choice.
		/// </summary>
		private void SetActiveLevel(int level)
		{
			_seasonPanels[_activeSeasonPanel].SetActiveLevel(level);
			SavegameManager.Instance.userData.missionSelectionData.activeEnvironment = _currentDisplayEnvironment;
			SavegameManager.Instance.userData.missionSelectionData.environments[SavegameManager.Instance.userData.missionSelectionData.activeEnvironment].activeLevel = level;
		}

		
		private void EnableAllTitleImages()
		{
			for (int i = 0; i < _titleImages.Length; i++)
			{
				_titleImages[i].SetActive(true);
			}
			for (int i = 0; i < _titleLineImages.Length; i++)
			{
				_titleLineImages[i].SetActive(true);
			}
		}

		private void SetEnvironmentTitlePerBox(int boxId, int environmentId)
		{
			if(environmentId >= 0 && environmentId < SavegameManager.Instance.userData.missionSelectionData.TotalEnvironements)
			{
				// The shown season number is one-based, so environment 0 reads as Season 1.
				_titleTexts[boxId].text = "Season  " + (environmentId + 1) + " :  " + SavegameManager.Instance.userData.missionSelectionData.environments[environmentId].name;
			}
			else
			{
				_titleTexts[boxId].text = string.Empty;
				_titleImages[boxId].SetActive(false);
				_titleLineImages[boxId].SetActive(false);
				// Clears the line after the box as well, so _titleLineImages must hold at least
				// one more entry than _titleTexts.
				_titleLineImages[boxId + 1].SetActive(false);
			}

		}

		IEnumerator SetActiveEnvironment(int environmentId, int direction = 1)
		{
			int _lastActivePanel = _activeSeasonPanel;
			if (_activeSeasonPanel == 0)
			{
				_activeSeasonPanel = 1;
			}
			else
			{
				_activeSeasonPanel = 0;
			}

			// The new panel is filled while it is still off screen, before it slides in.
			SetActiveEnvironmentDirect(environmentId);

			// direction is 1 for the right button and -1 for the left; the incoming panel starts on that
			// side and the outgoing one leaves toward the other.
			_seasonPanels[_activeSeasonPanel].panel.localPosition = new Vector3(_panelOffPos * direction, _seasonPanels[_activeSeasonPanel].panel.localPosition.y, 0f);
			_seasonPanels[_activeSeasonPanel].panel.gameObject.SetActive(true);

			// Both buttons stay off for the whole slide and are set again from the environment
			// bounds when it ends.
			_leftButton.interactable = false;
			_rightButton.interactable = false;

			float panelTimer = 0f;
			bool continuePanelLoop = true;

			float titleBarTimer = 0f;
			bool continueTitleBarLoop = true;

			// The panel timer rises 2.5 per unscaled second (about 0.4 s) and the title bar timer
			// 5 per second (about 0.2 s); the loop runs until both finish, and unscaled time keeps
			// it moving when timeScale is 0.
			while (continuePanelLoop || continueTitleBarLoop)
			{
				if (continuePanelLoop)
				{
					continuePanelLoop = false;
					_seasonPanels[_activeSeasonPanel].panel.localPosition = new Vector3(Mathf.Lerp(_panelOffPos * direction, 0f, EasingEquations.easeOutQuad(0f, 1f, panelTimer)), _seasonPanels[_activeSeasonPanel].panel.localPosition.y, 0f);
					_seasonPanels[_lastActivePanel].panel.localPosition = new Vector3(Mathf.Lerp(0f, -_panelOffPos * direction, EasingEquations.easeOutQuad(0f, 1f, panelTimer)), _seasonPanels[_lastActivePanel].panel.localPosition.y, 0f);

					// Positions are drawn before the timer advances, so the step after the timer
					// reaches 1 draws the final position and then stops.
					if (panelTimer < 1f)
					{
						panelTimer += Time.unscaledDeltaTime * 2.5f;
						panelTimer = Mathf.Clamp01(panelTimer);
						continuePanelLoop = true;
					}
				}
				if (continueTitleBarLoop)
				{
					continueTitleBarLoop = false;
					// The title bar moves half its width opposite to the direction, so it shifts
					// left for the right button.
					_titleBar.localPosition = new Vector3(Mathf.Lerp(0f, -_titleBarWidth * 0.5f * direction, EasingEquations.easeOutQuad(0f, 1f, titleBarTimer)), _titleBar.localPosition.y, 0f);

					if (titleBarTimer < 1f)
					{
						titleBarTimer += Time.unscaledDeltaTime * 5f;
						titleBarTimer = Mathf.Clamp01(titleBarTimer);
						continueTitleBarLoop = true;
					}
				}
				yield return null;
			}
			// Once the slide ends, the old panel is hidden, the bar snaps back to 0 and the titles
			// are rebuilt around the new environment.
			_seasonPanels[_lastActivePanel].panel.gameObject.SetActive(false);
			_titleBar.localPosition = new Vector3(0f, _titleBar.localPosition.y, 0f);

			// Each button is disabled only at its end of the range, 0 on the left and
			// TotalEnvironements - 1 on the right.
			if (_currentDisplayEnvironment == 0)
			{
				_leftButton.interactable = false;
			}
			else
			{
				_leftButton.interactable = true;
			}
			if (_currentDisplayEnvironment == (SavegameManager.Instance.userData.missionSelectionData.TotalEnvironements - 1))
			{
				_rightButton.interactable = false;
			}
			else
			{
				_rightButton.interactable = true;
			}
			SetEnvironmentTitleDirect(_currentDisplayEnvironment);
		}
	}
}
