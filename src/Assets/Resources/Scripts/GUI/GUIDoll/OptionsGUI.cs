/*
 * Shows a settings popup where the player switches music, voice, blood, control scheme and
 * graphics quality, and which also holds rate, credits, like and cloud buttons. Init builds the
 * screen in a fixed order: it wires pointer handlers, sets localized text, adds a full-screen
 * sprite, shows the button of each toggle pair that matches the player's stored settings,
 * positions the corner buttons and hands the button list to the popup's OK-button navigation. Each
 * setting change goes through one On... method, reached either from a pointer delegate or from
 * OnPressInput. That method writes the new value to CGame.Instance.player, re-runs the matching
 * ReInit method and rebuilds the OK-button list. Closing runs through the OnBack coroutine, which
 * fades out unless the popup was opened instantly.
 */
using UnityEngine;
using System.Collections;
using System;

public class OptionsGUI : GUIPopup
{

    public SpriteText lbl_title;
    public PackedSprite ps_bgr;
    public UIButton btn_like;
    public UIButton btn_rate;
    public UIButton btn_back;
    public UIButton btn_credits;


    /// <summary>
    /// Each option is a pair of buttons: a plain one and a _selected one. The ReInit methods keep
    /// exactly one button of each pair active, and both are wired to the same handler, so tapping
    /// the choice that is already selected just applies it again.
    /// </summary>
    public UIButton btn_control_tilt;
    public UIButton btn_control_tilt_selected;

    public UIButton btn_quality_low;
    public UIButton btn_quality_low_selected;
    public UIButton btn_quality_medium;
    public UIButton btn_quality_medium_selected;
    public UIButton btn_quality_high;
    public UIButton btn_quality_high_selected;
    public UIButton btn_quality_ultra;
    public UIButton btn_quality_ultra_selected;

    public UIButton btn_control_buttons;
    public UIButton btn_control_buttons_selected;

    /// <summary>
    /// For voice, music and blood, the _on button is the one visible while the setting is enabled,
    /// and pressing it turns the setting off; the _off button does the reverse. So OnVoiceOn
    /// disables voice and OnVoiceOff enables it.
    /// </summary>
    public UIButton btn_voice_on;
    public UIButton btn_voice_off;
    public UIButton btn_music_on;
    public UIButton btn_music_off;
    public UIButton btn_blood_on;
    public UIButton btn_blood_off;
    public UIButton btn_icloud;

    public SpriteText lbl_sounds_title;
    public SpriteText lbl_gore_title;
    public SpriteText lbl_controls_title;
    public SpriteText lbl_quality_title;
    public SpriteText lbl_icloud_title;

    /// <summary>
    /// Holds the reward amount shown in lbl_like_coins; it is visible only while a like reward is
    /// offered and not yet claimed.
    /// </summary>
    public GameObject go_like_coins;
    public SpriteText lbl_like_coins;

    /// <summary>
    /// Prefab cloned by InitKosz into a screen-sized child sprite.
    /// </summary>
    public PackedSprite ps_koszPrefab;


    /// <summary>
    /// Set by Init; when true, both the fade-in on open and the fade-out in OnBack are skipped.
    /// </summary>
    bool _instant = false;

    /// <summary>
    /// Order matters here. Handlers and labels are set before the ReInit calls decide which member
    /// of each pair is active, and InitOkButtons runs after visibility and positions are settled.
    /// The fade coroutine is started on CGame.Instance, and the back action given to InitBackButton
    /// starts the same OnBack coroutine as the OK button.
    /// </summary>
    public void Init(bool instant)
    {
        _instant = instant;

        InitButtons();
        InitLabels();
        InitKosz();

        ReInitSoundButtons();
        ReInitControlButtons();
        ReInitQualityButtons();
        ReInitBloodButtons();

        BlackGUIBehind();
        PositionThis();
        InitOkButtons();

        if (!_instant)
        {
            CGame.Instance.StartCoroutine(CGame.menuLayer.ShowFadeGUI(true));
        }

        InitBackButton(delegate()
                { CGame.Instance.StartCoroutine(OnBack()); }
        );
    }

