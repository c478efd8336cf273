/*
 * Holds the player's lasting progress, currency, settings, purchases, owned vehicles, weapons and
 * maps, and energy, and keeps it in PlayerPrefs and in a cloud copy. Most properties write their
 * backing field and then call SaveData, which serializes the full state through ToHashtable to
 * JSON, encrypts it with RC4 and stores it beside separate energy and recharge-time entries. The
 * constructor runs LoadData, which either resets to defaults or parses the stored JSON key by key,
 * then merges cloud data through MergeData at once or when the cloud callback fires. MergeData
 * keeps the larger of each counter and ORs each flag, then uploads the compact ToHashtableSimple
 * form if the merge changed it. Buy and upgrade methods check ownership and cash, deduct through
 * the Cash setter and upload the compact state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Player
{
	/// <summary>
	/// Base energy cap; GetMaxEnergy multiplies it by ENERGY_IAP_MULTIPLIER when the energy
	/// multiplier purchase is held, so 5 becomes 15.
	/// </summary>
	public static int MAX_ENERGY = 5;
	/// <summary>
	/// Seconds needed to regain one energy point; ConsumeEnergy uses it to start the timer and
	/// RecalculateEnergy to step rechargeEndTime forward per point.
	/// </summary>
	public static int ENERGY_RECHARGE_TIME = 600;
	public static int ENERGY_IAP_MULTIPLIER = 3;
	public static float SPECIAL_OFFER_VALUE = 0.75f; //25% discount
	public static int REMIND_VEHICLE_DAY = 30;
	public static int REMIND_WEAPON_DAY = 20;
	public static int SCORE_MULTIPLIER = 10;
	
	/// <summary>
	/// Looks up the refill price for the current level in ServerData.ReplenishValues, indexed from
	/// zero for level 1. Level 3 with at least three entries returns ReplenishValues[2]; level 0, a
	/// negative level or a level past the end of the list returns 12000.
	/// </summary>
	public static int GetRefillCoinValue() {
		if(CGame.Instance.player.Level > 0 && CGame.Instance.player.Level - 1 < ServerData.ReplenishValues.Count) {
			return ServerData.ReplenishValues[CGame.Instance.player.Level - 1];
		} else {
			return 12000;
		}
	}
	
	
	/// <summary>
	/// Bit values combined in ingameTutorialValue; each IngameTutorial property tests or toggles
	/// one bit, so several tutorials can be marked at once.
	/// </summary>
	[Flags]
	public enum eTutorialFlags : int {
		start = 1,
		crash = 2,
		combo = 4,
		jumper = 8,
		losekey = 16,
		steering = 32,
		beastmode = 64,
	}
	
	/// <summary>
	/// Picks the price rule in BuyVehicle and which analytics event it sends.
	/// </summary>
	public enum eBuyType {
		normal,
		early,
		special_offer_unlock_and_buy,
		special_offer_buy,
		rmb
	}
	
	private int level;
	/// <summary>
	/// Setting the level refreshes the results and pause screens before saving, so the GUI shows
	/// the new level at once. LoadData, MergeData and ResetData write the field directly and skip
	/// these refreshes.
	/// </summary>
	public int Level {
		get { return level; }
		set {
			level = value;
			CGame.menuLayer.RefreshResultsGUILevel();
			CGame.menuLayer.RefreshResults1GUILevel();
			CGame.popupLayer.ReInitPauseGUI();
			SaveData();
		}
	}
	
	private int cash;
	/// <summary>
	/// Pushes the new balance to the cash display on both the menu and popup layers, then saves;
	/// purchases deduct through this setter, so its save also stores whatever the purchase changed
	/// just before.
	/// </summary>
	public int Cash {
		get { return cash; }
		set {
			cash = value;
			CGame.menuLayer.RefreshUserCashInfoGUI();
			CGame.popupLayer.RefreshUserCashInfoGUI();
			SaveData();
		}
	}
	
	private int hiScore;
	public int HiScore {
		get { return hiScore; }
		set {
			hiScore = value;
			SaveData();
		}
	}
	
	private int distanceRecord;
	public int DistanceRecord {
		get { return distanceRecord; }
		set {
			distanceRecord = value;
			SaveData();
		}
	}
	
	private int drivenDistance;
	public int DrivenDistance {
		get { return drivenDistance; }
		set {
			drivenDistance = value;
			SaveData();
		}
	}
	
	private int zombiesKilled;
	public int ZombiesKilled {
		get { return zombiesKilled; }
		set {
			zombiesKilled = value;
			SaveData();
		}
	}
	
	private int zombiesKilledInOneRunMax;
	public int ZombiesKilledInOneRunMax {
		get { return zombiesKilledInOneRunMax; }
		set {
			zombiesKilledInOneRunMax = value;
			SaveData();
		}
	}
	
	private int comboMax;
	public int ComboMax {
		get { return comboMax; }
		set {
			comboMax = value;
			SaveData();
		}
	}
	
	private int day;
	/// <summary>
	/// Each assignment advances both elapsed-modification counters by one, whatever the new value:
	/// going from day 4 to 5 adds one, and assigning the same day again also adds one. The buy and
	/// upgrade methods set the counters back to 0.
	/// </summary>
	public int Day {
		get { return day; }
		set {
			day = value;
			elapsedCarModifyDay++;
			elapsedWeaponModifyDay++;
			SaveData();
		}
	}
	
	private Vehicle.eVehicleID selectedVehicleId;
	public Vehicle.eVehicleID SelectedVehicleID {
		get { return selectedVehicleId; }
		set {
			selectedVehicleId = value;
			SaveData();
		}
	}

	private Weapon.eWeaponID selectedWeaponId;
	public Weapon.eWeaponID SelectedWeaponID {
		get { return selectedWeaponId; }
		set {
			selectedWeaponId = value;
			SaveData();
		}
	}

	/// <summary>
	/// Has no setter of its own, so changes to it are stored only when another change calls
	/// SaveData; ToHashtable writes it under "SPI_Ids".
	/// </summary>
	public List<PerkItem.eID> selectedPerkItemIds = new List<PerkItem.eID>();

	/// <summary>
	/// Each owned vehicle maps to three upgrade levels, indexed 0 engine, 1 armor and 2 fuel, as
	/// UpgradeVehicle reads prices. Weapons hold one magazine upgrade level and maps hold a bool. A
	/// key being present is what marks the item as owned.
	/// </summary>
	public Dictionary<Vehicle.eVehicleID, int[]> ownedVehicles = new Dictionary<Vehicle.eVehicleID, int[]>();
	public Dictionary<Weapon.eWeaponID, int[]> ownedWeapons = new Dictionary<Weapon.eWeaponID, int[]>();
	public Dictionary<Map.eMapId, bool> ownedMaps = new Dictionary<Map.eMapId, bool>();
	
	/// <summary>
	/// Mission state stored as-is under "MD" in both save forms; MergeData replaces it with the
	/// cloud copy only when the cloud level is higher.
	/// </summary>
	public Hashtable MissionData = new Hashtable();
	
	private bool isMusicEnabled = true;
	public bool IsMusicEnabled {
		get { return isMusicEnabled; }
		set { 
			isMusicEnabled = value;
			SaveData();
		}
	}
	
	private bool isVoiceEnabled = true;
	public bool IsVoiceEnabled {
		get { return isVoiceEnabled; }
		set {
			isVoiceEnabled = value;
			SaveData();
		}
	}
	
	private bool isBloodEnabled = true;
	public bool IsBloodEnabled {
		get { return isBloodEnabled; }
		set {
			isBloodEnabled = value;
			SaveData();
		}
	}
	
	private bool is18Checked = false;
	public bool Is18Checked {
		get { return is18Checked;}
		set {
			is18Checked = value;
			SaveData();
		}
	}
	
	private GfxSettings.eQualityDetail quality = GfxSettings.eQualityDetail.high;
	public GfxSettings.eQualityDetail Quality {
		get { return quality; }
		set {
			quality = value;
			SaveData();
		}
	}
	
	private GfxSettings.eControl control = GfxSettings.eControl.push;
	public GfxSettings.eControl Control {
		get { return control; }
		set {
			control = value;
			SaveData();
		}
	}
	
	public bool Player_Bz = true;
	private bool has_IAP_UnlockedAllItem = false;
	public bool Has_IAP_UnlockedAllItem {
		get { return has_IAP_UnlockedAllItem; }
		set {
			has_IAP_UnlockedAllItem = value;
			SaveData();
		}
	}
	
	private bool has_IAP_DoubleCoins = false;
	public bool Has_IAP_DoubleCoins {
		get { return has_IAP_DoubleCoins; }
		set {
			has_IAP_DoubleCoins = value;
			SaveData();
		}
	}
	
	private bool has_IAP_EnergyMultiplier = false;
	public bool Has_IAP_EnergyMultiplier {
		get { return has_IAP_EnergyMultiplier; }
		set {
			has_IAP_EnergyMultiplier = value;
			
			SaveData();
		}
	}
	
	private bool has_IAP_GoPremium = false;
	public bool Has_IAP_GoPremium {
		get { return has_IAP_GoPremium; }
		set {
			has_IAP_GoPremium = value;
			SaveData();
		}
	}
	
	private bool is_free_energie_refill_used = false;
	public bool IsFreeEnergieRefillUsed {
		get { return is_free_energie_refill_used; }
		set {
			is_free_energie_refill_used = value;
			SaveData();
		}
	}
	
	private string version = string.Empty;
	public string Version {
		get { return version; }
		set {
			version = value;
			SaveData();
		}
	}
	
	private Map.eMapId mapId = Map.eMapId.city;
	public Map.eMapId MapId {
		get { return mapId; }
		set {
			mapId = value;
			SaveData();
		}
	}
	
	/// <summary>
	/// Resolved from MapId on every access rather than cached, so it follows MapId changes at once.
	/// </summary>
	public Map ActualMap {
		get {
			return Map.GetMap(MapId);
		}
	}
	
	private int tutorialState = 0;
	public int TutorialState {
		get { return tutorialState; }
		set {
			tutorialState = value;
			SaveData();
		}
	}
	
	private int ingameTutorialValue = 0;
	/// <summary>
	/// ingameTutorialValue packs all eTutorialFlags bits; these properties each read or write one
	/// bit of it, and each setter saves.
	/// </summary>
	public bool IngameTutorialStart {
		get { return (ingameTutorialValue & (int)eTutorialFlags.start) == (int)eTutorialFlags.start; }
		set {
			// The conditional sets the bit with OR when value is true and clears it with AND NOT
			// when false. With the field at 5 (start and combo), setting IngameTutorialCrash true
			// gives 7, and setting IngameTutorialStart false then gives 6.
			ingameTutorialValue = value ? ingameTutorialValue |= (int)eTutorialFlags.start : ingameTutorialValue &= ~(int)eTutorialFlags.start;
			SaveData();
		}
	}
	public bool IngameTutorialCrash {
		get { return (ingameTutorialValue & (int)eTutorialFlags.crash) ==(int)eTutorialFlags.crash; }
		set {
			ingameTutorialValue = value ? ingameTutorialValue |= (int)eTutorialFlags.crash : ingameTutorialValue &= ~(int)eTutorialFlags.crash;
			SaveData();
		}
	}
	public bool IngameTutorialCombo {
		get { return (ingameTutorialValue & (int)eTutorialFlags.combo) == (int)eTutorialFlags.combo; }
		set {
			ingameTutorialValue = value ? ingameTutorialValue |= (int)eTutorialFlags.combo : ingameTutorialValue &= ~(int)eTutorialFlags.combo;
			SaveData();
		}
	}
	public bool IngameTutorialJumper {
		get { return (ingameTutorialValue & (int)eTutorialFlags.jumper) == (int)eTutorialFlags.jumper; }
		set {
			ingameTutorialValue = value ? ingameTutorialValue |= (int)eTutorialFlags.jumper : ingameTutorialValue &= ~(int)eTutorialFlags.jumper;
			SaveData();
		}
	}
	public bool IngameTutorialLoseKey {
		get { return (ingameTutorialValue & (int)eTutorialFlags.losekey) == (int)eTutorialFlags.losekey; }
		set {
			ingameTutorialValue = value ? ingameTutorialValue |= (int)eTutorialFlags.losekey : ingameTutorialValue &= ~(int)eTutorialFlags.losekey;
			SaveData();
		}
	}
	public bool IngameTutorialSteering {
		get { return (ingameTutorialValue & (int)eTutorialFlags.steering) == (int)eTutorialFlags.steering; }
		set {
			ingameTutorialValue = value ? ingameTutorialValue |= (int)eTutorialFlags.steering : ingameTutorialValue &= ~(int)eTutorialFlags.steering;
			SaveData();
		}
	}
	public bool IngameTutorialBeastMode {
		get { return (ingameTutorialValue & (int)eTutorialFlags.beastmode) == (int)eTutorialFlags.beastmode; }
		set {
			ingameTutorialValue = value ? ingameTutorialValue |= (int)eTutorialFlags.beastmode : ingameTutorialValue &= ~(int)eTutorialFlags.beastmode;
			SaveData();
		}
	}
	
	/// <summary>
	/// ConsumeEnergy raises it from 0 to 1 when energy runs out; MergeData keeps the larger of the
	/// local and cloud values.
	/// </summary>
	private int needTripleKeyNotification = 0;
	public int NeedTripleKeyNotification {
		get { return needTripleKeyNotification; }
		set {
			needTripleKeyNotification = value;
			SaveData();
		}
	}
	
	/// <summary>
	/// Counts Day setter calls since the last vehicle purchase or upgrade, which reset it to 0.
	/// </summary>
	private int elapsedCarModifyDay = 0;
	public int ElapsedCarModifyDay {
		get { return elapsedCarModifyDay; }
		set {
			elapsedCarModifyDay = value;
			SaveData();
		}
	}

	/// <summary>
	/// Same count for weapons, reset by BuyWeapon and UpgradeWeapon.
	/// </summary>
	private int elapsedWeaponModifyDay = 0;
	public int ElapsedWeaponModifyDay {
		get { return elapsedWeaponModifyDay; }
		set {
			elapsedWeaponModifyDay = value;
			SaveData();
		}
	}

	private bool isFacebookLiked = false;
	public bool IsFacebookLiked {
		get { return isFacebookLiked; }
		set {
			isFacebookLiked = value;
			SaveData();
		}
	}

	
	public Action OnValueChange;
		
	/// <summary>
	/// Loading happens in the constructor, so a new Player already holds saved or default state,
	/// and may start a cloud merge or subscribe to cloud arrival.
	/// </summary>
	public Player()
	{
		LoadData();
	}
	
	/// <summary>
	/// Coin reward for reaching a level: level 7 yields 700.
	/// </summary>
	public static int		GetRewardCoinOnLevel	(int newLevel) { return 100 * newLevel; }

	public List<Score> GetLeaderboardScores()
	{
		List<Score> leaderboardScores = new List<Score>();
		
		return leaderboardScores;
	}
	
	/// <summary>
	/// The recharge timer starts only when energy was full, so a player already below the cap keeps
	/// the running timer instead of restarting it. The whole amount is subtracted with no floor,
	/// and the first time energy reaches 0 or below, the triple key notification is flagged if it
	/// was still 0.
	/// </summary>
	public void ConsumeEnergy(int amount)
	{
		if(energy == GetMaxEnergy())
		{
			rechargeEndTime = DateTime.Now.AddSeconds(ENERGY_RECHARGE_TIME);
		}
		
		energy -= amount;
		
		if(energy <= 0 && needTripleKeyNotification == 0) {
			needTripleKeyNotification = 1;
		}
		
		SaveData();
	}
	
	/// <summary>
	/// Current energy, saved by SaveData under its own PlayerPrefs key "EY" rather than in the
	/// encrypted JSON.
	/// </summary>
	private int energy;
	
	public int GetEnergy()
	{
		return energy;
	}
	
	/// <summary>
	/// Recomputed on each call, so gaining the multiplier purchase raises the cap at once;
	/// UpdateEnergy and RecalculateEnergy both use it as their limit.
	/// </summary>
	public int GetMaxEnergy()
	{
		return MAX_ENERGY * (Has_IAP_EnergyMultiplier ? ENERGY_IAP_MULTIPLIER : 1);
	}
	
	/// <summary>
	/// Moment the next energy point is due, stored as ticks under "RET". While energy is below the
	/// cap, RecalculateEnergy moves it forward by ENERGY_RECHARGE_TIME for each point granted.
	/// </summary>
	private DateTime rechargeEndTime;
	
	/// <summary>
	/// Seconds left until rechargeEndTime, taken from the difference of the two tick counts;
	/// negative once the due time has passed, e.g. -90 when it passed a minute and a half ago.
	/// </summary>
	public double GetRechargeCountdown()
	{
		TimeSpan ts = TimeSpan.FromTicks(rechargeEndTime.Ticks);
		return ts.Subtract(TimeSpan.FromTicks(DateTime.Now.Ticks)).TotalSeconds;
	}
	
	/// <summary>
	/// First clamps energy to the current cap, so a stored value above it is cut down, then grants
	/// any points already due.
	/// </summary>
	public void UpdateEnergy()
	{
		energy = Math.Min(energy, GetMaxEnergy());
		
		if(energy < GetMaxEnergy() && GetRechargeCountdown() <= 0)
		{
			RecalculateEnergy();
		}
	}
	
	/// <summary>
	/// Setting rechargeEndTime to now means the next ConsumeEnergy from full restarts the timer
	/// from that call.
	/// </summary>
	public void FullRechargeEnergy()
	{
		energy = GetMaxEnergy();
		rechargeEndTime = DateTime.Now;
		
		SaveData();
	}
	
	/// <summary>
	/// Grants one point per elapsed ENERGY_RECHARGE_TIME interval, catching up on time spent away.
	/// With energy 2 of 5 and the due time 1300 seconds past, points are granted at countdowns
	/// -1300, -700 and -100, leaving energy 5 and the next due time 500 seconds ahead. Saves after
	/// each point.
	/// </summary>
	public void RecalculateEnergy()
	{
		while(GetRechargeCountdown() <= 0 && energy < GetMaxEnergy())
		{
			energy++;
			rechargeEndTime = rechargeEndTime.AddSeconds(ENERGY_RECHARGE_TIME);
			
			SaveData();
		}
	}

	/// <summary>
	/// Fails without charging when the vehicle is already owned or cash is short. With a base price
	/// of 1000: normal 1000, early 2000, special_offer_unlock_and_buy 1500, special_offer_buy 750,
	/// rmb 0. Normal buys send the bought event; early, special_offer_unlock_and_buy and rmb send
	/// the early-buy event; special_offer_buy sends none.
	/// </summary>
	public bool BuyVehicle(Vehicle.eVehicleID id, eBuyType buyType = eBuyType.normal)
	{
		if(HasVehicle(id))
		{
			Logger.Warning("Vehicle is already bought! (ItemID : " + id + ")");
			return false;
		}
		
		int price = 0;
		switch(buyType) {
			case eBuyType.early:
				price = Vehicle.vehicleParams[id].price * 2;
				break;
			case eBuyType.special_offer_unlock_and_buy:
				// The cast truncates: a base of 999 gives 999 * 2 * 0.75 = 1498.5, charged as
				// 1498.
				price = (int)(Vehicle.vehicleParams[id].price * 2 * SPECIAL_OFFER_VALUE);
				break;
			case eBuyType.special_offer_buy:
				price = (int)(Vehicle.vehicleParams[id].price * SPECIAL_OFFER_VALUE);
				break;
			case eBuyType.rmb:
				price = 0;
				break;
			default:
				price = Vehicle.vehicleParams[id].price;
				break;
		}
		
		if(cash < price)
		{
			Logger.Warning("Not enough cash to buy vehicle! (ItemID : " + id + ")");
			return false;
		}
		
		// The counter and the ownership entry are changed before the Cash setter runs, so its
		// SaveData stores them together with the reduced balance.
		elapsedCarModifyDay = 0;
		
		// A new vehicle starts with all three upgrade levels at 0.
		ownedVehicles.Add(id, new int[3]);
		Cash -= price;
		
		// Save cloud state
		PluginManager.core.SaveCloudData(GetSaveDataStr());
		
		// Analytics:
		if(buyType == eBuyType.normal) PluginManager.analytics.TrackEvent(eEvent.characterBought, new Dictionary<string, string>{{"value", id.ToString()}});
		else if(buyType != eBuyType.special_offer_buy) PluginManager.analytics.TrackEvent(eEvent.UPGRADE_charactersEarlyBuy, new Dictionary<string, string>{{"value", id.ToString()}});
		
		return true;
	}
	
	/// <summary>
	/// n picks the stat: 0 engine, 1 armor, any other value fuel. The price comes from that stat's
	/// array at the current level, so going from level 2 to 3 costs entry [2]. Refuses when the
	/// vehicle is not owned, already at MAX_VEHICLE_UPGRADE, or unaffordable; the last case also
	/// opens the not-enough-money popup.
	/// </summary>
	public bool UpgradeVehicle(Vehicle.eVehicleID id, int n)
	{
		if(!HasVehicle(id))
		{
			Logger.Warning("Vehicle is not owned! (ItemID : " + id + ")");
			return false;
		}
		
		int currentUpgrade = ownedVehicles[id][n];
		
		if(currentUpgrade == Vehicle.MAX_VEHICLE_UPGRADE)
		{
			Logger.Warning("Vehicle upgrade is already on max! (ItemID : " + id + ")");
			return false;
		}
		
		int price = 0;
		
		if(n == 0) price = Vehicle.vehicleParams[id].price_engine[currentUpgrade];
		else if(n == 1) price = Vehicle.vehicleParams[id].price_armor[currentUpgrade];
		else price = Vehicle.vehicleParams[id].price_fuel[currentUpgrade];
		
		if(cash < price)
		{
			Logger.Warning("Not enough cash to buy vehicle upgrade! (ItemID : " + id + ")");
			CGame.popupLayer.ShowNotEnoughMoneyGUI();
			return false;
		}

		elapsedCarModifyDay = 0;

		// Raised before the Cash setter so its save includes the new level.
		ownedVehicles[id][n]++;
		Cash -= price;
		
		// Check achievements
		if(ownedVehicles[id][1] == Vehicle.MAX_VEHICLE_UPGRADE && ownedVehicles[id][2] == Vehicle.MAX_VEHICLE_UPGRADE) {
			// Reported once armor and fuel are both at max; the engine level is not part of the
			// check.
			PluginManager.social.ReportAchievement(eAchievement.UpgradeMaximum, 100f);
		}
		
		
		// Save cloud state
		PluginManager.core.SaveCloudData(GetSaveDataStr());
		
		return true;
	}
	
	/// <summary>
	/// Returns 0 for a vehicle that is not owned, so callers can show base stats without checking
	/// ownership.
	/// </summary>
	public int GetVehicleUpgrade(Vehicle.eVehicleID id, int n)
	{
		if(ownedVehicles.ContainsKey(id))
		{
			return ownedVehicles[id][n];
		}
		
		return 0;
	}
	
	public bool HasVehicle(Vehicle.eVehicleID id)
	{
		return ownedVehicles.ContainsKey(id);
	}
	
	/// <summary>
	/// Refuses when the weapon is owned or unaffordable. As in BuyVehicle, the counter and the
	/// ownership entry, starting at magazine level 0, are updated before the Cash setter saves.
	/// </summary>
	public bool BuyWeapon(Weapon.eWeaponID id)
	{
		if(HasWeapon(id))
		{
			Logger.Warning("Weapon is already bought! (ItemID : " + id + ")");
			return false;
		}

		int price = Weapon.weaponParams[id].price;

		if(cash < price)
		{
			Logger.Warning("Not enough cash to upgrade weapon! (ItemID : " + id + ")");
			return false;
		}

		elapsedWeaponModifyDay = 0;

		ownedWeapons.Add(id, new int[1]);
		Cash -= price;
		
		// Save cloud state
		PluginManager.core.SaveCloudData(GetSaveDataStr());
		
		return true;
	}
	
	/// <summary>
	/// Reads the magazine level, refuses at MAX_WEAPON_UPGRADE or when the next magazinePrices
	/// entry costs more than the cash held, then raises the level and charges through Cash.
	/// </summary>
	public bool UpgradeWeapon(Weapon.eWeaponID id)
	{
		int currentUpgrade = ownedWeapons[id][0];
		
		if(currentUpgrade == Weapon.MAX_WEAPON_UPGRADE)
		{
			Logger.Warning("Weapon upgrade is already on max! (ItemID : " + id + ")");
			return false;
		}
		
		int price = Weapon.weaponParams[id].magazinePrices[currentUpgrade];
		
		if(cash < price)
		{
			Logger.Warning("Not enough cash to upgrade Weapon! (ItemID : " + id + ")");
			CGame.popupLayer.ShowNotEnoughMoneyGUI();
			return false;
		}

		elapsedWeaponModifyDay = 0;

		ownedWeapons[id][0]++;
		Cash -= price;
		
		// Save cloud state
		PluginManager.core.SaveCloudData(GetSaveDataStr());
		
		return true;
	}
	
	/// <summary>
	/// None means no weapon is selected and reports level 0, as does any weapon not owned.
	/// </summary>
	public int GetWeaponUpgrade(Weapon.eWeaponID id)
	{
		if(id == Weapon.eWeaponID.None)
			return 0;

		if(ownedWeapons.ContainsKey(id))
		{
			return ownedWeapons[id][0];
		}
		
		return 0;
	}
	
	public bool HasWeapon(Weapon.eWeaponID id)
	{
		return ownedWeapons.ContainsKey(id);
	}
	
	/// <summary>
	/// Grants weapon ids 1 through 4 for free once their unlockLevel is at or below the current
	/// level, at upgrade 0. It does not call SaveData, so the grant is stored by the next save.
	/// </summary>
	public void RefreshUnlockedWeapons()
	{
		for(int i = 1; i < 5; i++)
		{
			if(!ownedWeapons.ContainsKey((Weapon.eWeaponID)i) && Weapon.weaponParams[(Weapon.eWeaponID)i].unlockLevel <= level) {
				ownedWeapons.Add((Weapon.eWeaponID)i, new int[1]);
			}
		}
	}
	
	/// <summary>
	/// Counts affordable next steps for the current loadout, from 0 to 3: armor and fuel of the
	/// selected vehicle and the magazine of the selected weapon. The Length checks stop a stat
	/// already at its last price entry from counting. Engine upgrades are not counted.
	/// </summary>
	public int GetAvailableUpgradeCount() {
		int retVal = 0;
		int currentArmor = GetVehicleUpgrade(SelectedVehicleID, 1);
		int currentFuel = GetVehicleUpgrade(SelectedVehicleID, 2);
		Vehicle.VehicleParams vp = Vehicle.vehicleParams[SelectedVehicleID];
		if(SelectedVehicleID != Vehicle.eVehicleID.None && vp != null && vp.price_armor.Length > currentArmor && vp.price_armor[currentArmor] <= Cash) retVal++ ;
		if(SelectedVehicleID != Vehicle.eVehicleID.None && vp != null && vp.price_fuel.Length > currentFuel && vp.price_fuel[currentFuel] <= Cash) retVal++ ;
		int currentWeapon = CGame.Instance.player.GetWeaponUpgrade(SelectedWeaponID);
		Weapon.WeaponParams wp = Weapon.weaponParams[SelectedWeaponID];
		if(SelectedWeaponID != Weapon.eWeaponID.None && wp != null && wp.magazinePrices.Length > currentWeapon && wp.magazinePrices[currentWeapon] <= Cash) retVal++ ;
		return retVal;
	}
	
	/// <summary>
	/// Looks at every weapon definition except None: an unowned weapon counts when its price is
	/// affordable, an owned one when it is below MAX_WEAPON_UPGRADE and its next magazine price is
	/// affordable.
	/// </summary>
	public int GetWeaponUpgradeCount() {
		int retVal = 0;
		foreach(Weapon.WeaponParams wp in Weapon.weaponParams.Values) {
			if(wp != null && wp.ID != Weapon.eWeaponID.None) {
				if(!HasWeapon(wp.ID)) {
					if(wp.price <= Cash) retVal++ ;
				}
				else {
					int currentUpgrade = GetWeaponUpgrade(wp.ID);
					if(currentUpgrade < Weapon.MAX_WEAPON_UPGRADE && wp.magazinePrices[currentUpgrade] <= Cash) retVal++ ;
				}
			}
		}
		return retVal;
	}

	/// <summary>
	/// Writes defaults straight into the backing fields, so no setter GUI refresh or per-field save
	/// runs, then saves once at the end. Mission save data is cleared first. Energy starts at the
	/// base cap because the multiplier flag is cleared too.
	/// </summary>
	public void ResetData()
	{
		Logger.Log("Set default player data");
		Missions.ClearSaveData();
		
		cash = 5500;
		level = 1;
		hiScore = 0;
		distanceRecord = 0;
		drivenDistance = 0;
		zombiesKilled = 0;
		zombiesKilledInOneRunMax = 0;
		comboMax = 0;
		day = 0;
		
		isMusicEnabled = true;
		isVoiceEnabled = true;
		isBloodEnabled = true;
		is18Checked = false;
		
		has_IAP_DoubleCoins = false;
		has_IAP_UnlockedAllItem = false;
		has_IAP_EnergyMultiplier = false;
		has_IAP_GoPremium = false;
		is_free_energie_refill_used = false;

		version = "1.11";
		
		selectedVehicleId = Vehicle.eVehicleID.OldCar;
		selectedWeaponId = Weapon.eWeaponID.None;
		selectedPerkItemIds = new List<PerkItem.eID>();
		
		ownedVehicles.Clear();
		ownedWeapons.Clear();
		ownedMaps.Clear();
		
		quality = GfxSettings.eQualityDetail.high;
		control = GfxSettings.eControl.push;
		
		mapId = Map.eMapId.city;
		
		tutorialState = 0;
		
		ingameTutorialValue = 0;
		
		needTripleKeyNotification = 0;
		
		elapsedCarModifyDay = 0;
		elapsedWeaponModifyDay = 0;
		isFacebookLiked = false;
		
		energy = MAX_ENERGY;
		rechargeEndTime = DateTime.Now;

		SaveData();
	}

	/// <summary>
	/// Reads "PlayerData"; when it is empty, defaults are written and saved. Otherwise each known
	/// key is parsed when present and left at its field initializer when missing, since ResetData
	/// does not run on this path.
	/// </summary>
	private void LoadData()
	{
		string data = PlayerPrefs.GetString("PlayerData", string.Empty);
		if(data == string.Empty)
		{
			ResetData();
			
			// Check for server data
			if(PluginManager.core != null && PluginManager.core.GetCloudData() != null && PluginManager.core.GetCloudData() != string.Empty) {
				MergeData(PluginManager.core.GetCloudData());
			}
			else if(PluginManager.core != null && PluginManager.core.OnCloudDataArrived == null) {
				// Subscribes only when no handler is attached to OnCloudDataArrived yet, so
				// MergeData is not added a second time.
				PluginManager.core.OnCloudDataArrived += MergeData;
			}
		}
		else
		{			
			Logger.Log("Player data loaded! (Data : " + data + ")");
			
        	Hashtable hashTable = null;            
			Debug.Log("LOAD DATA 1");
            // Stored data is RC4-encrypted JSON; if decrypting and decoding does not yield a
            // Hashtable, the raw string is decoded as plain JSON.
            object obj = MiniJSON.JsonDecode(RC4.Decrypt("RC4_KEY_PLACEHOLDER", data));							// decrypt with rc4 
			Debug.Log("LOAD DATA 2");
			Debug.Log("LOAD DATA 3");
            if (obj is Hashtable) {
				Debug.Log("LOAD DATA 4");
			}
			else {				
				Debug.Log("LOAD DATA 5");
				// not rc4 encrypted, fallback to old system
				obj = MiniJSON.JsonDecode(data);		// decode old format
			}
			
			Debug.Log("LOAD DATA 6");
            hashTable = obj as Hashtable;										// convert to hashtable
			Debug.Log("LOAD DATA 7");
			if(hashTable["MD"] != null) // Mission data
			{
				Debug.Log("LOAD DATA 8");
				MissionData = (Hashtable)hashTable["MD"];
			}
			
			Debug.Log("LOAD DATA 9");
			if(hashTable["L"] != null) // Level
			{
				level = int.Parse(hashTable["L"].ToString());
			}

			if(hashTable["C"] != null) // Cash
			{
				cash = int.Parse(hashTable["C"].ToString());
			}

			if(hashTable["BS"] != null) // Best score
			{
				hiScore = int.Parse(hashTable["BS"].ToString());
			}
			
			if(hashTable["DR"] != null) // Distance record
			{
				distanceRecord = int.Parse(hashTable["DR"].ToString());
			}

			if(hashTable["SV_Id"] != null) // Selected vehicle Id
			{
				selectedVehicleId = (Vehicle.eVehicleID)int.Parse(hashTable["SV_Id"].ToString());
			}

			if(hashTable["SW_Id"] != null) // Selected weapon Id
			{
				selectedWeaponId = (Weapon.eWeaponID)int.Parse(hashTable["SW_Id"].ToString());
			}

			// Cleared before filling so the list holds only the stored entries.
			selectedPerkItemIds.Clear();
			if(hashTable["SPI_Ids"] != null) // Selected perk items
			{
				ArrayList selectedPerkItemsArrayList = hashTable["SPI_Ids"] as ArrayList;
				foreach(object selectedPerkItemsObject in selectedPerkItemsArrayList)
				{
					selectedPerkItemIds.Add((PerkItem.eID)int.Parse(selectedPerkItemsObject.ToString()));
				}
			}

			if(hashTable["DD"] != null) // Driven distance
			{
				drivenDistance = int.Parse(hashTable["DD"].ToString());
			}
			
			if(hashTable["ZK"] != null) // Zombies killed
			{
				zombiesKilled = int.Parse(hashTable["ZK"].ToString());
			}

			if(hashTable["ZK1RM"] != null) // Zombies killed in one run max
			{
				zombiesKilledInOneRunMax = int.Parse(hashTable["ZK1RM"].ToString());
			}

			if(hashTable["CM"] != null) // Combo max
			{
				comboMax = int.Parse(hashTable["CM"].ToString());
			}

			if(hashTable["D"] != null) // Day
			{
				day = int.Parse(hashTable["D"].ToString());
			}

			if(hashTable["IME"] != null) // Is music enabled
			{
				isMusicEnabled = int.Parse(hashTable["IME"].ToString()) == 1;
			}
			
			if(hashTable["IVE"] != null) // Is voice enabled
			{
				isVoiceEnabled = int.Parse(hashTable["IVE"].ToString()) == 1;
			}
			
			if(hashTable["IBE"] != null) // Is blood enabled
			{
				isBloodEnabled = int.Parse(hashTable["IBE"].ToString()) == 1;
			}

			if(hashTable["I18C"] != null) // Is 18 checked
			{
				is18Checked = int.Parse(hashTable["I18C"].ToString()) == 1;
			}
			
			if(hashTable["HDC"] != null) // Has double coins
			{
				has_IAP_DoubleCoins = int.Parse(hashTable["HDC"].ToString()) == 1;
			}
			
			if(hashTable["HUAI"] != null) // Has unlocked all items
			{
				has_IAP_UnlockedAllItem = int.Parse(hashTable["HUAI"].ToString()) == 1;
			}
						
			if(hashTable["HGP"] != null) // Has unlocked go premium
			{
				has_IAP_GoPremium = int.Parse(hashTable["HGP"].ToString()) == 1;
			}

			if(hashTable["FERU"] != null) // Has free energie refill used
			{
				is_free_energie_refill_used = int.Parse(hashTable["FERU"].ToString()) == 1;
			}

			if(hashTable["Ver"] != null) // Version
			{
				version = hashTable["Ver"].ToString();
			}

			// NEW SAVED COMPUTER SETTINGS
			
			if(hashTable["Q"] != null) // Quality settings
			{
				quality = (GfxSettings.eQualityDetail)int.Parse(hashTable["Q"].ToString());
			}
			if(hashTable["Ctrl"] != null) // Control settings
			{
				control = (GfxSettings.eControl)int.Parse(hashTable["Ctrl"].ToString());
			}
			
			if(hashTable["MapId"] != null) // Map ID
			{
				mapId = (Map.eMapId)int.Parse(hashTable["MapId"].ToString());
			}
			
			if(hashTable["TS"] != null) // Tutorial State
			{
				tutorialState = int.Parse(hashTable["TS"].ToString());
			}

			ownedVehicles.Clear();
			if(hashTable["OV"] != null) // Owned vehicles
			{
				ArrayList ownedVehiclesArrayList = hashTable["OV"] as ArrayList;
				foreach(object ownedVehiclesObject in ownedVehiclesArrayList)
				{
					ArrayList upgradeArrayList = ownedVehiclesObject as ArrayList;
					// Each vehicle entry is a list of the id followed by engine, armor and fuel
					// levels, e.g. ["2","1","3","0"].
					ownedVehicles.Add((Vehicle.eVehicleID)int.Parse(upgradeArrayList[0].ToString()), new int[] { int.Parse(upgradeArrayList[1].ToString()), int.Parse(upgradeArrayList[2].ToString()), int.Parse(upgradeArrayList[3].ToString())});
				}
			}

			ownedWeapons.Clear();
			if(hashTable["OW"] != null) // Owned weapons
			{
				ArrayList ownedWeaponsArrayList = hashTable["OW"] as ArrayList;
				foreach(object ownedWeaponsObject in ownedWeaponsArrayList)
				{
					ArrayList upgradeArrayList = ownedWeaponsObject as ArrayList;
					ownedWeapons.Add((Weapon.eWeaponID)int.Parse(upgradeArrayList[0].ToString()), new int[] { int.Parse(upgradeArrayList[1].ToString())});
				}
			}
			
			ownedMaps.Clear();
			if(hashTable["OM"] != null) // Owned maps
			{
				ArrayList ownedMapsArrayList = hashTable["OM"] as ArrayList;
				foreach(object ownedMapsObject in ownedMapsArrayList)
				{
					ArrayList mapArrayList = ownedMapsObject as ArrayList;
					// Map entries are [id, "1" or "0"]; any other second value reads as false.
					ownedMaps.Add((Map.eMapId)int.Parse(mapArrayList[0].ToString()), mapArrayList[1].ToString() == "1");
				}
			}

			// Runs after owned weapons are loaded, so a selection pointing at a weapon not owned
			// falls back to None.
			if(!HasWeapon(selectedWeaponId)) {
				selectedWeaponId = Weapon.eWeaponID.None;
			}

			if(hashTable["HEM"] != null) // Has energy multiplier
			{
				has_IAP_EnergyMultiplier = int.Parse(hashTable["HEM"].ToString()) == 1;
			}
			
			// Read after "HEM" so that when "EY" is missing the default uses the cap with the
			// multiplier applied.
			energy = PlayerPrefs.GetInt("EY", GetMaxEnergy());
			
			// A missing "RET" gives tick 0, a due time far in the past, so RecalculateEnergy below
			// refills energy to the cap.
			rechargeEndTime = new DateTime(long.Parse(PlayerPrefs.GetString("RET", "0")));

			if(hashTable["ITV"] != null) // Ingame tutorial progress
			{
				ingameTutorialValue = int.Parse(hashTable["ITV"].ToString());
			}
			
			if(hashTable["NTK"] != null) // Need Triple key notification info
			{
				needTripleKeyNotification = int.Parse(hashTable["NTK"].ToString());
			}
			
			if(hashTable["CMY"] != null) { // Day of last car modification
				elapsedCarModifyDay = int.Parse(hashTable["CMY"].ToString());
			}
			if(hashTable["WMY"] != null) { // Day of last weapon modification
				elapsedWeaponModifyDay = int.Parse(hashTable["WMY"].ToString());
			}

			if(hashTable["IFL"] != null) { // Is FB liked
				isFacebookLiked = int.Parse(hashTable["IFL"].ToString()) == 1;
			}

			// Saved progress that already owns a vehicle moves the tutorial past state 0; this
			// goes through the setter, so it also saves.
			if(tutorialState == 0 && ownedVehicles.Count > 0)
			{
				TutorialState ++ ;
			}

			RecalculateEnergy();
			
			// Check for server data
			if(PluginManager.core != null && PluginManager.core.GetCloudData() != null && PluginManager.core.GetCloudData() != string.Empty) {
				// Cloud data that has already been fetched is merged straight away; otherwise the
				// merge waits for the arrival callback.
				MergeData(PluginManager.core.GetCloudData());
			}
			else if(PluginManager.core != null && PluginManager.core.OnCloudDataArrived == null) {
				PluginManager.core.OnCloudDataArrived += MergeData;
			}
		}
	}
	
	/// <summary>
	/// Depends on the "CloudEnabled" pref: -1, the default when it is unset, starts the cloud
	/// prompt coroutine and merges nothing, 0 skips, any other value merges. Counters keep the
	/// larger of local and cloud, flags are ORed, and owned items are unioned with the larger level
	/// per slot.
	/// </summary>
	public void MergeData(string cloudData)
	{
		int cloudEnabled = PlayerPrefs.GetInt("CloudEnabled", -1);
		Debug.Log("CLOUD STATE: " + cloudEnabled);
		switch(cloudEnabled) {
			case -1:
				CGame.Instance.StartCoroutine(CGame.popupLayer.ShowCheckCloudGUI());
				break;
			case 0:
				// Nothing to do
				break;
			default:
				// Snapshot of the compact form before merging; it is compared afterwards so the
				// cloud is rewritten only when the merge changed something.
				string currentData = MiniJSON.JsonEncode(ToHashtableSimple());
				bool dataChanged = false;
				
				if(cloudData == null || cloudData == string.Empty) {
					Debug.Log("NO CLOUD DATA");
					return;
				}
				Logger.Log("Cloud data loaded! (Data : " + cloudData + ")");
				
				Hashtable hashTable = MiniJSON.JsonDecode(cloudData) as Hashtable;

				// Merged values are written to backing fields, so the setters' GUI refreshes and
				// per-field saves do not run during the merge.
				int localLevel = level;
				if(hashTable["L"] != null) // Level
				{
					level = Mathf.Max(level, int.Parse(hashTable["L"].ToString()));
				}
				// MissionData follows the cloud only when the cloud level was higher than the
				// local level before the merge; equal levels keep the local missions.
				if(localLevel < level) {
					MissionData = (Hashtable)hashTable["MD"];
				}
				if(hashTable["C"] != null) // Cash
				{
					cash = Mathf.Max(cash, int.Parse(hashTable["C"].ToString()));
				}

				if(hashTable["BS"] != null) // Best score
				{
					hiScore = Mathf.Max(hiScore, int.Parse(hashTable["BS"].ToString()));
				}
				
				if(hashTable["DR"] != null) // Distance record
				{
					distanceRecord = Mathf.Max(distanceRecord, int.Parse(hashTable["DR"].ToString()));
				}

				if(hashTable["DD"] != null) // Driven distance
				{
					drivenDistance = Mathf.Max(drivenDistance, int.Parse(hashTable["DD"].ToString()));
				}
				
				if(hashTable["ZK"] != null) // Zombies killed
				{
					zombiesKilled = Mathf.Max(zombiesKilled, int.Parse(hashTable["ZK"].ToString()));
				}

				if(hashTable["ZK1RM"] != null) // Zombies killed in one run maximum
				{
					zombiesKilledInOneRunMax = Mathf.Max(zombiesKilledInOneRunMax, int.Parse(hashTable["ZK1RM"].ToString()));
				}

				if(hashTable["CM"] != null) // Combo maximum
				{
					comboMax = Mathf.Max(comboMax, int.Parse(hashTable["CM"].ToString()));
				}

				if(hashTable["D"] != null) // Day
				{
					day = Mathf.Max(day, int.Parse(hashTable["D"].ToString()));
				}
				
				if(hashTable["HDC"] != null) // Has double coins
				{
					// Purchase flags are ORed, so a purchase recorded on either side survives the
					// merge.
					has_IAP_DoubleCoins = has_IAP_DoubleCoins || int.Parse(hashTable["HDC"].ToString()) == 1;
				}
				
				if(hashTable["HUAI"] != null) // Has unlocked all items
				{
					has_IAP_UnlockedAllItem = has_IAP_UnlockedAllItem || int.Parse(hashTable["HUAI"].ToString()) == 1;
				}
							
				if(hashTable["HGP"] != null) // Has unlocked go premium
				{
					has_IAP_GoPremium = has_IAP_GoPremium || int.Parse(hashTable["HGP"].ToString()) == 1;
				}

				if(hashTable["FERU"] != null) // Has free energie refill used
				{
					is_free_energie_refill_used = is_free_energie_refill_used || int.Parse(hashTable["FERU"].ToString()) == 1;
				}
				
				if(hashTable["TS"] != null) // Tutorial State
				{
					tutorialState = Mathf.Max(tutorialState, int.Parse(hashTable["TS"].ToString()));
				}
				
				if(hashTable["OV"] != null) // Owned vehicles
				{
					ArrayList ownedVehiclesArrayList = hashTable["OV"] as ArrayList;
					foreach(object ownedVehiclesObject in ownedVehiclesArrayList)
					{
						ArrayList upgradeArrayList = ownedVehiclesObject as ArrayList;
						if(ownedVehicles.ContainsKey((Vehicle.eVehicleID)int.Parse(upgradeArrayList[0].ToString()))) {
							// For a vehicle owned on both sides each slot takes the larger level:
							// local [2,1,0] and cloud [1,3,0] give [2,3,0]. Vehicles only in the
							// cloud are added as stored.
							ownedVehicles[(Vehicle.eVehicleID)int.Parse(upgradeArrayList[0].ToString())][0] = Mathf.Max(ownedVehicles[(Vehicle.eVehicleID)int.Parse(upgradeArrayList[0].ToString())][0], int.Parse(upgradeArrayList[1].ToString()));
							ownedVehicles[(Vehicle.eVehicleID)int.Parse(upgradeArrayList[0].ToString())][1] = Mathf.Max(ownedVehicles[(Vehicle.eVehicleID)int.Parse(upgradeArrayList[0].ToString())][1], int.Parse(upgradeArrayList[2].ToString()));
							ownedVehicles[(Vehicle.eVehicleID)int.Parse(upgradeArrayList[0].ToString())][2] = Mathf.Max(ownedVehicles[(Vehicle.eVehicleID)int.Parse(upgradeArrayList[0].ToString())][2], int.Parse(upgradeArrayList[3].ToString()));
						}
						else {
							ownedVehicles.Add((Vehicle.eVehicleID)int.Parse(upgradeArrayList[0].ToString()), new int[] { int.Parse(upgradeArrayList[1].ToString()), int.Parse(upgradeArrayList[2].ToString()), int.Parse(upgradeArrayList[3].ToString())});
						}
					}
				}

				if(hashTable["OW"] != null) // Owned weapons
				{
					ArrayList ownedWeaponsArrayList = hashTable["OW"] as ArrayList;
					foreach(object ownedWeaponsObject in ownedWeaponsArrayList)
					{
						ArrayList upgradeArrayList = ownedWeaponsObject as ArrayList;
						if(ownedWeapons.ContainsKey((Weapon.eWeaponID)int.Parse(upgradeArrayList[0].ToString()))) {
							ownedWeapons[(Weapon.eWeaponID)int.Parse(upgradeArrayList[0].ToString())][0] = Mathf.Max(ownedWeapons[(Weapon.eWeaponID)int.Parse(upgradeArrayList[0].ToString())][0], int.Parse(upgradeArrayList[1].ToString()));
						}
						else {
							ownedWeapons.Add((Weapon.eWeaponID)int.Parse(upgradeArrayList[0].ToString()), new int[] { int.Parse(upgradeArrayList[1].ToString())});
						}
					}
				}
				
				if(hashTable["OM"] != null) // Owned maps
				{
					ArrayList ownedMapsArrayList = hashTable["OM"] as ArrayList;
					foreach(object ownedMapsObject in ownedMapsArrayList)
					{
						ArrayList mapArrayList = ownedMapsObject as ArrayList;
						if(ownedMaps.ContainsKey((Map.eMapId)int.Parse(mapArrayList[0].ToString()))) {
							// A map flag ends up true when either side has it true.
							ownedMaps[(Map.eMapId)int.Parse(mapArrayList[0].ToString())] = ownedMaps[(Map.eMapId)int.Parse(mapArrayList[0].ToString())] || mapArrayList[1].ToString() == "1";
						}
						else {
							ownedMaps.Add((Map.eMapId)int.Parse(mapArrayList[0].ToString()), mapArrayList[1].ToString() == "1");
						}
					}
				}

				
				if(hashTable["HEM"] != null) // Has energy multiplier
				{
					has_IAP_EnergyMultiplier = has_IAP_EnergyMultiplier || int.Parse(hashTable["HEM"].ToString()) == 1;
				}
				
				if(hashTable["ITV"] != null) // Ingame tutorial progress
				{
					// Tutorial bits from both sides are kept: local 3 and cloud 4 give 7.
					ingameTutorialValue = ingameTutorialValue | int.Parse(hashTable["ITV"].ToString());
				}
				
				if(hashTable["NTK"] != null) // Need Triple key notification info
				{
					needTripleKeyNotification = Mathf.Max(needTripleKeyNotification, int.Parse(hashTable["NTK"].ToString()));
				}

				if(hashTable["IFL"] != null) { // Is FB liked
					isFacebookLiked = isFacebookLiked || int.Parse(hashTable["IFL"].ToString()) == 1;
				}

				// Same bump as in LoadData, applied after cloud vehicles have been added.
				if(tutorialState == 0 && ownedVehicles.Count > 0)
				{
					TutorialState ++ ;
				}
				
				// Runs after the multiplier flag is merged, so a multiplier gained from the cloud
				// raises the cap before due points are granted.
				RecalculateEnergy();
				
				dataChanged = currentData != MiniJSON.JsonEncode(ToHashtableSimple());
				
				if(dataChanged) {
					PluginManager.core.SaveCloudData(GetSaveDataStr());
				}
				break;
		}
	}

	/// <summary>
	/// The full state goes to "PlayerData" as RC4-encrypted JSON, while energy and the recharge due
	/// time are stored as separate plain entries: "EY" as an int and "RET" as ticks in a string.
	/// </summary>
	public void SaveData()
	{
		string data = MiniJSON.JsonEncode(ToHashtable());
		PlayerPrefs.SetString("PlayerData", RC4.Encrypt("RC4_KEY_PLACEHOLDER", data));
		PlayerPrefs.SetInt("EY", energy);
		PlayerPrefs.SetString("RET", rechargeEndTime.Ticks.ToString());
	}
	
	/// <summary>
	/// Compact JSON used for cloud uploads and, unlike the local save, not encrypted.
	/// </summary>
	public string GetSaveDataStr()
	{
		return MiniJSON.JsonEncode(ToHashtableSimple());
	}

	/// <summary>
	/// Full local form: each value is written as a string, booleans as "1"/"0" and enums as their
	/// integer, matching what LoadData parses back with int.Parse.
	/// </summary>
	private Hashtable ToHashtable()
	{
		Hashtable ht = new Hashtable();
		
		ht.Add("L", level.ToString());
		ht.Add("C", cash.ToString());
		ht.Add("BS", hiScore.ToString());
		ht.Add("DR", distanceRecord.ToString());
		ht.Add("SV_Id", ((int)selectedVehicleId).ToString());
		ht.Add("SW_Id", ((int)selectedWeaponId).ToString());

		// The local list shares the field's name, so the loop reads the field through this.
		ArrayList selectedPerkItemIds = new ArrayList();
		foreach(PerkItem.eID id in this.selectedPerkItemIds)
		{
			selectedPerkItemIds.Add(((int)id).ToString());
		}
		ht.Add("SPI_Ids", selectedPerkItemIds);
		ht.Add("DD", drivenDistance.ToString());
		ht.Add("ZK", zombiesKilled.ToString());
		ht.Add("ZK1RM", zombiesKilledInOneRunMax.ToString());
		ht.Add("CM", comboMax.ToString());
		ht.Add("D", day.ToString());
		
		// Save settings
		ht.Add("IME", isMusicEnabled ? "1" : "0");
		ht.Add("IVE", isVoiceEnabled ? "1" : "0");
		ht.Add("IBE", isBloodEnabled ? "1" : "0");
		ht.Add("I18C", is18Checked ? "1" : "0");
		
		ht.Add("HEM", has_IAP_EnergyMultiplier ? "1" : "0");
		ht.Add("HDC", has_IAP_DoubleCoins ? "1" : "0");
		ht.Add("HUAI", has_IAP_UnlockedAllItem ? "1" : "0");
		ht.Add("HGP", has_IAP_GoPremium ? "1" : "0");
		ht.Add("FERU", is_free_energie_refill_used ? "1" : "0");
		ht.Add("Ver", version);
		// NEW SAVED COMPUTER SETTINGS
		ht.Add("Q", ((int)quality).ToString());
		ht.Add("Ctrl", ((int)control).ToString());
		ht.Add("MapId", ((int)mapId).ToString());
		ht.Add("TS", tutorialState.ToString());
		ht.Add("IFL", isFacebookLiked ? "1" : "0");

		// Entry order [id, engine, armor, fuel] must match the indices 0 to 3 that LoadData and
		// MergeData read.
		ArrayList ownedVehiclesArrayList = new ArrayList();
		foreach(KeyValuePair<Vehicle.eVehicleID, int[]> kvp in ownedVehicles)
		{
			ArrayList upgradeArrayList = new ArrayList();
			upgradeArrayList.Add(((int)kvp.Key).ToString());
			upgradeArrayList.Add(kvp.Value[0].ToString());
			upgradeArrayList.Add(kvp.Value[1].ToString());
			upgradeArrayList.Add(kvp.Value[2].ToString());
			ownedVehiclesArrayList.Add(upgradeArrayList);
		}
		ht.Add("OV", ownedVehiclesArrayList);
		
		ArrayList ownedWeaponsArrayList = new ArrayList();
		foreach(KeyValuePair<Weapon.eWeaponID, int[]> kvp in ownedWeapons)
		{
			ArrayList upgradeArrayList = new ArrayList();
			upgradeArrayList.Add(((int)kvp.Key).ToString());
			upgradeArrayList.Add(kvp.Value[0].ToString());
			ownedWeaponsArrayList.Add(upgradeArrayList);
		}
		ht.Add("OW", ownedWeaponsArrayList);
		
		ArrayList ownedMapsArrayList = new ArrayList();
		foreach(KeyValuePair<Map.eMapId, bool> kvp in ownedMaps)
		{
			ArrayList mapArrayList = new ArrayList();
			mapArrayList.Add(((int)kvp.Key).ToString());
			mapArrayList.Add(kvp.Value ? "1" : "0");
			ownedMapsArrayList.Add(mapArrayList);
		}
		ht.Add("OM", ownedMapsArrayList);
		ht.Add("MD", MissionData);
		ht.Add("ITV", ingameTutorialValue.ToString());
		ht.Add("NTK", needTripleKeyNotification.ToString());
		ht.Add("CMY", elapsedCarModifyDay.ToString());
		ht.Add("WMY", elapsedWeaponModifyDay.ToString());
		
		return ht;
	}
	
	/// <summary>
	/// Cloud form: same encoding as ToHashtable but without the selected vehicle, weapon and perk
	/// ids, the music, voice, blood and age settings, quality and control, so those stay on each
	/// device. Its JSON is also what MergeData compares to detect a change.
	/// </summary>
	private Hashtable ToHashtableSimple()
	{
		Hashtable ht = new Hashtable();

		ht.Add("L", level.ToString());
		ht.Add("C", cash.ToString());
		ht.Add("BS", hiScore.ToString());
		ht.Add("DR", distanceRecord.ToString());
		ht.Add("DD", drivenDistance.ToString());
		ht.Add("ZK", zombiesKilled.ToString());
		ht.Add("ZK1RM", zombiesKilledInOneRunMax.ToString());
		ht.Add("CM", comboMax.ToString());
		ht.Add("D", day.ToString());

		ht.Add("HEM", (has_IAP_EnergyMultiplier ? "1" : "0"));
		ht.Add("HDC", has_IAP_DoubleCoins ? "1" : "0");
		ht.Add("HUAI", has_IAP_UnlockedAllItem ? "1" : "0");
		ht.Add("HGP", has_IAP_GoPremium ? "1" : "0");
		ht.Add("FERU", is_free_energie_refill_used ? "1" : "0");
		ht.Add("Ver", version);
		ht.Add("MapId", ((int)mapId).ToString());

		ArrayList ownedVehiclesArrayList = new ArrayList();
		foreach(KeyValuePair<Vehicle.eVehicleID, int[]> kvp in ownedVehicles)
		{
			ArrayList upgradeArrayList = new ArrayList();
			upgradeArrayList.Add(((int)kvp.Key).ToString());
			upgradeArrayList.Add(kvp.Value[0].ToString());
			upgradeArrayList.Add(kvp.Value[1].ToString());
			upgradeArrayList.Add(kvp.Value[2].ToString());
			ownedVehiclesArrayList.Add(upgradeArrayList);
		}
		ht.Add("OV", ownedVehiclesArrayList);
		
		ArrayList ownedWeaponsArrayList = new ArrayList();
		foreach(KeyValuePair<Weapon.eWeaponID, int[]> kvp in ownedWeapons)
		{
			ArrayList upgradeArrayList = new ArrayList();
			upgradeArrayList.Add(((int)kvp.Key).ToString());
			upgradeArrayList.Add(kvp.Value[0].ToString());
			ownedWeaponsArrayList.Add(upgradeArrayList);
		}
		ht.Add("OW", ownedWeaponsArrayList);
		
		ArrayList ownedMapsArrayList = new ArrayList();
		foreach(KeyValuePair<Map.eMapId, bool> kvp in ownedMaps)
		{
			ArrayList mapArrayList = new ArrayList();
			mapArrayList.Add(((int)kvp.Key).ToString());
			mapArrayList.Add(kvp.Value ? "1" : "0");
			ownedMapsArrayList.Add(mapArrayList);
		}
		ht.Add("OM", ownedMapsArrayList);
		ht.Add("MD", MissionData);
		ht.Add("ITV", ingameTutorialValue.ToString());
		ht.Add("NTK", needTripleKeyNotification.ToString());
		ht.Add("IFL", isFacebookLiked ? "1" : "0");
		ht.Add("CMY", elapsedCarModifyDay.ToString());
		ht.Add("WMY", elapsedWeaponModifyDay.ToString());
		ht.Add("TS", tutorialState.ToString());

		return ht;
	}
}
