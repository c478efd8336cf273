/*
 * Runs the first end-of-run results screen. It fills labels from a Results object and the player's
 * records, builds the cash, energy and mission sub-panels under the background button, then
 * reveals its parts step by step in a coroutine. Init must be called first, because every later
 * method reads _results and the sub-panels it creates. A tap while the reveal runs sets
 * _isSkipAnimation, which drops the remaining waits and mutes the background shot effect; the
 * coroutine sets the same flag when it finishes. Only then are the OK-button ring and back action
 * installed, and Continue closes this screen and opens the next results screen with the same data.
 */
using System.Collections;
using UnityEngine;

public class Results1GUI : GUIMenu
{
	public UIButton btn_bgr;
	public SpriteText lbl_level;
	public UIButton btn_continue;
	public UIButton btn_moregames;
	public UIButton btn_share_combo;
	public UIButton btn_share_kills;
	public UIButton btn_share_distance;
	public SpriteText lbl_share_combo_coin;
	public SpriteText lbl_share_kills_coin;
	public SpriteText lbl_share_distance_coin;
	public GameObject go_stats;
	public SpriteText lbl_distance;
	public SpriteText lbl_distance_value;
	public SpriteText lbl_distance_value_best;
	public SpriteText lbl_kills;
	public SpriteText lbl_kills_value;
	public SpriteText lbl_kills_value_best;
	public SpriteText lbl_comboMax;
	public SpriteText lbl_comboMax_value;
	public SpriteText lbl_comboMax_value_best;
	public SpriteText lbl_stats_title;
	public SpriteText lbl_best_title;
	public SpriteText lbl_current_title;
	public PackedSprite ps_new_record_distance;
	public PackedSprite ps_new_record_kills;
	public PackedSprite ps_new_record_combo;
	public PackedSprite ps_share_distance_coin;
	public PackedSprite ps_share_kills_coin;
	public PackedSprite ps_share_combo_coin;

	public UserCashInfoGUI userCashInfoGUIPrefab;
	private UserCashInfoGUI userCashInfoGUI;

	public MissionInfoGUI missionInfoGUIPrefab;
	private MissionInfoGUI missionInfoGUI;
	
	public EnergiePanelGUI p_EnergiePanelGUI;
	private EnergiePanelGUI energiePanelGUI;

	private Results _results;
	/// <summary>
	/// Set by the first tap in Update or at the end of PlayShowAnim. Once true, PlayShowAnim skips
	/// its remaining waits and PlayRemeges does nothing unless forced.
	/// </summary>
	private bool _isSkipAnimation;
	
	/// <summary>
	/// The order matters: InitLabels reads _results, and PositionThis dereferences the cash and
	/// energy panels, so both must already exist. The reveal coroutine is started on
	/// CGame.Instance, not on this component.
	/// </summary>
	public void Init(Results r)
	{
		_results = r;
		
		InitLabels();
		InitButtons();
		
		InitUserCashInfoGUI();
		InitEnergiePanelGUI();
		
		PositionThis();
		CGame.Instance.StartCoroutine(PlayShowAnim());
	}
	
	/// <summary>
	/// Listens only while the reveal runs. PlayRemeges is called before the flag is set, so the tap
	/// still gives one shot effect, and every later step then runs without waiting.
	/// </summary>
	private void Update()
	{
		if (_isSkipAnimation)
			return;
		
		if (Input.GetMouseButtonUp(0))
		{
			PlayRemeges();
			_isSkipAnimation = true;
		}
	}
	
