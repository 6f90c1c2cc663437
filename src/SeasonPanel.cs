/*
 * Builds and refreshes the scrolling list of level buttons for one environment from the saved
 * mission data. Initiate must run once first: it clones the single LevelSelectButton template into
 * a pool of 16 and then destroys the template. SetupSeasonDisplay fills the first buttons from the
 * environment's levels, hides the rest, resizes the container and sets the environment lock.
 * UpdateSeasonDisplay reapplies only the statuses, and SetActiveLevel moves the selection
 * highlight.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CommandoX
{
	/// <summary>
	/// Season panel.
	/// </summary>
	[AddComponentMenu("CommandoX/GUI/Missions/Season Panel")]
	public class SeasonPanel : MonoBehaviour
	{
		public RectTransform panel;
		public ScrollRect scrollRect;
		public RectTransform buttonsContainer;
		public EnvironmentLock environmentLock;
		
		[HideInInspector]
		public VerticalLayoutGroup levelButtonsVerticalLayoutGroup;
		[HideInInspector]
		public float levelSelectButtonHeight;
		[HideInInspector]
		public LevelSelectButton[] levelSelectButtons;
		[HideInInspector]
		public int lastSelectedButton = -1;

		/// <summary>
		/// Initiate this instance.
		/// </summary>
		public void Initiate()
		{
			// The first LevelSelectButton found under the container acts as the template. Its
			// height is read here, before it is destroyed.
			LevelSelectButton prefab = buttonsContainer.GetComponentInChildren<LevelSelectButton>();
			levelButtonsVerticalLayoutGroup = buttonsContainer.GetComponent<VerticalLayoutGroup>();
			levelSelectButtonHeight = prefab.GetComponent<RectTransform>().sizeDelta.y;
			// An environment can hold at most 16 levels, because SetupSeasonDisplay indexes this
			// array by level index.
			levelSelectButtons = new LevelSelectButton[16];
			
			for(int i=0; i<levelSelectButtons.Length; i++)
			{
				GameObject instance = Instantiate(prefab.gameObject, buttonsContainer);
				levelSelectButtons[i] = instance.GetComponent<LevelSelectButton>();
				levelSelectButtons[i].SetSelected(false);
				// Copying i into a new local on each pass gives every listener its own index.
				// Capturing i directly would make all of them see the final loop value.
				int buttonId = i;
				instance.GetComponent<Button>().onClick.AddListener(() => { levelSelectButtons[buttonId].Click(buttonId); });
			}
			lastSelectedButton = -1;
			// Unity defers Destroy to the end of the frame, and the clones are already separate
			// objects, so they remain.
			Destroy(prefab.gameObject);
		}

		/// <summary>
		/// Sets up the season display.
		/// </summary>
		/// <param name="environmentId">Environment identifier.</param>
		public void SetupSeasonDisplay(int environmentId)
		{
			int levelsCount = DortaTix.Singleton<SavegameManager>.Instance.userData.missionSelectionData.environments[environmentId].levels.Length;

            for (int i = 0; i < levelsCount; i++)
			{
				levelSelectButtons[i].gameObject.SetActive(true);
                levelSelectButtons[i].SetLevelName(DortaTix.Singleton<SavegameManager>.Instance.userData.missionSelectionData.environments[environmentId].levels[i].name);
                levelSelectButtons[i].SetImage(DortaTix.Singleton<SavegameManager>.Instance.userData.missionSelectionData.environments[environmentId].levels[i].image);
                levelSelectButtons[i].SetStatus(DortaTix.Singleton<SavegameManager>.Instance.userData.missionSelectionData.environments[environmentId].levels[i].lockStatus);
				
				// Each level is expected to have three objectives, which matches the default
				// length of its objective arrays.
				for(int j=0;j<3;j++)
				{
                    levelSelectButtons[i].SetObjectiveText(j, DortaTix.Singleton<SavegameManager>.Instance.userData.missionSelectionData.environments[environmentId].levels[i].objectives[j]);
                    levelSelectButtons[i].SetObjectiveCompletionStatus(j, DortaTix.Singleton<SavegameManager>.Instance.userData.missionSelectionData.environments[environmentId].levels[i].objectivesCompleted[j]);
				}
				levelSelectButtons[i].SetSelected(false);
			}
			
			//disable unused buttons
			for(int i=levelsCount; i<levelSelectButtons.Length; i++)
			{
				levelSelectButtons[i].gameObject.SetActive(false);
			}
			
			//set container size
			Vector2 sizeDelta = buttonsContainer.sizeDelta;
			// For example, 4 levels of height 100 with top and bottom padding of 10 and spacing of
			// 5 give 4*100 + 10 + 10 + 5*3 = 435.
			sizeDelta.y = levelsCount*levelSelectButtonHeight + levelButtonsVerticalLayoutGroup.padding.top + levelButtonsVerticalLayoutGroup.padding.bottom + levelButtonsVerticalLayoutGroup.spacing*(levelsCount-1);
			buttonsContainer.sizeDelta = sizeDelta;
			
			//lock status
            environmentLock.SetRequiredStars(DortaTix.Singleton<SavegameManager>.Instance.userData.missionSelectionData.environments[environmentId].requiredStars);
            // The lock is decided from the total stars collected, not from the environment's saved
            // lockStatus. For example, 3 stars against a requirement of 3 unlocks it.
            if (DortaTix.Singleton<GameData>.Instance.TotalStarsCollected >= DortaTix.Singleton<SavegameManager>.Instance.userData.missionSelectionData.environments[environmentId].requiredStars)
			{
                environmentLock.SetLockStatus(EnvironmentLock.LockStatus.Unlocked, DortaTix.Singleton<SavegameManager>.Instance.userData.missionSelectionData.environments[environmentId].comingSoonImage);
			}
			else
			{
                environmentLock.SetLockStatus(EnvironmentLock.LockStatus.Locked, DortaTix.Singleton<SavegameManager>.Instance.userData.missionSelectionData.environments[environmentId].comingSoonImage);
			}
		}

		/// <summary>
		/// Updates the season display.
		/// </summary>
		public void UpdateSeasonDisplay(int environmentId)
		{
            // Reapplies the statuses only. Names, images and objectives keep the values
            // SetupSeasonDisplay set.
            for (int i = 0, levelsCount = DortaTix.Singleton<SavegameManager>.Instance.userData.missionSelectionData.environments[environmentId].levels.Length; i < levelsCount; i++)
			{
                levelSelectButtons[i].SetStatus(DortaTix.Singleton<SavegameManager>.Instance.userData.missionSelectionData.environments[environmentId].levels[i].lockStatus);
			}
		}

		/// <summary>
		/// Sets the active level.
		/// </summary>
		/// <param name="level">Level.</param>
		public void SetActiveLevel(int level)
		{
			// After Initiate this is -1, so the first selection has no highlight to clear.
			if(lastSelectedButton >= 0)
			{
				levelSelectButtons[lastSelectedButton].SetSelected(false);
			}
			levelSelectButtons[level].SetSelected(true);
			lastSelectedButton = level;
		}

		/// <summary>
		/// Sets the normalized scroll position.
		/// </summary>
		public void SetNormalizedScrollPosition(float pos)
		{
            // Clamp01 keeps the value within 0..1, where a ScrollRect treats 1 as the top and 0 as
            // the bottom.
            scrollRect.verticalNormalizedPosition = Mathf.Clamp01(pos);
		}
	}
}
