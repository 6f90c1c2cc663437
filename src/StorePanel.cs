/*
 * Runs the in-app store screen as a singleton. It fills the premium, salary bonus and combo
 * buttons from saved store data and purchasing metadata, and turns button clicks into purchases.
 * Awake finds the child buttons and subscribes to purchasing initialization and combo changes, and
 * each of these refreshes the displays. OnEnable also refreshes, and OnDestroy unsubscribes.
 * Purchase results come back through OnBuyProduct, which grants premium mode, cash, skins or
 * weapons by product id and then shows the result dialog. Only the combo chosen by the saved
 * active combo id is shown, and the scroll content height grows to fit it.
 */
using System;
using DortaTix;
using UnityEngine;
using UnityEngine.Purchasing;

namespace CommandoX
{
  [AddComponentMenu("CommandoX/GUI/Store/Store Panel")]
  public class StorePanel : Singleton<StorePanel>
  {
    [SerializeField]
    private StorePurchaseDialog _storePurchaseDialog;
    [SerializeField]
    private RectTransform _rightPanelScrollViewContent;
    /// <summary>
    /// Height of the right scroll content without the combo block; _comboContainerHeight is added
    /// to it while a combo is shown.
    /// </summary>
    [SerializeField]
    private float _rightPanelScrollViewContentHeight;
    [SerializeField]
    private RectTransform _comboContainer;
    [SerializeField]
    private float _comboContainerHeight;
    /// <summary>
    /// Indexed by combo type: 0 for skin and cash, 1 for skin, weapon and cash, and 2 for two
    /// weapons and cash.
    /// </summary>
    [SerializeField]
    private StoreComboButton[] _comboButtons;
    [SerializeField]
    private StoreNewIcon _storeNewIcon;

    /// <summary>
    /// Found among the children in Awake rather than serialized; the display methods expect these
    /// to exist.
    /// </summary>
    private StorePremiumModeButton _premiumModeButton;
    private StoreSalaryBonusButton[] _salaryBonusButtons;
    private StoreWatchADButton _StoreWatchADButton;

    protected override void Awake()
    {
      base.Awake();

      _premiumModeButton = GetComponentInChildren<StorePremiumModeButton>();
      // The array follows hierarchy order and is indexed in parallel with the saved salaryBonus
      // entries and their product metadata.
      _salaryBonusButtons = GetComponentsInChildren<StoreSalaryBonusButton>();
      _StoreWatchADButton = GetComponentInChildren<StoreWatchADButton>();

      // The ad reward amount is passed once here, when the panel wakes.
      _StoreWatchADButton.SetRewardCash(SavegameManager.Instance.userData.storePanelData.watchADBonus);
      
      // Product prices come from purchasing metadata, so the displays refresh again when
      // purchasing finishes initializing.
      IAPManager.Instance.event_OnInitialize.AddListener(UpdateAllDisplays);
      
      ComboManager.Instance.event_OnComboChange.AddListener(UpdateComboButtonDisplay);
    }

    /// <summary>
    /// Refreshes every time the panel is shown, so prices and combo state are current.
    /// </summary>
    protected virtual void OnEnable()
    {
      UpdateAllDisplays();
    }
    
    protected virtual void OnDestroy()
    {
      // These checks skip any manager that is already gone when this panel is destroyed.
      if (IAPManager.Instance)
      {
        IAPManager.Instance.event_OnInitialize.RemoveListener(UpdateAllDisplays);
      }
      
      if (ComboManager.Instance)
      {
        ComboManager.Instance.event_OnComboChange.RemoveListener(UpdateComboButtonDisplay);
      }
    }

    public void PremiumModeButtonClick()
    {
      IAPManager.Instance.BuyPremiumMode(OnBuyProduct);
    }
    
    public void SalaryBonusButtonClick(int buttonId)
    {
      IAPManager.Instance.BuySalaryBonus(buttonId, OnBuyProduct);
    }
    
    public void CharacterSkinButtonClick(int buttonId)
    {
    }