	/// <summary>
	/// Hides every element first, then shows them in order: level, mission panel, stats with record
	/// crowns, then Continue. Each wait reads _isSkipAnimation at that moment, so a tap mid-way
	/// shortens only the steps still ahead.
	/// </summary>
	IEnumerator PlayShowAnim()
	{	
		lbl_level.gameObject.SetActive(false);
		btn_continue.gameObject.SetActive(false);
		btn_moregames.gameObject.SetActive(false);
		
		go_stats.SetActive(false);
		ps_new_record_combo.gameObject.SetActive(false);
		ps_new_record_kills.gameObject.SetActive(false);
		ps_new_record_distance.gameObject.SetActive(false);
		
		btn_share_combo.gameObject.SetActive(false);
		btn_share_kills.gameObject.SetActive(false);
		btn_share_distance.gameObject.SetActive(false);
		
		SoundManager.Instance.playEndGameMusic();
		SoundManager.Instance.stopSound(SoundManager.eSounds.Ingame_Combo_Alert);
		
		if (!_isSkipAnimation)
			yield return new WaitForSeconds(0.05f);
		
		PlayRemeges();
		
		lbl_level.gameObject.SetActive(true);
		
		if (!_isSkipAnimation)
			yield return new WaitForSeconds(0.05f);
		
		PlayRemeges();
		
		// Waits for the mission panel's own setup coroutine, then polls its completion flag once
		// per frame, because yield return 0 resumes on the next frame.
		yield return CGame.Instance.StartCoroutine(InitMissionInfoGUI());
		while (!missionInfoGUI.isAllAnimationsCompleted)
			yield return 0;

		PlayRemeges();
		
		if (!_isSkipAnimation)
			yield return new WaitForSeconds(0.2f);
		
		PlayRemeges();
		
		go_stats.SetActive(true);
		
		// Shared across the three record checks so the crown sound is not stacked: a new one
		// starts only if none was started yet or the last one has finished playing.
		AudioSource src = null;
		
		if (_results.IsDistanceRecord)
		{
			ps_new_record_distance.gameObject.SetActive(true);
			ps_new_record_distance.animation.Play("ResultsNewRecordAnimDistance");
			
			src = SoundManager.Instance.PlaySound(SoundManager.eSounds.Ingame_Crown_Effect, false);

			if (!_isSkipAnimation)
				yield return new WaitForSeconds(0.3f);
		}
		
		if (_results.IsKillsRecord)
		{
			ps_new_record_kills.gameObject.SetActive(true);
			ps_new_record_kills.animation.Play("ResultsNewRecordAnimKills");
			
			if (src == null || (src != null && !src.isPlaying))
			{
				src = SoundManager.Instance.PlaySound(SoundManager.eSounds.Ingame_Crown_Effect, false);
			}
			
			if (!_isSkipAnimation)
				yield return new WaitForSeconds(0.3f);
		}

		if (_results.IsComboRecord)
		{
			ps_new_record_combo.gameObject.SetActive(true);
			ps_new_record_combo.animation.Play("ResultsNewRecordAnimCombo");
			
			if (src == null || (src != null && !src.isPlaying))
			{
				src = SoundManager.Instance.PlaySound(SoundManager.eSounds.Ingame_Crown_Effect, false);
			}
			
			if (!_isSkipAnimation)
				yield return new WaitForSeconds(0.3f);
		}
		
		if (!_isSkipAnimation)
			yield return new WaitForSeconds(0.2f);

		PlayRemeges();
			
		btn_moregames.gameObject.SetActive(false);
		
		if (!_isSkipAnimation)
			yield return new WaitForSeconds(0.2f);
		
		btn_continue.gameObject.SetActive(true);
		
		// Marks the reveal as done, so Update stops reacting to taps and later PlayRemeges calls
		// without force do nothing.
		_isSkipAnimation = true;

		_selectedOkButton = -1;	// the cursor goes to Continue, first in the ring
		// OK-button navigation and the back action are installed only after the reveal has
		// finished.
		InitOkButtons();
		InitBackButton(() => {CGame.Instance.StartCoroutine(OnContinue());});
	}
	
	public void PlayRemeges()
	{
		PlayRemeges(false);
	}
	
