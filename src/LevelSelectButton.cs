/*
 * Drives one level entry in the mission list: its name, image, medal, lock icon, selection
 * highlight, and parallel rows of objective icons and texts. SetStatus maps the saved level status
 * to a medal sprite and decides whether the objective rows show. The objective setters fill each
 * row by index. Click passes the button's index on to the MissionSelectPanel singleton. Sprites
 * and colors come from the SpriteManager and ColorManager singletons.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CommandoX
{
	/// <summary>
	/// Level select button.
	/// </summary>
	[RequireComponent(typeof(Button))]
	[AddComponentMenu("CommandoX/GUI/Missions/Level Select Button")]
	public class LevelSelectButton : MonoBehaviour
	{
		/// <summary>
		/// The status is stored per level in the save data. Locked and Unlocked both use the locked
		/// medal sprite, while Bronze, Silver and Gold each pick their own sprite.
		/// </summary>
		public enum ButtonStatus
		{
			Locked,
			Unlocked,
			Bronze,
			Silver,
			Gold
		};

		[SerializeField]
		private Button _button;
		[SerializeField]
		private Image _image;
		[SerializeField]
		private Text _levelNameText;
		[SerializeField]
		private Image _medalImage;
		[SerializeField]
		private Image _selectionImage;
		[SerializeField]
		private Image _lockImage;
		/// <summary>
		/// The image and text arrays are indexed together by objective id, so they must be the same
		/// length. The SetStatus loops take their bound from the text array.
		/// </summary>
		[SerializeField]
		private Image[] _objectiveImage;
		[SerializeField]
		private Text[] _objectiveText;

		/// <summary>
		/// Sets the name of the level.
		/// </summary>
		public void SetLevelName(string name)
		{
			_levelNameText.text = name;
		}

		/// <summary>
		/// Sets the image.
		/// </summary>
		public void SetImage(Sprite image)
		{
			_image.sprite = image;
		}

		/// <summary>
		/// Sets the status.
		/// </summary>
		/// <param name="status">Status.</param>
		public void SetStatus(ButtonStatus status)
		{
			switch(status)
			{
			case ButtonStatus.Locked:
				// Every branch leaves the button clickable, so a click on a locked level still
				// reaches MissionSelectPanel.ClickLevel.
				_button.interactable = true;
                _medalImage.sprite = DortaTix.Singleton<SpriteManager>.Instance.LockedMedal;
				// Locked shows the lock icon and hides every objective row; every other status
				// hides the icon and shows the rows.
				_lockImage.gameObject.SetActive(true);
				for(int i=0; i<_objectiveText.Length; i++)
				{
					_objectiveText[i].gameObject.SetActive(false);
					_objectiveImage[i].gameObject.SetActive(false);
				}
				break;
			case ButtonStatus.Unlocked:
				_button.interactable = true;
                _medalImage.sprite = DortaTix.Singleton<SpriteManager>.Instance.LockedMedal;
				_lockImage.gameObject.SetActive(false);
				for(int i=0; i<_objectiveText.Length; i++)
				{
					_objectiveText[i].gameObject.SetActive(true);
					_objectiveImage[i].gameObject.SetActive(true);
				}
				break;
			case ButtonStatus.Bronze:
				_button.interactable = true;
                _medalImage.sprite = DortaTix.Singleton<SpriteManager>.Instance.BronzeMedal;
				_lockImage.gameObject.SetActive(false);
				for(int i=0; i<_objectiveText.Length; i++)
				{
					_objectiveText[i].gameObject.SetActive(true);
					_objectiveImage[i].gameObject.SetActive(true);
				}
				break;
			case ButtonStatus.Silver:
				_button.interactable = true;
                _medalImage.sprite = DortaTix.Singleton<SpriteManager>.Instance.SilverMedal;
				_lockImage.gameObject.SetActive(false);
				for(int i=0; i<_objectiveText.Length; i++)
				{
					_objectiveText[i].gameObject.SetActive(true);
					_objectiveImage[i].gameObject.SetActive(true);
				}
				break;
			case ButtonStatus.Gold:
				_button.interactable = true;
                _medalImage.sprite = DortaTix.Singleton<SpriteManager>.Instance.GoldMedal;
				_lockImage.gameObject.SetActive(false);
				for(int i=0; i<_objectiveText.Length; i++)
				{
					_objectiveText[i].gameObject.SetActive(true);
					_objectiveImage[i].gameObject.SetActive(true);
				}
				break;
			}
		}

		/// <summary>
		/// Sets the selected.
		/// </summary>
		public void SetSelected(bool selected)
		{
			if(selected)
			{
				_selectionImage.gameObject.SetActive(true);
			}
			else
			{
				_selectionImage.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Click the specified buttonId.
		/// </summary>
		/// <param name="buttonId">Button identifier.</param>
		public void Click(int buttonId)
		{
			// buttonId is the index bound in SeasonPanel.Initiate, which is the level's index
			// within the environment on display.
			DortaTix.Singleton<MissionSelectPanel>.Instance.ClickLevel(buttonId);
		}

		/// <summary>
		/// Sets the objective completion status.
		/// </summary>
		/// <param name="objectiveId">Objective identifier.</param>
		/// <param name="completed">If set to <c>true</c> completed.</param>
		public void SetObjectiveCompletionStatus(int objectiveId, bool completed)
		{
			// true selects the completed sprite and color, false the normal ones. objectiveId must
			// be a valid index into both arrays.
			if(completed)
			{
                _objectiveImage[objectiveId].sprite = DortaTix.Singleton<SpriteManager>.Instance.ObjectiveCompleted;
                _objectiveText[objectiveId].color = DortaTix.Singleton<ColorManager>.Instance.CompleteObjectiveColor;
			}
			else
			{
                _objectiveImage[objectiveId].sprite = DortaTix.Singleton<SpriteManager>.Instance.ObjectiveNormal;
                _objectiveText[objectiveId].color = DortaTix.Singleton<ColorManager>.Instance.NormalObjectiveColor;
			}
		}

		/// <summary>
		/// Sets the objective text.
		/// </summary>
		/// <param name="objectiveId">Objective identifier.</param>
		/// <param name="objectiveText">Objective text.</param>
		public void SetObjectiveText(int objectiveId, string objectiveText)
		{
			// The text is shown upper-cased, so "Kill 5 enemies" becomes "KILL 5 ENEMIES". A null
			// string throws here.
			_objectiveText[objectiveId].text = objectiveText.ToUpper();
		}
	}
}
