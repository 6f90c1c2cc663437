/*
 * Shows the player's salary and total stars in the home menu bar. The salary text counts smoothly
 * toward GameData's value each frame, while the stars are read once at Start.
 */
using UnityEngine;
using UnityEngine.UI;
using DortaTix;

namespace CommandoX {
    [AddComponentMenu("CommandoX/GUI/Home/Menu Bar")]
    public class MenuBar : MonoBehaviour {

        [SerializeField] private Text _salaryText;
        [SerializeField] private Text _totalStarsText;

        private float _currentSalary;

        void Start() {
            SetStarsText();
        }

        void Update() {
            // Starts at 0 and closes a share of the gap each frame: at 60 fps a salary of 1200
            // first shows 200, then about 367.
            _currentSalary = Mathf.Lerp(_currentSalary, GameData.Instance.Salary, Time.deltaTime * 10f);
            SetSalaryText(_currentSalary);
        }

        private void SetSalaryText(float salary) {
            // "#,0" rounds to whole units with thousands separators, e.g. 1234.6 shows "1,235".
            _salaryText.text = salary.ToString("#,0");
        }

        private void SetStarsText() {
            _totalStarsText.text = GameData.Instance.TotalStarsCollected.ToString();
        }
    }
}