	/// <summary>
	/// Plays the background's Remeges animation and the Menu_Shot sound. After the reveal is
	/// skipped or finished, this does nothing unless force is true.
	/// </summary>
	public void PlayRemeges(bool force)
	{
		if (!_isSkipAnimation || force)
		{
			btn_bgr.animation.Play("Remeges");
			SoundManager.Instance.Play2DSound(SoundManager.eSounds.Menu_Shot, SoundManager.Instance.transform, 1f, 1f, false);
		}
	}
	
	private void InitLabels()
	{
		btn_continue.spriteText.SetText(Localization.Localize("BUTTON_continue"));
		btn_moregames.spriteText.SetText(Localization.Localize("BUTTON_moregames"));

		// The localized format receives the player level as argument 0, and the whole text is
		// upper-cased.
		lbl_level.SetText(string.Format(Localization.Localize("RESULTS1_userlevel"), CGame.Instance.player.Level).ToUpper());
		
		lbl_distance.SetText(Localization.Localize("RESULTS1_distance_title"));
		// Values are divided by 1000 and printed with two decimals: a distance of 1234 shows as
		// 1.23 km.
		lbl_distance_value.SetText((_results.Distance / 1000f).ToString("0.00") + " km");
		lbl_distance_value_best.SetText((CGame.Instance.player.DistanceRecord / 1000f).ToString("0.00") + " km");
		
		lbl_kills.SetText(Localization.Localize("RESULTS1_kills_title"));
		// Appending string.Empty turns the integer counts into text.
		lbl_kills_value.SetText(_results.Kills + string.Empty);
		lbl_kills_value_best.SetText(CGame.Instance.player.ZombiesKilledInOneRunMax + string.Empty);
		
		lbl_comboMax.SetText(Localization.Localize("RESULTS1_combo_title"));
		lbl_comboMax_value.SetText(_results.Combo + string.Empty);
		lbl_comboMax_value_best.SetText(CGame.Instance.player.ComboMax + string.Empty);
		
		lbl_stats_title.SetText(Localization.Localize("RESULTS1_stats_title"));
		lbl_best_title.SetText(Localization.Localize("RESULTS1_best_title"));
		lbl_current_title.SetText(Localization.Localize("RESULTS1_current_title"));
		
		// The share coin labels get only the yellow colour tag and a plus sign.
		lbl_share_combo_coin.SetText(Smile.FONT_COLOR_RESULTS_YELLOW + "+");
		lbl_share_distance_coin.SetText(Smile.FONT_COLOR_RESULTS_YELLOW + "+");
		lbl_share_kills_coin.SetText(Smile.FONT_COLOR_RESULTS_YELLOW + "+");
	}
	
	private void InitButtons()
	{
		btn_continue.SetInputDelegate(OnBtn_Continue_Input);
		btn_moregames.SetInputDelegate(OnBtn_MoreGames_Input);
		btn_share_combo.SetInputDelegate(OnBtn_ShareCombo_Input);
		btn_share_distance.SetInputDelegate(OnBtn_ShareDistance_Input);
		btn_share_kills.SetInputDelegate(OnBtn_ShareKills_Input);
	}
	
	/// <summary>
	/// Rebuilds the OK-button ring from scratch each time, and the share handlers call it again
	/// after hiding their button. A sub-panel button falls back to null when its panel was not
	/// created, so the list always has ten entries in a fixed order.
	/// </summary>
	public void InitOkButtons()
	{
		btn_continue.OnPressInput = () => {CGame.Instance.StartCoroutine(OnContinue());};
		btn_moregames.OnPressInput = OnMoreGames;
		btn_share_distance.OnPressInput = OnShareDistance;
		btn_share_kills.OnPressInput = OnShareKills;
		btn_share_combo.OnPressInput = OnShareCombo;

		var buttons = new System.Collections.Generic.List<UIButton>
		{
			btn_continue,
			energiePanelGUI != null ? energiePanelGUI.btn_upgrade : null,
			userCashInfoGUI != null ? userCashInfoGUI.btn_iap : null,
			missionInfoGUI != null ? missionInfoGUI.btn_buy_mission_1 : null,
			missionInfoGUI != null ? missionInfoGUI.btn_buy_mission_2 : null,
			missionInfoGUI != null ? missionInfoGUI.btn_buy_mission_3 : null,
			btn_share_distance, 
			btn_share_kills,
			btn_share_combo,
			btn_moregames
		};
		
		// A negative _selectedOkButton, as set at the end of PlayShowAnim, becomes index 0, which
		// is btn_continue. A non-negative value is passed on unchanged.
		InitOkButtons(buttons, _selectedOkButton >= 0 ? _selectedOkButton : 0);
	}

