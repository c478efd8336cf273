/*
 * Drives one weapon card in the weapon shop: it shows the weapon's stats, unlock state, price and
 * ammo-upgrade level, and handles the buy and upgrade buttons. Init stores the parameters and
 * hides the card, and ReInit later shows it and fills every widget. A successful purchase or
 * upgrade calls Refresh, which rebuilds the 3D model if needed and redraws the labels and buttons.
 * Much of what the card shows depends on the unlockedWeapon check, which reads live player state
 * each time it is used.
 */
using UnityEngine;

public class WeaponInfoGUI : MonoBehaviour
{
    public UIButton btn_bgr = null;

    public UIButton btn_buy_weapon = null;
    public UIButton btn_ammo_buy = null;

    public SpriteText lbl_upgrade_ammo_price = null;
    public SpriteText lbl_buy_now_price = null;
    public SpriteText lbl_weaponname = null;
    public SpriteText lbl_buy_now_title = null;
    public SpriteText lbl_upgrade_title = null;

    public GameObject go_weapon_stats = null;
    public UIButton btn_lock = null;
    public SpriteText lbl_lock = null;
    public SpriteText lbl_lock_shadow = null;

    public PackedSprite ps_maxed = null;

    public UIProgressBar pb_upgrade_ammo_lvl = null;

    public SpriteText lbl_weaponstat_ammo = null;
    public SpriteText lbl_weaponstat_ammo_value = null;
    public SpriteText lbl_weaponstat_damage = null;
    public SpriteText lbl_weaponstat_damage_value = null;
    public SpriteText lbl_weaponstat_firerate = null;
    public SpriteText lbl_weaponstat_firerate_value = null;

    private Weapon.WeaponParams _selectedWeaponParams = null;

    private Weapon weapon;

    /// <summary>
    /// True if the player's level has reached the weapon's unlock level, or the unlock-all purchase
    /// flag is set, or the weapon is already owned. It is evaluated again on every access, so after
    /// a purchase the next redraw sees the new state.
    /// </summary>
    bool unlockedWeapon { get { return _selectedWeaponParams.unlockLevel <= CGame.Instance.player.Level || CGame.Instance.player.Has_IAP_UnlockedAllItem || CGame.Instance.player.ownedWeapons.ContainsKey(_selectedWeaponParams.ID); } }

    public void Init(Weapon.WeaponParams weaponParams)
    {
        _selectedWeaponParams = weaponParams;
        // The card stays hidden until ReInit; the popup calls ReInit one frame after creating all
        // cards.
        gameObject.SetActive(false);
    }

    public void ReInit()
    {
        gameObject.SetActive(true);
        InitWeapon();
        InitLabels();
        InitButtons();
        InitWeaponInfos();
        PositionThis();
    }


    void LateUpdate()
    {
        if (weapon != null)
        {
            // Spins the preview model about its Y axis at 15 degrees per second, independent of
            // frame rate.
            weapon.transform.Rotate(0, Time.deltaTime * 15.0f, 0);
        }
    }

    private void InitLabels()
    {
        lbl_buy_now_title.SetText(Localization.Localize("BUTTON_unlock_now"));
        lbl_upgrade_title.SetText(Localization.Localize("BUTTON_upgrade"));
    }

    private void InitButtons()
    {
        btn_buy_weapon.SetInputDelegate(OnBtn_BuyWeapon_Input);
        btn_ammo_buy.SetInputDelegate(OnBtn_Ammo_Input);

        // OnPressInput is a second route into the same actions besides pointer input, so both
        // routes run the same purchase logic.
        btn_buy_weapon.OnPressInput = OnBuyWeapon;
        btn_ammo_buy.OnPressInput = OnAmmo;
    }

