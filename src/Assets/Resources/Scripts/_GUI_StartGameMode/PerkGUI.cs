/*
 * Controls one perk tile on the start screen, and holds the perk's cost in the player's cash while
 * the perk is selected. Init re-charges a perk that is still in the selected list, or drops it
 * from the list if the player no longer meets its level or cost. ReInit works out two states,
 * unlocked (level or the unlock-all purchase) and selected, then sets button visibility, tint,
 * labels and icon. Pressing the tile toggles the selection, moving the perk's cost out of or back
 * into cash. It then asks the menu layer to refresh the start screen.
 */
using UnityEngine;

public class PerkGUI : MonoBehaviour
{
	public UIButton btn_bgr;
	public UIButton btn_bgr_inactive;
	public SpriteText lbl_cash;
	public SpriteText lbl_level;

	public PackedSprite ps_cashicon;

    public PackedSprite ps_instant_beast;
    public PackedSprite ps_ammo_boost;
    public PackedSprite ps_morepowerups;
    public PackedSprite ps_rage;
    public PackedSprite ps_keep_combo;

	//------------------------------------------------------------------------------------------

	private bool _enabled = false;
	private bool _selected = false;

    private PerkItem _perkItem;
	
	//------------------------------------------------------------------------------------------

    public void Init(PerkItem perkItem)
	{
        // A fullscreen ad is requested once for each tile initialised.
        PluginManager.ads.ShowFullscreenAd("on_perks_screen");
		
        _perkItem = perkItem;
        // Leaving the screen refunds selected perks without clearing the list, so the cost is
        // charged again here. The level check here does not take the unlock-all purchase into
        // account, unlike ReInit.
        if (CGame.Instance.player.selectedPerkItemIds.Contains(_perkItem.ID))
        {
            if (CGame.Instance.player.Level >= _perkItem.RequiredLevel && CGame.Instance.player.Cash >= _perkItem.Cash)
            {
                CGame.Instance.player.Cash -= _perkItem.Cash;
            }
            else
            {
                CGame.Instance.player.selectedPerkItemIds.Remove(_perkItem.ID);
            }
        }

        ReInit();
	}
	
	private void InitButtons()
	{
		btn_bgr.SetInputDelegate(OnBtn_Bgr_Input);
		btn_bgr_inactive.SetInputDelegate(OnBtn_BgrInactive_Input);
		
		// Unlocked tiles show the active button with cash icon and price. Locked tiles show the
		// inactive button and the required level instead.
		btn_bgr.gameObject.SetActive(_enabled);
		ps_cashicon.gameObject.SetActive(_enabled);
		lbl_cash.gameObject.SetActive(_enabled);
		btn_bgr_inactive.gameObject.SetActive(!_enabled);
		lbl_level.gameObject.SetActive(!_enabled);
		
		// Green marks a tile that is both unlocked and selected; all others are white.
		btn_bgr.Color = _enabled && _selected ? new Color(0f, 1f, 0f, 1f) : new Color(1f, 1f, 1f, 1f);
		
		btn_bgr.OnPressInput = OnBgr;
	}
	
	private void InitLabels()
	{
		// Concatenating with string.Empty turns the integer cost into text after the colour tag.
		lbl_cash.SetText(Smile.FONT_COLOR_RESULTS_YELLOW+string.Empty+_perkItem.Cash);
		lbl_level.SetText(string.Format(Localization.Localize("STARTGAMEMODE_userlevel"), _perkItem.RequiredLevel));
	}

    private void InitPics()
    {
        // All five icons are hidden first, so only the one matching the id is shown. An id with no
        // case leaves every icon hidden.
        ps_instant_beast.gameObject.SetActive(false);
		ps_ammo_boost.gameObject.SetActive(false);
        ps_morepowerups.gameObject.SetActive(false);
        ps_rage.gameObject.SetActive(false);
        ps_keep_combo.gameObject.SetActive(false);

        switch (_perkItem.ID)
        {
            case PerkItem.eID.instant_beast_mode:
            	ps_instant_beast.gameObject.SetActive(true);
                break;
            case PerkItem.eID.ammo_boost:
				 ps_ammo_boost.gameObject.SetActive(true);
                break;
            case PerkItem.eID.more_powerups:
                ps_morepowerups.gameObject.SetActive(true);
                break;
            case PerkItem.eID.rage:
                ps_rage.gameObject.SetActive(true);
                break;
            case PerkItem.eID.keep_combo:
                ps_keep_combo.gameObject.SetActive(true);
                break;
        }
    }

    //------------------------------------------------------------------------------------------

    public void ReInit()
    {
        // Either reaching the required level or owning the unlock-all purchase unlocks the tile.
        _enabled = CGame.Instance.player.Level >= _perkItem.RequiredLevel || CGame.Instance.player.Has_IAP_UnlockedAllItem;
        _selected = CGame.Instance.player.selectedPerkItemIds.Contains(_perkItem.ID);
		
		InitButtons();
        InitLabels();
        InitPics();
    }
    
    void OnBtn_Bgr_Input(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.TAP:
		case POINTER_INFO.INPUT_EVENT.RELEASE:
			if (!((UIButton)ptr.targetObj).IsReleaseEnabled) return;
			
			OnBgr();
			break;
		}
	}
	
	void OnBgr()
	{
		SoundManager.Instance.PlaySound(SoundManager.eSounds.Menu_Button);

        // A toggle with cash held as a deposit. For example, with cash 500 and a cost of 200,
        // selecting leaves 300 and adds the id, and pressing again restores 500 and removes it.
        if (CGame.Instance.player.selectedPerkItemIds.Contains(_perkItem.ID))
        {
            CGame.Instance.player.Cash += _perkItem.Cash;
            CGame.Instance.player.selectedPerkItemIds.Remove(_perkItem.ID);
		}
        else if(CGame.Instance.player.Cash >= _perkItem.Cash)
        {
			CGame.Instance.player.selectedPerkItemIds.Add(_perkItem.ID);
            CGame.Instance.player.Cash -= _perkItem.Cash;
		}
        else
        {
            CGame.popupLayer.ShowNotEnoughMoneyGUI();
        }

        // Runs after every press, including the not-enough-money case.
        CGame.menuLayer.ReInitStartGameModeGUI();
	}
	
	void OnBtn_BgrInactive_Input(ref POINTER_INFO ptr)
	{
		// The locked tile takes tap and release events but does nothing with them.
		switch (ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.TAP:
		case POINTER_INFO.INPUT_EVENT.RELEASE:
			break;
		}
	}


}