	#region MissionInfoGUI
	/// <summary>
	/// Parents the mission panel to the background at local (0, 100, -1) and passes the skip flag
	/// as read at this point. The extra 0.5 s pause is dropped once skipping.
	/// </summary>
	IEnumerator InitMissionInfoGUI()
	{
		missionInfoGUI = Instantiate(missionInfoGUIPrefab) as MissionInfoGUI;
		missionInfoGUI.transform.parent = btn_bgr.transform;
		missionInfoGUI.transform.localPosition = new Vector3(0, 100, -1);

		yield return CGame.Instance.StartCoroutine(missionInfoGUI.Init(_isSkipAnimation, false));
		
		if (!_isSkipAnimation)
			yield return new WaitForSeconds(0.5f);
	}
	#endregion
	
	#region UserCashInfoGUI
	private void InitUserCashInfoGUI()
	{
		userCashInfoGUI = Instantiate(userCashInfoGUIPrefab) as UserCashInfoGUI;
		userCashInfoGUI.transform.parent = btn_bgr.transform;
		// This position is temporary; PositionThis overwrites it right after creation in Init.
		userCashInfoGUI.transform.localPosition = new Vector3(450, 320, -1);
		userCashInfoGUI.Init();
	}
	
    public void RefreshUserCashInfoGUI()
    {
        if (this.userCashInfoGUI != null)
        {
            this.userCashInfoGUI.Refresh();
        }
    }
	
	public UserCashInfoGUI GetUserCashInfoGUI()
	{
		return userCashInfoGUI;
	}
	#endregion

	#region Energie Panel
	/// <summary>
	/// Like the cash panel, this is placed at (450, 320, -1) here and moved to its corner by
	/// PositionThis.
	/// </summary>
	public void InitEnergiePanelGUI()
	{
		energiePanelGUI = Instantiate(p_EnergiePanelGUI) as EnergiePanelGUI;
		energiePanelGUI.transform.parent = btn_bgr.transform;
		energiePanelGUI.transform.localPosition = new Vector3(450, 320, -1);
		energiePanelGUI.Init(false);
	}	
	#endregion
	
	/// <summary>
	/// Uses a fixed LEVEL prefix instead of the localized format used in InitLabels.
	/// </summary>
	public void RefreshLevel()
	{
		lbl_level.SetText("LEVEL " + CGame.Instance.player.Level);
	}
	
	/// <summary>
	/// Anchors elements near the corners using half the screen size. On a 1024 x 768 screen the
	/// halves are 512 and 384, so the cash panel lands at (332, 334), Continue at (317, -314), More
	/// Games at (-317, -314) and the energy panel at (-402, 284).
	/// </summary>
	private void PositionThis()
	{
		float width = GfxSettings.Instance().GetScreenWidth() / 2f;
		float height = GfxSettings.Instance().GetScreenHeight() / 2f;
		
		userCashInfoGUI.transform.localPosition = new Vector3(width - 180, height - 50, -1);
		btn_continue.transform.localPosition = new Vector3(width - 195, -height + 70, -1);
		btn_moregames.transform.localPosition = new Vector3(-width + 195, -height + 70, -1);
		energiePanelGUI.transform.localPosition = new Vector3(-width + 110, height - 100, -1);
	}
	