    /// <summary>
    /// Section titles are upper-cased, and the main title also gets the menu-title colour prefix.
    /// The reward label is the yellow prefix, then '+', then the amount, so a reward of 50 reads
    /// +50.
    /// </summary>
    private void InitLabels()
    {
        btn_back.spriteText.SetText(Localization.Localize("BUTTON_ok"));
        btn_credits.spriteText.SetText(Localization.Localize("BUTTON_credits"));
        btn_rate.spriteText.SetText(Localization.Localize("BUTTON_rate_it"));

        lbl_title.SetText(Smile.FONT_COLOR_MENU_TITLE + Localization.Localize("OPTIONS_title").ToUpper());
        lbl_sounds_title.SetText(Localization.Localize("OPTIONS_sounds_title").ToUpper());
        lbl_gore_title.SetText(Localization.Localize("OPTIONS_gore_title").ToUpper());
        lbl_controls_title.SetText(Localization.Localize("OPTIONS_controls_title").ToUpper());
        lbl_quality_title.SetText(Localization.Localize("OPTIONS_quality_title").ToUpper());

        lbl_like_coins.SetText(Smile.FONT_COLOR_RESULTS_YELLOW + "+" + ServerData.Reward_FacebookLike);
    }

    /// <summary>
    /// Registers the handlers for the SetInputDelegate path. OnPressInput callbacks are set
    /// separately in InitOkButtons and lead to the same On... methods.
    /// </summary>
    private void InitButtons()
    {
        btn_back.SetInputDelegate(OnBtn_Back_Input);
        btn_like.SetInputDelegate(OnBtn_FacebookLike_Input);
        btn_rate.SetInputDelegate(OnBtn_RateIt_Input);
        btn_credits.SetInputDelegate(OnBtn_Credits_Input);

        btn_control_tilt.SetInputDelegate(OnBtn_ControlTilt_Input);
        btn_control_tilt_selected.SetInputDelegate(OnBtn_ControlTilt_Input);
        btn_control_buttons.SetInputDelegate(OnBtn_ControlButtons_Input);
        btn_control_buttons_selected.SetInputDelegate(OnBtn_ControlButtons_Input);

        btn_quality_low.SetInputDelegate(OnBtn_QualityLow_Input);
        btn_quality_low_selected.SetInputDelegate(OnBtn_QualityLow_Input);
        btn_quality_medium.SetInputDelegate(OnBtn_QualityMedium_Input);
        btn_quality_medium_selected.SetInputDelegate(OnBtn_QualityMedium_Input);
        btn_quality_high.SetInputDelegate(OnBtn_QualityHigh_Input);
        btn_quality_high_selected.SetInputDelegate(OnBtn_QualityHigh_Input);
        btn_quality_ultra.SetInputDelegate(OnBtn_QualityUltra_Input);
        btn_quality_ultra_selected.SetInputDelegate(OnBtn_QualityUltra_Input);

        btn_voice_on.SetInputDelegate(OnBtn_VoiceOn_Input);
        btn_voice_off.SetInputDelegate(OnBtn_VoiceOff_Input);
        btn_music_on.SetInputDelegate(OnBtn_MusicOn_Input);
        btn_music_off.SetInputDelegate(OnBtn_MusicOff_Input);
        
        btn_blood_on.SetInputDelegate(OnBtn_BloodOn_Input);
        btn_blood_off.SetInputDelegate(OnBtn_BloodOff_Input);

        btn_icloud.SetInputDelegate(OnBtn_ICloud_Input);

        // The badge shows only when ServerData.RewardEnabled is true, the player has not liked yet
        // and the reward is positive. A reward of 0 hides it even while rewards are enabled.
        go_like_coins.SetActive(ServerData.RewardEnabled && !CGame.Instance.player.IsFacebookLiked && ServerData.Reward_FacebookLike > 0);


        // The background is two units larger than the screen in each dimension, for example 1026
        // by 770 on a 1024 by 768 screen.
        ps_bgr.SetSize(GfxSettings.Instance().GetScreenWidth() + 2, GfxSettings.Instance().GetScreenHeight() + 2);

        // The cloud button with its title, and the like button, start hidden; their handlers stay
        // wired.
        btn_icloud.gameObject.SetActive(false);
        lbl_icloud_title.gameObject.SetActive(false);

        btn_like.gameObject.SetActive(false);
    }


