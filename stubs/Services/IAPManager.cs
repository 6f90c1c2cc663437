// Stands in for the game's billing service (IAPManager over Unity IAP): it holds the product ids,
// raises event_OnInitialize once started, gives metadata with empty prices and answers every
// purchase unpaid, at once.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

namespace CommandoX
{
    public class IAPManager : MonoBehaviour
    {
        public static readonly string premiumModeProductId = "premium_mode";
        public static readonly string[] salaryBonusProductId = { "salary_bonus_0", "salary_bonus_1" };
        public static readonly string[] combosProductId = { "combo_0", "combo_1", "combo_2" };

        /// <summary>
        /// Only tests set this (and set it back): while true, every purchase answers paid.
        /// </summary>
        public static bool TestPurchasesSucceed;

        private static IAPManager _instance;

        public UnityEvent event_OnInitialize = new UnityEvent();

        /// <summary>
        /// The first IAPManager that woke, or, before any did, one found in the scene.
        /// </summary>
        public static IAPManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<IAPManager>();
                }

                return _instance;
            }
        }

        private void Awake()
        {
            if (_instance != null && _instance != this)
            {
                Destroy(gameObject);
                return;
            }

            _instance = this;
            DontDestroyOnLoad(gameObject);
        }

        private void Start()
        {
            event_OnInitialize.Invoke();
        }

        public void BuyPremiumMode(Action<bool, string> callback)
        {
            callback(TestPurchasesSucceed, premiumModeProductId);
        }

        public void BuySalaryBonus(int id, Action<bool, string> callback)
        {
            callback(TestPurchasesSucceed, salaryBonusProductId[id]);
        }

        public void BuyCombo(int id, Action<bool, string> callback)
        {
            callback(TestPurchasesSucceed, combosProductId[id]);
        }

        public ProductMetadata GetPremiumModeMetaData()
        {
            return new ProductMetadata();
        }

        public ProductMetadata[] GetSalaryBonusProductsMetaData()
        {
            return EmptyMetadata(salaryBonusProductId.Length);
        }

        public ProductMetadata[] GetComboProductsMetaData()
        {
            return EmptyMetadata(combosProductId.Length);
        }

        private static ProductMetadata[] EmptyMetadata(int count)
        {
            ProductMetadata[] metadata = new ProductMetadata[count];
            for (int i = 0; i < count; i++)
            {
                metadata[i] = new ProductMetadata();
            }

            return metadata;
        }
    }
}
