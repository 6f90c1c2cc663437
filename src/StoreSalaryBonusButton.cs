/*
 * Displays one salary bonus offer through separate setters for its image, salary text and cost
 * text. Click passes the id given by its caller straight to StorePanel's SalaryBonusButtonClick,
 * with no check here.
 */
using UnityEngine;
using UnityEngine.UI;
using DortaTix;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/Store/Salary Bonus Button")]
    [RequireComponent(typeof(Button))]
    public class StoreSalaryBonusButton : MonoBehaviour
    {
        [SerializeField] private Image _image;
        [SerializeField] private Text _salaryText;
        [SerializeField] private Text _costText;

        public void SetImage(Sprite sprite)
        {
            _image.sprite = sprite;
        }

        public void SetSalary(string salary)
        {
            _salaryText.text = salary;
        }

        public void SetCost(string cost)
        {
            _costText.text = cost;
        }

        public void Click(int buttonId)
        {
            Singleton<StorePanel>.Instance.SalaryBonusButtonClick(buttonId);
        }
    }
}
