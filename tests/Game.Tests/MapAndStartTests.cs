/*
 * Takes a first start, with the level and cash set by hand, through the map chooser into a run.
 * With 30,000, the old car leaves 25,000 and a 50,000 map is refused. The city costs 20,000 on its
 * first tap and is chosen on its second. The start screen's perk (200) and mission skip (3,500)
 * then leave 1,300.
 */
using UnityEngine;
using Xunit;

public class MapAndStartTests : GameTest
{
	[Fact]
	public void ABoughtMapOpensTheStartScreenWherePerkMissionAndEnergyLeadToARun()
	{
		FirstStart();
		player.Level = 5;	// a player who has played a while
		Tap("btn_play");
		Tap("btn_getIt");	// the day's bonus: its popup covers the garage
		GameHost.Wait(3);
		player.Cash = 30000;
		Tap("btn_buy_vehicle");
		Tap("btn_play");
		Assert.Contains("CHOOSE A MAP", Screen());

		// The number picks one of several buttons that share the name.
		Assert.True(GameHost.Tap("btn_bgr", 3));	// tundra, 50,000
		Assert.Contains("NOT ENOUGH CASH", Screen());
		Tap("btn_ok");
		Assert.True(GameHost.Tap("btn_bgr", 2));	// city, 20,000: bought
		Assert.Equal(5000, player.Cash);
		Assert.True(GameHost.Tap("btn_bgr", 2));	// chosen
		UnityHost.RunSeconds(1);
		Assert.Equal(Map.eMapId.city, player.MapId);
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(1, PlayerPrefs.GetInt("z_hint_lastindex", 0));
		Assert.Contains("Use the 'Instant beast' perk 3 times", Screen());

		Tap("btn_bgr");	// the level 5 perk, 200
		Tap("btn_buy_mission_1");	// skipped for 3,500
		Assert.Contains(PerkItem.eID.instant_beast_mode, player.selectedPerkItemIds);
		Assert.True(Missions.currentMissions[0].IsCompleted());
		Assert.Equal(1300, player.Cash);

		// With no energy left, the start button offers the free refill.
		player.ConsumeEnergy(player.GetEnergy());	// spent by earlier runs
		Tap("btn_start");
		Tap("btn_free");
		Assert.True(player.IsFreeEnergieRefillUsed);
		int day = player.Day;
		Tap("btn_start");
		UnityHost.RunSeconds(1);
		Assert.Equal(day + 1, player.Day);
		Assert.Equal(Player.MAX_ENERGY - 1, player.GetEnergy());
		Assert.NotNull(CGame.menuLayer.hud);
	}
}
