/*
 * Full-screen weapon shop popup that lays out one WeaponInfoGUI card per purchasable weapon, with
 * a cash display, a background sprite and a close button back to the garage. Init's order matters:
 * the cards and the cash widget must exist before PositionThis and InitOkButtons use them. The
 * cards are created hidden and filled one frame later by a coroutine. The cards call back through
 * the popup layer to rebuild the ok-button list whenever their buttons change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class WeaponPopupGUI : GUIPopup
{
    public SpriteText lbl_title = null;
    public UIButton btn_close = null;

    public WeaponInfoGUI p_WeaponInfoGUI = null;

    public List<WeaponInfoGUI> weaponInfoGUIs = new List<WeaponInfoGUI>();

    public UserCashInfoGUI userCashInfoGUIPrefab = null;
    private UserCashInfoGUI userCashInfoGUI = null;

    public PackedSprite ps_koszPrefab = null;

    public void Init()
    {
        InitLabels();
        InitButtons();
        InitScrollList();
        InitUserCashInfoGUI();
        InitKosz();

        BlackGUIBehind();
        PositionThis();

        CGame.Instance.StartCoroutine(CGame.menuLayer.ShowFadeGUI(true));

        InitOkButtons();
        InitBackButton(OnClose);
    }

    private void InitLabels()
    {
        btn_close.spriteText.SetText(Localization.Localize("BUTTON_garage"));
        lbl_title.SetText(Smile.FONT_COLOR_MENU_TITLE + Localization.Localize("WEAPONS_title").ToUpper());
    }

    private void InitButtons()
    {
        btn_close.SetInputDelegate(OnBtn_Close_Input);
    }

    public void InitOkButtons()
    {
        btn_close.OnPressInput = OnClose;

        List<UIButton> okButtons = new List<UIButton> {
            btn_close,
            userCashInfoGUI ? userCashInfoGUI.btn_iap : null
        };
        foreach (var item in weaponInfoGUIs)
        {
            okButtons.Add(item.btn_ammo_buy);
            okButtons.Add(item.btn_buy_weapon);
        }

        // Keeps the previously selected button when the base class has one, otherwise starts at
        // the first.
        InitOkButtons(okButtons, _selectedOkButton >= 0 ? _selectedOkButton : 0);
    }

    private void InitScrollList()
    {
        weaponInfoGUIs.Clear();
        float index = 0.0f;

        List<Weapon.WeaponParams> l = new List<Weapon.WeaponParams>();
        // The assault rifle gets no card.
        foreach (var item in Weapon.weaponParams.Values)
        {
            if (item != null && item.ID != Weapon.eWeaponID.AssaultRifle)
                l.Add(item);
        }

        // Cards are ordered by ascending unlock level. List.Sort is not stable, so weapons with
        // equal levels may appear in any order.
        l.Sort((Weapon.WeaponParams wp1, Weapon.WeaponParams wp2) =>
        {
            return wp1.unlockLevel.CompareTo(wp2.unlockLevel);
        });

        foreach(var item in l)
        {
            if (item != null && item.ID != Weapon.eWeaponID.AssaultRifle)
            {
                var wig = Instantiate(p_WeaponInfoGUI) as WeaponInfoGUI;
                wig.transform.parent = transform;
                // Cards are spaced 250 units apart starting at x = -375: indices 0 to 3 land at
                // -375, -125, 125 and 375.
                wig.transform.localPosition = new Vector3(-375.0f + index * 250, 50.0f, -3.0f);
                wig.Init(item);
                weaponInfoGUIs.Add(wig);
                index++;
            }
        }

        // The coroutine runs on CGame's object rather than on this popup.
        CGame.Instance.StartCoroutine(InitScrollList2());
    }

    private IEnumerator InitScrollList2()
    {
        // Fills the cards only after the end of the current frame.
        yield return new WaitForEndOfFrame();

        foreach (var item in weaponInfoGUIs)
        {
            // A card destroyed in the meantime compares equal to null under Unity's overloaded
            // equality, so it is skipped.
            if (item != null)
            {
                item.ReInit();
            }
        }

        yield return true;
    }

    private void InitUserCashInfoGUI()
    {
        userCashInfoGUI = Instantiate(userCashInfoGUIPrefab) as UserCashInfoGUI;
        userCashInfoGUI.transform.parent = transform;
        userCashInfoGUI.transform.localPosition = new Vector3(450.0f, 320.0f, -3.0f);
        userCashInfoGUI.Init();
    }

    public void RefreshUserCashInfoGUI()
    {
        if (userCashInfoGUI != null)
            userCashInfoGUI.Refresh();
    }

    public UserCashInfoGUI GetUserCashInfoGUI()
    {
        return userCashInfoGUI;
    }

    private void InitKosz()
    {
        PackedSprite kosz = Instantiate(ps_koszPrefab) as PackedSprite;
        kosz.transform.parent = transform;
        kosz.transform.localPosition = new Vector3(0.0f, 0.0f, -2.0f);
        // The sprite is two units wider and taller than the screen.
        kosz.SetSize(GfxSettings.Instance().GetScreenWidth() + 2, GfxSettings.Instance().GetScreenHeight() + 2);
    }

    private void PositionThis()
    {
        // These are half the screen size, so the offsets below are measured in from the screen
        // edges around a centred origin.
        float screenRealWidth = GfxSettings.Instance().GetScreenWidth() / 2.0f;
        float screenRealHeight = GfxSettings.Instance().GetScreenHeight() / 2.0f;

        lbl_title.transform.localPosition = new Vector3(-screenRealWidth + 50.0f, screenRealHeight - 50.0f, -5.0f);
        btn_close.transform.localPosition = new Vector3(-screenRealWidth + 195.0f, -screenRealHeight + 70.0f, -5.0f);

        // Needs InitUserCashInfoGUI to have run first, otherwise this dereferences null.
        userCashInfoGUI.transform.localPosition = new Vector3(screenRealWidth - 180.0f, screenRealHeight - 50.0f, -5.0f);
    }

    private void OnBtn_Close_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
                {
                    if (!(ptr.targetObj as UIButton).IsReleaseEnabled) return;

                    OnClose();
                    break;
                }
        }
    }

    private void OnClose()
    {
        SoundManager.Instance.PlayMenuButtonSound();
        // The ad call, the switch to the garage and the closing of this popup happen in this
        // order.
        PluginManager.ads.ShowFullscreenAd("leave_weapon_select");
        CGame.menuLayer.ShowGarageGUI();
        CGame.popupLayer.CloseWeaponPopupGUI();
    }
}
