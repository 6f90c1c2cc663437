/*
 * Shows the premium mode store button. Every frame it disables the button and clears its hint text
 * once premium mode is owned, and enables the button again otherwise. A click opens the premium
 * dialog with the price that StorePanel set.
 */
using DortaTix;
using UnityEngine;
using UnityEngine.UI;

namespace CommandoX
{
  [AddComponentMenu("CommandoX/GUI/Store/Premium Mode Button")]
  [RequireComponent(typeof(Button))]
  public class StorePremiumModeButton : MonoBehaviour
  {
    [SerializeField]
    private string _knowMore = "Know More";

    [SerializeField]
    private Button _button;
    [SerializeField]
    private Text _knowMoreText;
    [SerializeField]
    private StorePremiumModeDialog _storePremiumModeDialog;

    /// <summary>
    /// Null until StorePanel calls SetCost.
    /// </summary>
    private string _localizedCostString;
  
    private void Update()
    {
      UpdateDisplay();
    }

    public void SetCost(string cost)
    {
      _localizedCostString = cost;
    }
    
    public void Click()
    {
      // Once premium mode is owned, clicks do nothing.
      if (!SavegameManager.Instance.userData.playerData.PremiumMode)
      {
        _storePremiumModeDialog.ShowPremiumModeDialog(_localizedCostString);
      }
    }
    
    private void UpdateDisplay()
    {
      if (SavegameManager.Instance.userData.playerData.PremiumMode)
      {
        // Checking interactable first means the state and text change only on a transition, not on
        // every frame.
        if (_button.interactable)
        {
          _button.interactable = false;
          _knowMoreText.text = string.Empty; 
        }
      }
      else
      {
        if (!_button.interactable)
        {
          _button.interactable = true;
          _knowMoreText.text = _knowMore; 
        }
      }
    }
  }
}
