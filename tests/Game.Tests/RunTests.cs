using System;
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
	/// <summary>
	/// Fetched afresh on each use, so it always reads the current game mode.
	/// </summary>
	static GameMode Run { get { return Gamelogic.GameMode(); } }

	/// <summary>
	/// Polls every half second of game time until done holds or the seconds run out. On failure the
	/// screen dump is the assert's message.
	/// </summary>
	static void WaitFor(Func<bool> done, float seconds)
	{
		bool ok = done();
		for (float t = 0; t < seconds && !ok; t += 0.5f, ok = done())
			GameHost.Wait(0.5f);
		Assert.True(ok, Screen());
	}

	// The city map through the game's own scene change, then StartGameModeGUI's start button.
	void StartOnTheCityMap()
	{
		Boot();
		CGame.Instance.ChangeScene(Map.eMapId.city);
		UnityHost.RunFrames(5);
		Assert.Equal(2, Application.loadedLevel);
		Tap("btn_start");
		GameHost.Wait(5);	// a kill in the first COMBO_DEADTIME seconds of the app's time would count as a combo
	}

	[Fact]
	public void ARunBurnsItsFuelRevivesOnceForCashAndEndsInResults()
	{
		StartOnTheCityMap();
		GameHost.Steer("left");
		GameHost.Wait(0.5f);
		GameHost.Steer("none");

		WaitFor(() => !Run.vehicle.GetAlive, 60);
		float firstEnd = Run.vehicle.transform.position.z;
		int cash = player.Cash;
		WaitFor(() => GameHost.Tap("btn_revive_refuel"), 3);
		// The revive costs 500.
		Assert.Equal(cash - 500, player.Cash);
		Assert.True(Run.vehicle.GetAlive);

		WaitFor(() => Run.State == GameMode.eState.endgame, 60);
		int distance = (int)Run.vehicle.transform.position.z;
		// The revive refuels: the second leg ends over 500 m past where the first stopped.
		Assert.True(distance > firstEnd + 500, distance + " after " + firstEnd);
		Assert.Equal(distance, player.DistanceRecord);
		Assert.Equal(Run.GetScore(), player.HiScore);
		// Distance alone scores 5 a metre × 1.1, so anything above 5 a metre includes kills.
		Assert.True(player.HiScore > distance * 5);
		Assert.True(player.ZombiesKilled > 0);
		Assert.Equal(player.ZombiesKilled, player.ZombiesKilledInOneRunMax);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<Results1GUI>());
		Assert.Contains((distance / 1000f).ToString("0.00") + " km", Screen());
	}

	// A road object of the pool put on the road as the generator puts it; the generator switches its collider on 100 m ahead.
	static RoadObject Place(RoadObject.eType type, float x, float z)
	{
		// The pool must hold a free object of that type. Array.Find gives null otherwise, and
		// Activate then throws.
		RoadObject ro = Array.Find(UnityEngine.Object.FindObjectsOfType<RoadObject>(), r => r.type == type && !r.isActive);
		ro.Activate();
		ro.transform.position = new Vector3(x, 0, z);
		return ro;
	}

	/// <summary>
	/// Steps at most 300 frames. Returns the car's z at the stop, so callers can check where the
	/// hit happened.
	/// </summary>
	static float RunUntil(Func<bool> done)
	{
		for (int i = 0; i < 300 && !done(); i++)
			UnityHost.RunFrame();
		Assert.True(done(), Screen());
		return Run.vehicle.transform.position.z;
	}

	[Fact]
	public void OnlyTheCarHitsWhatIsInItsLaneWhereItIsAndAnAmmoPickUpArmsTheGun()
	{
		StartOnTheCityMap();
		Vector3 car = Run.vehicle.transform.position;
		// 120 m ahead is past the 100 m at which colliders switch on. "beside" is 9 m to the side,
		// out of the car's lane.
		RoadObject first = Place(RoadObject.eType.zombie_normal, car.x, car.z + 120), beside = Place(RoadObject.eType.zombie_normal, car.x + 9, car.z + 120);
		RoadObject second = Place(RoadObject.eType.zombie_normal, car.x, car.z + 140);
		Assert.InRange(RunUntil(() => !first.isActive), car.z + 115, car.z + 120);	// where the car's front meets it
		Assert.True(beside.isActive);
		Assert.StartsWith("+", CGame.menuLayer.hud.lbl_plusscore.Text);
		RunUntil(() => !second.isActive);
		Assert.True(CGame.menuLayer.hud.go_combo_comp.activeSelf);	// two kills in a row
		Assert.Null(Run.vehicle.Weapon);

		car = Run.vehicle.transform.position;
		RoadObject ammo = Place(RoadObject.eType.powerup_ammo, car.x, car.z + 90);
		RunUntil(() => !ammo.isActive);
		int magazines = Run.vehicle.Weapon.Magazines;
		car = Run.vehicle.transform.position;
		RoadObject target = Place(RoadObject.eType.zombie_normal, car.x + 6, car.z + 90);	// beside the lane, in the gun's range
		// Killed over 10 m before the car got there, so the gun hit it, not the car.
		Assert.True(RunUntil(() => !target.isActive) < car.z + 90 - 10);
		// At least two magazines spent on it.
		Assert.True(Run.vehicle.Weapon.Magazines <= magazines - 2);
	}

	[Fact]
	public void KillsWithinTheComboDeadtimeMultiplyAndTheComboScoreIsBankedOnceItRunsOut()
	{
		StartOnTheCityMap();
		HUD hud = CGame.menuLayer.hud;
		RoadObjectGenerator.instance.DeInit();	// an empty road ahead: only these kills count
		for (int i = 0; i < 3; i++)
		{
			// Kills a second apart stay within the deadtime, so the combo grows. Each kill scores
			// 5 more than the one before.
			Run.AddScore(100, GameMode.eScoreReason.zombie_killed);
			GameHost.Wait(1);
		}
		Assert.Equal("X3", hud.lbl_combo_val.Text);
		Assert.Equal("+346", hud.lbl_plusscore.Text);	// (100 + 105 + 110) x 1.1 at level 1

		// distance scores 5 a metre x 1.1; the combo's score comes a second after the deadtime ends
		float score = Run.GetScore(), z = Run.vehicle.transform.position.z;
		GameHost.Wait(GameMode.COMBO_DEADTIME + 0.5f);
		// 346.5 is the combo score before the label drops its fraction to 346.
		float expected = score + (Run.vehicle.transform.position.z - z) * 5 * 1.1f + 346.5f;
		Assert.InRange(Run.GetScore(), expected - 10, expected + 10);	// give or take a frame's metres
		Assert.False(hud.go_combo_comp.activeSelf);

		Run.AddScore(100, GameMode.eScoreReason.zombie_killed);	// a lone kill's score is banked too
		score = Run.GetScore();
		z = Run.vehicle.transform.position.z;
		// The extra 1.5 s covers the second the bank comes after the deadtime.
		GameHost.Wait(GameMode.COMBO_DEADTIME + 1.5f);
		// A lone kill banks 100 × 1.1 = 110.
		expected = score + (Run.vehicle.transform.position.z - z) * 5 * 1.1f + 110;
		Assert.InRange(Run.GetScore(), expected - 10, expected + 10);
	}

	[Fact]
	public void ACrashLosesTheComboButTheKeepComboPerkKeepsAFifth()
	{
		Boot();
		CGame.Instance.ChangeScene(Map.eMapId.city);
		UnityHost.RunFrames(5);
		player.selectedPerkItemIds.Add(PerkItem.eID.keep_combo);	// as the start-game screen's perk list would
		Tap("btn_start");
		GameHost.Wait(5);
		RoadObjectGenerator.instance.DeInit();	// an empty road ahead: only these kills count
		HUD hud = CGame.menuLayer.hud;
		for (int i = 0; i < 11; i++)
			Run.AddScore(100, GameMode.eScoreReason.zombie_killed);
		Assert.Equal("X11", hud.lbl_combo_val.Text);
		float combos = float.Parse(hud.lbl_plusscore.Text.TrimStart('+')), score = Run.GetScore(), z = Run.vehicle.transform.position.z;

		Run.LoseCombo(false);	// what a roadblock, an explosion or a missing road does
		// keep_combo keeps a fifth: 11 / 5 = 2 in whole numbers.
		Assert.Equal("X2", hud.lbl_combo_val.Text);
		Run.AddScore(100, GameMode.eScoreReason.zombie_killed);
		Assert.Equal("X4", hud.lbl_combo_val.Text);
		combos += float.Parse(hud.lbl_plusscore.Text.TrimStart('+'));
		Run.LoseCombo(false);	// a second crash within the second: both combos' scores are banked
		GameHost.Wait(1.5f);
		float expected = score + (Run.vehicle.transform.position.z - z) * 5 * 1.1f + combos;
		Assert.InRange(Run.GetScore(), expected - 10, expected + 10);

		for (int i = 0; i < 6; i++)
			Run.AddScore(100, GameMode.eScoreReason.zombie_killed);
		combos = float.Parse(hud.lbl_plusscore.Text.TrimStart('+'));
		score = Run.GetScore();
		z = Run.vehicle.transform.position.z;
		GameHost.Wait(GameMode.COMBO_DEADTIME + 1.5f);	// it runs out: a fifth of it kept, its score banked
		Assert.True(hud.go_combo_comp.activeSelf);
		expected = score + (Run.vehicle.transform.position.z - z) * 5 * 1.1f + combos;
		Assert.InRange(Run.GetScore(), expected - 10, expected + 10);
	}

	[Fact]
	public void AnExplosionPushesTheNearerRoadObjectHarder()
	{
		StartOnTheCityMap();
		Vector3 car = Run.vehicle.transform.position;
		RoadObject near = Place(RoadObject.eType.roadblock_explodingcar, car.x, car.z + 200), far = Place(RoadObject.eType.roadblock_explodingcar, car.x, car.z + 230);
		// The blast is 5 m from the near block and 35 m from the far one.
		Run.OnExplosion(new Vector3(car.x, 0, car.z + 195), 50, 15, false);	// as a shot barrel does
		Assert.True(near.rigidbody.velocity.magnitude > far.rigidbody.velocity.magnitude);
	}
}
