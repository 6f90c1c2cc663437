using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DortaTix;

namespace CommandoX
{
	/// <summary>This component can be attached to a button. By clicking the button it performs one of the defined commands.</summary>
	[AddComponentMenu("CommandoX/GUI/HUD/HUD General Functions")]
	public class HUDGeneralFunctions : Singleton<HUDGeneralFunctions>
	{
		[SerializeField]
		private Text[] _objectivesText;
		[SerializeField]
		private Image[] _objectivesImage;
		[SerializeField]
		private Image _badgeImage;
		[SerializeField]
		private RunningPanel _runningPanel;
		[SerializeField]
		private BottomPopupText _bottomPopupText;
		[SerializeField]
		private Text _gameoverTitleText;
		[SerializeField]
		private Image _gameoverBGImage;
		[SerializeField]
		private Sprite _missionPassBGSprite;
		[SerializeField]
		private Sprite _missionFailBGSprite;
		[SerializeField]
		private Gameover2XCash _gameover2XCash;
		[SerializeField]
		private GameObject _loadingPrefab;

		private Action<bool> _adReviveCallback;
		private Action _bottomPopupHideCallback;

		private bool _loadMenuOnContinue;

		public BottomPopupText BottomPopupText => _bottomPopupText;
		public RunningPanel RunningPanel => _runningPanel;

		public bool LoadMissionMenuOnContinue { get => _loadMenuOnContinue; set => _loadMenuOnContinue = value; }

		/// <summary>
		/// Pause the game. Can be linked to a button or called by script.
		/// </summary>
		public void PauseGame()
		{
			GameStateUI.Instance.SetActiveGameState(GameStateUI.State.Paused);
			TimeManager.Instance.PauseGame();
		}

		/// <summary>
		/// Continue from a pause or a game over state. Can be linked to a button or called by script.
		/// </summary>
		public void ResumeGame()
		{
			GameStateUI.Instance.SetActiveGameState(GameStateUI.State.Running);
			TimeManager.Instance.ResumeGame();
		}

		/// <summary>
		/// Loads the main menu.
		/// </summary>
		public void LoadMenu()
		{
			// Time is resumed before the scene load because the pause, revive and game-over states
			// leave it paused.
			TimeManager.Instance.ResumeGame();
			SceneManager.LoadScene("Main");
		}

		public void GameoverADDialogWatchAD()
		{
			ADsManager.Instance.ShowRewardedVideo(result =>
			{
				if (result == ADShowResult.Finished)
				{
					GameStateUI.Instance.SetActiveGameState(GameStateUI.State.Running);
					TimeManager.Instance.ResumeGame();
					_adReviveCallback.Invoke(true);
				}
				else
				{
					// Time stays paused here; it is resumed only when the failure dialog closes.
					GameStateUI.Instance.SetActiveGameState(GameStateUI.State.Running);
					// The listener is added before the dialog is shown and removes itself when it
					// fires, so each failed ad triggers the close handler only once.
					DialogCanvas.Instance.PopupTextDialog.Dialog.event_OnClose.AddListener(OnGameOverADFailedDailogClose);
					DialogCanvas.Instance.ShowPopupTextDialog("AD", "AD failed to show");
				}
			});
		}
		private void OnGameOverADFailedDailogClose()
		{
			DialogCanvas.Instance.PopupTextDialog.Dialog.event_OnClose.RemoveListener(OnGameOverADFailedDailogClose);
			// The revive callback gets false only after the player dismisses the failure dialog.
			TimeManager.Instance.ResumeGame();
			_adReviveCallback.Invoke(false);
		}

		public void GameoverADDialogClose()
		{
			GameStateUI.Instance.SetActiveGameState(GameStateUI.State.Running);
			TimeManager.Instance.ResumeGame();
			_adReviveCallback.Invoke(false);
		}

		/// <summary>
		/// The stored callback is invoked by the watch, failure and close paths, so this must run
		/// before any of them.
		/// </summary>
		public void ShowGameoverADDialog(Action<bool> callback)
		{
			_adReviveCallback = callback;
			GameStateUI.Instance.SetActiveGameState(GameStateUI.State.GameoverAD);
			TimeManager.Instance.PauseGame();
		}