    public void InitWeaponInfos()
    {
        btn_bgr.SetControlState(unlockedWeapon ? UIButton.CONTROL_STATE.NORMAL : UIButton.CONTROL_STATE.DISABLED);
        lbl_weaponname.SetText((unlockedWeapon ? Smile.FONT_COLOR_RESULTS_YELLOW : "[#aaaaaa]") + string.Empty + _selectedWeaponParams.Name);
        
        lbl_weaponstat_damage.SetText((unlockedWeapon ? "[#FFFFFF]" : "[#aaaaaa]") + Localization.Localize("WEAPONS_damage_title").ToUpper());   
        // The colour prefix is the only thing that differs between locked and unlocked; the values
        // are shown either way.
        lbl_weaponstat_damage_value.SetText((unlockedWeapon ? "[#FF9600]" : "[#CCCCCC]") + _selectedWeaponParams.damage);

        lbl_weaponstat_firerate.SetText((unlockedWeapon ? "[#FFFFFF]" : "[#aaaaaa]") + Localization.Localize("WEAPONS_firerate_title").ToUpper());
        string firerate = _selectedWeaponParams.ID == Weapon.eWeaponID.FlameThrower ? _selectedWeaponParams.fireRate + "s" : _selectedWeaponParams.fireRate + "s";
        lbl_weaponstat_firerate_value.SetText((unlockedWeapon ? "[#FF9600]" : "[#CCCCCC]") + firerate);

        // Upgrade level indexes magazines, so it must stay below magazines.Length.
        var magId = CGame.Instance.player.GetWeaponUpgrade(_selectedWeaponParams.ID);

        float currentBulletsInMagazine = _selectedWeaponParams.magazines[0];
        // The reserve is the upgraded capacity minus the base magazine, so magazine plus reserve
        // equals magazines[magId]. With magazines {30, 60, 90} and level 1: magazine 30, reserve
        // 30, total 60.
        float currentBulletsInReserve = _selectedWeaponParams.magazines[magId] - currentBulletsInMagazine;

        lbl_weaponstat_ammo.SetText((unlockedWeapon ? "[#FFFFFF]" : "[#aaaaaa]") + Localization.Localize("WEAPONS_ammo_title").ToUpper());
        // The "(+n)" preview of the next upgrade appears only when a further magazine entry exists
        // and the player owns the weapon. With the example above it shows "60 (+30)", and at level
        // 2 the length check fails and only "90" is shown.
        if (_selectedWeaponParams.magazines.Length > magId + 1 && CGame.Instance.player.HasWeapon(_selectedWeaponParams.ID))
        {
            lbl_weaponstat_ammo_value.SetText(unlockedWeapon ? "[#FF9600]" + (currentBulletsInMagazine + currentBulletsInReserve) + " [#FFFF00](+" + (_selectedWeaponParams.magazines[magId + 1] - _selectedWeaponParams.magazines[magId]) + ")" : "[#CCCCCC]" + (currentBulletsInMagazine + currentBulletsInReserve));
        }
        else
        {
            lbl_weaponstat_ammo_value.SetText(unlockedWeapon ? "[#FF9600]" + (currentBulletsInMagazine + currentBulletsInReserve) + string.Empty : "[#CCCCCC]" + (currentBulletsInMagazine + currentBulletsInReserve));
        }

        // The buy button appears only while the weapon is still locked.
        btn_buy_weapon.gameObject.SetActive(!unlockedWeapon);
        if (lbl_buy_now_price != null)
            lbl_buy_now_price.SetText(Smile.FONT_COLOR_RESULTS_YELLOW + string.Empty + Util.FormatCash(_selectedWeaponParams.price));
        
        lbl_lock.SetText(string.Format(Localization.Localize("WEAPONS_required_level"), _selectedWeaponParams.unlockLevel).ToUpper());
        
        int ammoupgradeLevel = CGame.Instance.player.GetWeaponUpgrade(_selectedWeaponParams.ID);
        // Float casts avoid integer division, which would give 0 below the maximum. For example,
        // level 2 of a maximum of 4 fills the bar to 0.5.
        pb_upgrade_ammo_lvl.Value = (float)ammoupgradeLevel / (float)Weapon.MAX_WEAPON_UPGRADE;
        ps_maxed.gameObject.SetActive(ammoupgradeLevel == Weapon.MAX_WEAPON_UPGRADE);

        // This weapon gets no stats, upgrade or lock widgets.
        if (_selectedWeaponParams.ID == Weapon.eWeaponID.AssaultRifle)
        {
            go_weapon_stats.SetActive(false);
            btn_ammo_buy.gameObject.SetActive(false);
            btn_lock.gameObject.SetActive(false);
            pb_upgrade_ammo_lvl.gameObject.SetActive(false);
        }
        else
        {
            go_weapon_stats.SetActive(true);
            btn_ammo_buy.gameObject.SetActive(unlockedWeapon);
            btn_lock.gameObject.SetActive(!unlockedWeapon);
            pb_upgrade_ammo_lvl.gameObject.SetActive(unlockedWeapon);
        }

        // This runs after the branch above, so its choice of btn_ammo_buy visibility is the one
        // that stands.
        InitUpgradePriceComponents();

        // Runs last because the set of active buttons has just changed.
        CGame.popupLayer.RefreshWeaponPopupOkButtons();
    }

