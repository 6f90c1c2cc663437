/*
 * Displays one store combo offer. StorePanel fills its texts and images through the setters, and
 * Update rewrites the countdown text every frame from the saved combo expiry time. A click
 * forwards to StorePanel, which buys the active combo.
 */
using System;
using DortaTix;
using UnityEngine;
using UnityEngine.UI;

namespace CommandoX
{
  [AddComponentMenu("CommandoX/GUI/Store/Combo Button")]
  [RequireComponent(typeof(Button))]
  public class StoreComboButton : MonoBehaviour
  {
    [SerializeField]
    private Text _costText;
    [SerializeField]
    private Text _comboNameText;
    [SerializeField]
    private Text _timeText;
    [SerializeField]
    private Image _characterImage;
    [SerializeField]
    private Text _leftPanelNameText;
    [SerializeField]
    private Image _leftPanelImage1;
    [SerializeField]
    private Image _leftPanelImage2;
    [SerializeField]
    private Text _rightPanelNameText;
    [SerializeField]
    private Image _rightPanelImage;
    
    /// <summary>
    /// Recomputed every frame; the field only holds the latest remaining time.
    /// </summary>
    private TimeSpan _comboTimeSpan;
    
    private void Update()
    {
      // The remaining time is the stored expiry minus the current time, in 100-nanosecond ticks.
      // Once the expiry has passed, the span is negative.
      _comboTimeSpan = new TimeSpan(SavegameManager.Instance.userData.playerData.storeNextComboTimeTicks - DateTime.Now.Ticks);
      // Only the hours, minutes and seconds parts are shown, so days are dropped: 1 day 2 h 5 m 9
      // s shows as 02H:05M:09S. Negative parts print with a minus sign, such as -05.
      SetTimeText("Limited Edition  " + 
        _comboTimeSpan.Hours.ToString("D2") + "H:" + 
        _comboTimeSpan.Minutes.ToString("D2") + "M:" + 
        _comboTimeSpan.Seconds.ToString("D2") + "S");
    }

    public void SetCostText(string text)
    {
      _costText.text = text;
    }

    public void SetComboNameText(string text)
    {
      _comboNameText.text = text;
    }

    public void SetTimeText(string text)
    {
      _timeText.text = text;
    }

    public void SetCharacterImageSprite(Sprite sprite)
    {
      _characterImage.sprite = sprite;
    }

    public void SetLeftPanelNameText(string text)
    {
      _leftPanelNameText.text = text;
    }

    public void SetLeftPanelImage1Sprite(Sprite sprite)
    {
      _leftPanelImage1.sprite = sprite;
    }

    public void SetLeftPanelImage2Sprite(Sprite sprite)
    {
      _leftPanelImage2.sprite = sprite;
    }
    
    public void SetRightPanelNameText(string text)
    {
      _rightPanelNameText.text = text;
    }

    public void SetRightPanelImageSprite(Sprite sprite)
    {
      _rightPanelImage.sprite = sprite;
    }
    
    public void Click()
    {
      StorePanel.Instance.ComboButtonClick();
    }
  }
}
