/*
 * Drives the garage menu screen. It fills labels, stat values, buttons and upgrade bars for the
 * player's selected vehicle, and routes button presses to buying, early unlocking, upgrading,
 * browsing vehicles, opening weapons, starting a run or going back. Init builds everything in a
 * fixed order. InitVehicleInfos, the Refresh overloads and the handlers rebuild the vehicle panel
 * after each change, reading all data from CGame.Instance.player. OnGUI separately draws an
 * immediate-mode overlay of seven purchase pages, gated by the player's Player_Bz flag, whose buy
 * buttons call methods on the Android activity by name. msg takes a result string, grants vehicles
 * or cash, and closes that overlay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GarageGUI : GUIMenu
{
	// Anim container groups.
	public GameObject go_top_comps;
	public GameObject go_bottom_comps;
	public GameObject go_left_comps;
	public GameObject go_right_comps;
	
	// Buttons.
	public UIButton btn_play;
	public UIButton btn_buy_vehicle;
	public SpriteText lbl_buy_vehicle_price;
	public UIButton btn_early_unlock_vehicle;
	public SpriteText lbl_early_unlock_vehicle_price;
	public SpriteText lbl_early_unlock_vehicle_title;
	public UIButton btn_back;
	public UIButton btn_armor;
	public UIButton btn_fuel;
	
	// Prices.
	public PackedSprite ps_upgrade_armor_price;
	public PackedSprite ps_upgrade_fuel_price;
	public SpriteText lbl_upgrade_armor_price;
	public SpriteText lbl_upgrade_fuel_price;

	// Upgrade bars.
	public UIProgressBar pb_upgrade_armor_lvl;
	public UIProgressBar pb_upgrade_fuel_lvl;
	
	// Other stuff.
	public GameObject go_user_stats;
	public GameObject go_car_info_comps;
	public GameObject go_car_stats;
	
	public UIButton btn_left;
	public UIButton btn_right;
	
	public UIButton btn_weapon_select;
	
	public SpriteText lbl_user_level;
	
	public SpriteText lbl_carname;
	public SpriteText lbl_cardescription;
	
	// Labels
	public SpriteText lbl_carstat_speed;
	public SpriteText lbl_carstat_speed_value;
	public SpriteText lbl_carstat_armor;
	public SpriteText lbl_carstat_armor_value;
	public SpriteText lbl_carstat_fuel;
	public SpriteText lbl_carstat_fuel_value;
	
	public SpriteText lbl_stat_highscore;
	public SpriteText lbl_stat_highscore_value;
	public SpriteText lbl_stat_total_distance;
	public SpriteText lbl_stat_total_distance_value;
	public SpriteText lbl_stat_zombies_killed;
	public SpriteText lbl_stat_zombies_killed_value;
	public SpriteText lbl_stat_vehicles_owned;
	public SpriteText lbl_stat_vehicles_owned_value;
	
	public UIButton btn_lock;
	public SpriteText lbl_lock_level;
	public SpriteText lbl_lock_level_shadow;
	
	/// <summary>
	/// Parameters of the vehicle currently shown. InitVehicleInfos sets them, and every buy,
	/// upgrade and price step reads them, so Init must run before any handler fires.
	/// </summary>
	private Vehicle.VehicleParams _selectedVehicleParams;
	/// <summary>
	/// Found in Awake by the scene object name "3DScene". InitVehicleInfos calls RefreshVehicle on
	/// it, so it must be set before the first Init.
	/// </summary>
	private GarageScene scene3D;
	
	// Prefabs.
	public UserCashInfoGUI userCashInfoGUIPrefab;
	private UserCashInfoGUI userCashInfoGUI;
	public EnergiePanelGUI p_EnergiePanelGUI;
	private EnergiePanelGUI energiePanelGUI;
	
	public PackedSprite ps_koszPrefab;
 	/// <summary>
 	/// Static flag. While true, OnGUI draws the _carKey text as a plain label on the right side of
 	/// the screen every GUI pass.
 	/// </summary>
 	public static bool carKey=false;
	public string _carKey;
	private bool exit_Bz1 = true;
	private bool Bzz1 = true;
	private bool Bzz2 = true;
	private bool exit = true;
	private DailyBonus _dailyBonus;
 	/// <summary>
 	/// Set in Start from the day difference between the stored tick count and now.
 	/// </summary>
 	private bool DayTime;
	private Texture2D AllVehicle;
	private Texture2D VC60000;
	private Texture2D TheMadness;
	private Texture2D BuyTheMadness;
	private Texture2D BuyButtonVC;
	private Texture2D BuyButtonAllVehicle;
	private Texture2D Exit;
	private Texture2D Bz1;
	private Texture2D Bz2;
	/// <summary>
	/// True while the purchase overlay is open. It gates the Exit button and both arrow buttons in
	/// OnGUI, and msg clears it when a result arrives.
	/// </summary>
	private bool exit_Bz2 = false;
	private bool BuyAgoBz1 = false;
	private bool BuyAgoBz2 = false;
	private bool AllVehicle_B = false;
	/// <summary>
	/// Set true by the first press of the promo button and left true afterwards. Together with
	/// exit_Bz2 it decides whether the overlay pages are drawn.
	/// </summary>
	private bool VC60000_B = false;
	public GameObject blackBGPrefab;
	/// <summary>
	/// The one black background instance behind the overlay. Destroyed by Exit and by every msg
	/// branch, and recreated by BlackGUIBehind on the next promo press.
	/// </summary>
	private GameObject _blackBGPrefab;
	int i; 
	bool coin = false;
	/// <summary>
	/// Page of the purchase overlay, 0 to 6. Pages 0 to 4 show one vehicle each, page 5 shows the
	/// all-vehicles offer, page 6 shows the cash offer. The arrow buttons wrap the value around.
	/// </summary>
	int index = 0;
	
	/// <summary>
	/// Builds the screen in dependency order. The cash and energy panels must exist before
	/// PositionThis moves them. InitVehicleInfos runs before those panels exist, so its
	/// InitOkButtons call sees them as null; later refreshes include them. The show animation runs
	/// last as a coroutine on CGame.Instance.
	/// </summary>
	public void Init(bool animateCam)
	{
		Debug.Log("Init"); 
		InitLabels();
		InitUserStats();
		InitButtons();
		InitVehicleInfos();
		InitUserCashInfoGUI();
		InitEnergiePanelGUI();
		
		InitKosz();
		
		PositionThis();

		CGame.Instance.StartCoroutine(PlayShowAnim());
	}
	
	// Awake is called when the script instance is first loaded.
	void Awake()
	{
	  Debug.Log("Awake");
		base.Awake();
		// Runs before Init, so scene3D is ready when InitVehicleInfos first asks it to render the
		// selected vehicle.
		scene3D = GameObject.Find("3DScene").GetComponent<GarageScene>();
	}
	
	// Start is called when script is accessed
	void Start()
	{
		
		Debug.Log("Start");
		base.Start();
		// Shows a fullscreen ad each time this screen starts, under the placement name
		// "vehicle_select".
		PluginManager.ads.ShowFullscreenAd(eAdNetwork.Chartboost, "vehicle_select");
			// The stored value is a DateTime tick count written as a string. Its default is parsed
			// as a tick count too, which lands very early in year 1, so the first run always sees
			// a positive day difference.
			string NewGiftTimeStr = PlayerPrefs.GetString("NewGiftTimeStr", "201411");
            long beginTime = long.Parse(NewGiftTimeStr);
            DateTime dateTime = new DateTime(beginTime);
             int dayDiff=	DailyBonus.GetDayDiff(dateTime, DateTime.Now);
            // Both branches store the current ticks, so each start measures the day difference
            // from the previous start. Only DayTime differs between the branches.
            if (dayDiff > 0) {
				DayTime = true;
                PlayerPrefs.SetString("NewGiftTimeStr", DateTime.Now.Ticks.ToString());
            }else{
				DayTime = false;
				PlayerPrefs.SetString("NewGiftTimeStr", DateTime.Now.Ticks.ToString());
			}
	}
	/// <summary>
	/// Creates the black backdrop only while no instance exists. After Destroy, Unity's overloaded
	/// null check reports the destroyed object as null, so the next call builds a fresh one at
	/// local z -20 under this screen.
	/// </summary>
	public void BlackGUIBehind() {
        // Create black bg.
        if (_blackBGPrefab == null) {
            _blackBGPrefab = Instantiate(blackBGPrefab) as GameObject;
            _blackBGPrefab.transform.parent = this.transform;
            _blackBGPrefab.transform.localPosition = new Vector3(0f, 0f, -20f);
        }
    }
	
	
	/// <summary>
	/// Unity calls this immediate-mode GUI method one or more times per frame. All overlay drawing
	/// and button hit tests happen here, and each textured button returns true only on the pass
	/// where it is clicked. Textures are loaded through Resources.Load on every pass rather than
	/// cached.
	/// </summary>
	void OnGUI()
	{
		int ScreenWidth = Screen.width;
        int ScreenHeight = Screen.height;
		float temp_X= GfxSettings.Instance().GetScreenWidth()/2f;
		float temp_Y= GfxSettings.Instance().GetScreenHeight()/2f;
		
		float DarkScreenAlpha = PlayerPrefs.GetFloat("xianshi", 0.35f);
		
		// Raw Screen pixels are used here, not the GfxSettings sizes the sprite UI uses. At
		// 1280x720 the label starts at x 896, y 180 and spans 256x144.
		if(carKey){
		GUI.Label(new Rect(ScreenWidth*0.7f, ScreenHeight*0.25f, ScreenWidth*0.2f, ScreenHeight*0.2f), _carKey);
		}
		// Everything below, including the Exit and arrow buttons, is skipped unless the player's
		// Player_Bz flag is set.
		if (CGame.Instance.player.Player_Bz == true) {
		// The promo button texture is loaded from the "Bz1" resource and stored in the field named
		// Bz2.
		Bz2 = Resources.Load("Bz1") as Texture2D;
		// Clearing the skin backgrounds makes later GUI.Button calls draw only their texture. This
		// changes the shared GUI.skin for every immediate-mode GUI drawn afterwards.
		GUI.skin.button.active.background = null;
		GUI.skin.button.normal.background = null;
		GUI.skin.button.hover.background = null;
		// When all five vehicles on pages 0 to 4 are owned and both prefs flags read 1, the promo
		// button is hidden. The test runs again every GUI pass, so it overrides the Bzz2 = true
		// that msg and Exit set.
		if (CGame.Instance.player.HasVehicle(Vehicle.eVehicleID.Hotrod)
			&& CGame.Instance.player.HasVehicle(Vehicle.eVehicleID.Slicer)
			&& CGame.Instance.player.HasVehicle(Vehicle.eVehicleID.Hummer)
			&& CGame.Instance.player.HasVehicle(Vehicle.eVehicleID.Agera)
			&& CGame.Instance.player.HasVehicle(Vehicle.eVehicleID.TheMadness)
			&& PlayerPrefs.GetInt("goumaibz1", 0) == 1
			&& PlayerPrefs.GetInt("jibiyigoumai", 0) == 1) {
			Bzz2 = false;
		}
		if (!BuyAgoBz2)
        if (Bzz2) {
                // Promo button. Pressing it opens the overlay, puts the backdrop behind it, and
                // hides both itself and the early-unlock sprite button while the overlay is up.
                if (GUI.Button(new Rect(ScreenWidth/1.5f, ScreenHeight/5.55f, ScreenWidth*0.17f, ScreenHeight*0.17f), Bz2)) {
                VC60000_B = true;
                exit_Bz2 = true;
                BlackGUIBehind();
				Bzz2 = false;
				btn_early_unlock_vehicle.gameObject.SetActive(false);
                }
        }
		
		// Both flags are needed: VC60000_B is only set once, so exit_Bz2 alone decides whether the
		// pages are currently open.
		if (VC60000_B == true && exit_Bz2 == true)
        {
			if(index == 0)
				{
				Texture2D Hotrod = Resources.Load("Hotrod") as Texture2D;
				GUI.skin.box.fixedHeight = 1f;
				GUI.skin.box.fixedWidth = 1f;
				// Each page image covers 85% of the width and 90% of the height, offset by 1/12.2
				// of the screen from the top-left corner.
				GUI.DrawTexture(new Rect(ScreenWidth / 12.2f, ScreenHeight / 12.2f, ScreenWidth * .85f, ScreenHeight * .9f), Hotrod);
				GUI.skin.button.active.background = null;
        		GUI.skin.button.normal.background = null;
        		GUI.skin.button.hover.background = null;
				Texture2D BuyButton = Resources.Load("BuyButton") as Texture2D;
							
				// The buy button appears only while the vehicle is not owned, so a page for an
				// owned vehicle shows only its picture.
				if (!CGame.Instance.player.HasVehicle(Vehicle.eVehicleID.Hotrod)){
				// Sizes scale from an 800x480 reference: on a 1600x960 screen the button is
				// 1600/800*150 = 300 wide and 960/480*50 = 100 high.
				if (GUI.Button(new Rect(ScreenWidth / 5f, ScreenHeight / 1.35f, ScreenWidth / 800f * 150f, ScreenHeight / 480f * 50f),BuyButton))
				{
					// Gets the current Android activity through UnityPlayer.currentActivity and
					// calls its Java method named "Bunblebee". The result comes back later through
					// msg with the same string. This only works on an Android player.
					AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
					AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
					jo.Call ("Bunblebee");
					Debug.Log("Bunblebee");
					}
				}
				}
			if(index == 1)
				{
				Texture2D Slicer = Resources.Load("Slicer") as Texture2D;
				GUI.skin.box.fixedHeight = 1f;
				GUI.skin.box.fixedWidth = 1f;
				GUI.DrawTexture(new Rect(ScreenWidth / 12.2f, ScreenHeight / 12.2f, ScreenWidth * .85f, ScreenHeight * .9f), Slicer);
				GUI.skin.button.active.background = null;
        		GUI.skin.button.normal.background = null;
        		GUI.skin.button.hover.background = null;
				Texture2D BuyButton = Resources.Load("BuyButton") as Texture2D;
        if (!CGame.Instance.player.HasVehicle(Vehicle.eVehicleID.Slicer)){
        if (GUI.Button(new Rect(ScreenWidth / 4.5f, ScreenHeight / 1.35f, ScreenWidth / 800f * 150f, ScreenHeight / 480f * 50f),BuyButton))
        {
           AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
           AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
           // Same pattern as page 0. The activity method name "Starscream" matches the msg branch
           // that grants the Slicer and 20000 cash.
           jo.Call ("Starscream");
		   Debug.Log("Starscream");
        }
        }
				}
			if(index == 2)
				{
				Texture2D Hummer = Resources.Load("Hummer") as Texture2D;
				GUI.skin.box.fixedHeight = 1f;
				GUI.skin.box.fixedWidth = 1f;
				GUI.DrawTexture(new Rect(ScreenWidth / 12.2f, ScreenHeight / 12.2f, ScreenWidth * .85f, ScreenHeight * .9f), Hummer);
				GUI.skin.button.active.background = null;
        		GUI.skin.button.normal.background = null;
        		GUI.skin.button.hover.background = null;
				Texture2D BuyButton = Resources.Load("BuyButton") as Texture2D;
				if (!CGame.Instance.player.HasVehicle(Vehicle.eVehicleID.Hummer)) {
					if (GUI.Button(new Rect(ScreenWidth / 1.55f, ScreenHeight / 1.29f, ScreenWidth / 800f * 150f, ScreenHeight / 480f * 50f), BuyButton)) {
						AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
						AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
						// The activity method "Hummer" matches the msg branch that grants the
						// Hummer and 30000 cash.
						jo.Call ("Hummer");
						Debug.Log("Hummer");
						}
				}
				}
			if(index == 3)
				{
				Texture2D Agera = Resources.Load("Agera") as Texture2D;
				GUI.skin.box.fixedHeight = 1f;
				GUI.skin.box.fixedWidth = 1f;
				GUI.DrawTexture(new Rect(ScreenWidth / 12.2f, ScreenHeight / 12.2f, ScreenWidth * .85f, ScreenHeight * .9f), Agera);
				GUI.skin.button.active.background = null;
        		GUI.skin.button.normal.background = null;
        		GUI.skin.button.hover.background = null;
				Texture2D BuyButton = Resources.Load("BuyButton") as Texture2D;
				if (!CGame.Instance.player.HasVehicle(Vehicle.eVehicleID.Agera)){
				if (GUI.Button(new Rect(ScreenWidth / 4.5f, ScreenHeight / 1.4f, ScreenWidth / 800f * 150f, ScreenHeight / 480f * 50f),BuyButton))
								{
				AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
						AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
						// The activity method "Agera" matches the msg branch that grants the Agera
						// and 30000 cash.
						jo.Call("Agera");
						Debug.Log("Agera");
						}
				}
				}
				
			
			if(index == 4)
				{
							// Runs on every GUI pass while this page is shown, keeping the
							// early-unlock sprite button hidden.
							btn_early_unlock_vehicle.gameObject.SetActive(false);
			TheMadness = Resources.Load("TheMadness") as Texture2D;
			GUI.skin.box.fixedHeight = 1f;
            GUI.skin.box.fixedWidth = 1f;
			GUI.DrawTexture(new Rect(ScreenWidth / 12.2f, ScreenHeight / 12.2f, ScreenWidth * .85f, ScreenHeight * .9f), TheMadness);
			GUI.skin.button.active.background = null;
        	GUI.skin.button.normal.background = null;
        	GUI.skin.button.hover.background = null;
			BuyTheMadness = Resources.Load("BuyButton") as Texture2D;
      		// The msg reply "TheMadness" grants this vehicle plus 30000 cash.
      		if (!CGame.Instance.player.HasVehicle(Vehicle.eVehicleID.TheMadness)){
      		if (GUI.Button(new Rect(ScreenWidth / 1.58f, ScreenHeight / 1.45f, ScreenWidth / 800f * 150f, ScreenHeight / 480f * 50f),BuyTheMadness))
				{
					Debug.Log("TheMadness");
					AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
					AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
         			jo.Call("TheMadness"); 
					}
      		}
				}
			if(index == 5)
				{
			AllVehicle = Resources.Load("AllVehicle") as Texture2D;
			GUI.skin.box.fixedHeight = 1f;
            GUI.skin.box.fixedWidth = 1f;
			// Pages 5 and 6 draw a smaller centred image, 62.5% by 73% of the screen, instead of
			// the near-fullscreen vehicle pictures.
			GUI.DrawTexture(new Rect(ScreenWidth /3.985f, ScreenHeight / 7.5f, ScreenWidth *.625f, ScreenHeight * .73f), AllVehicle);
				GUI.skin.button.active.background = null;
        		GUI.skin.button.normal.background = null;
        		GUI.skin.button.hover.background = null;
				BuyButtonAllVehicle = Resources.Load("BuyButton2") as Texture2D;
				// The offer stays purchasable only until msg stores 1 under this key after a
				// successful "ALL_Vehicle" reply.
				if (PlayerPrefs.GetInt("goumaibz1", 0) == 0) {
				if (GUI.Button(new Rect(ScreenWidth / 1.55f, ScreenHeight / 1.53f, ScreenWidth / 800f * 150f, ScreenHeight / 480f * 50f), BuyButtonAllVehicle))
        		{
					Debug.Log("ALL_Vehicle");
					AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
					AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
					jo.Call("ALL_Vehicle");
				}
				}
				}
			if(index == 6)
				{
			VC60000 = Resources.Load("VC60000") as Texture2D;
			GUI.skin.box.fixedHeight = 1f;
            GUI.skin.box.fixedWidth = 1f;
			GUI.DrawTexture(new Rect(ScreenWidth / 3.985f, ScreenHeight / 7.5f, ScreenWidth * .625f, ScreenHeight * .73f), VC60000);
			GUI.skin.button.active.background = null;
        	GUI.skin.button.normal.background = null;
        	GUI.skin.button.hover.background = null;
			BuyButtonVC = Resources.Load("BuyButton2") as Texture2D;
      		// Hidden once msg stores 1 under this key after a successful "VC60000" reply.
      		if (PlayerPrefs.GetInt("jibiyigoumai", 0) == 0) {
				// This button is 55 reference units high rather than 50: 66 pixels tall on a
				// 960-high screen.
				if (GUI.Button(new Rect(ScreenWidth / 2.1f, ScreenHeight / 1.5f, ScreenWidth / 800f * 150f, ScreenHeight / 480f * 55f), BuyButtonVC))
				{
					Debug.Log("VC60000");
					AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
					AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
         			jo.Call("VC60000");
					}
				}
				}
			}
			
			Exit = Resources.Load("Exit") as Texture2D;
            // Exit closes the overlay and brings the promo button back. The page index is kept, so
            // reopening shows the same page.
            if (exit_Bz2 == true)
                if (GUI.Button(new Rect(0.12f * ScreenWidth,0.19f * ScreenHeight, ScreenWidth / 800f * 150f, ScreenHeight / 480f * 50f), Exit))
                {
                    exit_Bz2 = false;
					Bzz2 = true;
                    Destroy(_blackBGPrefab);
                }
			Texture2D ProgressBar = Resources.Load("right") as Texture2D;
			//右边导入图片
			if (exit_Bz2 == true)
			if (GUI.Button(new Rect(0.85f * ScreenWidth, 0.5f * ScreenHeight, 0.1f * ScreenWidth, 0.15f * ScreenHeight),ProgressBar))
			{
			// Wraps forward: from page 6 the right arrow goes back to page 0.
			index = index+1;
			if( index > 6)
				{
				index = 0;
				}
			}
			//左边导入图片
			
			Texture2D ProgressBar11 = Resources.Load("left") as Texture2D;
			if (exit_Bz2 == true)
			if (GUI.Button(new Rect(0.08f * ScreenWidth, 0.5f * ScreenHeight, 0.1f * ScreenWidth, 0.15f * ScreenHeight),ProgressBar11))
			{ 
			// Wraps backward: from page 0 the left arrow goes to page 6.
			index = index-1;
			if( index < 0)
				{
				index = 6;
				}
			}
		}
	}
	/// <summary>
	/// Handles a result string from the native side. It matches at most one branch and ignores any
	/// other string. Each purchase branch grants vehicles through BuyVehicle with eBuyType.rmb
	/// and/or adds cash, then closes the overlay the same way Exit does. "-1" and "-2" close the
	/// overlay without granting anything. The sprite labels are not refreshed here.
	/// </summary>
	public void msg(string str){
		float temp_X= GfxSettings.Instance().GetScreenWidth()/2f;
		float temp_Y= GfxSettings.Instance().GetScreenHeight()/2f;
		//导入所有车辆
		if(str == "ALL_Vehicle"){
			Debug.Log("ALL_Vehicle_updown");
			// Buys eight entries in total, with Hotrod listed twice, and also covers Jeep and
			// Buggy, which have no page of their own.
			CGame.Instance.player.BuyVehicle(Vehicle.eVehicleID.Hotrod, Player.eBuyType.rmb);
			CGame.Instance.player.BuyVehicle(Vehicle.eVehicleID.Agera, Player.eBuyType.rmb);
			CGame.Instance.player.BuyVehicle(Vehicle.eVehicleID.Hummer, Player.eBuyType.rmb);
			CGame.Instance.player.BuyVehicle(Vehicle.eVehicleID.Jeep, Player.eBuyType.rmb);
			CGame.Instance.player.BuyVehicle(Vehicle.eVehicleID.Slicer, Player.eBuyType.rmb);
			CGame.Instance.player.BuyVehicle(Vehicle.eVehicleID.TheMadness, Player.eBuyType.rmb);
				CGame.Instance.player.BuyVehicle(Vehicle.eVehicleID.Hotrod, Player.eBuyType.rmb);
				CGame.Instance.player.BuyVehicle(Vehicle.eVehicleID.Buggy, Player.eBuyType.rmb);
			exit_Bz2 = false;
			Bzz2 = true;
			btn_early_unlock_vehicle.gameObject.SetActive(true);
			PlayerPrefs.SetInt("goumaibz1", 1);
			// Stores 0 under the key that OnGUI reads as DarkScreenAlpha, whose default is 0.35.
			PlayerPrefs.SetFloat("xianshi", 0F);
			Destroy(_blackBGPrefab);
			}
		//导入60000金币
		if(str == "VC60000")
			{
			// Adds a flat 60000 to the current cash. Applying the same reply twice adds 120000.
			CGame.Instance.player.Cash = CGame.Instance.player.Cash + 60000;
			exit_Bz2 = false;
			Bzz2 = true;
			btn_early_unlock_vehicle.gameObject.SetActive(true);
			PlayerPrefs.SetInt("jibiyigoumai", 1);
			Destroy(_blackBGPrefab);
			}
		if(str == "TheMadness")
			{
				Debug.Log("TheMadness_updown");
				CGame.Instance.player.BuyVehicle(Vehicle.eVehicleID.TheMadness, Player.eBuyType.rmb);
				// Vehicle replies also add cash: 30000 for TheMadness, 10000 for Bunblebee, 20000
				// for Starscream, and 30000 each for Hummer and Agera.
				CGame.Instance.player.Cash = CGame.Instance.player.Cash + 30000;
				exit_Bz2 = false;
				Bzz2 = true;
				Destroy(_blackBGPrefab);
				}
		if(str == "Bunblebee")
			{
				Debug.Log("begin");
				CGame.Instance.player.BuyVehicle(Vehicle.eVehicleID.Hotrod, Player.eBuyType.rmb);
				Debug.Log("middle");
				CGame.Instance.player.Cash = CGame.Instance.player.Cash + 10000;
				Debug.Log("end");
				Debug.Log("Bunblebee_updown");
				exit_Bz2 = false;
				Bzz2 = true;
				Destroy(_blackBGPrefab);
				Debug.Log("Bunblebee");
			}
		if(str == "Starscream")
			{ 
				CGame.Instance.player.BuyVehicle(Vehicle.eVehicleID.Slicer, Player.eBuyType.rmb);
				CGame.Instance.player.Cash = CGame.Instance.player.Cash + 20000;
				Debug.Log("Starscream_updown");
				exit_Bz2 = false;
				Bzz2 = true;
				Destroy(_blackBGPrefab);
				Debug.Log("Starscream");
			}
		if(str == "Hummer")
			{
				CGame.Instance.player.BuyVehicle(Vehicle.eVehicleID.Hummer, Player.eBuyType.rmb);
				CGame.Instance.player.Cash = CGame.Instance.player.Cash + 30000;
				Debug.Log("Hummer_updown");
				exit_Bz2 = false;
				Bzz2 = true;
				Destroy(_blackBGPrefab);
				Debug.Log("Hummer");
			}
		if(str == "Agera")
			{
				CGame.Instance.player.BuyVehicle(Vehicle.eVehicleID.Agera, Player.eBuyType.rmb);
				CGame.Instance.player.Cash = CGame.Instance.player.Cash + 30000;
				Debug.Log("Agera_updown");
				exit_Bz2 = false;
				Bzz2 = true;
				Destroy(_blackBGPrefab);
				Debug.Log("Agera");
			} 
			if(str == "-1"){
				
			exit_Bz2 = false;
			Bzz2 = true;
			Destroy(_blackBGPrefab);
			Debug.Log("Garage_return_cancel!!!!");
			}
		if(str == "-2"){
			
			exit_Bz2 = false;
			Bzz2 = true;
			Destroy(_blackBGPrefab);
			Debug.Log("Garage_return_fail!!!!");
			}
		}

		/// <summary>
		/// Coroutine started from Init on CGame.Instance. It plays the four slide-in animations
		/// together and then wires the back and OK-button handlers.
		/// </summary>
		private IEnumerator PlayShowAnim()
		{
			Debug.Log("PlayShowAnim");

			// Activate main parents.
			go_top_comps.SetActive(false);
			go_bottom_comps.SetActive(false);
			go_left_comps.SetActive(false);
			go_right_comps.SetActive(false);
			go_top_comps.SetActive(true);
			go_bottom_comps.SetActive(true);
			go_left_comps.SetActive(true);
			go_right_comps.SetActive(true);
			
			// Play animations at once.
			go_top_comps.animation.Play("ShowAnimTop");
			go_bottom_comps.animation.Play("ShowAnimBottom");
			go_left_comps.animation.Play("ShowAnimLeft");
			go_right_comps.animation.Play("ShowAnimRight");
			
			// The back action and OnPressInput handlers are attached only after this 0.4 s delay.
			// The SetInputDelegate handlers from InitButtons are already live before it.
			yield return new WaitForSeconds(0.4f);
			
			InitBackButton(OnBack);
			
			InitOkButtons();
		}
		
		private void InitLabels()
		{
			Debug.Log("InitLabels");
			btn_back.spriteText.SetText(Localization.Localize("BUTTON_menu"));
			btn_play.spriteText.SetText(Localization.Localize("BUTTON_drive"));
			btn_weapon_select.spriteText.SetText(Localization.Localize("BUTTON_weapons"));
			btn_buy_vehicle.spriteText.SetText(Localization.Localize("BUTTON_buy"));
			
			// The localized format string takes the player level as argument 0, and the result is
			// upper-cased.
			lbl_user_level.SetText(string.Format(Localization.Localize("GARAGE_user_level"),
				CGame.Instance.player.Level).ToUpper());
			
			// Vehicle.
			lbl_early_unlock_vehicle_title.SetText(Localization.Localize("BUTTON_unlock_buy"));
		}
		
		/// <summary>
		/// Hooks touch delegates for TAP and RELEASE events. The lock button starts hidden until
		/// InitVehicleInfos decides whether the selected vehicle is level-locked.
		/// </summary>
		private void InitButtons()
		{
			Debug.Log("InitButtons");
			// Bottom.
			btn_back.SetInputDelegate(OnBtn_Back_Input);
			btn_play.SetInputDelegate(OnBtn_Play_Input);
			btn_buy_vehicle.SetInputDelegate(OnBtn_BuyVehicle_Input);
			btn_early_unlock_vehicle.SetInputDelegate(OnBtn_EarlyUnlockVehicle_Input);
			btn_armor.SetInputDelegate(OnBtn_Armor_Input);
			btn_fuel.SetInputDelegate(OnBtn_Fuel_Input);
			btn_left.SetInputDelegate(OnBtn_Left_Input);
			btn_right.SetInputDelegate(OnBtn_Right_Input);
			btn_weapon_select.SetInputDelegate(OnBtn_WeaponSelect_Input);
			
			btn_lock.gameObject.SetActive(false);
		}
		
		/// <summary>
		/// Sets OnPressInput for each button, then builds the ordered list for the base class's
		/// OK-button handling. Play is routed through a coroutine on CGame.Instance.
		/// </summary>
		private void InitOkButtons()
		{
			Debug.Log("InitOkButtons");
			btn_back.OnPressInput = OnBack;
			btn_weapon_select.OnPressInput = OnWeaponSelect;
			btn_play.OnPressInput = () => { CGame.Instance.StartCoroutine(OnPlay()); };
			btn_buy_vehicle.OnPressInput = OnBuyVehicle;
			btn_early_unlock_vehicle.OnPressInput = OnEarlyUnlock;
			btn_left.OnPressInput = OnLeft;
			btn_right.OnPressInput = OnRight;
			btn_armor.OnPressInput = OnArmor;
			btn_fuel.OnPressInput = OnFuel;
			
			var okButtons = new List<UIButton>();
			
			okButtons.Add(btn_play);
			okButtons.Add(btn_buy_vehicle);
			// A null entry is added when the cash panel is missing rather than being left out.
			// This keeps each button at a fixed list position, so a stored _selectedOkButton index
			// still means the same button.
			okButtons.Add((userCashInfoGUI != null) ? userCashInfoGUI.btn_iap : null);
			okButtons.Add(btn_fuel);
			okButtons.Add(btn_armor);
			okButtons.Add((energiePanelGUI != null) ? energiePanelGUI.btn_upgrade : null);
			okButtons.Add(btn_left);
			okButtons.Add(btn_early_unlock_vehicle);
			okButtons.Add(btn_right);
			okButtons.Add(btn_back);
			okButtons.Add(btn_weapon_select);
			
			// Reuses the previously selected entry when one is stored (index 0 or more); otherwise
			// starts at the first entry, btn_play.
			InitOkButtons(okButtons, (_selectedOkButton >= 0) ? _selectedOkButton : 0 );
		}
		
		/// <summary>
		/// Instantiates the full-screen packed sprite under this screen. Its size is the
		/// GfxSettings screen size plus 2 units in each dimension, at local z 1.
		/// </summary>
		private void InitKosz()
		{
			Debug.Log("InitKosz");
			PackedSprite ps_kosz = Instantiate(ps_koszPrefab) as PackedSprite;
			ps_kosz.transform.parent = this.transform;
			ps_kosz.transform.localPosition = new Vector3(0f, 0f, 1f);
			ps_kosz.SetSize(GfxSettings.Instance().GetScreenWidth() + 2,
				GfxSettings.Instance().GetScreenHeight() + 2);
		}
		
		// User infos.
		private void InitUserStats()
		{
			Debug.Log("InitUserStats");
			// Captions.
			string text_col = "[#777777]";
			lbl_stat_highscore.SetText(text_col + "Hiscore:");
			lbl_stat_total_distance.SetText(text_col + "Total distance:");
			lbl_stat_zombies_killed.SetText(text_col + "Zombies killed:");
			lbl_stat_vehicles_owned.SetText(text_col + "Vehicles owned:");
			
			// Values.
			text_col = Smile.FONT_COLOR_WHITE;
			lbl_stat_highscore_value.SetText(text_col + "" +
				Util.FormatCash(CGame.Instance.player.HiScore));
			lbl_stat_total_distance_value.SetText(text_col + "" +
				Util.FormatCash(CGame.Instance.player.DrivenDistance));
			lbl_stat_zombies_killed_value.SetText(text_col + "" +
				Util.FormatCash(CGame.Instance.player.ZombiesKilled));
			lbl_stat_vehicles_owned_value.SetText(text_col + "" +
				CGame.Instance.player.ownedVehicles.Count + "/" + Vehicle.vehicleParams.Count);
		}
		
		public void InitVehicleInfos()
		{
			Debug.Log("InitVehicleInfos");
			InitVehicleInfos(true);
		}
		
		/// <summary>
		/// Rebuilds the whole vehicle panel from SelectedVehicleID. Pass refreshVehicle false when
		/// only upgrades changed, to skip re-rendering the 3D model. It ends by rebuilding the
		/// OK-button list each time.
		/// </summary>
		public void InitVehicleInfos(bool refreshVehicle)
		{
			Debug.Log("InitVehicleInfos bool");
			TutorialSystem.Show(Tutorial.eID.buy_vehicle, this, new List<GameObject>()
			{
				btn_buy_vehicle.gameObject
			});
			TutorialSystem.Show(Tutorial.eID.play_on_garage, this, new List<GameObject>()
			{
				btn_play.gameObject
			});
			
			// Get vehicle params.
			_selectedVehicleParams = Vehicle.vehicleParams[CGame.Instance.player.SelectedVehicleID];
			
			// Get and calc stats.
			bool hasVehicle = CGame.Instance.player.HasVehicle(_selectedVehicleParams.ID);
			// A vehicle counts as level-reached if the player level meets its unlockLevel, the
			// unlock-all purchase is owned, or the vehicle is already owned. An owned vehicle is
			// therefore never shown as locked.
			bool reachedVehilceLevel = (_selectedVehicleParams.unlockLevel
				<= CGame.Instance.player.Level || CGame.Instance.player.Has_IAP_UnlockedAllItem || hasVehicle);
			
			string val_col = "[#999933]";
			
			lbl_carname.SetText(_selectedVehicleParams.Name.ToUpper());
			lbl_cardescription.SetText(_selectedVehicleParams.Description);
			
			// Life.
			int life_lvl = CGame.Instance.player.GetVehicleUpgrade(_selectedVehicleParams.ID, (int)Vehicle.eUpgradeType.Armor);
			 
			// The life array is indexed by the current armor upgrade level, so it must have more
			// entries than the highest level the player can reach.
			float life_val = _selectedVehicleParams.life[life_lvl];
			lbl_carstat_armor.SetText(Localization.Localize("GARAGE_carinfo_armor") + ":");
			// The next-step gain is shown only for owned vehicles that have a further level. With
			// life {100, 120, 150} and level 1 the label reads "120 (+30)"; at level 2 it reads
			// just "150".
			if (_selectedVehicleParams.life.Length > life_lvl + 1
				&& CGame.Instance.player.HasVehicle(_selectedVehicleParams.ID)) {
				lbl_carstat_armor_value.SetText(val_col + life_val +
					" [#00A8FF] (+" + (_selectedVehicleParams.life[life_lvl + 1] - life_val) + ")");
			} else {
				lbl_carstat_armor_value.SetText(val_col + life_val);
			}
			
			// Fuel.
			int fuel_lvl = CGame.Instance.player.GetVehicleUpgrade(_selectedVehicleParams.ID, (int)Vehicle.eUpgradeType.Engine);
			 
			float fuel_val = _selectedVehicleParams.fuel[fuel_lvl];
			lbl_carstat_fuel.SetText(Localization.Localize("GARAGE_carinfo_fuel") + ":");
			// Same rule as armor, using the fuel array and the Engine upgrade level.
			if (_selectedVehicleParams.fuel.Length > fuel_lvl + 1
				&& CGame.Instance.player.HasVehicle(_selectedVehicleParams.ID)) {
				lbl_carstat_fuel_value.SetText(val_col + fuel_val +
					" [#33DF22] (+" + (_selectedVehicleParams.fuel[fuel_lvl + 1] - fuel_val) + ")");
			} else {
				lbl_carstat_fuel_value.SetText(val_col + fuel_val);
			}

			lbl_carstat_speed.SetText(Localization.Localize("GARAGE_carinfo_speed") + ":");
			lbl_carstat_speed_value.SetText(val_col + "" + _selectedVehicleParams.maxSpeed);

			// Refresh components.
			btn_play.gameObject.SetActive(hasVehicle && reachedVehilceLevel);
			btn_buy_vehicle.gameObject.SetActive(!hasVehicle);
			btn_buy_vehicle.SetControlState(!hasVehicle && reachedVehilceLevel ?
				UIButton.CONTROL_STATE.NORMAL : UIButton.CONTROL_STATE.DISABLED);
			// The weapons button is hidden until at least one vehicle is owned.
			if (CGame.Instance.player.ownedVehicles.Count == 0) {
				btn_weapon_select.gameObject.SetActive(false);
			} else {
				btn_weapon_select.gameObject.SetActive(true);
			}
			btn_back.gameObject.SetActive(true);
			btn_lock.gameObject.SetActive(!reachedVehilceLevel);
			btn_left.gameObject.SetActive(true);
			btn_right.gameObject.SetActive(true);
			
			// The price is yellow when the vehicle can be bought now and grey otherwise.
			string buy_col = (!hasVehicle && reachedVehilceLevel) ?
				Smile.FONT_COLOR_RESULTS_YELLOW : "[#cccccc]";
			lbl_buy_vehicle_price.SetText(buy_col + "" + Util.FormatCash(_selectedVehicleParams.price));

			// The early-unlock price is always twice the normal price, for example 5000 becomes
			// 10000.
			lbl_early_unlock_vehicle_price.SetText(Smile.FONT_COLOR_RESULTS_YELLOW + "" +
				Util.FormatCash(_selectedVehicleParams.price * 2));
			
			lbl_lock_level.SetText(string.Format(Localization.Localize("GARAGE_car_required_level"),
				_selectedVehicleParams.unlockLevel).ToUpper());
			lbl_lock_level.gameObject.SetActive(!reachedVehilceLevel);
			
			// Progresses
			int the_lvl = CGame.Instance.player.GetVehicleUpgrade(_selectedVehicleParams.ID, (int)Vehicle.eUpgradeType.Armor);
			 
			// Bar fill is level over maximum: level 2 with MAX_VEHICLE_UPGRADE 5 gives 0.4.
			pb_upgrade_armor_lvl.Value = (float)the_lvl / (float)Vehicle.MAX_VEHICLE_UPGRADE;
			
			the_lvl = CGame.Instance.player.GetVehicleUpgrade(_selectedVehicleParams.ID, (int)Vehicle.eUpgradeType.Engine);
			 
			pb_upgrade_fuel_lvl.Value = (float)the_lvl / (float)Vehicle.MAX_VEHICLE_UPGRADE;

			InitUpgradePriceComponents();
			
			// The upgrade area only appears for owned vehicles.
			go_car_info_comps.SetActive(CGame.Instance.player.HasVehicle(_selectedVehicleParams.ID));
			
			if (refreshVehicle) {
				// Render new vehicle.
				scene3D.RefreshVehicle();
			}
			
			// Refresh notifications.
			btn_weapon_select.GetComponent<ZButton>().SetNotification(
				CGame.Instance.player.GetWeaponUpgradeCount());
			
			// Refresh ok buttons every time.
			InitOkButtons();
		}
		
		// Cash info.
		private void InitUserCashInfoGUI()
		{
			Debug.Log("InitUserCashInfoGUI");
			userCashInfoGUI = (UserCashInfoGUI)Instantiate(userCashInfoGUIPrefab);
			userCashInfoGUI.transform.parent = go_top_comps.transform;
			userCashInfoGUI.transform.localPosition = new Vector3(450f, 320f, -1f);
			userCashInfoGUI.Init();
		}
		
		/// <summary>
		/// Safe to call before Init; it does nothing while the panel has not been created.
		/// </summary>
		public void RefreshUserCashInfoGUI()
		{
			Debug.Log("RefreshUserCashInfoGUI");
			if (userCashInfoGUI != null) {
				userCashInfoGUI.Refresh();
			}
		}
		
		public UserCashInfoGUI GetUserCashInfoGUI()
		{
			Debug.Log("GetUserCashInfoGUI");
			return userCashInfoGUI;
		}
		
		// Energy panel.
		public void InitEnergiePanelGUI()
		{
			Debug.Log("InitEnergiePanelGUI");
			energiePanelGUI = (EnergiePanelGUI)Instantiate(p_EnergiePanelGUI);
			energiePanelGUI.transform.parent = go_top_comps.transform;
			energiePanelGUI.transform.localPosition = new Vector3(450f, 320f, -1f);
			energiePanelGUI.Init(true);
		}
		
		public void RefreshEnergiePanelGUI()
		{
			Debug.Log("RefreshEnergiePanelGUI");
			if (energiePanelGUI != null) {
				energiePanelGUI.Refresh();
			}
		}
		
		// Upgrade prices.
		private void InitUpgradePriceComponents()
		{
			Debug.Log("InitUpgradePriceComponents");
			int upgrade_armor_lvl = CGame.Instance.player.GetVehicleUpgrade(_selectedVehicleParams.ID, (int)Vehicle.eUpgradeType.Armor);
			int upgrade_fuel_lvl = CGame.Instance.player.GetVehicleUpgrade(_selectedVehicleParams.ID, (int)Vehicle.eUpgradeType.Engine);
			
			if (upgrade_armor_lvl >= Vehicle.MAX_VEHICLE_UPGRADE) {
				ps_upgrade_armor_price.gameObject.SetActive(false);
			} else {
				ps_upgrade_armor_price.gameObject.SetActive(true);
				lbl_upgrade_armor_price.SetText(Smile.FONT_COLOR_RESULTS_YELLOW + "" +
					Util.FormatCash(_selectedVehicleParams.price_armor[upgrade_armor_lvl]));
			}
			
			if (upgrade_fuel_lvl >= Vehicle.MAX_VEHICLE_UPGRADE) {
				ps_upgrade_fuel_price.gameObject.SetActive(false);
			} else {
				ps_upgrade_fuel_price.gameObject.SetActive(true);
				lbl_upgrade_fuel_price.SetText(Smile.FONT_COLOR_RESULTS_YELLOW + "" +
					Util.FormatCash(_selectedVehicleParams.price_fuel[upgrade_fuel_lvl]));
			}
		}
		
		// Refreshes the gui's info by using all the
		// init functions (Refresh differences)
		public void Refresh()
		{
			Debug.Log("Refresh");
			Refresh(true);
		}
		
		/// <summary>
		/// Order matters: the vehicle panel, which also rebuilds the OK buttons, comes first, then
		/// the cash panel, then the player stats.
		/// </summary>
		public void Refresh(bool refreshVehicle)
		{
			Debug.Log("Refresh bool");
			InitVehicleInfos(refreshVehicle);
			RefreshUserCashInfoGUI();
			InitUserStats();
		}

		/// <summary>
		/// Places widgets relative to the screen centre using half the GfxSettings screen size. On
		/// an 800x480 screen, half-width 400 and half-height 240 put play at (205, -170) and back
		/// at (-205, -170). Play and buy share a position because only one of them is active at a
		/// time.
		/// </summary>
		private void PositionThis()
		{
			Debug.Log("PositionThis");
			// Bottom buttons.
			float screen_width = GfxSettings.Instance().GetScreenWidth() / 2f;
			float screen_height = GfxSettings.Instance().GetScreenHeight() / 2f;
			
			btn_play.transform.localPosition = new Vector3(screen_width - 195f, -screen_height + 70f, -1f);
			btn_buy_vehicle.transform.localPosition = new Vector3(screen_width - 195f, -screen_height + 70f, -1f);
			btn_back.transform.localPosition = new Vector3(-screen_width + 195f, -screen_height + 70f, -1f);
			
			// User stats.
			go_user_stats.transform.localPosition = new Vector3(-screen_width, screen_height, -1f);
			
			// Top buttons.
			userCashInfoGUI.transform.localPosition = new Vector3(screen_width - 180f, screen_height - 50f, -1f);
			energiePanelGUI.transform.localPosition = new Vector3(screen_width - 110f, screen_height - 200f, -3f);
			
			// Side buttons.
			btn_left.transform.localPosition = new Vector3(-screen_width + 50f, -50f, -1f);
			btn_right.transform.localPosition = new Vector3(screen_width - 50f, -50f, -1f);
			
			go_car_info_comps.transform.localPosition = new Vector3(-screen_width + 75f, screen_height - 200f, -1f);
			go_car_stats.transform.localPosition = new Vector3(-screen_width, screen_height - 5f, -1f);
			lbl_user_level.transform.localPosition = new Vector3(screen_width - 40f, screen_height - 105f, -1f);
		}
		
		// Closes all transactional features.
		private void OnClose()
		{
			Debug.Log("OnClose");
			// Start hide animations.
			if (go_top_comps != null) {go_top_comps.animation.Play("HideAnimTop");}
			if (go_bottom_comps != null) {go_bottom_comps.animation.Play("HideAnimBottom");}
			if (go_left_comps != null) {go_left_comps.animation.Play("HideAnimLeft");}
			if (go_right_comps != null) {go_right_comps.animation.Play("HideAnimRight");}
		}
		
		// Back button input delegate.
		private void OnBtn_Back_Input(ref POINTER_INFO ptr)
		{
			Debug.Log("OnBtn_Back_Input");
			switch (ptr.evt)
			{
				case POINTER_INFO.INPUT_EVENT.TAP:
				case POINTER_INFO.INPUT_EVENT.RELEASE:
					// Ignores the event when the button's release is not enabled. The same guard
					// is used by every input delegate below.
					if (!((UIButton)ptr.targetObj).IsReleaseEnabled) {
						return;
					}
				
					OnBack();
				
					break;
			}
		}
		
		// Back input event.
		private void OnBack()
		{
			Debug.Log("OnBack");
			// Clean up.
			SoundManager.Instance.PlayMenuButtonSound();
			OnClose();
		
			CGame.menuLayer.CloseGarageGUI();
			CGame.menuLayer.ShowMainMenuGUI();
		}
		
		// Playmode button input delegate.
		private void OnBtn_Play_Input(ref POINTER_INFO ptr)
		{
			Debug.Log("OnBtn_Play_Input");
			switch (ptr.evt)
			{
				case POINTER_INFO.INPUT_EVENT.TAP:
				case POINTER_INFO.INPUT_EVENT.RELEASE:
					if (!((UIButton)ptr.targetObj).IsReleaseEnabled) {
						return;
					}
					
					CGame.Instance.StartCoroutine(OnPlay());
				
					break;
			}
		}
		
		// Playmode input event.
		private IEnumerator OnPlay()
		{
			Debug.Log("OnPlay");
			SoundManager.Instance.PlayMenuButtonSound();
			
			// && binds tighter than ||, so a weapon the player does not own is always cleared,
			// while a weapon above the player level is cleared only without the unlock-all
			// purchase.
			if (!CGame.Instance.player.HasWeapon(CGame.Instance.player.SelectedWeaponID)
				|| Weapon.weaponParams[CGame.Instance.player.SelectedWeaponID].unlockLevel >
				CGame.Instance.player.Level && !CGame.Instance.player.Has_IAP_UnlockedAllItem)
			{
				CGame.Instance.player.SelectedWeaponID = Weapon.eWeaponID.None;
			}
			
			TutorialSystem.Complete(Tutorial.eID.play_on_garage);

			OnClose();
			CGame.menuLayer.CloseGarageGUI();
			CGame.popupLayer.ShowMapGUI();
			// Yields one frame so the method can run as a coroutine. The work before it happens on
			// the first step.
			yield return 0;
		}
		
		// Buy Car.
		private void OnBtn_BuyVehicle_Input(ref POINTER_INFO ptr)
		{
			Debug.Log("OnBtn_BuyVehicle_Input");
			switch (ptr.evt)
			{
				case POINTER_INFO.INPUT_EVENT.TAP:
				case POINTER_INFO.INPUT_EVENT.RELEASE:
					if (!((UIButton)ptr.targetObj).IsReleaseEnabled) {
						return;
					}
					
					OnBuyVehicle();
				
					break;
			}
		}
		
		/// <summary>
		/// BuyVehicle with eBuyType.normal returns false on failure, and every failure is reported
		/// as not enough money. Success does a full Refresh, re-rendering the vehicle and updating
		/// cash and stats.
		/// </summary>
		private void OnBuyVehicle()
		{
			Debug.Log("OnBuyVehicle");
			if (CGame.Instance.player.BuyVehicle(_selectedVehicleParams.ID,
				Player.eBuyType.normal)) {
				TutorialSystem.Complete(Tutorial.eID.buy_vehicle);
				SoundManager.Instance.PlaySound(SoundManager.eSounds.Ingame_Buy_Cash, false);
				Refresh();
			} else {
				CGame.popupLayer.ShowNotEnoughMoneyGUI();
			}
		}
		
		// Early car unlock.
		private void OnBtn_EarlyUnlockVehicle_Input(ref POINTER_INFO ptr)
		{
			Debug.Log("OnBtn_EarlyUnlockVehicle_Input");
			switch (ptr.evt)
			{
				case POINTER_INFO.INPUT_EVENT.TAP:
				case POINTER_INFO.INPUT_EVENT.RELEASE:
					if (!((UIButton)ptr.targetObj).IsReleaseEnabled) {
						return;
					}
					
					OnEarlyUnlock();
				
					break;
			}
		}
		
		/// <summary>
		/// Buys through eBuyType.early, the path whose label shows double the normal price. Failure
		/// gets the same not-enough-money popup.
		/// </summary>
		private void OnEarlyUnlock()
		{
			Debug.Log("OnEarlyUnlock");
			if (CGame.Instance.player.BuyVehicle(_selectedVehicleParams.ID,
				Player.eBuyType.early)) {
				Refresh();
			} else {
				CGame.popupLayer.ShowNotEnoughMoneyGUI();
			}
		}
		
		
		// Armor upgrade button input delegate.
		private void OnBtn_Armor_Input(ref POINTER_INFO ptr)
		{
			Debug.Log("OnBtn_Armor_Input");
			switch (ptr.evt)
			{
				case POINTER_INFO.INPUT_EVENT.TAP:
				case POINTER_INFO.INPUT_EVENT.RELEASE:
					if (!((UIButton)ptr.targetObj).IsReleaseEnabled) {
						return;
					}
					
					OnArmor();
				
					break;
			}
		}
		
		// Armor upgrade input event.
		private void OnArmor()
		{
			Debug.Log("OnArmor");
			if (!CGame.Instance.player.HasVehicle(_selectedVehicleParams.ID)) {
				CGame.popupLayer.ShowInfoPopupGUI(Localization.Localize("POPUP_upgrade_own"));
			} else if (CGame.Instance.player.GetVehicleUpgrade(_selectedVehicleParams.ID, (int)Vehicle.eUpgradeType.Armor)
				< Vehicle.MAX_VEHICLE_UPGRADE) {
				if (CGame.Instance.player.UpgradeVehicle(_selectedVehicleParams.ID, (int)Vehicle.eUpgradeType.Armor)) {
					SoundManager.Instance.Play2DSound(SoundManager.eSounds.Menu_Upgrade, SoundManager.Instance.transform);
					
					Refresh(false);
				} else {
					CGame.popupLayer.ShowNotEnoughMoneyGUI();
				}
			} else {
				CGame.popupLayer.ShowInfoPopupGUI(Localization.Localize("POPUP_vehicleupgrade_maxed"));
			}
		}
		
		
		// Fuel upgrade button input delegate.
		private void OnBtn_Fuel_Input(ref POINTER_INFO ptr)
		{
			Debug.Log("OnBtn_Fuel_Input");
			switch (ptr.evt)
			{
				case POINTER_INFO.INPUT_EVENT.TAP:
				case POINTER_INFO.INPUT_EVENT.RELEASE:
					if (!((UIButton)ptr.targetObj).IsReleaseEnabled) {
						return;
					}
					
					OnFuel();
				
					break;
			}
		}
		
		// Fuel upgrade input event.
		private void OnFuel()
		{
			Debug.Log("OnFuel");
			if (!CGame.Instance.player.HasVehicle(_selectedVehicleParams.ID)) {
				CGame.popupLayer.ShowInfoPopupGUI(Localization.Localize("POPUP_upgrade_own"));
			} else if (CGame.Instance.player.GetVehicleUpgrade(_selectedVehicleParams.ID, (int)Vehicle.eUpgradeType.Engine)
				< Vehicle.MAX_VEHICLE_UPGRADE) {
				if (CGame.Instance.player.UpgradeVehicle(_selectedVehicleParams.ID, (int)Vehicle.eUpgradeType.Engine)) {
					SoundManager.Instance.Play2DSound(SoundManager.eSounds.Menu_Upgrade, SoundManager.Instance.transform);
					
					Refresh(false);
				} else {
					CGame.popupLayer.ShowNotEnoughMoneyGUI();
				}
			} else {
				CGame.popupLayer.ShowInfoPopupGUI(Localization.Localize("POPUP_vehicleupgrade_maxed"));
			}
		}
		
		
		// Left button input delegate.
		private void OnBtn_Left_Input(ref POINTER_INFO ptr)
		{
			Debug.Log("OnBtn_Left_Input");
			switch (ptr.evt)
			{
				case POINTER_INFO.INPUT_EVENT.TAP:
				case POINTER_INFO.INPUT_EVENT.RELEASE:
					if (!((UIButton)ptr.targetObj).IsReleaseEnabled) {
						return;
					}
					
					OnLeft();
				
					break;
			}
		}
		
		// Left input event.
		private void OnLeft()
		{
			Debug.Log("OnLeft");
			SoundManager.Instance.PlayMenuButtonSound();
			
			// Moves to the previous vehicle in unlock-level order. The selection is stored on the
			// player before the panel rebuilds and re-renders.
			CGame.Instance.player.SelectedVehicleID = Vehicle.GetPreviousVehicleByUnlockLevel(
				CGame.Instance.player.SelectedVehicleID);
			
			InitVehicleInfos();
		}
		
		// Right button input delegate.
		private void OnBtn_Right_Input(ref POINTER_INFO ptr)
		{
			Debug.Log("OnBtn_Right_Input");
			switch (ptr.evt)
			{
				case POINTER_INFO.INPUT_EVENT.TAP:
				case POINTER_INFO.INPUT_EVENT.RELEASE:
					if (!((UIButton)ptr.targetObj).IsReleaseEnabled) {
						return;
					}
					
					OnRight();
				
					break;
			}
		}
		
		// Right input event.
		private void OnRight()
		{
			Debug.Log("OnRight");
			SoundManager.Instance.PlayMenuButtonSound();
			
			// Moves to the next vehicle in unlock-level order. Only the vehicle panel is rebuilt
			// here; cash and stats are left as they are.
			CGame.Instance.player.SelectedVehicleID = Vehicle.GetNextVehicleByUnlockLevel(
				CGame.Instance.player.SelectedVehicleID);
			
			InitVehicleInfos();
		}
		
		// WeaponSelect input delegate.
		private void OnBtn_WeaponSelect_Input(ref POINTER_INFO ptr)
		{
			Debug.Log("OnBtn_WeaponSelect_Input");
			switch (ptr.evt)
			{
				case POINTER_INFO.INPUT_EVENT.TAP:
				case POINTER_INFO.INPUT_EVENT.RELEASE:
					if (!((UIButton)ptr.targetObj).IsReleaseEnabled) {
						return;
					}
					
					OnWeaponSelect();
				
					break;
			}
		}
		
		// WeaponSelect input event.
		private void OnWeaponSelect()
		{
			Debug.Log("OnWeaponSelect");
			SoundManager.Instance.PlayMenuButtonSound();
			
			// Updates the player's unlocked weapons before the weapon popup opens. The popup is
			// shown before the garage is closed.
			CGame.Instance.player.RefreshUnlockedWeapons();
			CGame.popupLayer.ShowWeaponPopupGUI();
			CGame.menuLayer.CloseGarageGUI();
		}
		
	}