    /// <summary>
    /// Buys whichever combo is saved as active; the result arrives in OnBuyProduct.
    /// </summary>
    public void ComboButtonClick()
    {
      IAPManager.Instance.BuyCombo(SavegameManager.Instance.userData.playerData.activeComboId, OnBuyProduct);
    }

    public void WatchADButtonClick()
    {
      // The ad is offered only after the saved cooldown time has passed; earlier clicks do
      // nothing.
      if (DateTime.Now.Ticks > SavegameManager.Instance.userData.playerData.storeNextWatchADTimeTicks)
      {
        WatchADForCash.Instance.WatchADNow("Store");
      }
    }
    
    private void UpdateAllDisplays()
    {
      UpdatePremiumModeButtonDisplay();
      UpdateSalaryBonusButtonsDisplay();
      UpdateComboButtonDisplay();
    }
    
    private void OnBuyProduct(bool success, string productId)
    {
      // A failed purchase grants nothing and only shows the dialog with the failure.
      if (!success)
      {
        _storePurchaseDialog.ShowPurchaseDialog(success, productId);
        return;
      }

      // Premium mode sets the premium flag, adds the add-on cash and unlocks each add-on skin and
      // weapon by using its id as an index into the saved skins and weapons arrays.
      if (string.Equals(productId, IAPManager.premiumModeProductId))
      {
        GameData.Instance.PremiumMode = true;
        GameData.Instance.Salary += SavegameManager.Instance.userData.storePanelData.premiumAddOnCash;

        for (int a = 0; a < SavegameManager.Instance.userData.storePanelData.premiumAddOnSkins.Length; a++)
        {
          SavegameManager.Instance.userData.skinsData.skins[SavegameManager.Instance.userData.storePanelData.premiumAddOnSkins[a].skinId].locked = false;
        }

        for (int a = 0; a < SavegameManager.Instance.userData.storePanelData.premiumAddOnWeapons.Length; a++)
        {
          SavegameManager.Instance.userData.weaponData.weapons[SavegameManager.Instance.userData.storePanelData.premiumAddOnWeapons[a].weaponId].locked = false;
        }
      }
      else
      {
        // Other product ids match by position: salaryBonusProductId[a] pays salaryBonus[a].bonus,
        // and the first match ends the search.
        for (int a = 0; a < SavegameManager.Instance.userData.storePanelData.salaryBonus.Length; a++)
        {
          if (string.Equals(productId, IAPManager.salaryBonusProductId[a]))
          {
            GameData.Instance.Salary += SavegameManager.Instance.userData.storePanelData.salaryBonus[a].bonus;
            break;
          }
        }

        // Combo product ids also map by position; a match grants the combo's cash, unlocks its
        // listed skins and weapons, marks it used and clears the active combo.
        for (int a = 0; a < SavegameManager.Instance.userData.storePanelData.combos.Length; a++)
        {
          if (string.Equals(productId, IAPManager.combosProductId[a]))
          {
            GameData.Instance.Salary += SavegameManager.Instance.userData.storePanelData.combos[a].cashAmount;

            for (int b = 0; b < SavegameManager.Instance.userData.storePanelData.combos[a].skins.Length; b++)
            {
              SavegameManager.Instance.userData.skinsData.skins[SavegameManager.Instance.userData.storePanelData.combos[a].skins[b].skinId].locked = false;
            }

            for (int b = 0; b < SavegameManager.Instance.userData.storePanelData.combos[a].weapons.Length; b++)
            {
              SavegameManager.Instance.userData.weaponData.weapons[SavegameManager.Instance.userData.storePanelData.combos[a].weapons[b].weaponId].locked = false;
            }

            SavegameManager.Instance.userData.storePanelData.combos[a].used = true;
            // With the active id at -1, UpdateComboButtonDisplay hides the combo container and
            // shrinks the scroll content back to its base height.
            SavegameManager.Instance.userData.playerData.activeComboId = -1;
            UpdateComboButtonDisplay();
            _storeNewIcon.UpdateNewIconStatus();
            break;
          }
        }
      }
      
      // The dialog is shown after the rewards are granted; a successful id that matches nothing
      // above still reaches it with success true.
      _storePurchaseDialog.ShowPurchaseDialog(success, productId);
    }
    
