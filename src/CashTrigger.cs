/*
 * Awards cash when the player touches the pickup, shows a popup with the amount, then removes the
 * pickup and its glow.
 */
using DortaTix;
using UnityEngine;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/General/Cash Trigger")]
    public class CashTrigger : MonoBehaviour
    {
        public GameObject cashBoxGlow;

        public float cash = 100f;

        void OnTriggerEnter(Collider other)
        {
            // Only objects tagged Player collect it; any other collider has no effect.
            if (other.gameObject.tag == "Player")
            {
                AddCashNow();
                AkSoundEngine.PostEvent("Play_CashBox", gameObject);
                if (cashBoxGlow != null)
                {
                    Destroy(cashBoxGlow);
                }
                Destroy(gameObject);
            }
        }

        public void AddCashNow()
        {
            // Cash is added to Salary, so a negative value lowers it. The popup text joins
            // cash.SignString() with cash.AbsValue().
            Singleton<GameData>.Instance.Salary += cash;
            Singleton<PopUpTextPanel>.Instance.ShowPopUpText(transform.position, "Cash: " + cash.SignString() + cash.AbsValue(), Color.white);
        }
    }
}
