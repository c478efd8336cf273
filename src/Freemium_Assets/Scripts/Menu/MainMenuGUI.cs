/*
 * Drives the main menu screen. Init wires the button handlers, localizes the labels, places the
 * buttons relative to the screen centre, fades the top and bottom groups in and starts a rising
 * story text. Start and OnGUI gate a one-time name entry on the PlayerPrefs flag PlayerNameNum,
 * keeping bt and the check18 popup hidden until a non-empty name is submitted. Button presses
 * reach the same action methods both through per-button input delegates and through the
 * OnPressInput hooks registered in the base class's OK-button list. Update scrolls five sky layers
 * at different speeds, and the social login event refreshes the Facebook buttons until OnDestroy
 * unsubscribes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMenuGUI : GUIMenu {
    public GameObject go_top_comps;
    public GameObject go_bottom_comps;
    public UIButton btn_options;
    public UIButton btn_leaderboard;
    public UIButton btn_stats;
    public UIButton btn_facebook_login;
    public UIButton btn_facebook_logout;
    public UIButton btn_moregames;
    public UIButton btn_play;
    public GameObject go_trees;
    public SpriteText lbl_play;
    public PackedSprite ps_koszPrefab;
    public MeshRenderer sky1;
    public MeshRenderer sky2;
    public MeshRenderer sky3;
    public MeshRenderer sky4;
    public MeshRenderer sky5;

    /// <summary>
    /// Lines of the localized MAINMENU_story text split on newlines; PlayStory shows them in order,
    /// one per label slot.
    /// </summary>
    private string[] story;
    /// <summary>
    /// Label pool for PlayStory; each slot's entry in storyLabelLifeTimes holds the Time.time at
    /// which that label expires, and 0 marks the slot as free.
    /// </summary>
    public SpriteText[] storyLabels;
    private float[] storyLabelLifeTimes;
    /// <summary>
    /// Seconds PlayShowAnim waits after the fade finishes before it registers the OK buttons.
    /// </summary>
    private float _showAnimSpeed = 0.1f;

    private string PlayerName = string.Empty;
    private bool exit = true;
    /// <summary>
    /// Cleared once a name is submitted, which stops OnGUI drawing the entry box for the rest of
    /// this menu's life.
    /// </summary>
    private bool exitname = true;

    //로그인하면 안나옴
    private bool PlayerNameBool;

    private Texture2D Bgr;
    private Texture2D SignIn;
    private Texture2D Text;
    private Texture2D route;

    public GameObject bt;
    /// <summary>
    /// Copy of the PlayerPrefs flag: 0 means no name has been entered yet and 1 means one has; any
    /// other value leaves PlayerNameBool false and bt unchanged.
    /// </summary>
    private int PlayerNameNum;

    public PopupLayer pop;

    public GUISkin myskin;

    /// <summary>
    /// Order matters here: InitButtons and ReInitFacebookButtons set the handlers before the OK
    /// list is built, story must be filled before PlayStory reads it, and the social subscription
    /// made here is removed in OnDestroy.
    /// </summary>
    public void Init() {
        SoundManager.Instance.PlayMenuMusic();
        InitButtons();
        InitLabels();
        ReInitFacebookButtons();

        lbl_play.SetText(Localization.Localize("MAINMENU_play").ToUpper());
        story = Localization.Localize("MAINMENU_story").Split('\n');

        PositionThis();
        // The fade-in coroutine is hosted on CGame rather than on this object, so its lifetime
        // follows CGame; PlayStory below runs on this menu and stops with it.
        CGame.Instance.StartCoroutine(PlayShowAnim());

        //@mod
        if(PluginManager.social != null)
            PluginManager.social.OnLoggedIn += OnFacebookLoggedIn;

        //@mod
        InitBackButton(CGame.popupLayer.ShowQuitPopupGUI);
        StartCoroutine(PlayStory());
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        // Pairs with the subscription in Init so the social plugin stops calling back into a
        // destroyed menu.
        if(PluginManager.social != null)
            PluginManager.social.OnLoggedIn -= OnFacebookLoggedIn;
    }

	/* --------------------------------------------------------------------*/
	/* 어웨이크*/
	void Awake () {
		base.Awake();

		// Each sky layer starts at a random horizontal offset in [0,1], so the backdrop differs on
		// each visit; Update scrolls on from there.
		sky1.material.mainTextureOffset = new Vector2(Random.value, 0f);
		sky2.material.mainTextureOffset = new Vector2(Random.value, 0f);
		sky3.material.mainTextureOffset = new Vector2(Random.value, 0f);
		sky4.material.mainTextureOffset = new Vector2(Random.value, 0f);
		sky5.material.mainTextureOffset = new Vector2(Random.value, 0f);
	}
	
	//로그인 입력 란 존재 유무에 따른 함수
	void Start () {
		base.Start ();
		// Requests a full-screen ad with the game_launch placement each time this menu starts.
		PluginManager.ads.ShowFullscreenAd("game_launch");
		
		PlayerNameNum = PlayerPrefs.GetInt("PlayerNameNum", 0);
		
		// First launch (flag 0): show the name entry, hide bt, and find the PopupLayer under the
		// CGame object so its check18 popup stays hidden until a name is submitted.
		if (PlayerNameNum == 0) {
			PlayerNameBool = true;
			bt.active = false;
			pop = GameObject.Find ("CGame").GetComponentInChildren<PopupLayer>();
			pop.check18GUI.gameObject.active = false;
		}
		else if (PlayerNameNum == 1) {
			PlayerNameBool = false;
			bt.active = true;
		}
	}


	/* ---------------------------------------------------------------------------------------------*/

	/* 입력 란*/
	void OnGUI () {
		GUI.skin = myskin;

		int Screenwidth = Screen.width;
		int Screenheight = Screen.height;

		route = Resources.Load("route") as Texture2D;
		// Drawn on every GUI pass in the top-right corner: x at 80% and width 15% of the screen, y
		// at 5% and height 10%.
		GUI.DrawTexture(new Rect(Screenwidth * 0.8f, Screenheight * 0.05f, Screenwidth * 0.15f, Screenheight * 0.1f), route);
		
		if (exitname == true && PlayerNameBool == true) {
			
			GUI.skin.textField.fontSize = 15;
			
			//텍스쳐
			Bgr = Resources.Load("Bgr") as Texture2D;
			SignIn = Resources.Load("SignIn") as Texture2D;
			Text = Resources.Load("Text") as Texture2D;
			
			GUI.skin.box.fixedHeight = 1.0f;
			GUI.skin.box.fixedWidth = 1.0f;
			
			// The texture and the text field share one rect, so the Text image sits behind the
			// editable field; at 1280x720 that rect starts at x = 1280/3.8*1.5 ≈ 505 and y =
			// 720/7.5*2.5 = 240, and it is about 450x72.
			GUI.DrawTexture(new Rect(Screenwidth / 3.8f * 1.5f, Screenheight / 7.5f * 2.5f, Screenwidth * 0.35125f, Screenheight * 0.1f), Text);
			// The field keeps at most 30 characters; its return value replaces PlayerName on each
			// pass, which is how immediate-mode GUI keeps the typed text.
			PlayerName = GUI.TextField (new Rect (Screenwidth / 3.8f * 1.5f, Screenheight / 7.5f * 2.5f, Screenwidth * 0.35125f, Screenheight * 0.10f), PlayerName, 30);
			
			// Submit button; at 1280x720 its rect starts near (640, 403). "button_1" is the style
			// name looked up in myskin.
			if (GUI.Button(new Rect(Screenwidth / 3.8f * 1.9f, Screenheight / 7.5f * 4.2f, Screenwidth * 0.12125f, Screenheight * 0.1f), "",  "button_1")) {
				// Empty input is ignored. A valid submit stores flag 1 so Start skips the entry on
				// later launches, shows bt and the check18 popup, and registers the OK buttons
				// again.
				if (PlayerName != null && PlayerName != "") {
					exitname = false;
					PlayerPrefs.SetInt("PlayerNameNum", 1);
					bt.active = true;
					InitOkButtons();
					pop.check18GUI.gameObject.active = true;
					
				}
			}
		}
	}

	/* --------------------------------------------------------------------*/
	private IEnumerator PlayShowAnim() {
        // The top and bottom groups stay hidden until ShowFadeGUI(true) completes, then reappear;
        // the OK buttons are registered only after a further _showAnimSpeed wait.
        go_top_comps.SetActive(false);
        go_bottom_comps.SetActive(false);
		yield return CGame.Instance.StartCoroutine(CGame.menuLayer.ShowFadeGUI(true));

        if(go_top_comps!=null)
            go_top_comps.SetActive(true);
        if(go_bottom_comps!=null)
            go_bottom_comps.SetActive(true);

        yield return new WaitForSeconds(_showAnimSpeed);
        InitOkButtons();        
	}

    /// <summary>
    /// After a 2 s delay, shows story lines through the label pool, polling every 0.02 s. Each
    /// label lives 10 s, rising 15 units per second from y=0 to y=150; its alpha ramps in over the
    /// first 2 s and out over the last 2 s. For example, with 9 s left a label sits at y = 15 with
    /// alpha 0.5. The loop ends after a pass in which no label is alive and no new line was
    /// started.
    /// </summary>
    private IEnumerator PlayStory() {
        storyLabelLifeTimes = new float[storyLabels.Length];
        float nextLabelTime = 0f;
        int curStoryIdx = 0;

        yield return new WaitForSeconds(2);

        bool isEnded = false;
        while(!isEnded) {

            // While the check18 popup is showing, nothing updates, isEnded stays false and the
            // loop keeps waiting.
            if(!CGame.popupLayer.HasCheck18GUI())
            {

                isEnded = true;
                for(int i=0; i<storyLabelLifeTimes.Length; i++) {
                    if(storyLabelLifeTimes[i]>0) {
                        isEnded = false;

                        //update story position
                        float timeLeft = storyLabelLifeTimes[i]-Time.time;
                        if(timeLeft<=0) storyLabelLifeTimes[i]=0;

                        if(storyLabelLifeTimes[i]==0)
                            storyLabels[i].gameObject.SetActive(false);

                        // Only the alpha is changed below; the RGB stays fixed for the label's
                        // whole life.
                        Color c= new Color(0.5f, 0, 0.06f, 0);

                        storyLabels[i].transform.localPosition = new Vector3(0, (10-timeLeft)*15, 0);

                        if(timeLeft<2) c.a = timeLeft/2;
                        else if(timeLeft>8) c.a = (10-timeLeft)/2;
                        else c.a = 1;
                        storyLabels[i].Color = c;
                    }
                }

                // A new line starts at most every 2 s and only in a free slot (lifetime 0).
                // curStoryIdx advances only when a slot is found, so when every label is busy the
                // line waits for the next tick.
                if(nextLabelTime<Time.time && curStoryIdx<story.Length) {
                    for(int i=0; i<storyLabelLifeTimes.Length; i++) {
                        if(storyLabelLifeTimes[i]==0) {
                            //display story line
                            storyLabelLifeTimes[i] = Time.time+10;
                            storyLabels[i].SetText(story[curStoryIdx++]);
                            storyLabels[i].Color = new Color(1,0,0,0);
                            storyLabels[i].SetCharacterSize(35);
                            storyLabels[i].gameObject.SetActive(true);
                            break;
                        }
                    }

                    //set interval - 2seconds
                    nextLabelTime = Time.time+2;
                    // Keeps the loop alive through the pass that started a line, even if no label
                    // was alive before it.
                    isEnded = false;
                }
            }

            yield return new WaitForSeconds(0.02f);
        }
    }

    private void InitLabels() {
        btn_moregames.spriteText.SetText(Localization.Localize("BUTTON_moregames"));
    }

	/* --------------------------------------------------------------------*/
	private void InitButtons() {
        // These delegates and the OnPressInput hooks set in InitOkButtons lead to the same action
        // methods; the more-games and stats buttons are then hidden.
        btn_options.SetInputDelegate(OnBtn_Options_Input);
        btn_stats.SetInputDelegate(OnBtn_Stats_Input);
        btn_leaderboard.SetInputDelegate(OnBtn_Leaderboard_Input);
        btn_facebook_login.SetInputDelegate(OnBtn_Facebook_Input);
        btn_facebook_logout.SetInputDelegate(OnBtn_Facebook_Input);
        btn_moregames.AddInputDelegate(OnBtn_MoreGames_Input);
        btn_play.SetInputDelegate(OnBtn_Play_Input);
        btn_moregames.gameObject.SetActive(false);
        btn_stats.gameObject.SetActive(false);
	}

	private void InitKosz() {
		PackedSprite spr = Instantiate(ps_koszPrefab) as PackedSprite;
		spr.transform.parent = transform;
		spr.transform.localPosition = new Vector3(0, 0, 1);
		spr.SetSize(GfxSettings.Instance().GetScreenWidth()+2,GfxSettings.Instance().GetScreenHeight()+2);
	}

    private void ReInitFacebookButtons() {
        if(PluginManager.social!=null) {
            btn_facebook_login.gameObject.SetActive(!PluginManager.social.IsLoggedIn(eSocialAdapter.Facebook));
            btn_facebook_logout.gameObject.SetActive(PluginManager.social.IsLoggedIn(eSocialAdapter.Facebook));
        }

        btn_facebook_login.gameObject.SetActive(false);
	    btn_facebook_logout.gameObject.SetActive(false);

		InitOkButtons();
    }

    /// <summary>
    /// Rebuilds the base class's OK-button list in a fixed order that starts with play. The
    /// previous selection index is kept if there is one; otherwise index 0, the play button, is
    /// selected.
    /// </summary>
    private void InitOkButtons() {
        btn_play.OnPressInput = OnPlay;
        btn_options.OnPressInput = OnOptions;
        btn_stats.OnPressInput = OnStats;
        btn_leaderboard.OnPressInput = OnLeaderBoard;
        btn_facebook_login.OnPressInput = OnFacebook;
        btn_facebook_logout.OnPressInput = OnFacebook;
        btn_moregames.OnPressInput = OnMoreGames;

        List<UIButton> okBtns = new List<UIButton> {
            btn_play, btn_options, btn_leaderboard, btn_stats, btn_facebook_login, btn_facebook_logout, btn_moregames};
		InitOkButtons(okBtns, _selectedOkButton>=0 ? _selectedOkButton : 0);
    }

    /// <summary>
    /// Positions are offsets from the screen centre reported by GfxSettings. For a 1280x720 screen,
    /// hWidth=640 and hHeight=360, which puts more games at (480,-305), options at (-640,305),
    /// leaderboard at (-740,305) and both Facebook buttons at (-480,-305); each button keeps its z.
    /// </summary>
    private void PositionThis() {
        float hWidth = GfxSettings.Instance().GetScreenWidth()/2f;
        float hHeight = GfxSettings.Instance().GetScreenHeight()/2f;

        btn_moregames.transform.position = new Vector3(hWidth-160, -hHeight+55, btn_moregames.transform.position.z);
        btn_options.transform.position = new Vector3(hWidth-1280, hHeight-55, btn_options.transform.position.z);
        btn_leaderboard.transform.position = new Vector3(-hWidth-100, hHeight-55, btn_leaderboard.transform.position.z);
        btn_facebook_login.transform.position = new Vector3(-hWidth+160, -hHeight+55, btn_facebook_login.transform.position.z);
        btn_facebook_logout.transform.position = new Vector3(-hWidth+160, -hHeight+55, btn_facebook_logout.transform.position.z);

        go_trees.transform.localPosition = new Vector3(hWidth, -15, -98);
    }

	/* --------------------------------------------------------------------*/
	/* 업데이트*/
	void Update () {
		// The layers scroll left at different rates per second, giving a parallax effect. At
		// 0.005, sky1 moves one full texture width every 200 s; at 0.0007, sky4 takes about 1430
		// s.
		sky1.material.mainTextureOffset =  sky1.material.mainTextureOffset - Vector2.right * 0.005f  * Time.deltaTime;
		sky2.material.mainTextureOffset =  sky2.material.mainTextureOffset - Vector2.right * 0.002f  * Time.deltaTime;
		sky3.material.mainTextureOffset =  sky3.material.mainTextureOffset - Vector2.right * 0.0008f  * Time.deltaTime;
		sky4.material.mainTextureOffset =  sky4.material.mainTextureOffset - Vector2.right * 0.0007f  * Time.deltaTime;
		sky5.material.mainTextureOffset =  sky5.material.mainTextureOffset - Vector2.right * 0.0009f  * Time.deltaTime;
	}

    private void OnClose() {
        // Plays the legacy Animation clips on both groups; OnPlay calls this before it closes the
        // menu.
        go_top_comps.animation.Play("HideAnimTop");
        go_bottom_comps.animation.Play("HideAnimBottom");
    }

	private void OnBtn_Play_Input(ref POINTER_INFO ptr) {
		switch (ptr.evt) {
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
                // This handler plays the button sound itself because OnPlay, unlike the other
                // action methods, does not play it.
                SoundManager.Instance.PlayMenuButtonSound();
                OnPlay();
				break;
		}
	}

    /// <summary>
    /// Leaving the menu: play the hide animations, close this GUI, open the garage, then run the
    /// daily bonus check.
    /// </summary>
    private void OnPlay() {
        OnClose();
        CGame.menuLayer.CloseMainMenuGUI();
        CGame.menuLayer.ShowGarageGUI();
        CGame.Instance.CheckDailyBonus();
    }

	/* --------------------------------------------------------------------*/
	private void OnBtn_Options_Input(ref POINTER_INFO ptr) {
		switch (ptr.evt) {
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
				// The press is ignored while the button's release is disabled.
				if(!((UIButton)ptr.targetObj).IsReleaseEnabled) return;
				OnOptions();
				break;
		}
	}

	private void OnOptions() {
		SoundManager.Instance.PlayMenuButtonSound();
		CGame.popupLayer.ShowOptionsGUI();
	}

	/* --------------------------------------------------------------------*/
	private void OnBtn_Leaderboard_Input(ref POINTER_INFO ptr) {
		switch (ptr.evt) {
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
				if(!((UIButton)ptr.targetObj).IsReleaseEnabled) return;
				OnLeaderBoard();
				break;
		}
	}

	private void OnLeaderBoard() {
		SoundManager.Instance.PlayMenuButtonSound();
	}

	/* --------------------------------------------------------------------*/
	private void OnBtn_Stats_Input(ref POINTER_INFO ptr) {
		switch (ptr.evt) {
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
				if(!((UIButton)ptr.targetObj).IsReleaseEnabled) return;
                OnStats();
				break;
		}
	}

	private void OnStats() {
		SoundManager.Instance.PlayMenuButtonSound();
		CGame.popupLayer.ShowUserStatisticGUI();
	}

	/* --------------------------------------------------------------------*/
	private void OnBtn_MoreGames_Input(ref POINTER_INFO ptr) {
		switch (ptr.evt) {
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
				if(!((UIButton)ptr.targetObj).IsReleaseEnabled) return;
                OnMoreGames();
				break;
		}
	}

    private void OnMoreGames() {
		SoundManager.Instance.PlayMenuButtonSound();
        // With no network reachability, the localized no-internet popup is shown instead of the
        // more-games screen.
        if(Application.internetReachability==NetworkReachability.NotReachable) {
            CGame.popupLayer.ShowInfoPopupGUI(Localization.Localize("POPUP_no_internet"));
        }
        else
            PluginManager.ads.ShowMoreGames();
    }

    /* --------------------------------------------------------------------*/
    private void OnBtn_Facebook_Input(ref POINTER_INFO ptr) {
		switch (ptr.evt) {
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
				if(!((UIButton)ptr.targetObj).IsReleaseEnabled) return;
                OnFacebook();
				break;
		}
	}

    private void OnFacebook() {
        SoundManager.Instance.PlayMenuButtonSound();
        if(Application.internetReachability==NetworkReachability.NotReachable) {
            CGame.popupLayer.ShowInfoPopupGUI(Localization.Localize("POPUP_no_internet"));
        }
        else {
            // Toggles the Facebook session based on the current login state, then refreshes the
            // buttons; a login that completes later also arrives through OnFacebookLoggedIn.
            if(!PluginManager.social.IsLoggedIn(eSocialAdapter.Facebook))
                PluginManager.social.Login(eSocialAdapter.Facebook);
            else
                PluginManager.social.Logout(eSocialAdapter.Facebook);
            ReInitFacebookButtons();
        }
    }

    // @mod
    private void OnFacebookLoggedIn(eSocialAdapter adapter) {
        // Only Facebook logins refresh the buttons; events from other adapters are ignored.
        if(adapter!=eSocialAdapter.Facebook)
            return;

        ReInitFacebookButtons();
    }
}
