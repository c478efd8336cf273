using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The game's root script, on the "CGame" object of the boot level (kept across levels).
/// </summary>
public class CGame : MonoBehaviour
{
	public const string VERSION = "1.11";

	// Build indexes of the levels
	public enum eApplicationLevels
	{
		boot = 0,
		garage = 1,
		city = 2,
		desert = 3,
		winter = 4
	}

	public enum eLevels
	{
		City = 2,
		Suburbia = 3,
		Arctic = 4
	}

	public static CGame Instance;
	public static MenuLayer menuLayer;
	public static PopupLayer popupLayer;
	public static int lastGarageMenu = 0;	// 0 main menu, 1 garage

	public Player player;

	private bool isFirstGarage = true;

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);

		menuLayer = GetComponentInChildren<MenuLayer>();
		popupLayer = GetComponentInChildren<PopupLayer>();

		PluginManager.Init();
		ServerData.MissionParams = null;	// the server answers once the player is loaded
		if (PlayerPrefs.GetInt("isplayerMax_Energy", 0) == 1)
			Player.MAX_ENERGY = 15;	// the energy upgrade bought (EnergieUpgradeGUI.OnBuy)
		player = new Player();
		ServerData.Receive();
	}

	void Start()
	{
		SetQuality.Set();
		ChangeScene(eApplicationLevels.garage);
	}

	void Update()
	{
		player.UpdateEnergy();	// a key back each ENERGY_RECHARGE_TIME
	}

	public void ChangeScene(eApplicationLevels level)
	{
		Application.LoadLevel((int)level);
	}

	public void ChangeScene(Map.eMapId mapId)
	{
		Application.LoadLevel((int)mapId + 1);
	}

	void OnLevelWasLoaded(int level)
	{
		OnLevelWasLoaded1(level);
	}

	public void OnLevelWasLoaded1(int level)
	{
		menuLayer.CloseGameLoadingGUI();

		if (level == (int)eApplicationLevels.garage)
		{
			if (lastGarageMenu == 1) menuLayer.ShowGarageGUI();
			else menuLayer.ShowMainMenuGUI();

			if (isFirstGarage)
			{
				isFirstGarage = false;
				ShowStartPopups();
				PluginManager.core.LoadCloudData();	// the cloud copy arrives to Player's OnCloudDataArrived
			}
		}
		else if (level > (int)eApplicationLevels.garage)
		{
			Gamelogic.Instance.InitGameMode();
			menuLayer.ShowStartGameModeGUI();
		}
	}

	// What the player's data asks for at start: the 18+ check, What's New, the Facebook reward or offer
	private void ShowStartPopups()
	{
		if (!player.Is18Checked)
		{
			StartCoroutine(popupLayer.ShowCheck18GUI());
		}

		Version saved;
		if (!Version.TryParse(player.Version, out saved) || saved < new Version(VERSION))
		{
			popupLayer.ShowWhatsNewGUI(new List<string>(Localization.Localize("WHATSNEW_text").Split('\n')));
			player.Version = VERSION;
		}

		if (PlayerPrefs.GetInt("FB_LIKED", 0) == 2)
		{
			PlayerPrefs.SetInt("FB_LIKED", 1);	// liked, reward given
			if (ServerData.RewardEnabled && ServerData.Reward_FacebookLike > 0)
			{
				popupLayer.ShowCoinRewardGUI(Localization.Localize("OFFERFACEBOOK_reward"), ServerData.Reward_FacebookLike);
			}
		}
		else if (player.Is18Checked && !player.IsFacebookLiked && ServerData.RewardEnabled && ServerData.Reward_FacebookLike > 0
			&& PlayerPrefs.GetString("FB_OFFER_DAY", string.Empty) != DateTime.Now.Date.Ticks.ToString())
		{
			PlayerPrefs.SetString("FB_OFFER_DAY", DateTime.Now.Date.Ticks.ToString());	// offered once a day until liked
			popupLayer.ShowOfferFacebookLikeGUI();
		}
	}

	// Once a calendar day: the bonus of the day in a row (a missed day starts again at day 1)
	public void CheckDailyBonus()
	{
		DateTime today = DateTime.Now.Date;
		string lastDay = PlayerPrefs.GetString("DailyBonusLastDay", string.Empty);
		int day = 1;
		if (lastDay != string.Empty)
		{
			int diff = DailyBonus.GetDayDiff(new DateTime(long.Parse(lastDay)), today);
			if (diff <= 0) return;
			if (diff == 1) day = Mathf.Min(PlayerPrefs.GetInt("DailyBonusDay", 0) + 1, DailyBonus.MAX_DAY);
		}
		PlayerPrefs.SetString("DailyBonusLastDay", today.Ticks.ToString());
		PlayerPrefs.SetInt("DailyBonusDay", day);

		popupLayer.ShowDailyBonusGUI(DailyBonus.GetDailyBonusByDay(day));
	}

	public Vehicle GetVehiclePrefab(Vehicle.eVehicleID id)
	{
		return Resources.Load<Vehicle>("Vehicles/" + id);
	}

	public Weapon GetWeaponPrefab(Weapon.eWeaponID id)
	{
		return Resources.Load<Weapon>("Weapons/" + id);
	}

	public UserCashInfoGUI GetUserCashInfoGUI()
	{
		UserCashInfoGUI ucig = menuLayer.GetUserCashInfoGUI();
		return ucig != null ? ucig : popupLayer.GetUserCashInfoGUI();
	}
}
