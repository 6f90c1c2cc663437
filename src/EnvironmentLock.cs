/*
 * Shows a mission environment's lock state by switching two overlay panels, and shows how many
 * stars the environment needs. SetLockStatus and SetRequiredStars are independent of each other,
 * so callers set each one as needed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/Missions/Environment Lock")]
    public class EnvironmentLock : MonoBehaviour
    {
        public enum LockStatus
        {
            ComingSoon,
            Locked,
            Unlocked
        }

        public GameObject lockPanel;
        public GameObject comingSoonPanel;
        public Image comingSoonImage;
        public Text starsText;

        /// <summary>
        /// The sprite is only used for ComingSoon. Locked and Unlocked leave the coming-soon image
        /// as it was. In every case at most one of the two panels ends up active.
        /// </summary>
        public void SetLockStatus(LockStatus lockStatus, Sprite comingSoonSprite = null)
        {
            switch (lockStatus)
            {
                case LockStatus.ComingSoon:
                    lockPanel.SetActive(false);
                    comingSoonPanel.SetActive(true);
                    comingSoonImage.sprite = comingSoonSprite;
                    break;
                case LockStatus.Locked:
                    lockPanel.SetActive(true);
                    comingSoonPanel.SetActive(false);
                    break;
                case LockStatus.Unlocked:
                    lockPanel.SetActive(false);
                    comingSoonPanel.SetActive(false);
                    break;
            }
        }

        public void SetRequiredStars(int stars)
        {
            starsText.text = stars.ToString();
        }
    }
}