    /// <summary>
    /// Assigns the OnPressInput callbacks and passes the full button list to the base InitOkButtons
    /// overload. It runs again after every toggle, once the ReInit methods have swapped which
    /// member of a pair is active. The start index is the current _selectedOkButton, or 0 when that
    /// value is negative.
    /// </summary>
    void InitOkButtons()
    {
        #region  init
        btn_back.OnPressInput = delegate {
            CGame.Instance.StartCoroutine(OnBack()); };
        btn_voice_on.OnPressInput = OnVoiceOn;
        btn_voice_off.OnPressInput = OnVoiceOff;
        btn_music_on.OnPressInput = OnMusicOn;
        btn_music_off.OnPressInput = OnMusicOff;
        btn_blood_on.OnPressInput = OnBloodOn;
        btn_blood_off.OnPressInput = OnBloodOff;
        btn_control_tilt.OnPressInput = OnControlTilt;
        btn_control_tilt_selected.OnPressInput = OnControlTilt;
        btn_control_buttons.OnPressInput = OnControlButtons;
        btn_control_buttons_selected.OnPressInput = OnControlButtons;

        btn_icloud.OnPressInput = OnICloud;


        btn_quality_low.OnPressInput = OnQualityLow;
        btn_quality_low_selected.OnPressInput = OnQualityLow;
        btn_quality_medium.OnPressInput = OnQualityMedium;
        btn_quality_medium_selected.OnPressInput = OnQualityMedium;
        btn_quality_high.OnPressInput = OnQualityHigh;
        btn_quality_high_selected.OnPressInput = OnQualityHigh;
        btn_quality_ultra.OnPressInput = OnQualityUltra;
        btn_quality_ultra_selected.OnPressInput = OnQualityUltra;

        btn_like.OnPressInput = OnFacebookLike;
        btn_rate.OnPressInput = OnRateIt;
        btn_credits.OnPressInput = OnCredits;
        #endregion

        // The list holds both members of every pair plus the hidden buttons. Its order is fixed,
        // so a given index names the same slot across rebuilds.
        var allButtons = new System.Collections.Generic.List<UIButton> {
            btn_back,
            btn_voice_on,
            btn_voice_off,
            btn_music_on,
            btn_music_off,
            btn_blood_on,
            btn_blood_off,
            btn_control_tilt,
            btn_control_tilt_selected,
            btn_control_buttons,
            btn_control_buttons_selected,
            btn_icloud,
            btn_quality_low,
            btn_quality_low_selected,
            btn_quality_medium,
            btn_quality_medium_selected,
            btn_quality_high,
            btn_quality_high_selected,
            btn_quality_ultra,
            btn_quality_ultra_selected,
            btn_like,
            btn_rate,
            btn_credits
        };

        InitOkButtons(allButtons, _selectedOkButton >= 0 ? _selectedOkButton : 0);
    }

    /// <summary>
    /// Shows the _on button of music and of voice when the player has that setting enabled, and the
    /// _off button otherwise.
    /// </summary>
    private void ReInitSoundButtons()
    {
        btn_music_on.gameObject.SetActive(CGame.Instance.player.IsMusicEnabled);
        btn_music_off.gameObject.SetActive(!CGame.Instance.player.IsMusicEnabled);

        btn_voice_on.gameObject.SetActive(CGame.Instance.player.IsVoiceEnabled);
        btn_voice_off.gameObject.SetActive(!CGame.Instance.player.IsVoiceEnabled);
    }

    private void ReInitBloodButtons()
    {
        btn_blood_on.gameObject.SetActive(CGame.Instance.player.IsBloodEnabled);
        btn_blood_off.gameObject.SetActive(!CGame.Instance.player.IsBloodEnabled);
    }

    /// <summary>
    /// A pair counts as selected only when Control equals its value: push for the buttons pair,
    /// tilt for the tilt pair. Any other Control value leaves both plain buttons visible and
    /// neither selected.
    /// </summary>
    private void ReInitControlButtons()
    {
        btn_control_buttons.gameObject.SetActive(CGame.Instance.player.Control != GfxSettings.eControl.push);
        btn_control_buttons_selected.gameObject.SetActive(CGame.Instance.player.Control == GfxSettings.eControl.push);

        btn_control_tilt.gameObject.SetActive(CGame.Instance.player.Control != GfxSettings.eControl.tilt);
        btn_control_tilt_selected.gameObject.SetActive(CGame.Instance.player.Control == GfxSettings.eControl.tilt);
    }

