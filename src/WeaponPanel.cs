/*
 * Builds the weapon list from the saved weapon data and shows the chosen weapon's model and stats.
 * Start clones a template button per weapon, sizes the vertical container, removes the template
 * and selects weapon 0. Clicks come back through WeaponButton to SetActiveWeapon, which swaps the
 * model, restarts three stat animations from the previous weapon's values and updates the purchase
 * button. _lastSelectedButton links consecutive selections. Every 30th frame the list's lock and
 * equip badges are redrawn from save data and WeaponSlots.
 */
using UnityEngine;
using DortaTix;
using System.Collections;
using UnityEngine.UI;

namespace CommandoX
{
    [AddComponentMenu("CommandoX/GUI/Gears/Weapon Panel")]
    public class WeaponPanel : Singleton<WeaponPanel>
    {
        [SerializeField]
        private Text _damageText;
        [SerializeField]
        private Text _clipSizeText;
        [SerializeField]
        private Text _fireRateText;

        [SerializeField]
        private Image _damageImage;
        [SerializeField]
        private Image _clipSizeImage;
        [SerializeField]
        private Image _fireRateImage;
        [SerializeField]
        private RectTransform _weaponButtonsContainer;
        [SerializeField]
        private Transform _weaponsMeshContainer;
        [SerializeField]
        private WeaponRotation _weaponRotation;
        [SerializeField]
        private WeaponPurchaseButton _weaponPurchaseButton;

        /// <summary>
        /// Indexed like weaponData.weapons, so a button id is also a weapon id.
        /// </summary>
        private WeaponButton[] _weaponButtons;
        /// <summary>
        /// Previous selection; SetActiveWeapon reads it for deselection and for the stats the bars
        /// animate from, and only then overwrites it.
        /// </summary>
        private int _lastSelectedButton;
        private GameObject _activeWeaponMesh;

        /// <summary>
        /// Handles to running stat animations, kept so a new selection can stop the old one; each
        /// coroutine sets its own handle back to null when done.
        /// </summary>
        private Coroutine _setDamageCoroutine;
        private Coroutine _setClipSizeCoroutine;
        private Coroutine _setFireRateCoroutine;

        public int ActiveWeaponId
        {
            get
            {
                return _lastSelectedButton;
            }
        }

        private void Start()
        {
            WeaponButton weaponButtonOriginal = _weaponButtonsContainer.GetComponentInChildren<WeaponButton>();
            _weaponButtons = new WeaponButton[Singleton<SavegameManager>.Instance.userData.weaponData.TotalWeapons];

            for (int i = 0; i < _weaponButtons.Length; i++)
            {
                GameObject weaponButtonObject = Instantiate(weaponButtonOriginal.gameObject, _weaponButtonsContainer);
                _weaponButtons[i] = weaponButtonObject.GetComponent<WeaponButton>();
                int buttonId = i;
                // buttonId is a per-iteration copy, so each listener keeps its own index rather
                // than the loop's final value.
                weaponButtonObject.GetComponent<Button>().onClick.AddListener(() => _weaponButtons[buttonId].Click(buttonId));

                _weaponButtons[i].SetSprite(Singleton<SavegameManager>.Instance.userData.weaponData.weapons[i].sprite);
                _weaponButtons[i].SetName(Singleton<SavegameManager>.Instance.userData.weaponData.weapons[i].name);
                _weaponButtons[i].SetType(Singleton<SavegameManager>.Instance.userData.weaponData.weapons[i].type);
                _weaponButtons[i].SetCost(Singleton<SavegameManager>.Instance.userData.weaponData.weapons[i].cost);
                _weaponButtons[i].SetLock(Singleton<SavegameManager>.Instance.userData.weaponData.weapons[i].locked);
            }

            Vector2 weaponButtonsContainerSize = _weaponButtonsContainer.sizeDelta;
            // Height is buttons times button height plus padding and the spacing between buttons;
            // e.g. 5 buttons of 150 with 10+10 padding and 5 spacing give 750 + 20 + 20 = 790.
            weaponButtonsContainerSize.y = _weaponButtons.Length * weaponButtonOriginal.GetComponent<RectTransform>().sizeDelta.y + _weaponButtonsContainer.GetComponent<VerticalLayoutGroup>().padding.top + _weaponButtonsContainer.GetComponent<VerticalLayoutGroup>().padding.bottom + _weaponButtonsContainer.GetComponent<VerticalLayoutGroup>().spacing * (_weaponButtons.Length - 1);
            _weaponButtonsContainer.sizeDelta = weaponButtonsContainerSize;

            Destroy(weaponButtonOriginal.gameObject);

            // Seeding with 1 makes the first SetActiveWeapon deselect button 1 and animate the
            // bars from weapon 1's stats to weapon 0's, so at least two weapons must exist.
            _lastSelectedButton = 1;
            SetActiveWeapon(0);
            UpdateWeaponListDetails();
        }

        private void Update()
        {
            //Every once in a while update the weapon list (stars didn't get acievied while guns were purchased)
            if (Time.frameCount % 30 == 0)
            {
                UpdateWeaponListDetails();
            }
        }

        public void SetDamage(float currentDamage, float damage, float maxDamage)
        {
            // Stopping first keeps two animations from writing the same text and bar at once.
            if (_setDamageCoroutine != null)
            {
                StopCoroutine(_setDamageCoroutine);
            }
            _setDamageCoroutine = StartCoroutine(SetDamageCoroutine(currentDamage, damage, maxDamage));
        }

