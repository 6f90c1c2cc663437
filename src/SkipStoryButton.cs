/*
 * Skips the story through the loading screen when one exists, otherwise by loading the Main scene
 * directly; back presses trigger the same skip from Start until destruction.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CommandoX
{
  [AddComponentMenu("CommandoX/GUI/Story/Skip Story Button")]
  public class SkipStoryButton : MonoBehaviour
  {
    private void Start()
    {
      BackButtonManager.Instance.RegisterBackAction(SkipStory);
    }

    private void OnDestroy()
    {
      BackButtonManager.Instance.UnRegisterBackAction(SkipStory);
    }

    public void SkipStory()
    {
      if (LoadingScreen.Instance)
      {
        LoadingScreen.Instance.SkipStory();
      }
      else
      {
        SceneManager.LoadScene("Main");
      }
    }
  }
}