    /// <summary>
    /// Each of the four levels has its own pair. With Quality set to high, for example, low, medium
    /// and ultra show their plain button and only high shows its _selected one.
    /// </summary>
    private void ReInitQualityButtons()
    {
        btn_quality_low.gameObject.SetActive(CGame.Instance.player.Quality != GfxSettings.eQualityDetail.low);
        btn_quality_low_selected.gameObject.SetActive(CGame.Instance.player.Quality == GfxSettings.eQualityDetail.low);

        btn_quality_medium.gameObject.SetActive(CGame.Instance.player.Quality != GfxSettings.eQualityDetail.medium);
        btn_quality_medium_selected.gameObject.SetActive(CGame.Instance.player.Quality == GfxSettings.eQualityDetail.medium);

        btn_quality_high.gameObject.SetActive(CGame.Instance.player.Quality != GfxSettings.eQualityDetail.high);
        btn_quality_high_selected.gameObject.SetActive(CGame.Instance.player.Quality == GfxSettings.eQualityDetail.high);

        btn_quality_ultra.gameObject.SetActive(CGame.Instance.player.Quality != GfxSettings.eQualityDetail.ultra);
        btn_quality_ultra_selected.gameObject.SetActive(CGame.Instance.player.Quality == GfxSettings.eQualityDetail.ultra);
    }

    /// <summary>
    /// Clones the prefab as a child of this popup at local z -2, sized like the background to the
    /// screen size plus two.
    /// </summary>
    private void InitKosz()
    {
        var kosz = Instantiate(ps_koszPrefab) as PackedSprite;
        kosz.transform.parent = transform;
        kosz.transform.localPosition = new Vector3(0.0f, 0.0f, -2.0f);
        kosz.SetSize(GfxSettings.Instance().GetScreenWidth() + 2, GfxSettings.Instance().GetScreenHeight() + 2);
    }

    /// <summary>
    /// Positions are measured from the screen centre, since screenw and screenh are half the screen
    /// size. On a 1024 by 768 screen the title sits at (-462, 334) and the bottom row at y -314,
    /// with rate at x -332, credits at x 98 and back at x 362; all use z -5.
    /// </summary>
    void PositionThis()
    {
        float screenw = GfxSettings.Instance().GetScreenWidth() / 2.0f;
        float screenh = GfxSettings.Instance().GetScreenHeight() / 2.0f;

        lbl_title.transform.localPosition = new Vector3(-screenw + 50.0f, screenh - 50.0f, -5.0f);

        btn_back.transform.localPosition = new Vector3( screenw - 150.0f, - screenh + 70, -5.0f );

        btn_like.transform.localPosition = new Vector3(-screenw + 150.0f, -screenh + 70, -5.0f);
        btn_rate.transform.localPosition = new Vector3(-screenw + 180.0f, -screenh + 70, -5.0f);
        btn_credits.transform.localPosition = new Vector3(-screenw + 610.0f, -screenh + 70, -5.0f);
    }

    #region inputs

