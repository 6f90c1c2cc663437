/*
 * Keeps a row of quality toggles in step with the stored quality level.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CommandoX
{
  [AddComponentMenu("CommandoX/GUI/Quality Level Option")]
  public class QualityLevelOption : MonoBehaviour
  {
    [SerializeField]
    private Toggle[] _qualityLevelToggle;

    private void Start()
    {
      // Level 2 maps to toggle 0, so level 4 turns on toggle 2; levels outside the range clamp to
      // the first or last toggle.
      _qualityLevelToggle[Mathf.Clamp(Settings.Instance.QualityLevel - 2, 0, _qualityLevelToggle.Length - 1)].isOn = true;
    }

    public void SetQualityLevel(int level)
    {
      Settings.Instance.QualityLevel = level;
    }
  }
}
