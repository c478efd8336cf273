/*
 * Pause menu shown during a run, offering resume, restart, a return to the garage and options,
 * with a cash panel. Init wires each button both as a tap handler and as a press input, and the
 * back and pause buttons also resume. Resume puts the game mode back in progress before closing;
 * restart closes the popup and HUD and restarts the mode; garage shows the loading screen and then
 * loads the garage level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PauseGUI : GUIPopup
{
	public UIButton btn_resume;
	public UIButton btn_restart;
	public UIButton btn_garage;
	public UIButton btn_options;
	public SpriteText lbl_title;
	public SpriteText lbl_level;

	public UserCashInfoGUI userCashInfoGUIPrefab;
	private UserCashInfoGUI userCashInfoGUI;

	public void Init()
	{
		btn_resume.SetInputDelegate(OnBtn_Resume_Input);
		btn_restart.SetInputDelegate(OnBtn_Restart_Input);
		btn_garage.SetInputDelegate(OnBtn_Garage_Input);
		btn_options.SetInputDelegate(OnBtn_Options_Input);

		lbl_title.SetText(Localization.Localize("PAUSE_title").ToUpper());
		btn_resume.spriteText.SetText(Localization.Localize("BUTTON_continue"));
		btn_restart.spriteText.SetText(Localization.Localize("BUTTON_restart"));
		btn_garage.spriteText.SetText(Localization.Localize("BUTTON_garage"));
		btn_options.spriteText.SetText(Localization.Localize("OPTIONS_title"));
		// Only the level label depends on the player here, so ReInit can refresh it without
		// rebuilding the popup.
		ReInit();

		userCashInfoGUI = Instantiate(userCashInfoGUIPrefab) as UserCashInfoGUI;
		userCashInfoGUI.transform.parent = transform;
		userCashInfoGUI.transform.localPosition = new Vector3(450, 320, -1);
		userCashInfoGUI.Init();

		BlackGUIBehind();

		btn_resume.OnPressInput = OnResume;
		btn_restart.OnPressInput = OnRestart;
		// Garage runs as a coroutine hosted on CGame, not on this popup, which it closes before
		// waiting on the loading screen.
		btn_garage.OnPressInput = () => CGame.Instance.StartCoroutine(OnGarage());
		btn_options.OnPressInput = OnOptions;
		InitOkButtons(new List<UIButton>{btn_resume, btn_restart, btn_garage, btn_options, userCashInfoGUI.btn_iap}, 0);
		InitBackButton(OnResume);
		// Pressing the pause button while this popup is up resumes, as back does.
		InitPauseButton(OnResume);
	}

	public void ReInit()
	{
		lbl_level.SetText(string.Format(Localization.Localize("STARTGAMEMODE_userlevel"), CGame.Instance.player.Level).ToUpper());
	}

	public UserCashInfoGUI GetUserCashInfoGUI()
	{
		return userCashInfoGUI;
	}

	public void RefreshUserCashInfoGUI()
	{
		if (userCashInfoGUI != null) userCashInfoGUI.Refresh();
	}

	private void OnBtn_Resume_Input(ref POINTER_INFO ptr)
	{
		if (IsTap(ref ptr)) OnResume();
	}

	private void OnBtn_Restart_Input(ref POINTER_INFO ptr)
	{
		if (IsTap(ref ptr)) OnRestart();
	}

	private void OnBtn_Garage_Input(ref POINTER_INFO ptr)
	{
		if (IsTap(ref ptr)) CGame.Instance.StartCoroutine(OnGarage());
	}

	private void OnBtn_Options_Input(ref POINTER_INFO ptr)
	{
		if (IsTap(ref ptr)) OnOptions();
	}

	private void OnResume()
	{
		SoundManager.Instance.PlayMenuButtonSound();
		Gamelogic.GameMode().ChangeState(GameMode.eState.inprogress);
		CGame.popupLayer.ClosePauseGUI();
	}

	private void OnRestart()
	{
		SoundManager.Instance.PlayMenuButtonSound();
		CGame.popupLayer.ClosePauseGUI();
		CGame.menuLayer.CloseHUD();
		Gamelogic.Instance.RestartGameMode();
	}

	private IEnumerator OnGarage()
	{
		SoundManager.Instance.PlayMenuButtonSound();
		// Setting lastGarageMenu to 1 makes CGame open the garage screen rather than the main menu
		// once the garage level has loaded.
		CGame.lastGarageMenu = 1;
		CGame.popupLayer.ClosePauseGUI();
		CGame.menuLayer.CloseHUD();
		// The scene change waits until the loading screen coroutine finishes; CGame closes that
		// screen once the new level is loaded.
		yield return CGame.Instance.StartCoroutine(CGame.menuLayer.ShowGameLoadingGUI());
		CGame.Instance.ChangeScene(CGame.eApplicationLevels.garage);
	}

	private void OnOptions()
	{
		SoundManager.Instance.PlayMenuButtonSound();
		CGame.popupLayer.ShowOptionsGUI();
	}
}