    /// <summary>
    /// Pattern shared by every OnBtn_..._Input method: only TAP and RELEASE events act, and only
    /// when the target button has IsReleaseEnabled set. Any other event is ignored.
    /// </summary>
    void OnBtn_Back_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if ((ptr.targetObj as UIButton).IsReleaseEnabled == false) return;
                CGame.Instance.StartCoroutine(OnBack());
                break;
        }
    }

    /// <summary>
    /// Plays the click sound, waits for the fade-out coroutine to finish unless the popup opened
    /// instantly, then has the popup layer close this popup. With _instant true, the close happens
    /// as soon as the coroutine starts.
    /// </summary>
    IEnumerator OnBack()
    {
        SoundManager.Instance.PlayMenuButtonSound();

        if (!_instant)
        {
            yield return CGame.Instance.StartCoroutine(CGame.menuLayer.ShowFadeGUI(false));
        }

        CGame.popupLayer.CloseOptionsGUI();
    }

    void OnBtn_RateIt_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if ((ptr.targetObj as UIButton).IsReleaseEnabled == false) return;
                OnRateIt();
                break;
        }
    }

    /// <summary>
    /// Plays the click sound and opens an external web page through Application.OpenURL.
    /// </summary>
    void OnRateIt()
    {
        SoundManager.Instance.PlayMenuButtonSound();

        Application.OpenURL("http://www.play.cn/");
    }

    void OnBtn_Credits_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if ((ptr.targetObj as UIButton).IsReleaseEnabled == false) return;
                OnCredits();
                break;
        }
    }

    /// <summary>
    /// Opens the credits popup through the popup layer without closing this one first.
    /// </summary>
    void OnCredits()
    {
        SoundManager.Instance.PlayMenuButtonSound();

        CGame.popupLayer.ShowGameCreditsGUI();
    }

	void OnBtn_FacebookLike_Input(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
				if ((ptr.targetObj as UIButton).IsReleaseEnabled == false) return;
				OnFacebookLike();
				break;
		}
	}
	
	/// <summary>
	/// With no network reachability it shows the no-internet info popup and returns before changing
	/// any state. Otherwise the first press stores 2 under FB_LIKED in PlayerPrefs, marks the
	/// player as liked and hides the reward badge; later presses change nothing.
	/// </summary>
	void OnFacebookLike()
	{
		SoundManager.Instance.PlayMenuButtonSound();
		
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			CGame.popupLayer.ShowInfoPopupGUI(Localization.Localize("POPUP_no_internet"));
			return;
		}

        if (CGame.Instance.player.IsFacebookLiked == false)
        {
            PlayerPrefs.SetInt("FB_LIKED", 2);

            CGame.Instance.player.IsFacebookLiked = true;
			
			go_like_coins.SetActive(false);
		}
	}

    void OnBtn_ControlTilt_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if ((ptr.targetObj as UIButton).IsReleaseEnabled == false) return;
                OnControlTilt();
                break;
        }
    }

    /// <summary>
    /// Writes tilt to the player's Control, then refreshes the control pairs and the OK-button
    /// list.
    /// </summary>
    void OnControlTilt()
    {
        CGame.Instance.player.Control = GfxSettings.eControl.tilt;

        ReInitControlButtons();
        InitOkButtons();
    }


    void OnBtn_ControlButtons_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if ((ptr.targetObj as UIButton).IsReleaseEnabled == false) return;
                OnControlButtons();
                break;
        }
    }

    /// <summary>
    /// Same steps as OnControlTilt, but it selects push, which the buttons pair stands for.
    /// </summary>
    void OnControlButtons()
    {
        CGame.Instance.player.Control = GfxSettings.eControl.push;

        ReInitControlButtons();
        InitOkButtons();
    }


    void OnBtn_QualityLow_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if ((ptr.targetObj as UIButton).IsReleaseEnabled == false) return;
                OnQualityLow();
                break;
        }
    }

    /// <summary>
    /// Every quality handler stores the level on the player first, then refreshes the pairs and the
    /// OK-button list, and calls SetQuality.Set last, once the new value is already stored.
    /// </summary>
    void OnQualityLow()
    {
        CGame.Instance.player.Quality = GfxSettings.eQualityDetail.low;

        ReInitQualityButtons();
        InitOkButtons();

        SetQuality.Set();
    }


    void OnBtn_QualityMedium_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if ((ptr.targetObj as UIButton).IsReleaseEnabled == false) return;
                OnQualityMedium();
                break;
        }
    }

    void OnQualityMedium()
    {
        CGame.Instance.player.Quality = GfxSettings.eQualityDetail.medium;

        ReInitQualityButtons();
        InitOkButtons();

        SetQuality.Set();
    }

    void OnBtn_QualityHigh_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if ((ptr.targetObj as UIButton).IsReleaseEnabled == false) return;
                OnQualityHigh();
                break;
        }
    }

    void OnQualityHigh()
    {
        CGame.Instance.player.Quality = GfxSettings.eQualityDetail.high;

        ReInitQualityButtons();
        InitOkButtons();

        SetQuality.Set();
    }

    void OnBtn_QualityUltra_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if ((ptr.targetObj as UIButton).IsReleaseEnabled == false) return;
                OnQualityUltra();
                break;
        }
    }

    void OnQualityUltra()
    {
        CGame.Instance.player.Quality = GfxSettings.eQualityDetail.ultra;

        ReInitQualityButtons();
        InitOkButtons();

        SetQuality.Set();
    }


    void OnBtn_VoiceOn_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if ((ptr.targetObj as UIButton).IsReleaseEnabled == false) return;
                OnVoiceOn();
                break;
        }
    }

    /// <summary>
    /// Reached by pressing the visible voice_on button, so it disables voice: it stores false and
    /// swaps the pair, then stops sounds through SoundManager and mutes vehicles. It is public, so
    /// other code can call it too.
    /// </summary>
    public void OnVoiceOn()
    {
        CGame.Instance.player.IsVoiceEnabled = false;

        ReInitSoundButtons();
        InitOkButtons();

        SoundManager.Instance.stopSounds ();
        Vehicle.MuteVehicles (true);
    }


    void OnBtn_VoiceOff_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if ((ptr.targetObj as UIButton).IsReleaseEnabled == false) return;
                OnVoiceOff();
                break;
        }
    }

    /// <summary>
    /// Re-enables voice and unmutes vehicles; sounds stopped by OnVoiceOn are not restarted here.
    /// </summary>
    public void OnVoiceOff()
    {
        CGame.Instance.player.IsVoiceEnabled = true;

        ReInitSoundButtons();
        InitOkButtons();

        Vehicle.MuteVehicles (false);
    }





    void OnBtn_MusicOn_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if ((ptr.targetObj as UIButton).IsReleaseEnabled == false) return;
                OnMusicOn();
                break;
        }
    }

    /// <summary>
    /// Disables music and stops the menu music straight away.
    /// </summary>
    public void OnMusicOn()
    {
        CGame.Instance.player.IsMusicEnabled = false;

        ReInitSoundButtons();
        InitOkButtons();

        SoundManager.Instance.StopMenuMusic();
    }


    void OnBtn_MusicOff_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if ((ptr.targetObj as UIButton).IsReleaseEnabled == false) return;
                OnMusicOff();
                break;
        }
    }

    /// <summary>
    /// Enables music and starts the menu music again.
    /// </summary>
    public void OnMusicOff()
    {
        CGame.Instance.player.IsMusicEnabled = true;

        ReInitSoundButtons();
        InitOkButtons();

        SoundManager.Instance.PlayMenuMusic();
    }


    void OnBtn_BloodOn_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if ((ptr.targetObj as UIButton).IsReleaseEnabled == false) return;
                OnBloodOn();
                break;
        }
    }

    /// <summary>
    /// Disables blood; only the stored flag and the visible buttons change here.
    /// </summary>
    void OnBloodOn()
    {
        CGame.Instance.player.IsBloodEnabled = false;

        ReInitBloodButtons();
        InitOkButtons();
    }

    void OnBtn_BloodOff_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if ((ptr.targetObj as UIButton).IsReleaseEnabled == false) return;
                OnBloodOff();
                break;
        }
    }

    /// <summary>
    /// Enables blood by the same steps as OnBloodOn.
    /// </summary>
    void OnBloodOff()
    {
        CGame.Instance.player.IsBloodEnabled = true;

        ReInitBloodButtons();
        InitOkButtons();
    }

    void OnBtn_ICloud_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE:
                if ((ptr.targetObj as UIButton).IsReleaseEnabled == false) return;
                OnICloud();
                break;
        }
    }

    /// <summary>
    /// Stores 0 under CloudEnabled, then merges the cloud data into the player only when
    /// GetCloudData returns a non-null, non-empty string. GetCloudData is called up to three times.
    /// </summary>
    void OnICloud()
    {
        PlayerPrefs.SetInt("CloudEnabled", 0);

        if (PluginManager.core.GetCloudData() != null && PluginManager.core.GetCloudData() != string.Empty)
        {
            CGame.Instance.player.MergeData(PluginManager.core.GetCloudData());
        }
    }

    #endregion
}
