/*
 * Shows what it costs to unlock one level and, when the player confirms, pays that cost from the
 * saved salary and marks the level unlocked. OpenDialog must run first, because it stores the
 * season index, level index, cost and callback that UnlockButtonClick reads later.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace CommandoX
{
	/// <summary>
	/// Level lock dialog.
	/// </summary>
	[AddComponentMenu("CommandoX/GUI/Missions/Level Lock Dialog")]
	public class LevelLockDialog : MonoBehaviour
	{
		[SerializeField]
		private DortaTix.Dialog _dialog;
		[SerializeField]
		private Text _titleText;
		[SerializeField]
		private Text _unlockCostText;
		
		private int _seasionId;
		private int _levelId;
		private float _unlockCost;
		private Action _unlockCallback;

		/// <summary>
		/// Opens the dialog.
		/// </summary>
		public void OpenDialog(int seasonId, int levelId, float unlockCost, Action unlockCallback)
		{
			_seasionId = seasonId;
			_levelId = levelId;
			_unlockCost = unlockCost;
			_titleText.text = DortaTix.Singleton<SavegameManager>.Instance.userData.missionSelectionData.environments[seasonId].levels[levelId].name + " Locked";
			// The "0,0" format adds group separators, so 5000 shows as "5,000" in a culture that
			// groups digits with commas.
			_unlockCostText.text = unlockCost.ToString("0,0");
			_unlockCallback = unlockCallback;
			_dialog.OpenDialog();
		}

		/// <summary>
		/// Called when the user clicks the unlock button.
		/// </summary>
		public void UnlockButtonClick()
		{
			// If the salary is too low, nothing changes and the callback is not run.
			if(DortaTix.Singleton<SavegameManager>.Instance.userData.playerData.Salary >= _unlockCost)
			{
                DortaTix.Singleton<SavegameManager>.Instance.userData.playerData.Salary -= _unlockCost;
                DortaTix.Singleton<SavegameManager>.Instance.userData.missionSelectionData.environments[_seasionId].levels[_levelId].lockStatus = LevelSelectButton.ButtonStatus.Unlocked;
				
				if(_unlockCallback != null)
				{
					_unlockCallback();
				}
			}
		}
	}
}