    private void UpdatePremiumModeButtonDisplay()
    {
      // The localized price string from purchasing metadata is used, so the cost shows in the
      // store's currency format.
      _premiumModeButton.SetCost(IAPManager.Instance.GetPremiumModeMetaData().localizedPriceString);
    }

    /// <summary>
    /// Images and amounts come from every saved bonus entry, while prices come from metadata whose
    /// count may differ, so each loop has its own bound. The 0,0 format prints 25000 as 25,000
    /// (using the culture's group separator) and 5 as 05.
    /// </summary>
    private void UpdateSalaryBonusButtonsDisplay()
    {
      for (int a = 0; a < SavegameManager.Instance.userData.storePanelData.salaryBonus.Length; a++)
      {
        _salaryBonusButtons[a].SetImage(SavegameManager.Instance.userData.storePanelData.salaryBonus[a].sprite);
        _salaryBonusButtons[a].SetSalary(SavegameManager.Instance.userData.storePanelData.salaryBonus[a].bonus.ToString("0,0"));
      }

      ProductMetadata[] productMetadataArray = IAPManager.Instance.GetSalaryBonusProductsMetaData();
      
      for (int a = 0; a < productMetadataArray.Length; a++)
      {
        _salaryBonusButtons[a].SetCost(productMetadataArray[a].localizedPriceString);
      }
    }
    
