using UnityEngine;

namespace CommandoX
{
	/// <summary>
	/// Manages cut scenes for instances where the camera moves around to focus on different points of the level while
	/// pausing the player from doing anything.
	/// </summary>
	[AddComponentMenu("CommandoX/CutsceneManager")]
	public class CutsceneManager : MonoBehaviour
	{
		#region Private, Serialized

		[Zenject.Inject]	private CameraController _cameraController;

		private CutSceneNode[] _cutSceneNodes;

		[SerializeField]	private bool _endAtCharacter = true;

		#endregion

		#region Monobehavior

		private void Start()
		{
			DortaTix.Singleton<HUDGeneralFunctions>.Instance.RunningPanel.ShowHUDAndDialogPanel(false);
			// Nodes come back in hierarchy order, so the order of child objects sets the camera's
			// path. Inactive children are skipped.
			_cutSceneNodes = GetComponentsInChildren<CutSceneNode>();
			_cameraController.MoveCameraVia(_cutSceneNodes, _endAtCharacter, OnCameraMoveViaComplete);
		}

		#endregion

		#region Utilities

		private void OnCameraMoveViaComplete()
		{
			// The timer restarts only after the sweep, so cutscene time doesn't count against the
			// level.
			Level.ActiveLevel.ResetLevelTimer();
			_cameraController.SetCameraToCharacter(false, (CameraController.CharacterCameraType)DortaTix.Singleton<SavegameManager>.Instance.userData.playerData.activeCameraType);
			DortaTix.Singleton<HUDGeneralFunctions>.Instance.RunningPanel.ShowHUDPanel(true);
		}
		#endregion
	}
}