		public void ShowGameoverDialog(bool missionPassed, string[] objectivesText, bool[] objectiveComplete)
		{
			// The loop always covers exactly three objectives, so both argument arrays and both
			// serialized arrays need at least three entries, or indexing throws.
			for (int i = 0; i < 3; i++)
			{
				_objectivesText[i].text = objectivesText[i];
				if (objectiveComplete[i])
				{
					_objectivesImage[i].sprite = SpriteManager.Instance.ObjectiveCompleted;
					_objectivesText[i].color = ColorManager.Instance.CompleteObjectiveColor;
				}
				else
				{
					_objectivesImage[i].sprite = SpriteManager.Instance.ObjectiveNormal;
					_objectivesText[i].color = ColorManager.Instance.NormalObjectiveColor;
				}
			}

			if (missionPassed) //pass
			{
				_gameoverTitleText.text = "MISSION   COMPLETED";
				_gameoverBGImage.sprite = _missionPassBGSprite;
				GameStateUI.Instance.SetActiveGameState(GameStateUI.State.GameOver);

				_badgeImage.gameObject.SetActive(true);
				int thisHowManyComplete = 0;
				for (int i = 0; i < objectiveComplete.Length; i++)
				{
					if (objectiveComplete[i])
					{
						thisHowManyComplete++;
					}
				}
				// The medal follows the number of completed objectives, e.g. two of three gives
				// silver. Zero, or more than three when the flag array is longer, falls to the
				// locked medal.
				switch (thisHowManyComplete)
				{
					case 1:
						_badgeImage.sprite = SpriteManager.Instance.BronzeMedal;
						break;
					case 2:
						_badgeImage.sprite = SpriteManager.Instance.SilverMedal;
						break;
					case 3:
						_badgeImage.sprite = SpriteManager.Instance.GoldMedal;
						break;
					default:
						_badgeImage.sprite = SpriteManager.Instance.LockedMedal;
						break;
				}
			}
			else //fail
			{
				_gameoverTitleText.text = "MISSION   FAILED";
				_gameoverBGImage.sprite = _missionFailBGSprite;
				_badgeImage.gameObject.SetActive(false);
				GameStateUI.Instance.SetActiveGameState(GameStateUI.State.GameOver);
			}

			_gameover2XCash.SetGameOverDisplay();
		}

		/// <summary>
		/// Restart the current level. Can be linked to a button or called by script.
		/// </summary>
		public void RestartLevel()
		{
			TimeManager.Instance.ResumeGame();

			//Set the latest play environment and level into the save data file
			SavegameManager.Instance.userData.missionSelectionData.activeEnvironment = Level.ActiveLevel.EnvironmentId;
			SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.activeLevel = Level.ActiveLevel.LevelId;
			PlayGame();
		}

		/// <summary>
		/// PLays next levels or go to mission menus.
		/// </summary>
		public void ContinueToNextLevel()
		{
			if (LoadMissionMenuOnContinue == true)
			{
				// This static flag is set before the menu scene loads so the menu opens on mission
				// selection.
				MenuAssistant.openMissionsMenuOnStart = true;
				LoadMenu();
			}
			else
			{
				TimeManager.Instance.ResumeGame();
				//Last level completed? then game over.
				if (SavegameManager.Instance.userData.missionSelectionData.activeEnvironment == 0 && SavegameManager.Instance.userData.missionSelectionData.ActiveEnvironementData.activeLevel == 0)
				{
					SceneManager.LoadScene(SavegameManager.Instance.userData.missionSelectionData.gameOverStoryScene);
				}
				else //load play scene and select next level
				{
					PlayGame();
				}
			}
		}

		/// <summary>
		/// Play the level app by loading the loading screen prefab
		/// </summary>
		void PlayGame()
		{
	
			Instantiate(_loadingPrefab);
		}

		public void ShowBottomPopupText(string text, bool hideHUD = true, bool blockRaycast = true, Action hideCallback = null)
		{
			// Only one hide callback is kept; a new popup replaces any pending one.
			_bottomPopupHideCallback = hideCallback;
			if (hideHUD == false)
			{
				RunningPanel.ShowHUDAndDialogPanel(true);
			}
			else
			{
				RunningPanel.ShowDialogPanel(true);
			}
			// The hide handler restores the HUD panel before the caller's callback runs.
			BottomPopupText.ShowPopup(text, blockRaycast, OnHideBottomPopupText);
		}

		public void HideBottomPopupText()
		{
			BottomPopupText.HidePopup();
		}

		private void OnHideBottomPopupText()
		{
			RunningPanel.ShowHUDPanel(true);
			if (_bottomPopupHideCallback != null)
			{
				// The callback is cleared before it runs, so it fires at most once per popup and a
				// popup it shows keeps its own callback.
				Action hideCallback = _bottomPopupHideCallback;
				_bottomPopupHideCallback = null;
				hideCallback();
			}
		}
	}
}
