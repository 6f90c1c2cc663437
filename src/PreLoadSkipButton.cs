/*
 * Registers Click as a back-button action only while enabled, so a back press or a click advances
 * the loading screen.
 */
using UnityEngine;

namespace CommandoX
{
  [AddComponentMenu("CommandoX/GUI/PreLoad Skip Button")]
  public class PreLoadSkipButton : MonoBehaviour
  {
    [SerializeField]
    private LoadingScreen _loadingScreen;
    
    private void OnEnable()
    {
      BackButtonManager.Instance.RegisterBackAction(Click);
    }
    
    private void OnDisable()
    {
      BackButtonManager.Instance.UnRegisterBackAction(Click);
    }

    public void Click()
    {
      _loadingScreen.ClickNextButton();
    }
  }
}
