/*
 * Caches its Button and the first child Text in Awake, shows a cost in that text, and forwards
 * clicks carrying a caller-given id to the StorePanel instance.
 */
using UnityEngine;
using UnityEngine.UI;
using DortaTix;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/Gears/Character Skin Button")]
    [RequireComponent(typeof(Button))]
    public class CharacterSkinButton : MonoBehaviour
    {
        private Button _button;
        private Text _costText;

        private void Awake()
        {
            FindAndAssignFields();
        }

        public void SetCost(float cost)
        {
            // Concatenation formats the float with the current culture, so 12.5 may show as
            // "12,5".
            _costText.text = "" + cost;
        }

        public void Click(int buttonId)
        {
            Singleton<StorePanel>.Instance.CharacterSkinButtonClick(buttonId);
        }

        private void FindAndAssignFields()
        {
            _button = GetComponent<Button>();
            _costText = GetComponentInChildren<Text>();
        }
    }
}
