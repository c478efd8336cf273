/*
 * Runs the pre-ride start screen. It builds the mission, cash and energy panels and one perk tile
 * for each perk item, places them relative to the screen size, and offers two exits. Start checks
 * energy, plays the hide animations and begins a ride, keeping any perk costs already paid.
 * Garage, or the back action, returns the cost of each selected perk to cash and loads the garage
 * scene. Quitting the application also refunds the selected perks. ReInit refreshes the perk
 * tiles, the perk description and the labels.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class StartGameModeGUI : GUIMenu
{
	public GameObject go_top_comps;
	public GameObject go_bottom_comps;
	public GameObject go_left_comps;
	public GameObject go_right_comps;
	
	public UIButton btn_garage;
	public UIButton btn_start;
	public SpriteText lbl_level;
	public SpriteText lbl_perk_description;
	
	public UserCashInfoGUI userCashInfoGUIPrefab;
	private UserCashInfoGUI userCashInfoGUI = null;
	
	public MissionInfoGUI missionInfoGUIPrefab;
	private MissionInfoGUI missionInfoGUI = null;

	public EnergiePanelGUI p_EnergiePanelGUI;
	private EnergiePanelGUI energiePanelGUI = null;

    public PackedSprite ps_koszPrefab;

	public PackedSprite ps_logo;
	
	public PerkGUI perkGUIPrefab;
    private List<PerkGUI> perkGUIs = new List<PerkGUI>();

    //------------------------------------------------------------------------------------------

    public void Init()
    {
        InitLabels();
        InitButtons();
        InitMissionInfoGUI();
        InitPerks();
        InitUserCashInfoGUI();
        InitEnergiePanelGUI();
		InitKosz();

        // ReInit must follow InitPerks so the tiles exist. PositionThis must follow the cash and
        // energy panel setup, because it moves those panels without a null check.
        ReInit();
        PositionThis();
		
		// The ok-button list is built in this coroutine after all sub-panels and perk tiles exist,
		// so their buttons are included.
		CGame.Instance.StartCoroutine(PlayShowAnim());
    }

    void OnApplicationQuit()
    {
        // Returns the cost of each selected perk to cash, matching the refund in OnGarage. A perk
        // id with no matching item is skipped.
        foreach (PerkItem.eID id in CGame.Instance.player.selectedPerkItemIds)
        {
            PerkItem pi = PerkItem.GetPerkItem(id);
            if (pi != null)
            {
                CGame.Instance.player.Cash += pi.Cash;
            }
        }
    }
	
	IEnumerator PlayShowAnim()
	{
		// The start button stays active while the start-screen tutorial is shown.
		var listOfGameObjectsToKeepActive = new List<GameObject>{ btn_start.gameObject };
		TutorialSystem.Show(Tutorial.eID.startgamemode, this, listOfGameObjectsToKeepActive);
		
		InitOkButtons();
        InitBackButton(()=>{CGame.Instance.StartCoroutine(OnGarage());});
		
		yield return 0;
	}
	
	private void InitLabels()
	{
		btn_start.spriteText.SetText(Localization.Localize("BUTTON_drive"));
        btn_garage.spriteText.SetText(Localization.Localize("BUTTON_garage"));
        lbl_level.SetText(string.Format(Localization.Localize("STARTGAMEMODE_userlevel"), CGame.Instance.player.Level).ToUpper());
	}
	
	private void InitButtons()
	{
		btn_start.SetInputDelegate(OnBtn_Start_Input);
		btn_garage.SetInputDelegate(OnBtn_Garage_Input);
		
		// The garage button's notification shows the count returned by GetWeaponUpgradeCount.
		btn_garage.GetComponent<ZButton>().SetNotification(CGame.Instance.player.GetWeaponUpgradeCount());
	}

    public void InitOkButtons()
    {
        btn_garage.OnPressInput = ()=>{CGame.Instance.StartCoroutine(OnGarage());};
        btn_start.OnPressInput = OnStart;
		
        List<UIButton> okButtons = new List<UIButton>();
        okButtons.Add(btn_garage);
        okButtons.Add(btn_start);
        // Null is added for a missing panel so that each button keeps a fixed index. Garage is 0,
        // start 1, energy upgrade 2, cash purchase 3, and the three mission buttons 4 to 6. Perk
        // tiles follow from 7.
        okButtons.Add(energiePanelGUI != null ? energiePanelGUI.btn_upgrade : null);
        okButtons.Add(userCashInfoGUI != null ? userCashInfoGUI.btn_iap : null);
        okButtons.Add(missionInfoGUI != null ? missionInfoGUI.btn_buy_mission_1 : null);
        okButtons.Add(missionInfoGUI != null ? missionInfoGUI.btn_buy_mission_2 : null);
        okButtons.Add(missionInfoGUI != null ? missionInfoGUI.btn_buy_mission_3 : null);
        foreach (PerkGUI pGUI in perkGUIs)
        {
            okButtons.Add(pGUI.btn_bgr);
        }
    	// With no previous selection, the start button (index 1) is selected.
    	InitOkButtons(okButtons, _selectedOkButton >= 0 ? _selectedOkButton : 1);
    }

    private void InitKosz()
    {
		PackedSprite go = Instantiate(ps_koszPrefab) as PackedSprite;
		go.transform.parent = transform;		
		go.transform.localPosition = new Vector3(0f, 0f, 1f);
		// The sprite is sized 2 units larger than the screen in each direction. It sits at local z
		// 1, while the other parts use -1.
		go.SetSize(GfxSettings.Instance().GetScreenWidth() + 2f, GfxSettings.Instance().GetScreenHeight() + 2f);
	}

    private void InitMissionInfoGUI()
    {
        missionInfoGUI = Instantiate(missionInfoGUIPrefab) as MissionInfoGUI;
        missionInfoGUI.transform.parent = go_top_comps.transform;
        missionInfoGUI.transform.localPosition = new Vector3(0f, 180f, -1f);

        // The mission panel's Init is a coroutine, so it may finish after this method returns.
        CGame.Instance.StartCoroutine(missionInfoGUI.Init(true, false));
    }
    
    private void InitPerks()
    {
        // Tiles from an earlier build are destroyed so a rebuild does not duplicate them.
        foreach (PerkGUI pGUI in perkGUIs)
        {
            Destroy(pGUI.gameObject);
        }
        perkGUIs.Clear();

        float startPos = -340f;
        float shift = 170f;
        int counter = 0;
        
        foreach (PerkItem perkItem in PerkItem.PerkItems)
		{		
            PerkGUI pGUI = Instantiate(perkGUIPrefab) as PerkGUI;
            // The first three tiles go in the left group and the rest in the right group, so each
            // group can play its own hide animation.
            pGUI.transform.parent = counter <= 2 ? go_left_comps.transform : go_right_comps.transform;
            // x = -340 + 170 × counter, so tiles sit at -340, -170, 0, 170, 340 and so on. The x
            // value keeps growing after the switch to the right group.
            pGUI.transform.localPosition = new Vector3(startPos + (counter * shift), -50f, -1f);
            pGUI.Init(perkItem);
            perkGUIs.Add(pGUI);
            counter++;
        }
    }
    
    private void InitUserCashInfoGUI()
    {
        userCashInfoGUI = Instantiate(userCashInfoGUIPrefab) as UserCashInfoGUI;
        userCashInfoGUI.transform.parent = go_top_comps.transform;
        // This starting position is overwritten by PositionThis.
        userCashInfoGUI.transform.localPosition = new Vector3(450f, 320f, -1f);
        userCashInfoGUI.Init();
    }

    public void RefreshUserCashInfoGUI()
    {
        if (userCashInfoGUI != null)
        {
            userCashInfoGUI.Refresh();
        }
    }
    
    public UserCashInfoGUI GetUserCashInfoGUI()
    {
        return userCashInfoGUI;
    }

	public void InitEnergiePanelGUI()
	{
        energiePanelGUI = Instantiate (p_EnergiePanelGUI) as EnergiePanelGUI;
        energiePanelGUI.transform.parent = go_top_comps.transform;
		energiePanelGUI.transform.localPosition = new Vector3 (450f, 320f, -1f);
		energiePanelGUI.Init (false);
	}

    private void PositionThis()
    {
        // Each element is anchored to a screen edge using half the screen size. For a width of
        // 1136, the half is 568 and the start button's x is 568 - 195 = 373.
        float screenWidth_2 = (GfxSettings.Instance().GetScreenWidth() / 2f);
        float screenHeight_2 = (GfxSettings.Instance().GetScreenHeight() / 2f);
        
        userCashInfoGUI.transform.localPosition = new Vector3(screenWidth_2 - 180, screenHeight_2 - 50, -1f);
        
        btn_start.transform.localPosition = new Vector3(screenWidth_2 - 195f, -screenHeight_2 + 70f, -1f);
        btn_garage.transform.localPosition = new Vector3(-screenWidth_2 + 195f, -screenHeight_2 + 70f, -1f);

		ps_logo.transform.localPosition = new Vector3(-screenWidth_2 + 150f, screenHeight_2 - 90f, -1f);

		energiePanelGUI.transform.localPosition = new Vector3 (-screenWidth_2 + 110f, screenHeight_2 - 100f, -1f);
    }

    public void ReInit()
    {
        foreach (PerkGUI pGUI in perkGUIs)
        {
            pGUI.ReInit();
        }

        // init perk description
        PerkItem lastPerkItem = null;
        if (CGame.Instance.player.selectedPerkItemIds.Count > 0)
        {
            // The description follows the most recently selected perk, which is the last id in the
            // list. If no id is selected, or the last id has no matching item, the prompt to
            // select a perk is shown.
            lastPerkItem = PerkItem.GetPerkItem(CGame.Instance.player.selectedPerkItemIds[CGame.Instance.player.selectedPerkItemIds.Count - 1]);
        }
        if (lastPerkItem != null)
        {
            lbl_perk_description.SetText(lastPerkItem.Description);
        }
        else
        {
            lbl_perk_description.SetText(Localization.Localize("STARTGAMEMODE_select_perk"));
		}

        InitLabels();
	}
	
	IEnumerator OnClose()
	{
        go_top_comps.animation.Play("HideAnimTop");
		go_bottom_comps.animation.Play("HideAnimBottom");
		go_left_comps.animation.Play("HideAnimLeft");
		go_right_comps.animation.Play("HideAnimRight");

        // Waits 0.2 seconds for the hide animations to play. Only the left and right groups, which
        // hold the perk tiles, are then deactivated.
        yield return new WaitForSeconds(0.2f);

        if (go_left_comps != null)
        {
            go_left_comps.SetActive(false);
        }
        if (go_right_comps != null)
        {
            go_right_comps.SetActive(false);
        }
    }

    //------------------------------------------------------------------------------------------

    void OnBtn_Start_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
          case POINTER_INFO.INPUT_EVENT.TAP:
		  case POINTER_INFO.INPUT_EVENT.RELEASE:
            if (!((UIButton)ptr.targetObj).IsReleaseEnabled) return;
		
            OnStart();
            break;
        }
    }

    void OnStart()
    {
        // The ride costs the current vehicle's energyConsume, and owning the premium purchase
        // skips this check. If energy is too low, the energy purchase popup opens and nothing else
        // happens, so Day is not advanced.
        if (CGame.Instance.player.GetEnergy() < Gamelogic.Instance.gameMode.vehicle.vParams.energyConsume && !CGame.Instance.player.Has_IAP_GoPremium)
        {
            CGame.popupLayer.ShowEnergieBuyGUI();
            return;
		}

        CGame.Instance.player.Day++;
		
		TutorialSystem.Complete(Tutorial.eID.play_on_startgamemode);
		
		SoundManager.Instance.PlayMenuButtonSound();
	    CGame.Instance.StartCoroutine(OnPlay());
	}
	
	IEnumerator OnPlay()
	{
		// The hide animations finish before the menu closes and the game mode starts.
		yield return CGame.Instance.StartCoroutine(OnClose());
	    // Each known level index sends its own name with the ride-mode event. Any other level
	    // sends no event.
	    switch (Application.loadedLevel)
	    {
	        case (int)CGame.eLevels.Suburbia: 
		        PluginManager.analytics.TrackEvent(eEvent.RideMode, new Dictionary<string, string>{{"value","Wasteland"}});
		        break;
	        case (int)CGame.eLevels.City:
		        PluginManager.analytics.TrackEvent(eEvent.RideMode, new Dictionary<string, string>{{"value","Metropolis"}});
		        break;
	        case (int)CGame.eLevels.Arctic:
		        PluginManager.analytics.TrackEvent(eEvent.RideMode, new Dictionary<string, string>{{"value","Tundra"}});
		        break;
	    }
	    CGame.menuLayer.CloseStartGameModeGUI();
	    CGame.menuLayer.ShowHUD();
	    Gamelogic.Instance.StartGameMode();
	    SoundManager.Instance.stopEndGameMusic();
	    SoundManager.Instance.PlayIngameMusic();
	    if (RoadObjectGenerator.instance != null)
	    {
	    	// Only the more-powerups perk is applied here, as a flag on the road object generator
	    	// when one exists.
	    	RoadObjectGenerator.instance.hasExtraChancePowerups = CGame.Instance.player.selectedPerkItemIds.Contains(PerkItem.eID.more_powerups);
	    }
	}

    void OnBtn_Garage_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
          case POINTER_INFO.INPUT_EVENT.TAP:
		  case POINTER_INFO.INPUT_EVENT.RELEASE:
            if (!((UIButton)ptr.targetObj).IsReleaseEnabled) return;
		
            CGame.Instance.StartCoroutine(OnGarage());
            break;
        }
    }

    private IEnumerator OnGarage()
    {
        SoundManager.Instance.PlayMenuButtonSound();

        // Sets CGame.lastGarageMenu to 1 before switching to the garage scene.
        CGame.lastGarageMenu = 1;

        // The cost of each selected perk is returned to cash, but the ids stay in the list.
        // PerkGUI.Init then charges them again, or drops them, the next time this screen is built.
        foreach (PerkItem.eID pId in CGame.Instance.player.selectedPerkItemIds)
        {
            PerkItem pi = PerkItem.GetPerkItem(pId);
            if (pi != null)
            {
                CGame.Instance.player.Cash += pi.Cash;
            }
        }

        yield return CGame.Instance.StartCoroutine(OnClose());
        // The screen is closed only after the fade coroutine finishes, and the loading screen is
        // shown before the scene change.
        yield return CGame.Instance.StartCoroutine(CGame.menuLayer.ShowFadeGUI(false));
        CGame.menuLayer.CloseStartGameModeGUI();
        yield return CGame.Instance.StartCoroutine(CGame.menuLayer.ShowGameLoadingGUI());
        CGame.Instance.ChangeScene(CGame.eApplicationLevels.garage);
    }
}
