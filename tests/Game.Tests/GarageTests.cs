using System.Collections;
using UnityEngine;
using Xunit;

public class GarageTests : GameTest
{
	/// <summary>
	/// Reads the progress as the game stores it, RC4 over MiniJSON in PlayerPrefs "PlayerData".
	/// Values come back as strings, so cash is compared as "900", not 900.
	/// </summary>
	static Hashtable Saved()
	{
		return MiniJSON.JsonDecode(RC4.Decrypt("RC4_KEY_PLACEHOLDER", PlayerPrefs.GetString("PlayerData", ""))) as Hashtable;
	}

	/// <summary>
	/// Taps a button held by reference rather than by name, then runs five frames so its effects
	/// land before the asserts.
	/// </summary>
	static void TapOn(UIButton button)
	{
		button.Tap();
		UnityHost.RunFrames(5);
	}

	[Fact]
	public void GarageBuysAndUpgradesWithCashAndItsShopGrantsOnlyWhatIsPaid()
	{
		FirstStart();
		Tap("btn_play");
		Tap("btn_getIt");					// the first day's bonus: 5,500 + 500
		UnityHost.RunSeconds(3);
		Tap("btn_buy_vehicle");				// the old car: 5,000
		Tap("btn_armor");					// armor level 1: 100
		Assert.Equal(1, player.GetVehicleUpgrade(Vehicle.eVehicleID.OldCar, 1));
		// The bonus of 5,500 + 500 makes 6,000. Less 5,000 for the car and 100 for armor, that
		// leaves 900.
		Assert.Equal("900", Saved()["C"]);
		// The cloud copy's "OV" holds one row per owned vehicle; row 0 here is the old car.
		ArrayList car = (ArrayList)((ArrayList)((Hashtable)MiniJSON.JsonDecode(PluginManager.core.cloudData))["OV"])[0];
		Assert.Equal("1", car[2]);			// the cloud copy holds the armor level

		Tap("btn_right");					// the jeep needs level 6: early unlock at twice 10,000
		Tap("btn_early_unlock_vehicle");
		Assert.Contains("NOT ENOUGH CASH", Screen());
		Tap("btn_iap");						// get more: the store screen
		Assert.NotNull(Object.FindObjectOfType<IAPScreenGUI>());
		Tap("btn_close");

		GameHost.Click("Bz1");				// the shop: the first offer, unpaid
		GameHost.Click("BuyButton");
		Assert.False(player.HasVehicle(Vehicle.eVehicleID.Hotrod));
		// From here the billing answers each purchase code with itself, which the shop takes as
		// paid. The same offer granted nothing before it.
		UnityHost.BillingAnswer = code => code;
		GameHost.Click("Bz1");				// the last offer, 60,000 cash, paid
		GameHost.Click("left");
		GameHost.Click("BuyButton2");
		// 900 + 60,000 = 60,900.
		Assert.Equal(60900, player.Cash);

		Tap("btn_weapon_select");
		WeaponPopupGUI weapons = Object.FindObjectOfType<WeaponPopupGUI>();
		TapOn(weapons.weaponInfoGUIs[1].btn_buy_weapon);	// the shotgun: 5,000
		TapOn(weapons.weaponInfoGUIs[1].btn_ammo_buy);		// its first ammo upgrade: 800
		Assert.Equal(1, player.GetWeaponUpgrade(Weapon.eWeaponID.ShotGun));
		// 60,900 less 5,000 for the shotgun and 800 for its ammo leaves 55,100.
		Assert.Equal(55100, player.Cash);
		Tap("btn_close");
		Tap("btn_left");
		Tap("btn_play");
		Assert.NotNull(Object.FindObjectOfType<MapGUI>());
	}

	// The reminder's own car model lies in front of the popup, not over its buttons: its Buy is reached.
	[Fact]
	public void TheCarRemindersBuyIsNotCoveredByItsCarModel()
	{
		FirstStart();
		Tap("btn_play");
		Tap("btn_getIt");
		UnityHost.RunSeconds(3);
		player.Cash = 25000;
		CGame.popupLayer.ShowRemindPopupGUI(Vehicle.eVehicleID.Jeep, Weapon.eWeaponID.None);
		UnityHost.RunFrames(5);
		Tap("btn_buy");						// the jeep before its level: twice 10,000
		Assert.True(player.HasVehicle(Vehicle.eVehicleID.Jeep));
		Assert.Equal(5000, player.Cash);
	}

	[Fact]
	public void TheControllersBuyNowUpgradesTheEnergyOnlyWhenPaidAndTheUpgradeLasts()
	{
		FirstStart();
		Tap("btn_play");
		Tap("btn_getIt");
		UnityHost.RunSeconds(3);
		Tap("btn_upgrade");					// the energy panel's upgrade
		GameHost.Connect(true);
		GameHost.Press("OK");				// Buy now, answered unpaid
		Assert.Equal(5, player.GetEnergy());
		Assert.False(PlayerPrefs.HasKey("isplayerMax_Energy"));
		UnityHost.BillingAnswer = code => code;
		GameHost.Press("OK");				// paid
		Assert.Equal(15, player.GetEnergy());
		Assert.Null(Object.FindObjectOfType<EnergieUpgradeGUI>());

		Boot();
		Assert.Equal(15, player.GetMaxEnergy());
		Assert.Equal(15, player.GetEnergy());
	}

	// Issue 3's rule, as the weapon screen calls the player: bought once, each ammo upgrade at its price, refused at the limit.
	[Fact]
	public void AWeaponIsBoughtAndUpgradedToItsLimit()
	{
		Boot();
		player.Cash = 40000;
		Assert.True(player.BuyWeapon(Weapon.eWeaponID.ShotGun));		// 5,000
		Assert.False(player.BuyWeapon(Weapon.eWeaponID.ShotGun));
		int[] cashAfter = { 34200, 32600, 29400, 23000, 10200 };		// 800, 1,600, 3,200, 6,400, 12,800
		foreach (int cash in cashAfter)
		{
			Assert.True(player.UpgradeWeapon(Weapon.eWeaponID.ShotGun));
			Assert.Equal(cash, player.Cash);
		}
		Assert.Equal(Weapon.MAX_WEAPON_UPGRADE, player.GetWeaponUpgrade(Weapon.eWeaponID.ShotGun));
		Assert.False(player.UpgradeWeapon(Weapon.eWeaponID.ShotGun));
		Assert.Equal("10200", Saved()["C"]);
	}
}