    private void UpdateComboButtonDisplay()
    {
      int activeComboId = SavegameManager.Instance.userData.playerData.activeComboId;

      // A negative active id means there is no combo offer: the container is hidden and the scroll
      // content falls back to its base height.
      if (activeComboId >= 0)
      {
        _comboContainer.gameObject.SetActive(true);
        ProductMetadata[] productMetadataArray = IAPManager.Instance.GetComboProductsMetaData();

        // Each combo type shows one of three prebuilt buttons and hides the other two. The type
        // decides which skin and weapon entries are read; for example, WeaponsAndCash reads
        // weapons[0] and weapons[1].
        switch (SavegameManager.Instance.userData.storePanelData.combos[activeComboId].type)
        {
          case StorePanelData.Combo.Type.SkinAndCash:
            _comboButtons[0].gameObject.SetActive(true);
            _comboButtons[1].gameObject.SetActive(false);
            _comboButtons[2].gameObject.SetActive(false);
            _comboButtons[0].SetComboNameText(SavegameManager.Instance.userData.storePanelData.combos[activeComboId].name);
            _comboButtons[0].SetLeftPanelNameText(SavegameManager.Instance.userData.storePanelData.combos[activeComboId].skins[0].name);
            _comboButtons[0].SetLeftPanelImage1Sprite(SavegameManager.Instance.userData.skinsData.skins[SavegameManager.Instance.userData.storePanelData.combos[activeComboId].skins[0].skinId].sprite);
            _comboButtons[0].SetRightPanelNameText(SavegameManager.Instance.userData.storePanelData.combos[activeComboId].cashAmount.ToString("0,0"));
            _comboButtons[0].SetRightPanelImageSprite(SavegameManager.Instance.userData.storePanelData.combos[activeComboId].cashSprite);
            _comboButtons[0].SetCharacterImageSprite(SavegameManager.Instance.userData.storePanelData.combos[activeComboId].characterSprite);

            // The price is set only when metadata covers this combo index; otherwise the cost text
            // keeps its previous value.
            if (productMetadataArray.Length > activeComboId)
            {
              _comboButtons[0].SetCostText(productMetadataArray[activeComboId].localizedPriceString);
            }
            break;
          case StorePanelData.Combo.Type.SkinWeaponAndCash:
            _comboButtons[0].gameObject.SetActive(false);
            _comboButtons[1].gameObject.SetActive(true);
            _comboButtons[2].gameObject.SetActive(false);
            _comboButtons[1].SetComboNameText(SavegameManager.Instance.userData.storePanelData.combos[activeComboId].name);
            _comboButtons[1].SetLeftPanelNameText(SavegameManager.Instance.userData.storePanelData.combos[activeComboId].weapons[0].name + "    &    " + SavegameManager.Instance.userData.storePanelData.combos[activeComboId].skins[0].name);
            _comboButtons[1].SetLeftPanelImage1Sprite(SavegameManager.Instance.userData.skinsData.skins[SavegameManager.Instance.userData.storePanelData.combos[activeComboId].skins[0].skinId].sprite);
            _comboButtons[1].SetLeftPanelImage2Sprite(SavegameManager.Instance.userData.weaponData.weapons[SavegameManager.Instance.userData.storePanelData.combos[activeComboId].weapons[0].weaponId].sprite);
            _comboButtons[1].SetRightPanelNameText(SavegameManager.Instance.userData.storePanelData.combos[activeComboId].cashAmount.ToString("0,0"));
            _comboButtons[1].SetRightPanelImageSprite(SavegameManager.Instance.userData.storePanelData.combos[activeComboId].cashSprite);
            _comboButtons[1].SetCharacterImageSprite(SavegameManager.Instance.userData.storePanelData.combos[activeComboId].characterSprite);

            if (productMetadataArray.Length > activeComboId)
            {
              _comboButtons[1].SetCostText(productMetadataArray[activeComboId].localizedPriceString);
            }
            break;
          case StorePanelData.Combo.Type.WeaponsAndCash:
            _comboButtons[0].gameObject.SetActive(false);
            _comboButtons[1].gameObject.SetActive(false);
            _comboButtons[2].gameObject.SetActive(true);
            _comboButtons[2].SetComboNameText(SavegameManager.Instance.userData.storePanelData.combos[activeComboId].name);
            _comboButtons[2].SetLeftPanelNameText(SavegameManager.Instance.userData.storePanelData.combos[activeComboId].weapons[0].name + "    &    " + SavegameManager.Instance.userData.storePanelData.combos[activeComboId].weapons[1].name);
            _comboButtons[2].SetLeftPanelImage1Sprite(SavegameManager.Instance.userData.weaponData.weapons[SavegameManager.Instance.userData.storePanelData.combos[activeComboId].weapons[0].weaponId].sprite);
            _comboButtons[2].SetLeftPanelImage2Sprite(SavegameManager.Instance.userData.weaponData.weapons[SavegameManager.Instance.userData.storePanelData.combos[activeComboId].weapons[1].weaponId].sprite);
            _comboButtons[2].SetRightPanelNameText(SavegameManager.Instance.userData.storePanelData.combos[activeComboId].cashAmount.ToString("0,0"));
            _comboButtons[2].SetRightPanelImageSprite(SavegameManager.Instance.userData.storePanelData.combos[activeComboId].cashSprite);
            _comboButtons[2].SetCharacterImageSprite(SavegameManager.Instance.userData.storePanelData.combos[activeComboId].characterSprite);

            if (productMetadataArray.Length > activeComboId)
            {
              _comboButtons[2].SetCostText(productMetadataArray[activeComboId].localizedPriceString);
            }
            break;
        }

        // Adds the combo block height to the base height, so a base of 1200 and a combo of 400
        // give 1600.
        _rightPanelScrollViewContent.sizeDelta = new Vector2(_rightPanelScrollViewContent.sizeDelta.x, _rightPanelScrollViewContentHeight + _comboContainerHeight);
      }
      else
      {
        _comboContainer.gameObject.SetActive(false);
        _rightPanelScrollViewContent.sizeDelta = new Vector2(_rightPanelScrollViewContent.sizeDelta.x, _rightPanelScrollViewContentHeight);
      }
    }
  }
}
