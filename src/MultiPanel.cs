using System;
using UnityEngine;

namespace CommandoX
{
	[Serializable]
	public class MPanel
	{
		public GameObject myImage;
		public GameObject myPanel;
	}

	/// <summary>
	/// Multi panel.
	/// </summary>
	[AddComponentMenu("CommandoX/GUI/Mulit Panel")]
	public class MultiPanel : MonoBehaviour
	{	
		[SerializeField]
		private GameObject _backgroundImage;
		[SerializeField]
		private MPanel[] _mPanels = new MPanel[2];

		private int _activePanel = -1;
		/// <summary>
		/// Gets the active panel.
		/// </summary>
		/// <value>The active panel.</value>
		public int ActivePanel 
		{
			get { return _activePanel; }
			private set { _activePanel = value; }
		}

		/// <summary>
		/// Start
		/// </summary>
		void Start()
		{
			// Starting with -1 hides every panel and the background.
			SetActivePanel(-1);
		}

		/// <summary>
		/// Raises the destroy event.
		/// </summary>
		void OnDestroy()
		{
			// The back action is registered only while a panel is open, so it is removed only in
			// that case.
			if(ActivePanel >= 0)
			{
				DortaTix.Singleton<BackButtonManager>.Instance.UnRegisterBackAction(ClickBackButton);
			}
		}
		
		/// <summary>
		/// Sets the active panel.
		/// </summary>
		/// <param name="panelId">Panel identifier.</param>
		public void SetActivePanel(int panelId)
		{
			_backgroundImage.SetActive(false);
			for(int i=0; i<_mPanels.Length; i++)
			{
				_mPanels[i].myImage.SetActive(false);
				_mPanels[i].myPanel.SetActive(false);
			}
			
			// Asking for the panel that is already open closes it, so the same call works as a
			// toggle.
			if(panelId >= 0  &&  panelId != ActivePanel)
			{
				_backgroundImage.SetActive(true);
				_mPanels[panelId].myImage.SetActive(true);
				_mPanels[panelId].myPanel.SetActive(true);
				// Registered once, when the first panel opens; switching straight from one open
				// panel to another keeps that one registration.
				if(ActivePanel < 0)
				{
					DortaTix.Singleton<BackButtonManager>.Instance.RegisterBackAction(ClickBackButton);
				}
				ActivePanel = panelId;
			}
			else
			{
				ActivePanel = -1;
				DortaTix.Singleton<BackButtonManager>.Instance.UnRegisterBackAction(ClickBackButton);
			}
		}
		
		/// <summary>
		/// Called when the user clicks the back button.
		/// </summary>
		public void ClickBackButton()
		{
			SetActivePanel(-1);
		}
	}
}