    private void InitUpgradePriceComponents()
    {
        int ammolvl = CGame.Instance.player.GetWeaponUpgrade(_selectedWeaponParams.ID);
        // At or above the maximum level no price is shown and the button is hidden.
        if (ammolvl >= Weapon.MAX_WEAPON_UPGRADE)
        {
            btn_ammo_buy.gameObject.SetActive(false);
        }
        else
        {
            btn_ammo_buy.gameObject.SetActive(unlockedWeapon);
            // magazinePrices is indexed by the current level, so it gives the price of the next
            // upgrade. It needs at least MAX_WEAPON_UPGRADE entries.
            lbl_upgrade_ammo_price.SetText(Smile.FONT_COLOR_RESULTS_YELLOW + string.Empty + Util.FormatCash(_selectedWeaponParams.magazinePrices[ammolvl]));
        }
    }

    public void InitWeapon()
    {
        // Locked weapons get no preview model. After a purchase, Refresh comes back here and
        // creates it.
        if (!unlockedWeapon)
            return;

        // The model is built only once per card, so repeated refreshes do not stack copies.
        if (weapon == null)
        {
            weapon = Instantiate(CGame.Instance.GetWeaponPrefab(_selectedWeaponParams.ID)) as Weapon;
            // Moves the model onto the GUI layer so the GUI camera renders it with the card.
            Util.SetLayerRecursive(weapon.transform, LayerMask.NameToLayer("EZGUI Layer"));
            weapon.transform.parent = transform;
            weapon.transform.localPosition = new Vector3(0.0f, 30.0f, -100.0f);
            // The large scale fits the model to the GUI's coordinate scale.
            weapon.transform.localScale = new Vector3(130, 130, 130);
            weapon.transform.eulerAngles = new Vector3(0, -90, 15);
            weapon.Init(0);
        }
    }

    public void Refresh()
    {
        InitWeapon();
        InitWeaponInfos();
    }

    private void PositionThis()
    {

    }

    private void OnBtn_BuyWeapon_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                {
                    // Ignores presses on buttons whose release is disabled. RELEASE and TAP both
                    // lead to the purchase.
                    if (!(ptr.targetObj as UIButton).IsReleaseEnabled) return;

                    OnBuyWeapon();
                    break;
                }
        }
    }

    private void OnBuyWeapon()
    {
        SoundManager.Instance.PlayMenuButtonSound();

        // BuyWeapon's result decides the outcome: true redraws the card as unlocked, and false
        // shows the not-enough-money popup.
        if (CGame.Instance.player.BuyWeapon(_selectedWeaponParams.ID))
        {
            Refresh();
        }
        else
        {
            CGame.popupLayer.ShowNotEnoughMoneyGUI();
        }
    }

    private void OnBtn_Ammo_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                {
                    if (!(ptr.targetObj as UIButton).IsReleaseEnabled) return;

                    OnAmmo();
                    break;
                }
        }
    }

    private void OnAmmo()
    {
        SoundManager.Instance.PlayMenuButtonSound();
       
        // The level is checked here again, so pressing at the maximum shows the "maxed" info popup
        // instead of trying to buy.
        if (CGame.Instance.player.GetWeaponUpgrade(_selectedWeaponParams.ID) < Weapon.MAX_WEAPON_UPGRADE)
        {
            if (CGame.Instance.player.UpgradeWeapon(_selectedWeaponParams.ID))
            {
                Refresh();
            }
            else
            {
                CGame.popupLayer.ShowNotEnoughMoneyGUI();
            }
        }
        else
        {
            CGame.popupLayer.ShowInfoPopupGUI(Localization.Localize("POPUP_weaponupgrade_maxed"));
        }
    }
}