	#region Events
	/// <summary>
	/// RELEASE and TAP share one case, and either is ignored when the pressed control has release
	/// disabled. The other button handlers below follow the same pattern.
	/// </summary>
	private void OnBtn_Continue_Input(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.RELEASE:		
		case POINTER_INFO.INPUT_EVENT.TAP:
			if (!ptr.targetObj.IsReleaseEnabled)
				return;
		
			CGame.Instance.StartCoroutine(OnContinue());
			break;
		}	
	}
	
	/// <summary>
	/// Closes this screen before opening the next results screen with the same Results object. The
	/// single yield only makes this usable as a coroutine.
	/// </summary>
	private IEnumerator OnContinue()
	{
		SoundManager.Instance.PlayMenuButtonSound();
		
		CGame.menuLayer.CloseResults1GUI();
		CGame.menuLayer.ShowResultsGUI(_results);

		yield return 0;
	}
	
	private void OnBtn_MoreGames_Input(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.RELEASE:		
		case POINTER_INFO.INPUT_EVENT.TAP:
			if (!ptr.targetObj.IsReleaseEnabled)
				return;
			
			OnMoreGames();
			break;
		}
	}
	
	private void OnMoreGames()
	{
		SoundManager.Instance.PlayMenuButtonSound();
		
		// With no network reachability, it shows the no-internet popup instead of making the
		// more-games call.
		if (Application.internetReachability == NetworkReachability.NotReachable) 
        {
            CGame.popupLayer.ShowInfoPopupGUI(Localization.Localize("POPUP_no_internet"));
        } else 
        {
			PluginManager.ads.ShowMoreGames();
        }		
	}
	
	private void OnBtn_ShareCombo_Input(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.RELEASE:		
		case POINTER_INFO.INPUT_EVENT.TAP:
			if (!ptr.targetObj.IsReleaseEnabled)
				return;
			
			OnShareCombo();
			break;
		}
	}	
	
	/// <summary>
	/// When offline, only the popup appears and the button stays visible. When online, the combo
	/// share button is hidden and InitOkButtons rebuilds the ring with the current selection index.
	/// </summary>
	private void OnShareCombo()
	{
		SoundManager.Instance.PlayMenuButtonSound();
		
		if (Application.internetReachability == NetworkReachability.NotReachable) 
        {
            CGame.popupLayer.ShowInfoPopupGUI(Localization.Localize("POPUP_no_internet"));
		} else
		{
			btn_share_combo.gameObject.SetActive(false);
			InitOkButtons();
		}
	}
	
	private void OnBtn_ShareDistance_Input(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.RELEASE:		
		case POINTER_INFO.INPUT_EVENT.TAP:
			if (!ptr.targetObj.IsReleaseEnabled)
				return;
			
			OnShareDistance();
			break;
		}
	}	
	
	/// <summary>
	/// Same flow as OnShareCombo, applied to the distance share button.
	/// </summary>
	private void OnShareDistance()
	{
		SoundManager.Instance.PlayMenuButtonSound();
		
		if (Application.internetReachability == NetworkReachability.NotReachable) 
        {
            CGame.popupLayer.ShowInfoPopupGUI(Localization.Localize("POPUP_no_internet"));
        } else
		{
			btn_share_distance.gameObject.SetActive(false);
			InitOkButtons();
		}		
	}
	
	private void OnBtn_ShareKills_Input(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.RELEASE:		
		case POINTER_INFO.INPUT_EVENT.TAP:
			if (!ptr.targetObj.IsReleaseEnabled)
				return;
			
			OnShareKills();
			break;
		}
	}	
	
	/// <summary>
	/// Same flow as OnShareCombo, applied to the kills share button.
	/// </summary>
	private void OnShareKills()
	{
		SoundManager.Instance.PlayMenuButtonSound();
		
		if (Application.internetReachability == NetworkReachability.NotReachable) 
        {
            CGame.popupLayer.ShowInfoPopupGUI(Localization.Localize("POPUP_no_internet"));
		} else
		{
			btn_share_kills.gameObject.SetActive(false);
			InitOkButtons();
		}
	}
	#endregion Events
}
