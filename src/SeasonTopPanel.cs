using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace CommandoX
{
	/// <summary>
	/// Season top panel.
	/// </summary>
	[AddComponentMenu("CommandoX/GUI/Missions/Season Top Panel")]
	public class SeasonTopPanel : MonoBehaviour
	{
		[SerializeField]
		private RectTransform _titleBar;
		[SerializeField]
		private Text[] _titleTexts;
		[SerializeField]
		private GameObject[] _titleImages;
		[SerializeField]
		private GameObject[] _titleLineImages;
		[SerializeField]
		private string[] _titles;
		
		[SerializeField]
		private int _currentlyDisplayingTitle;
		private float _titleBarWidth;

		/// <summary>
		/// Awake this instance.
		/// </summary>
		private void Awake()
		{
			// The width is read once on Awake and used as the slide distance; later changes to the
			// bar's size are not picked up.
			_titleBarWidth = _titleBar.sizeDelta.x;
		}

		/// <summary>
		/// Gets the titles
		/// </summary>
		/// <value>The titles.</value>
		public string[] Titles
		{
			get { return _titles; }
			set { _titles = value; }
		}

		/// <summary>
		/// Sets the previous title.
		/// </summary>
		public void SetPreviousTitle()
		{
			// This stops at the first title; SetTitle stops any running slide anyway.
			if(_currentlyDisplayingTitle > 0)
			{
				_currentlyDisplayingTitle--;
				StopAllCoroutines();
				SetTitle(_currentlyDisplayingTitle, -1);
			}
		}

		/// <summary>
		/// Sets the next title.
		/// </summary>
		public void SetNextTitle()
		{
			if(_currentlyDisplayingTitle < Titles.Length-1)
			{
				_currentlyDisplayingTitle++;
				SetTitle(_currentlyDisplayingTitle, 1);
			}
		}

		/// <summary>
		/// Sets the title.
		/// </summary>
		/// <param name="titleId">Title identifier.</param>
		/// <param name="direction">Direction.</param>
		public void SetTitle(int titleId, int direction)
		{
			StopAllCoroutines();
			StartCoroutine(SetTitleCoroutine(titleId, direction));
		}

		/// <summary>
		/// Sets the title direct.
		/// </summary>
		/// <param name="titleId">Title identifier.</param>
		public void SetTitleDirect(int titleId)
		{
			// The boxes show a window of titles centred on titleId: box i shows titleId+i-2, so
			// the third box is the current one.
			_currentlyDisplayingTitle = titleId;
			// All images are turned back on first because SetTitlePerBox only switches off the
			// boxes that fall outside the title list.
			EnableAllTitleImages();
			for(int i=0; i<_titleTexts.Length; i++)
			{
				SetTitlePerBox(i, titleId + i-2);
			}
		}

		/// <summary>
		/// Enables all title images.
		/// </summary>
		private void EnableAllTitleImages()
		{
			for(int i=0; i<_titleImages.Length; i++)
			{
				_titleImages[i].SetActive(true);
			}
			for(int i=0; i<_titleLineImages.Length; i++)
			{
				_titleLineImages[i].SetActive(true);
			}
		}

		/// <summary>
		/// Sets the title per box.
		/// </summary>
		/// <param name="boxId">Box identifier.</param>
		/// <param name="titleId">Title identifier.</param>
		private void SetTitlePerBox(int boxId, int titleId)
		{
			if(titleId < 0 || titleId >= Titles.Length)
			{
				_titleTexts[boxId].text = string.Empty;
				_titleImages[boxId].SetActive(false);
				_titleLineImages[boxId].SetActive(false);
				// An empty box also hides the line to its right, so _titleLineImages needs one
				// more entry than _titleTexts.
				_titleLineImages[boxId+1].SetActive(false);
			}
			else
			{
				_titleTexts[boxId].text = Titles[titleId];
			}
		}

		/// <summary>
		/// Sets the title coroutine.
		/// </summary>
		/// <returns>The title coroutine.</returns>
		/// <param name="titleId">Title identifier.</param>
		/// <param name="direction">Direction.</param>
		private IEnumerator SetTitleCoroutine(int titleId, int direction)
		{
			float timer = 0;
			bool continueLoop = true;
			
			while(continueLoop)
			{
				continueLoop = false;
				// The bar slides half its width against the direction: with a width of 400 and
				// direction 1 it eases from 0 to -200.
				_titleBar.localPosition = new Vector3(Mathf.Lerp(0, -_titleBarWidth*0.5f * direction, DortaTix.EasingEquations.easeOutQuad(0, 1, timer)), _titleBar.localPosition.y, 0);
				if(timer < 1)
				{
					// Unscaled time keeps the slide running while the game is paused; the factor
					// of 5 makes it take about 0.2 s.
					timer += Time.unscaledDeltaTime*5;
					timer = Mathf.Clamp01(timer);
					continueLoop = true;
				}
				yield return null;
			}
			
			//final position
			_titleBar.localPosition = new Vector3(0, _titleBar.localPosition.y, 0);
			// After the slide the bar snaps back to centre and the boxes are refilled, which looks
			// like the titles moved one place.
			SetTitleDirect(titleId);
		}
	}
}
