/*
 * Holds scene references to a popup text dialog, a rate dialog and a raycast-blocking object, and
 * gives other code one entry point to show each through the DialogCanvas instance.
 */
using System;
using DortaTix;
using UnityEngine;

namespace CommandoX
{
	[AddComponentMenu("CommandoX/GUI/Dialog Canvas")]
	public class DialogCanvas : Singleton<DialogCanvas>
	{
		[SerializeField]
		private PopupTextDialog _popupTextDialog;
		[SerializeField]
		private RateDialog _rateDialog;
		[SerializeField]
		private GameObject _raycastBlockerDialog;

		public PopupTextDialog PopupTextDialog
		{
			get
			{
				return _popupTextDialog;
			}
		}

		private void OnDestroy()
		{
			Destroy(gameObject);
		}

		public void ShowPopupTextDialog(string title, string content, Action onClose = null)
		{
			PopupTextDialog.ShowDialog(title, content, onClose);
		}

		public void OpenRateDialog()
		{
			_rateDialog.OpenDialog();
		}

		public void ShowRaycastBlockerDialog(bool show = true)
		{
			// Passing false hides the blocker object; the default true shows it.
			_raycastBlockerDialog.SetActive(show);
		}
	}
}
