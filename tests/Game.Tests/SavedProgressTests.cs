using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

// The player's progress kept in PlayerPrefs across starts, the energy refilled as time passes, and the cloud copy merged.
public class SavedProgressTests : GameTest, IDisposable
{
	/// <summary>
	/// Must be the key the game writes PlayerData with.
	/// </summary>
	const string Key = "RC4_KEY_PLACEHOLDER";
	readonly string cloudFile;

	public SavedProgressTests()
	{
		// Each test gets its own cloud file beside its prefs file. It is set before any boot so
		// the core service reads and writes there.
		cloudFile = prefsFile + ".cloud";
		CoreService.file = cloudFile;
	}

	/// <summary>
	/// The file is unhooked before it is deleted. File.Delete does not throw when a test never
	/// wrote it.
	/// </summary>
	void IDisposable.Dispose()
	{
		CoreService.file = null;
		File.Delete(cloudFile);
		Dispose();
	}

	static void Quit()
	{
		// The host's "quit" command, output discarded. The next Boot then starts from what the
		// quit saved.
		GameHost.Run("quit", s => { });
	}

	static Hashtable Cloud()
	{
		return MiniJSON.JsonDecode(PluginManager.core.GetCloudData()) as Hashtable;
	}

	// Plays (buys the old car, starts a run: a key used), quits; ten minutes later starts again.
	[Fact]
	public void ProgressLastsToTheNextStartAndTheKeyComesBackWithTime()
	{
		FirstStart();
		Tap("btn_play");
		Tap("btn_getIt");
		GameHost.Wait(3);
		Tap("btn_buy_vehicle");
		// The old car shows in the cloud data as soon as it is bought.
		Assert.Contains("\"1\"", MiniJSON.JsonEncode(Cloud()["OV"]));
		Tap("btn_play");
		UnityHost.RunSeconds(1);
		Tap("btn_bgr");
		UnityHost.RunSeconds(1);
		Tap("btn_start");
		UnityHost.RunSeconds(1);
		int cash = player.Cash;
		Assert.Equal(Player.MAX_ENERGY - 1, player.GetEnergy());
		Quit();
		Boot();
		Assert.Equal(cash, player.Cash);
		Assert.True(player.HasVehicle(Vehicle.eVehicleID.OldCar));
		Assert.Equal(Player.MAX_ENERGY - 1, player.GetEnergy());
		Quit();

		// "RET" holds ticks. Moving it back one recharge time makes the next start refill one key,
		// from MAX_ENERGY - 1 back to MAX_ENERGY.
		PlayerPrefs.SetString("RET", (long.Parse(PlayerPrefs.GetString("RET")) - TimeSpan.FromSeconds(Player.ENERGY_RECHARGE_TIME).Ticks).ToString());
		Boot();
		Assert.Equal(Player.MAX_ENERGY, player.GetEnergy());
	}

	// Issue 3's rule: the progress is RC4 over MiniJSON in PlayerPrefs "PlayerData"; the older plain JSON is read too.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void SavedProgressIsReadBackEncryptedOrInTheOlderPlainForm(bool rc4)
	{
		Boot();
		// Level 3, cash 1,234, and one vehicle row "2" whose upgrade 0 is 1, read back as the
		// jeep.
		string json = "{\"L\":\"3\",\"C\":\"1234\",\"OV\":[[\"2\",\"1\",\"0\",\"0\"]],\"SV_Id\":\"2\"}";
		PlayerPrefs.SetString("PlayerData", rc4 ? RC4.Encrypt(Key, json) : json);
		Quit();
		Boot();
		Assert.Equal(3, player.Level);
		Assert.Equal(1234, player.Cash);
		Assert.Equal(1, player.GetVehicleUpgrade(Vehicle.eVehicleID.Jeep, 0));
		// After the boot the progress is saved encrypted, whichever form was read.
		Hashtable saved = MiniJSON.JsonDecode(RC4.Decrypt(Key, PlayerPrefs.GetString("PlayerData"))) as Hashtable;
		Assert.Equal("1234", saved["C"]);
	}

	// Cloud on: the higher of each value and the union of owned vehicles are kept, and the merge is saved back to the cloud.
	[Fact]
	public void WithCloudOnAStartMergesTheHigherValuesAndOwnedItemsAndSavesBack()
	{
		FirstStart();
		Tap("btn_play");
		Tap("btn_getIt");
		GameHost.Wait(3);
		Tap("btn_buy_vehicle");
		int cash = player.Cash;
		Quit();
		PlayerPrefs.SetInt("CloudEnabled", 1);
		// The cloud cash is one below local, so local wins. Its best score of 9000 is higher, and
		// its rows raise the old car's upgrade 0 to 2 and add row "3".
		File.WriteAllText(cloudFile, "{\"C\":\"" + (cash - 1) + "\",\"BS\":\"9000\",\"OV\":[[\"1\",\"2\",\"0\",\"0\"],[\"3\",\"0\",\"1\",\"0\"]]}");
		Boot();
		Assert.Equal(cash, player.Cash);
		Assert.Equal(9000, player.HiScore);
		Assert.Equal(2, player.GetVehicleUpgrade(Vehicle.eVehicleID.OldCar, 0));
		Assert.Equal(1, player.GetVehicleUpgrade(Vehicle.eVehicleID.Buggy, 1));
		Hashtable cloud = MiniJSON.JsonDecode(File.ReadAllText(cloudFile)) as Hashtable;
		// The merged values are written back to the cloud file.
		Assert.Equal(cash.ToString(), cloud["C"]);
		Assert.Equal("9000", cloud["BS"]);
	}

	// Cloud unset: the start asks; Yes merges (more cash, another vehicle). Cloud off: the start neither asks nor merges.
	[Theory]
	[InlineData(-1)]
	[InlineData(0)]
	public void ACloudCopyIsAskedForWhenUnsetAndLeftAloneWhenOff(int cloudEnabled)
	{
		FirstStart();
		Quit();
		if (cloudEnabled == 0)
			PlayerPrefs.SetInt("CloudEnabled", 0);
		File.WriteAllText(cloudFile, "{\"C\":\"99999\",\"OV\":[[\"2\",\"0\",\"0\",\"0\"]]}");
		Boot();
		UnityHost.RunSeconds(1);
		Assert.Equal(cloudEnabled == -1, Screen().Contains("[CloudCheckGUI(Clone)]"));
		if (cloudEnabled == -1)
			Tap("btn_ok");
		// 5,500 is the first start's cash, with no bonus claimed.
		Assert.Equal(cloudEnabled == -1 ? 99999 : 5500, player.Cash);
		Assert.Equal(cloudEnabled == -1, player.HasVehicle(Vehicle.eVehicleID.Jeep));
		// Yes stores 1; a value of 0 stays 0. The -1 default stands for unset.
		Assert.Equal(cloudEnabled == -1 ? 1 : 0, PlayerPrefs.GetInt("CloudEnabled", -1));
	}
}
