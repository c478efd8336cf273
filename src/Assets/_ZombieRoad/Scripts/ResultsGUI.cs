/*
 * Runs the end-of-run results screen. Init logs bucketed run stats to analytics, shows an ad,
 * stores the results and selected vehicle, builds the child panels and places them, then starts
 * PlayShowAnim on CGame's coroutine runner. That coroutine reveals the friend ranking, the cash
 * payout and the buttons one by one, playing the "Remeges" animation and sound at each step until
 * _isSkipAnimation is set, either by a mouse release in Update or when the sequence ends.
 * OK-button navigation, the back handler and offer popups are set up only after the reveal
 * finishes. Button presses lead to handlers that upgrade the vehicle, restart the mode, open the
 * garage or show popups, and a successful upgrade calls Refresh to redraw prices, bars and cash.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;




public class ResultsGUI : GUIMenu {
	/*
	 * Variables
	 */
	public UIButton btn_bgr;
	
	public UIButton btn_garage;
	public UIButton btn_restart;
	public UIButton btn_share;
	
	public SpriteText lbl_title;
	public SpriteText lbl_share_highscore_coin;
	
	public GameObject go_cash_comps;
	public SpriteText lbl_cash_val;
	public SpriteText lbl_cash_title; 	
	public SpriteText lbl_cash_distance_title;
	public SpriteText lbl_cash_distance_value;
	public SpriteText lbl_cash_coinpickup_title;
	public SpriteText lbl_cash_coinpickup_value;
	public SpriteText lbl_cash_overtake_value;
	
	public GameObject go_score_comps;
	public SpriteText lbl_score_val;
	public SpriteText lbl_score_title;
	
	public SpriteText lbl_newhiscore;
	public PackedSprite ps_newhiscore;
	
	public UIButton btn_armor;
	public UIButton btn_fuel;
	
	public PackedSprite ps_upgrade_armor_price;
	public PackedSprite ps_upgrade_fuel_price;
	public SpriteText lbl_upgrade_armor_price;
	public SpriteText lbl_upgrade_fuel_price;
	
	public UIProgressBar pb_upgrade_armor_lvl;
	public UIProgressBar pb_upgrade_fuel_lvl;
	
	public PackedSprite ps_share_highscore_coin;
	
	public GameObject go_friends_comps;
	public UserCashInfoGUI userCashInfoGUIPrefab; //Prefab
	private UserCashInfoGUI userCashInfoGUI;
	public NotificationGUI p_NotificationGUI; // Prefab
	private NotificationGUI garage_notificationGUI;
	public ResultsFriendGUI p_resultsFriendGUI; // Prefab
	public ResultsCoinParticles p_coinParticlesScript; // Prefab
	private ResultsCoinParticles coinParticlesScript;
	public EnergiePanelGUI p_EnergiePanelGUI; // Prefab
	private EnergiePanelGUI energiePanelGUI;
	/// <summary>
	/// Name pools for the three friend rows. InitFriendsComp indexes each at a random position, so
	/// each list must hold at least one entry by then or the lookup throws.
	/// </summary>
	public List<string> _onename = new List<string>(){
		
	};
	public List<string> _twoname = new List<string>(){
		
	};
	public List<string> _threename = new List<string>(){
		
	};
		
	private Results _results;
	/// <summary>
	/// While false, PlayRemeges(false) plays and the reveal coroutines wait between steps. Once
	/// true, those waits are skipped and the non-forced animation is silent.
	/// </summary>
	private bool _isSkipAnimation;
	/// <summary>
	/// Delay in seconds between revealing successive buttons in PlayShowAnim.
	/// </summary>
	private float _showAnimSpeed = 0.065f;
	
	private Vehicle.VehicleParams _selectedVehicleParams;
	/// <summary>
	/// Copied from results.Score in Init and written to menumbel on every frame.
	/// </summary>
	private int PlayScore;
	
	//friends
	public TextMesh onename;
	public TextMesh twoname;
	public TextMesh threename;
	
	public TextMesh onenumbel;
	public TextMesh twonumbel;
	public TextMesh threenumbel;
	
	public TextMesh menumbel;

	
	public void Init(Results results) {
		int rangeStart;
		string range;
		int comboRangeStart;
		string comboRange;
		

		// Integer division floors to a multiple of 20, so 47 kills gives rangeStart 40 and the
		// label "40-60".
		rangeStart = results.Kills / 20 * 20;
		range = rangeStart + "-" + (rangeStart + 20);
		PluginManager.analytics.TrackEvent(eEvent.air_toCollectCash, new Dictionary<string, string> { { "value", range } });
		
		
		// Same bucketing in steps of 1000: a distance of 2350 becomes "2000-3000".
		rangeStart = results.Distance / 1000 * 1000;
		range = rangeStart + "-" + (rangeStart + 1000);
		PluginManager.analytics.TrackEvent(eEvent.air_howFar, new Dictionary<string, string> { { "value", range } });
		
		// The combo bucket is only reported when this run set a combo record.
		if (results.IsComboRecord)
		{
			comboRangeStart = results.Combo / 20 * 20;
			comboRange = comboRangeStart + "-" + (comboRangeStart + 20);
			PluginManager.analytics.TrackEvent(eEvent.air_combo, new Dictionary<string, string> { { "value", comboRange } });
		}
		
		PluginManager.ads.ShowFullscreenAd("results_screen");
		CGame.Instance.player.RefreshUnlockedWeapons();
		
		// These fields must be set before the Init calls below, because InitVehicleInfos and
		// InitUpgradePriceComponents read _selectedVehicleParams.
		_results 					= results;
		PlayScore					= results.Score;
		_isSkipAnimation 			= false;
		_selectedVehicleParams		= Vehicle.vehicleParams[CGame.Instance.player.SelectedVehicleID];
		
		InitButtons();
		InitLabels();
		InitCoinParticles();
		InitVehicleInfos();
		InitUserCashInfoGUI();
		InitEnergiePanelGUI();
		
		RefreshGameCenterButton();
		// Must follow InitUserCashInfoGUI and InitEnergiePanelGUI, since it moves the panels they
		// create and overrides their initial localPosition.
		PositionThis();

		
		// The coroutine runs on CGame.Instance rather than on this component, so disabling this
		// menu's object does not stop the reveal.
		CGame.Instance.StartCoroutine(PlayShowAnim());
	}
	
	/// <summary>
	/// Fallback leaderboard points, used when PlayerPrefs has no stored value under the matching
	/// key.
	/// </summary>
	int oneinitialPoints = 128415;
	int twoinitialPoints = 116542;
	int threeinitialPoints = 109373;
	/*
	 * Monobehaviour
	 */
	void Start(){
		base.Start();
		// Values are stored as strings. int.Parse throws a FormatException if a stored string is
		// not an integer.
		oneinitialPoints = int.Parse(PlayerPrefs.GetString("oneinitialPoint", oneinitialPoints.ToString()));
		twoinitialPoints = int.Parse(PlayerPrefs.GetString("twoinitialPoint", twoinitialPoints.ToString()));
		threeinitialPoints = int.Parse(PlayerPrefs.GetString("threeinitialPoint", threeinitialPoints.ToString()));
	}
	
	bool _isShowedOfferDoubleCash;
	bool _isShowedOfferFacebookLike;
	bool _isShowedTripleKey;
	
	void Update() {
		menumbel.text = PlayScore.ToString();
	    // The first mouse release during the reveal plays one last Remeges and then switches to
	    // skip mode. After that, this check stays off for the rest of the screen.
	    if (!_isSkipAnimation && Input.GetMouseButtonUp(0)) {
	        PlayRemeges();
	        _isSkipAnimation = true;
		}

		// Friend scores are re-read from PlayerPrefs every frame, falling back to the in-memory
		// defaults loaded in Start.
		onenumbel.text = PlayerPrefs.GetString("oneinitialPoint", oneinitialPoints.ToString());
		twonumbel.text = PlayerPrefs.GetString("twoinitialPoint", twoinitialPoints.ToString());
		threenumbel.text = PlayerPrefs.GetString("threeinitialPoint", threeinitialPoints.ToString());
	}
	
	private IEnumerator PlayShowAnim() {
		// Every button starts hidden so the coroutine can switch them on one at a time below.
		btn_garage.gameObject.SetActive(false);
		btn_restart.gameObject.SetActive(false);
		btn_share.gameObject.SetActive(false);
		lbl_newhiscore.gameObject.SetActive(false);
		ps_newhiscore.gameObject.SetActive(false);
		btn_armor.gameObject.SetActive(false);
		btn_fuel.gameObject.SetActive(false);
		
		go_friends_comps.SetActive(false);
		
		PlayRemeges();
		// Yielding on a nested StartCoroutine makes the reveal wait until the friend list
		// coroutine has finished.
		yield return CGame.Instance.StartCoroutine(InitFriendsComp());
		PlayRemeges();
		if (!_isSkipAnimation) yield return new WaitForSeconds(0.2f);
		
		yield return CGame.Instance.StartCoroutine(InitScoreComps());
		
		PlayRemeges();
		yield return CGame.Instance.StartCoroutine(InitCashComps());
		
		PlayRemeges();
		if (!_isSkipAnimation) yield return new WaitForSeconds(_showAnimSpeed);
		
		btn_fuel.gameObject.SetActive(true);
		PlayRemeges();
		if (!_isSkipAnimation) yield return new WaitForSeconds(_showAnimSpeed);
		
		btn_armor.gameObject.SetActive(true);
		PlayRemeges();
		if (!_isSkipAnimation) yield return new WaitForSeconds(_showAnimSpeed);
		
		btn_garage.gameObject.SetActive(true);
		// Shows the weapon upgrade count as a badge on the garage button once it becomes visible.
		btn_garage.GetComponent<ZButton>().SetNotification(CGame.Instance.player.GetWeaponUpgradeCount());
		if (!_isSkipAnimation) yield return new WaitForSeconds(_showAnimSpeed);
		
		btn_restart.gameObject.SetActive(true);
		PlayRemeges();
		
		
		
		
		// Forces skip mode at the end so later non-forced PlayRemeges calls stay silent and Update
		// stops watching for the skip click.
		_isSkipAnimation = true;
		// Runs again because InitCashComps has just credited the reward, which can make an upgrade
		// affordable now and trigger its tutorial.
		InitUpgradePriceComponents();
		// OnPressInput handlers and the selected OK button are set only after every button is
		// visible.
		InitOkButtons();
		
		InitBackButton(OnRestart);
		
		// Offers come last, so any popup appears over the fully revealed screen.
		ShowOffers();
	}
	
	public void PlayRemeges() {
		PlayRemeges(false);
	}
	
	/// <summary>
	/// force bypasses the skip flag. Without it, the animation and shot sound play only while the
	/// reveal is still animating.
	/// </summary>
	public void PlayRemeges(bool force) {
		if (!_isSkipAnimation || force) {
			btn_bgr.animation.Play("Remeges");
			SoundManager.Instance.Play2DSound(SoundManager.eSounds.Menu_Shot, SoundManager.Instance.transform, 1f, 1f);
		}
	}
	
	 
	/*
	 * Init
	 */
	private void InitLabels() {
		btn_restart.spriteText.SetText(Localization.Localize("BUTTON_drive"));
		btn_garage.spriteText.SetText(Localization.Localize("BUTTON_garage"));
		
		lbl_title.SetText(Localization.Localize("RESULTS2_title"));
		
		lbl_score_title.SetText(Localization.Localize("RESULTS2_score_title"));
		lbl_score_val.SetText("0");
		
		lbl_cash_title.SetText(Localization.Localize("RESULTS2_cash_title"));
		lbl_cash_val.SetText("0");
		lbl_cash_distance_title.SetText(Localization.Localize("RESULTS2_distance_title"));
		lbl_cash_coinpickup_title.SetText(Localization.Localize("RESULTS2_coinpickup_title"));
		
		lbl_share_highscore_coin.SetText(Smile.FONT_COLOR_RESULTS_YELLOW + "+");
		
	}
	
	/// <summary>
	/// Pointer delegates for the five buttons. Each handler reacts to RELEASE or TAP, and only when
	/// the button's IsReleaseEnabled is true.
	/// </summary>
	private void InitButtons() {
		btn_garage.SetInputDelegate(OnBtn_Garage_Input);
        btn_restart.SetInputDelegate(OnBtn_Restart_Input);
        btn_share.SetInputDelegate(OnBtn_Share_Input);
		btn_armor.SetInputDelegate(OnBtn_Armor_Input);
		btn_fuel.SetInputDelegate(OnBtn_Fuel_Input);
	}
	 
	private void InitOkButtons() {
		btn_armor.OnPressInput 		=	OnArmor;
		btn_fuel.OnPressInput 		=	OnFuel;
		btn_garage.OnPressInput 	=	() => { 
			CGame.Instance.StartCoroutine(OnGarage());
		};
		btn_restart.OnPressInput 	= 	OnRestart;
		btn_share.OnPressInput 		=	OnShare;
		
		// Position in this list is the OK-button index: 0 garage, 1 share, 2 restart, 3 fuel, 4
		// armor, 5 energy upgrade, 6 IAP. The last two are null when their panel does not exist.
		List<UIButton> btn_list = new List<UIButton>(){
			btn_garage,
			btn_share,
			btn_restart,
			btn_fuel,
			btn_armor,
			(energiePanelGUI != null) ? energiePanelGUI.btn_upgrade : null,
			(userCashInfoGUI != null) ? userCashInfoGUI.btn_iap : null
		};
			
		// An active armor tutorial takes priority over the fuel tutorial. With neither active,
		// restart (index 2) is chosen only if no button is selected yet, so a call from Refresh
		// keeps the existing choice.
		if (TutorialSystem.HasActiveTutorialOnGUIById(Tutorial.eID.buy_upgrade_armor, this)) {
			_selectedOkButton = 4;
		} else if (TutorialSystem.HasActiveTutorialOnGUIById(Tutorial.eID.buy_upgrade_fuel, this)) {
			_selectedOkButton = 3;
		} else if (_selectedOkButton < 0){
			_selectedOkButton = 2;
		}
		
		
		
		InitOkButtons(btn_list, _selectedOkButton);
	}
	
	/*
	 * INIT COMPONENTS
	 */
	private IEnumerator InitScoreComps() {
		
		List<int> items = new List<int>();
		
		yield break;
	}
	
	private IEnumerator InitCashComps() {
		List<int> items = new List<int>();
		// Coins fly from the cash label to the cash icon of the user cash panel. InitCoinParticles
		// and InitUserCashInfoGUI must therefore have run first, as Init ensures.
		coinParticlesScript.Activate(_results.CashReward, lbl_cash_val.transform.position, userCashInfoGUI.btn_cash_icon.transform.position);
		int lastCash = 0;
		// Cash grows by the difference between consecutive list values, so the total credited
		// equals the last value. For example, 40, 80, 120 adds 40 three times. Skipping mid-loop
		// credits the remaining steps without delay.
		foreach (int c in Util.CreateIntList(_results.CashReward)) {
			CGame.Instance.player.Cash += c - lastCash;
			lastCash = c;
			if (!_isSkipAnimation) yield return new WaitForSeconds(0.05f);
		}
		  
		// All three values are zero, so the condition below holds and go_cash_comps is hidden.
		int endValue2 	  = 0;
		int endValue3 	  = 0;
		int endValue4 	  = 0;
		
		if ((endValue2<1)&&(endValue3<1)&&(endValue4<1)){
			go_cash_comps.SetActive(false);
		} else {
            lbl_cash_distance_value.SetText(PlayerPrefs.GetString("initialPlayScore", ""));
            lbl_cash_val.SetText(PlayerPrefs.GetString("cash", "")+"金钱x"+ PlayerPrefs.GetString("initialPlayScore", ""));
            lbl_cash_coinpickup_value.SetText(Util.FormatCash(0));
            lbl_cash_overtake_value.SetText(0.ToString() + "m");
			go_cash_comps.SetActive(true);
			yield return new WaitForSeconds(0.5f);
			
			PlayRemeges();
			if (!_isSkipAnimation) yield return new WaitForSeconds(0.5f);
		}
	}
	
	private IEnumerator InitFriendsComp() {
		
		// UnityEngine.Random.Range with ints excludes the upper bound, giving an index from 0 to
		// Count-1.
		int one=UnityEngine.Random.Range(0, _onename.Count);
		int two=UnityEngine.Random.Range(0, _twoname.Count);
		int three=UnityEngine.Random.Range(0, _threename.Count);
		
		onename.text=_onename[one];
		twoname.text=_twoname[two];
		threename.text=_threename[three];

		go_friends_comps.SetActive(true);
		
		List<Score> scores = null;
		
		// City_Distance is used for any loaded level other than desert, city or winter, each of
		// which maps to its score board.
		eLeaderboard leaderBoard = eLeaderboard.City_Distance;
		switch (Application.loadedLevel){
			case (int)CGame.eApplicationLevels.desert:
				leaderBoard = eLeaderboard.Desert_Score;
				break;
			case (int)CGame.eApplicationLevels.city:
				leaderBoard = eLeaderboard.City_Score;
				break;
			case (int)CGame.eApplicationLevels.winter:
				leaderBoard = eLeaderboard.Winter_Score;
				break;
		}
		
		if (PluginManager.social.GetScores(leaderBoard) == null) {
			scores = new List<Score>();
		} else {
			// Copies the plugin's scores into a new list, so adding the local entry and sorting
			// does not change the collection GetScores returned.
			scores = new List<Score>(PluginManager.social.GetScores(leaderBoard));
		}
		
		if (scores == null) {
			scores = new List<Score>();
		}
    
		// eigenen Score hinzufuegen
		Score me = new Score(new Leaderboard("id", "title", null), new SocialFriend("Me", "id", null), CGame.Instance.player.HiScore, 0);
		
		// The local entry carries the player's stored HiScore, not this run's score, and is found
		// again later by reference.
		scores.Add(me);
		
		// Sorts in descending order by score. List.Sort is not stable, so equal scores can end up
		// in any order.
		scores.Sort(delegate(Score f1, Score f2) { return f2.score.CompareTo(f1.score);});
		
		
		int selected = 0;
		// Creates one row per entry, ranked i+1. With scores 500, 300 (me) and 200, the local
		// entry lands at index 1, shows rank 2, and selected becomes 1.
		for (int i = 0; i < scores.Count; ++i) {
			ResultsFriendGUI rfg = (ResultsFriendGUI) Instantiate(p_resultsFriendGUI);
			rfg.Init(i+1, scores[i], (int)scores[i].score);
			
			if (scores[i] == me) {
				selected = i;
			}
		}
		
		CGame.Instance.StartCoroutine(RepositionItems(selected));
		
		PlayRemeges();
		if (!_isSkipAnimation) yield return new WaitForSeconds(0.5f);
		 
	}
	
	/// <summary>
	/// Reruns the whole friend setup, which creates a new set of ResultsFriendGUI rows on every
	/// call.
	/// </summary>
	public void RefreshGameCenterFriends() {
		CGame.Instance.StartCoroutine(InitFriendsComp());
	}
	public void RefreshGameCenterButton() {
		
	}
	
	private IEnumerator RepositionItems (int selected) {
		yield return new WaitForEndOfFrame();
	}



	
	private void InitUserCashInfoGUI() {
		
		userCashInfoGUI = (UserCashInfoGUI)Instantiate(userCashInfoGUIPrefab); //上部的金钱栏
		userCashInfoGUI.transform.parent = btn_bgr.transform;
		// PositionThis later replaces this position with one based on screen size.
		userCashInfoGUI.transform.localPosition = new Vector3(450, 320, -1); //设置位置
		userCashInfoGUI.Init();
		
		print("init");
		
	}

	public void RefreshUserCashInfoGUI() {
		if (userCashInfoGUI != null) {
			userCashInfoGUI.Refresh();
		}
		
		print("RefreshUserCashInfoGUI");
	}
	
	public UserCashInfoGUI GetUserCashInfoGUI() {
		return userCashInfoGUI;
	}
	
	public void RefreshLevel(){
		
	}
	
	private void InitNotificationGUI() {
		if (garage_notificationGUI == null) {
			garage_notificationGUI = (NotificationGUI) Instantiate(p_NotificationGUI);
			garage_notificationGUI.transform.parent = btn_garage.transform;
			garage_notificationGUI.transform.localPosition = new Vector3(140, 35, -1);
		}
		// The garage badge counter is refreshed on every call, while the NotificationGUI itself is
		// created only the first time.
		garage_notificationGUI.SetCounter(CGame.Instance.player.GetAvailableUpgradeCount());
	}
	
	private void InitCoinParticles() {
		coinParticlesScript = (ResultsCoinParticles) Instantiate(p_coinParticlesScript);
		// Parented to this menu so the particles move and are destroyed with it.
		coinParticlesScript.transform.parent = transform;
		coinParticlesScript.transform.localPosition = new Vector3(0, 0, -5);
	}
	
	public void InitEnergiePanelGUI() {
		energiePanelGUI = (EnergiePanelGUI)Instantiate(p_EnergiePanelGUI);
		energiePanelGUI.transform.parent = btn_bgr.transform;
		energiePanelGUI.transform.localPosition = new Vector3(450, 320, -1);
		energiePanelGUI.Init(false);
	}
	
	public void InitVehicleInfos() {
		// The cast to float avoids integer division. Level 3 with a maximum of 10 fills the bar to
		// 0.3 rather than 0.
		float upgradeLvl = (float)CGame.Instance.player.GetVehicleUpgrade
											(_selectedVehicleParams.ID, 
			                                 (int)Vehicle.eUpgradeType.Armor);
		pb_upgrade_armor_lvl.Value = upgradeLvl / Vehicle.MAX_VEHICLE_UPGRADE;
		
		// The Engine upgrade level drives the fuel bar and the fuel button.
		upgradeLvl = (float)CGame.Instance.player.GetVehicleUpgrade
									(_selectedVehicleParams.ID, 
			                         (int)Vehicle.eUpgradeType.Engine);
		pb_upgrade_fuel_lvl.Value = upgradeLvl / Vehicle.MAX_VEHICLE_UPGRADE;
		
			InitUpgradePriceComponents();
	}
	
	private void InitUpgradePriceComponents() {
		int lvlArmor	= CGame.Instance.player.GetVehicleUpgrade
									(_selectedVehicleParams.ID,
			                         (int)Vehicle.eUpgradeType.Armor);
		int lvlFuel		= CGame.Instance.player.GetVehicleUpgrade
									(_selectedVehicleParams.ID,
			                         (int)Vehicle.eUpgradeType.Engine);
		
		// ARMOR
		if (lvlArmor >= Vehicle.MAX_VEHICLE_UPGRADE) {
			// At the maximum level the price tag is hidden. Otherwise the current level indexes
			// price_armor, so that array needs an entry for every level below the maximum.
			ps_upgrade_armor_price.gameObject.SetActive(false);
		} else {
			ps_upgrade_armor_price.gameObject.SetActive(true);
			lbl_upgrade_armor_price.SetText( 
					Smile.FONT_COLOR_RESULTS_YELLOW + "" + Util.FormatCash(_selectedVehicleParams.price_armor[lvlArmor]));
			// When the next armor level is affordable, the buy_upgrade_armor tutorial is pointed
			// at the armor button.
			if (CGame.Instance.player.Cash >= _selectedVehicleParams.price_armor[lvlArmor]) {
				TutorialSystem.Show(Tutorial.eID.buy_upgrade_armor, this, new List<GameObject>(){btn_armor.gameObject});
			}
		}

		// FUEL
		if (lvlFuel >= Vehicle.MAX_VEHICLE_UPGRADE) {
			// Same rule for fuel: price_fuel is indexed by the current Engine upgrade level.
			ps_upgrade_fuel_price.gameObject.SetActive(false);
		} else {
			ps_upgrade_fuel_price.gameObject.SetActive(true);
			lbl_upgrade_fuel_price.SetText( 
					Smile.FONT_COLOR_RESULTS_YELLOW + "" + Util.FormatCash(_selectedVehicleParams.price_fuel[lvlFuel]));
						
			if (CGame.Instance.player.Cash >= _selectedVehicleParams.price_fuel[lvlFuel]) {
				TutorialSystem.Show(Tutorial.eID.buy_upgrade_fuel, this, new List<GameObject>(){btn_fuel.gameObject});
			}
		}
	}
	
	/// <summary>
	/// Shows at most one popup, and only from player level 2. Priority goes to a vehicle reminder,
	/// then a weapon reminder, then a 5% chance of a special offer. Because these are else-if
	/// branches, an overdue vehicle reminder with no qualifying vehicle blocks the weapon reminder
	/// on that call.
	/// </summary>
	private void ShowOffers() {
		// OFFER VEHICLE OR ARMOR/WEAPON UPGRADE
		if (CGame.Instance.player.Level >= 2) {
			if (CGame.Instance.player.ElapsedCarModifyDay >= Player.REMIND_VEHICLE_DAY) {
				List<Vehicle.VehicleParams> vehicles = new List<Vehicle.VehicleParams>();
				
				foreach (Vehicle.VehicleParams vp in Vehicle.vehicleParams.Values) {
        			if (!CGame.Instance.player.HasVehicle(vp.ID)) {
        				// Locked vehicles qualify only at twice the price. A locked vehicle
        				// costing 1000 needs 2000 cash, while an unlocked one needs 1000.
        				if (vp.unlockLevel > CGame.Instance.player.Level) {
        					if (CGame.Instance.player.Cash >= vp.price * 2) {
        						vehicles.Add(vp);
        					}
        				} else {
        					if (CGame.Instance.player.Cash >= vp.price){
        						vehicles.Add(vp);
        					}
        				}
					}
        		}

				if (vehicles.Count > 0) {
					Vehicle.VehicleParams vp = vehicles[UnityEngine.Random.Range(0, vehicles.Count)];
		            CGame.popupLayer.ShowRemindPopupGUI(vp.ID, Weapon.eWeaponID.None);
					// The day counter resets only when a reminder is actually shown, so it stays
					// overdue until some vehicle qualifies.
					CGame.Instance.player.ElapsedCarModifyDay = 0;
				}
			
		
			} else if (CGame.Instance.player.ElapsedWeaponModifyDay >= Player.REMIND_WEAPON_DAY) {
				List<Weapon.WeaponParams> buyableWeapons    = new List<Weapon.WeaponParams>();
				
			    foreach (Weapon.WeaponParams weap in Weapon.weaponParams.Values) {
					// Only owned weapons that are not None and still below the maximum upgrade
					// level are suggested.
					if (weap.ID != Weapon.eWeaponID.None && CGame.Instance.player.HasWeapon(weap.ID)
						&& CGame.Instance.player.GetWeaponUpgrade(weap.ID) < Weapon.MAX_WEAPON_UPGRADE) {
						buyableWeapons.Add(weap);
						    
					}
			    }
				
				if (buyableWeapons.Count > 0) {
					Weapon.WeaponParams weap = buyableWeapons[UnityEngine.Random.Range(0, buyableWeapons.Count)];
			        CGame.popupLayer.ShowRemindPopupGUI(Vehicle.eVehicleID.None, weap.ID);
					CGame.Instance.player.ElapsedWeaponModifyDay = 0;
				}
		   	
			} else {
				if (UnityEngine.Random.Range(0f, 1f) < 0.05f) {
					List<Vehicle.VehicleParams> vehicles = new List<Vehicle.VehicleParams>();
					
					foreach (Vehicle.VehicleParams vp in Vehicle.vehicleParams.Values) {
	        			if (!CGame.Instance.player.HasVehicle(vp.ID)) {
	        				if (vp.unlockLevel > CGame.Instance.player.Level) {
	        					// Unlike the reminder, the special offer picks vehicles the player
	        					// cannot afford. These are vehicles whose price, doubled if locked
	        					// and scaled by SPECIAL_OFFER_VALUE, is above current cash.
	        					if (CGame.Instance.player.Cash < vp.price * 2 * Player.SPECIAL_OFFER_VALUE) {
	        						vehicles.Add(vp);
	        					}
	        				} else {
	        					if (CGame.Instance.player.Cash < vp.price * Player.SPECIAL_OFFER_VALUE){
	        						vehicles.Add(vp);
	        					}
	        				}
						}
	        		}
	   		
					if (vehicles.Count > 0) {
						Vehicle.VehicleParams vp = vehicles[UnityEngine.Random.Range(0, vehicles.Count)];
			            // The buy type asks for unlock-and-buy when the vehicle's unlock level is
			            // above the player's level, and plain buy otherwise.
			            CGame.popupLayer.ShowSpecialOfferPopupGUI(vp.ID, Weapon.eWeaponID.None, (vp.unlockLevel > CGame.Instance.player.Level ? Player.eBuyType.special_offer_unlock_and_buy : Player.eBuyType.special_offer_buy));
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Called after a successful upgrade. It redraws bars and prices, updates the cash panel, and
	/// rebuilds OK navigation while keeping the current selection.
	/// </summary>
	public void Refresh() {
		InitVehicleInfos();
		RefreshUserCashInfoGUI();
		
		InitOkButtons();
	}
	
	private void PositionThis() {
		// Half the screen size is used, so these offsets anchor elements relative to the centre.
		// With 1024x768, restart goes to (317, -314), share to (0, -314) and garage to (-317,
		// -314).
		float screenWidth 	= GfxSettings.Instance().GetScreenWidth() / 2f;
		float screenHeight 	= GfxSettings.Instance().GetScreenHeight() / 2f;

		userCashInfoGUI.transform.localPosition = new Vector3(screenWidth - 180, screenHeight - 50, -1);
		btn_restart.transform.localPosition = new Vector3(screenWidth -195, -screenHeight + 70, -1);
		btn_share.transform.localPosition = new Vector3(0, -screenHeight + 70, -1);
		btn_garage.transform.localPosition = new Vector3(-screenWidth + 195, -screenHeight + 70, -1);
		energiePanelGUI.transform.localPosition = new Vector3(-screenWidth + 110, screenHeight-100, -1);

		
	}
	
	
	/*
	 * INPUT
	 */
	private void OnBtn_Garage_Input(ref POINTER_INFO ptr) {
		// RELEASE and TAP share one path, so either event can trigger the garage transition.
		switch (ptr.evt) {
	    case POINTER_INFO.INPUT_EVENT.RELEASE:
	    case POINTER_INFO.INPUT_EVENT.TAP:
	        if (!((UIButton)ptr.targetObj).IsReleaseEnabled) {
				return;
        	}
            CGame.Instance.StartCoroutine(OnGarage());
	        break;
		}
	}
	
	/// <summary>
	/// lastGarageMenu is set before the scene change. The results screen closes before the loading
	/// screen is awaited, and the scene switches only after that coroutine ends.
	/// </summary>
	private IEnumerator OnGarage() {
        CGame.lastGarageMenu = 1;
        SoundManager.Instance.PlayMenuButtonSound();
        CGame.menuLayer.CloseResultsGUI();
        yield return CGame.Instance.StartCoroutine(CGame.menuLayer.ShowGameLoadingGUI());
        CGame.Instance.ChangeScene(CGame.eApplicationLevels.garage);
	}
	
	private void OnBtn_Restart_Input(ref POINTER_INFO ptr) {
		switch (ptr.evt) {
        case POINTER_INFO.INPUT_EVENT.RELEASE:
        case POINTER_INFO.INPUT_EVENT.TAP:
            if (!((UIButton)ptr.targetObj).IsReleaseEnabled) {
				return;
        	}
            OnRestart();
        	break;
		}
	}
	
	/// <summary>
	/// Any popup shown here returns without restarting, so the player must press again. The
	/// _isShowed flags keep each popup from repeating on the same screen.
	/// </summary>
	private void OnRestart() {
        SoundManager.Instance.PlayMenuButtonSound();
		
		if (   !_isShowedTripleKey 
			&& !CGame.Instance.player.Has_IAP_EnergyMultiplier
			&& !CGame.Instance.player.Has_IAP_GoPremium) {
			
			// Notification stage 1 shows the energy upgrade popup when energy is strictly between
			// 1 and 3, then moves to stage 2.
			if (   CGame.Instance.player.NeedTripleKeyNotification == 1 
				&& CGame.Instance.player.GetEnergy() > 1 
				&& CGame.Instance.player.GetEnergy() < 3) {
				
				CGame.Instance.player.NeedTripleKeyNotification = 2;
				CGame.popupLayer.ShowEnergieUpgradeGUI();
				_isShowedTripleKey = true;
				
				return;
				
			} else if (   CGame.Instance.player.NeedTripleKeyNotification == 2 
					   && CGame.Instance.player.Day > 0 && CGame.Instance.player.Day % 37 == 0) {
				
				CGame.popupLayer.ShowEnergieUpgradeGUI();
				_isShowedTripleKey = true;
				return;
			}
		}
		
		// The double cash offer appears on positive day counts divisible by 43, such as 86. On a
		// day divisible by both, such as 1591, the triple-key popup can come first and this offer
		// on the next press.
		if (   !_isShowedOfferDoubleCash 
			&& !CGame.Instance.player.Has_IAP_DoubleCoins
			&& CGame.Instance.player.Day > 0 && CGame.Instance.player.Day % 43 == 0) {
			_isShowedOfferDoubleCash = true;
			CGame.popupLayer.ShowOfferDoubleCashGUI();
			return;
		}
		
		// HUD and results are closed before the game mode restarts.
		CGame.menuLayer.CloseHUD();
		CGame.menuLayer.CloseResultsGUI();
		Gamelogic.Instance.RestartGameMode();

	}
	
	private void OnBtn_Share_Input(ref POINTER_INFO ptr) {
		switch (ptr.evt) {
        case POINTER_INFO.INPUT_EVENT.RELEASE:
        case POINTER_INFO.INPUT_EVENT.TAP:
            if (!((UIButton)ptr.targetObj).IsReleaseEnabled) {
				return;
        	}
            OnShare();
        	break;
		}
	}

	/// <summary>
	/// Without internet, shows a popup and leaves the share button visible. Otherwise the button is
	/// hidden after one press.
	/// </summary>
	private void OnShare() {

        SoundManager.Instance.PlayMenuButtonSound();
		
		// no internet connection error popup
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			CGame.popupLayer.ShowInfoPopupGUI(Localization.Localize("POPUP_no_internet"));
			return;
		}
		btn_share.gameObject.SetActive(false);
	}

	private void OnBtn_GameCenter_Input(ref POINTER_INFO ptr) {
		switch (ptr.evt) {
        case POINTER_INFO.INPUT_EVENT.RELEASE:
        case POINTER_INFO.INPUT_EVENT.TAP:
            if (!((UIButton)ptr.targetObj).IsReleaseEnabled) {
				return;
        	}
            OnGameCenter();
        	break;
		}
	}
	
	/// <summary>
	/// Stops the coin spin sound before opening the leaderboards.
	/// </summary>
	private void OnGameCenter() {
        SoundManager.Instance.stopSound(SoundManager.eSounds.Ingame_Coin_Spin_Up);
        PluginManager.social.ShowLeaderboards();
	}
	
	private void OnBtn_Armor_Input(ref POINTER_INFO ptr) {
		switch (ptr.evt) {
        case POINTER_INFO.INPUT_EVENT.RELEASE:
        case POINTER_INFO.INPUT_EVENT.TAP:
            if (!((UIButton)ptr.targetObj).IsReleaseEnabled) {
				return;
        	}
            OnArmor();
        	break;
		}
	}
	
	/// <summary>
	/// The armor tutorial is marked complete on any press, whether or not the upgrade succeeds.
	/// </summary>
	private void OnArmor() {
		TutorialSystem.Complete(Tutorial.eID.buy_upgrade_armor);
		
		// Checks run in order: vehicle owned, armor below the maximum, then UpgradeVehicle. A
		// false result from UpgradeVehicle is reported as not enough money.
		if (!CGame.Instance.player.HasVehicle(_selectedVehicleParams.ID)) {
			
            CGame.popupLayer.ShowInfoPopupGUI(string.Format(Localization.Localize("POPUP_vehicle_not_owned"),
														_selectedVehicleParams.Name));
        } else {
			// upgrade
			if (CGame.Instance.player.GetVehicleUpgrade(_selectedVehicleParams.ID, 
			                                            (int)Vehicle.eUpgradeType.Armor) 
			    < Vehicle.MAX_VEHICLE_UPGRADE) {
				// good to upgrade
				if (CGame.Instance.player.UpgradeVehicle
											(_selectedVehicleParams.ID, 
		                                     (int)Vehicle.eUpgradeType.Armor)) {
					// After a successful upgrade, Refresh redraws bar and price and reruns the
					// affordability tutorial check for the next level.
					SoundManager.Instance.Play2DSound(SoundManager.eSounds.Menu_Upgrade, 
			                                          SoundManager.Instance.transform, 1f, 1f);
					// successfully upgraded
					Refresh();
					
				} else {
                    CGame.popupLayer.ShowNotEnoughMoneyGUI();
				}
			} else {
                CGame.popupLayer.ShowInfoPopupGUI(Localization.Localize("POPUP_vehicleupgrade_maxed"));
			}
		}
	}
	
	private void OnBtn_Fuel_Input(ref POINTER_INFO ptr) {
		switch (ptr.evt) {
        case POINTER_INFO.INPUT_EVENT.RELEASE:
        case POINTER_INFO.INPUT_EVENT.TAP:
            if (!((UIButton)ptr.targetObj).IsReleaseEnabled) {
				return;
        	}
            OnFuel();
        	break;
		}
	}
	
	/// <summary>
	/// Mirrors OnArmor for the Engine upgrade, but the not-owned message takes no vehicle name.
	/// </summary>
	private void OnFuel() {
		TutorialSystem.Complete(Tutorial.eID.buy_upgrade_fuel);
		
		if (!CGame.Instance.player.HasVehicle(_selectedVehicleParams.ID)) {
			
            CGame.popupLayer.ShowInfoPopupGUI(Localization.Localize("POPUP_upgrade_own"));
        } else {
			// upgrade
			if (CGame.Instance.player.GetVehicleUpgrade(_selectedVehicleParams.ID,
			                                            (int)Vehicle.eUpgradeType.Engine) 
			    < Vehicle.MAX_VEHICLE_UPGRADE) {
				// good to upgrade
				if (CGame.Instance.player.UpgradeVehicle
											(_selectedVehicleParams.ID, 
		                                     (int)Vehicle.eUpgradeType.Engine)) {
					// The upgrade sound plays and Refresh runs only when UpgradeVehicle reports
					// success.
					SoundManager.Instance.Play2DSound(SoundManager.eSounds.Menu_Upgrade, 
			                                          SoundManager.Instance.transform, 1f, 1f);
					// successfully upgraded
					Refresh();
                    
				} else {
                    CGame.popupLayer.ShowNotEnoughMoneyGUI();
				}
			} else {
                CGame.popupLayer.ShowInfoPopupGUI(Localization.Localize("POPUP_vehicleupgrade_maxed"));
			}
		}
	}
}
