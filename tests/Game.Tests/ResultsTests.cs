using System.Collections;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ResultsTests : GameTest
{
	[Fact]
	public void ARunsResultsPayItsCashAndSkippedMissionsLevelUpWithTheirUnlock()
	{
		FirstStart();
		Tap("btn_play");
		Tap("btn_getIt");
		GameHost.Wait(3);
		Tap("btn_buy_vehicle");
		Tap("btn_play");
		Tap("btn_bgr");
		GameHost.Wait(2);
		Tap("btn_start");
		// Waits up to 120 seconds, a second at a time, and stops early once the results screen
		// shows.
		for (int i = 0; i < 120 && Object.FindObjectOfType<Results1GUI>() == null; i++)
			GameHost.Wait(1);	// the car runs out of fuel
		GameHost.Connect(true);	// while the results count up: the cursor goes to Continue once it shows
		GameHost.Wait(5);
		Assert.Same(Object.FindObjectOfType<Results1GUI>().btn_continue.transform, Storage.Instance.go_controller_cursor.transform.parent);

		// "_results" is private and read by reflection, so renaming the field breaks this test.
		Results r = typeof(Results1GUI).GetField("_results", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Object.FindObjectOfType<Results1GUI>()) as Results;
		// The reward is at least 0.075 cash per metre: 1,000 m pays at least 75.
		Assert.True(r.Distance > 0 && r.CashReward >= (int)(r.Distance * 0.075f));
		// Metres are shown as km with two decimals: 1,234 m reads "1.23 km".
		Assert.Contains((r.Distance / 1000f).ToString("0.00") + " km", Screen());
		Hashtable saved = MiniJSON.JsonDecode(RC4.Decrypt("RC4_KEY_PLACEHOLDER", PlayerPrefs.GetString("PlayerData", ""))) as Hashtable;
		Assert.Equal(r.Distance.ToString(), saved["DR"]);
		Assert.Equal(r.Distance, PluginManager.social.bestScores[eLeaderboard.Desert_Distance]);

		int cash = player.Cash;
		Tap("btn_buy_mission_2");	// skipped for 500 each: all three done
		Tap("btn_buy_mission_3");
		GameHost.Wait(2);
		Assert.Contains("LEVEL UP!", Screen());
		Tap("btn_ok");
		GameHost.Wait(3);
		Assert.Equal(2, player.Level);
		// Two skips at 500 each cost 1,000; the level-up pays 200.
		Assert.Equal(cash - 1000 + 200, player.Cash);

		player.Cash = 3000;	// enough to skip the level's three missions
		Tap("btn_buy_mission_1");
		Tap("btn_buy_mission_2");
		Tap("btn_buy_mission_3");
		GameHost.Wait(2);
		Tap("btn_ok");
		GameHost.Wait(3);
		Assert.Equal(3, player.Level);
		Assert.Contains("NEW WEAPON UNLOCKED", Screen());
		Tap("btn_ok");

		Tap("btn_continue");
		GameHost.Wait(5);
		Assert.Equal(r.Score.ToString(), Object.FindObjectOfType<ResultsGUI>().menumbel.text);	// the player's own score beside the rivals'
		// The run's cash reward is added only on Continue, on top of the 300 left after the skips
		// and level-up.
		Assert.Equal(300 + r.CashReward, player.Cash);
		Tap("btn_fuel");
		Assert.Equal(1, player.GetVehicleUpgrade(Vehicle.eVehicleID.OldCar, 2));	// the fuel level the car reads
		// The fuel upgrade costs 100: 300 falls to 200.
		Assert.Equal(200 + r.CashReward, player.Cash);
		Tap("btn_garage");
		GameHost.Wait(3);
		Assert.NotNull(Object.FindObjectOfType<GarageGUI>());
	}
}
