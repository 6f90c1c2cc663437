/*
 * Counts the HUD salary display toward the value in GameData every frame, so changes roll up or
 * down instead of jumping.
 */
using UnityEngine;
using UnityEngine.UI;
using DortaTix;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/HUD/HUD Salary")]
    public class HUDSalary : MonoBehaviour
    {
        [SerializeField]
        private Text _salaryText;
        private float _currentSalary;

        private void Update()
        {
            // Using unscaled time keeps the count moving even while the game's time scale is zero.
            _currentSalary = Mathf.Lerp(_currentSalary, GameData.Instance.Salary, Time.unscaledDeltaTime * 10);
            SetSalaryText(_currentSalary);
        }

        private void SetSalaryText(float salary)
        {
            // The "#,0" format adds group separators and rounds away any fraction the Lerp leaves.
            _salaryText.text = salary.ToString("#,0");
            
        }
    }
}
