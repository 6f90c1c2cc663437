/*
 * Wraps a rating dialog whose rate button closes the dialog, then opens the store page for this
 * application's identifier.
 */
using DortaTix;
using UnityEngine;

namespace CommandoX
{
  [AddComponentMenu("CommandoX/GUI/Rate Dialog")]
  public class RateDialog : MonoBehaviour
  {
    [SerializeField]
    private Dialog _dialog;

    public void OpenDialog()
    {
      _dialog.OpenDialog();
    }

    public void ClickRateButton()
    {
      _dialog.CloseDialog();
      Application.OpenURL("market://details?id=" + Application.identifier);
    }
  }
}