        public void SetClipSize(float currentClipSize, int clipSize, int maxClipSize)
        {
            if (_setClipSizeCoroutine != null)
            {
                StopCoroutine(_setClipSizeCoroutine);
            }
            _setClipSizeCoroutine = StartCoroutine(SetClipSizeCoroutine(currentClipSize, clipSize, maxClipSize));
        }

        public void SetFireRate(float currentFireRate, int fireRate, int maxFireRate)
        {
            if (_setFireRateCoroutine != null)
            {
                StopCoroutine(_setFireRateCoroutine);
            }
            _setFireRateCoroutine = StartCoroutine(SetFireRateCoroutine(currentFireRate, fireRate, maxFireRate));
        }

        public void SetActiveWeapon(int weaponId)
        {
            // Order matters: the previous id is used below for starting values, so it is replaced
            // only at the end.
            _weaponButtons[_lastSelectedButton].SetSelected(false);

            // One model is kept at a time: the old instance is destroyed, and the new prefab is
            // instantiated under the mesh container with its rotation reset.
            Destroy(_activeWeaponMesh);
            _weaponButtons[weaponId].SetSelected(true);
            _activeWeaponMesh = Instantiate(Singleton<SavegameManager>.Instance.userData.weaponData.weapons[weaponId].mesh, _weaponsMeshContainer);
            _weaponRotation.ResetAngle();

            // Each stat starts from the previous weapon's value and eases to the new one, scaled
            // by the catalog maximum.
            SetDamage(Singleton<SavegameManager>.Instance.userData.weaponData.weapons[_lastSelectedButton].damage, Singleton<SavegameManager>.Instance.userData.weaponData.weapons[weaponId].damage, Singleton<SavegameManager>.Instance.userData.weaponData.maxDamage);
            SetClipSize(Singleton<SavegameManager>.Instance.userData.weaponData.weapons[_lastSelectedButton].clipSize, Singleton<SavegameManager>.Instance.userData.weaponData.weapons[weaponId].clipSize, Singleton<SavegameManager>.Instance.userData.weaponData.maxClipSize);
            SetFireRate(Singleton<SavegameManager>.Instance.userData.weaponData.weapons[_lastSelectedButton].fireRate, Singleton<SavegameManager>.Instance.userData.weaponData.weapons[weaponId].fireRate, Singleton<SavegameManager>.Instance.userData.weaponData.maxFireRate);
            _weaponPurchaseButton.SetPurchaseDisplay(weaponId, Singleton<SavegameManager>.Instance.userData.weaponData.weapons[weaponId].locked, Singleton<SavegameManager>.Instance.userData.weaponData.weapons[weaponId].cost);

            _lastSelectedButton = weaponId;
        }


        private IEnumerator SetDamageCoroutine(float currentDamage, float damage, float maxDamage)
        {
            float targetDamage = damage;
            // Each frame eases a fraction of the remaining gap at 5 per second and stops within
            // 0.01; for example 10 toward 50 at 60 fps becomes about 13.3 after one frame. The
            // first frame always draws, so a start already at the target still shows it.
            do
            {
                currentDamage = Mathf.Lerp(currentDamage, targetDamage, Time.deltaTime * 5);

                _damageText.text = "" + Mathf.RoundToInt(currentDamage);
                _damageImage.fillAmount = currentDamage / maxDamage;
                yield return null;
            }
            while (Mathf.Abs(currentDamage - damage) > 0.01f);

            // Clearing the handle lets the next SetDamage call skip StopCoroutine.
            _setDamageCoroutine = null;
        }

        private IEnumerator SetClipSizeCoroutine(float currentClipSize, int clipSize, int maxClipSize)
        {
            float targetClipSize = clipSize;
            do
            {
                // Same easing as damage; the fill is current over maximum, so 30 of a maximum 60
                // fills half the bar.
                currentClipSize = Mathf.Lerp(currentClipSize, targetClipSize, Time.deltaTime * 5);

                _clipSizeText.text = "" + Mathf.RoundToInt(currentClipSize);
                _clipSizeImage.fillAmount = currentClipSize / maxClipSize;
                yield return null;
            }
            while (Mathf.Abs(currentClipSize - clipSize) > 0.01f);

            _setClipSizeCoroutine = null;
        }

        private IEnumerator SetFireRateCoroutine(float currentFireRate, int fireRate, int maxFireRate)
        {
            float targetFireRate = fireRate;
            do
            {
                currentFireRate = Mathf.Lerp(currentFireRate, targetFireRate, Time.deltaTime * 5);

                // The rich-text size tag draws the "/s" suffix smaller, e.g. "8<size=30>/s</size>"
                // for a rate near 8.
                _fireRateText.text = Mathf.RoundToInt(currentFireRate) + "<size=30>/s</size>";
                _fireRateImage.fillAmount = currentFireRate / maxFireRate;
                yield return null;
            }
            while (Mathf.Abs(currentFireRate - fireRate) > 0.01f);

            _setFireRateCoroutine = null;
        }

        private void UpdateWeaponListDetails()
        {
            // Every badge is cleared and every lock refreshed first, then the two equipped ids are
            // marked; if both slots hold the same id, the later call leaves "E2".
            for (int i = 0; i < _weaponButtons.Length; i++)
            {
                _weaponButtons[i].SetEquiped(0);
                _weaponButtons[i].SetLock(Singleton<SavegameManager>.Instance.userData.weaponData.weapons[i].locked);
            }
            _weaponButtons[WeaponSlots.slot1EquipedWeaponId].SetEquiped(1);
            _weaponButtons[WeaponSlots.slot2EquipedWeaponId].SetEquiped(2);
        }
    }
}
