/*
 * Runs one play session: Init resets the run's stats, loads missions and friends' distance scores,
 * finds the two road generators and spawns the vehicle, and StartGame then attaches the camera,
 * starts the engine, applies perk modifiers and reports start-of-run mission events. Update is
 * called each frame and does its main work only while State is inprogress: forward travel along z
 * becomes score, the road generators are given the distance, the combo times out, and record
 * messages are raised at most once per instance. Kill score builds up in a separate combo pot that
 * goes into score when the combo lapses or at GameOver. GameOver computes the cash reward, updates
 * player records, saves, and submits achievements and leaderboards.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class GameMode
{
    public enum eState
    {
        none,
        inprogress,
        paused,
        endgame
    };

    public enum eScoreReason
    {
        none,
        distance,
        zombie_killed,
        powerup_picked_ammo,
        powerup_picked_nitro,
        powerup_picked_fuel,
        powerup_picked_armor,
        combo
    }

    public enum eDeathType
    {
        none,
        falloff,
        out_of_life,
        out_of_fuel,
        cleared
    }

    public Vehicle vehicle;
    public RoadGenerator roadGenerator;
    public RoadObjectGenerator roadObjectGenerator;
    /// <summary>
    /// Stays none until the first GameOver sets it. While it is set, GameOver returns early, and
    /// Update adds no distance score and AddScore updates no HUD.
    /// </summary>
    public eDeathType deathType = eDeathType.none;

    /// <summary>
    /// Written only by ChangeState; Update checks it before doing any per-frame work.
    /// </summary>
    [NonSerialized]
    public eState State = eState.none;

    /// <summary>
    /// Rebuilt by InitFriendsDistanceRecord and kept sorted from highest score to lowest.
    /// </summary>
    [HideInInspector]
    public List<Score> friendsDistanceRecord;

    public int reviveCount = 0;

    /// <summary>
    /// Seconds after the last kill in which another kill extends the chain; UpdateCombo ends the
    /// combo once this has passed.
    /// </summary>
    public const float COMBO_DEADTIME = 5.0f;

    /// <summary>
    /// txtEvents and timeEvents are kept in step: an entry's text and time share one index, and
    /// entries are added and removed in pairs.
    /// </summary>
    List<string> txtEvents = new List<string>();
    List<float> timeEvents = new List<float>();

    // stats
    float score = 0;
    /// <summary>
    /// killsAfterDeath counts kills made while the vehicle is not alive; comboMax holds the highest
    /// combo shown in the HUD, which is zombieKillCombo + 1.
    /// </summary>
    int kills = 0, killsAfterDeath = 0, comboMax = 0;
    float lastZombieKilledTime = 0;
    /// <summary>
    /// Counts chained kills after the first, so a chain of three kills leaves this at 2 and the HUD
    /// shows 3.
    /// </summary>
    int zombieKillCombo = 0;
    /// <summary>
    /// z from the previous in-progress frame; the per-frame distance score and ReachDistance
    /// mission use the difference from it.
    /// </summary>
    float lastVhcPosZ = 0;
    /// <summary>
    /// Both are scaled by the vehicle's cash bonus and rounded down in GameOver; AddRoadCash adds 5
    /// to roadCash on each call.
    /// </summary>
    int roadCash = 0, burnedVehiclesCash = 0;
	[HideInInspector]
	public float beastReductionMultiplier = 1;
    /// <summary>
    /// Combo pot: kill score collects here, not in score, until LoseCombo moves it into score.
    /// </summary>
    float current_combo_score = 0;
	/// <summary>
	/// Share of the combo kept when it is lost: 0.2 with the keep_combo perk. For example, a combo
	/// of 12 keeps (int)(12 * 0.2) = 2.
	/// </summary>
	private float ComboKeepPercent = 0;
	/// <summary>
	/// These four flags make Update announce each record at most once; nothing shown here sets them
	/// back to false.
	/// </summary>
	private bool isHiScore;
	private bool isBestDistance;
	private bool isKillsRecord;
	private bool isComboRecord;
    /// <summary>
    /// LoseCombo(false) adds the pot here and sets the time to one second ahead. Update adds it to
    /// score once that time has passed, and GameOver adds it immediately.
    /// </summary>
    float scoreToAddWithDelay = 0;
    float scoreToAddWithDelayTime = 0;
	Vector3 vehiclePosition;
	/// <summary>
	/// Updated from z only while kills is 0, so it stops changing at the position of the first
	/// kill.
	/// </summary>
	float maxDistanceWithoutKills;
	float distance;

    public int GetScore()
    {
        // The cast truncates the fractional score toward zero.
        return (int)score;
    }

    public void Init()
    {
        Missions.currentMap = CGame.Instance.player.MapId;
        Missions.currentVehicle = CGame.Instance.player.SelectedVehicleID;
        // Missions are given the map, the vehicle and the player level before anything else in the
        // run is set up.
        Missions.LoadMissions(CGame.Instance.player.Level);

        InitFriendsDistanceRecord();

        ChangeState(eState.none);

        // GameObject.Find returns null when no object has that name, so GetComponent would then
        // throw.
        roadGenerator = GameObject.Find("RoadGenerator").GetComponent<RoadGenerator>();
        roadObjectGenerator = GameObject.Find("RoadObjectGenerator").GetComponent<RoadObjectGenerator>();
        // Each generator is initialised before its distance is reset to 0.
        roadObjectGenerator.Init();
        roadGenerator.Init();
        roadGenerator.SetDistanceTaken(0);
        roadObjectGenerator.SetDistanceTaken(0);

        // The vehicle is created after the generators are ready.
        InitVehicle();

        CameraLogic cameraLogic = Camera.main.GetComponent<CameraLogic>();
        cameraLogic.SetStartGameMode(true);

        score = 0;
        kills = 0;
        killsAfterDeath = 0;
        lastZombieKilledTime = 0;
        zombieKillCombo = 0;
        lastVhcPosZ = 0;
        roadCash = 0;
        Missions.EndRun();
    }

    void InitFriendsDistanceRecord()
    {
        if (friendsDistanceRecord != null)
        {
            friendsDistanceRecord.Clear();
        }

        List<Score> leaderboardScores = null;

        // Picks the distance leaderboard by the loaded scene index; any other scene leaves
        // leaderboardScores null and gives an empty list.
        switch(Application.loadedLevel)
        {
            case (int)Game.eLevel.DESERT:
                leaderboardScores = PluginManager.social.GetScores(eLeaderboard.Desert_Distance);
                break;
            case (int)Game.eLevel.CITY:
                leaderboardScores = PluginManager.social.GetScores(eLeaderboard.City_Distance);
                break;
            case (int)Game.eLevel.WINTER:
                leaderboardScores = PluginManager.social.GetScores(eLeaderboard.Winter_Distance);
                break;
        }

        if (leaderboardScores == null)
        {
            friendsDistanceRecord = new List<Score>();
        }
        else
            friendsDistanceRecord = new List<Score>(leaderboardScores);

        if (friendsDistanceRecord == null)
        {
            friendsDistanceRecord = new List<Score>();
        }

        // Compares f2 to f1, which sorts in descending order.
        friendsDistanceRecord.Sort((Score f1, Score f2) => f2.score.CompareTo(f1.score));
    }

    /// <summary>
    /// Decides whether to show a friend's distance as a challenge. Scores at or above the player's
    /// record always show. Otherwise, when more than three friends are below the record, a random
    /// roll filters the friend out.
    /// </summary>
    public bool NeedFriendDistanceRecordShowed(Score sc)
    {
        int myRecord = CGame.Instance.player.DistanceRecord;
        // When myRecord is 0, any non-negative score returns here, so the division further down is
        // reached only when sc.score is below myRecord.
        if (sc.score >= myRecord)
            return true;

        int num = 0;
        foreach (var sc2 in friendsDistanceRecord)
        {
            if (sc2.score < myRecord)
            {
                num++;
            }
        }

        bool showChallenge = false;
        if (num > 3)
            showChallenge = UnityEngine.Random.value < 0.3f + 1.0f / (num * 0.75f);
        else
            showChallenge = true;

        if (!showChallenge)
            return false;

        float percentage = (float)sc.score / (float)myRecord;

        // A friend below half the player's record is shown 70% of the time after passing the first
        // roll.
        if (percentage < 0.5f)
            return UnityEngine.Random.value < 0.7f;
        else
            return true;
    }

    public void InitVehicle()
    {
        // Any earlier vehicle is destroyed first, so only one vehicle is held at a time.
        if (vehicle != null)
            GameObject.Destroy(vehicle.gameObject);

        vehicle = GameObject.Instantiate(CGame.Instance.GetVehiclePrefab(CGame.Instance.player.SelectedVehicleID)) as Vehicle;
        // The vehicle spawns 10 units behind the origin with no rotation, and Init runs only after
        // it has been placed.
        vehicle.transform.position = new Vector3(0, 0, -10);
        vehicle.transform.rotation = Quaternion.identity;

        vehicle.Init();
    }

    public void StartGame()
    {
        if (CameraLogic.Instance != null)
        {
            CameraLogic.Instance.AttachToVehicle(vehicle);
        }

        vehicle.StartEngine();

        ChangeState(eState.inprogress);
		
		// The perk modifiers are recalculated on every start, so a perk from an earlier run does
		// not carry over.
		if (CGame.Instance.player.selectedPerkItemIds.Contains(PerkItem.eID.rage))
			beastReductionMultiplier = 0.5f;
		else
			beastReductionMultiplier = 1;

		if (CGame.Instance.player.selectedPerkItemIds.Contains(PerkItem.eID.keep_combo))
			ComboKeepPercent = 0.2f;
		else
			ComboKeepPercent = 0;
		
		
		// UsePerk_AnyType receives the number of selected perks; UsePerk_Specific then receives
		// one event for each perk ID.
		Missions.OnEvent(Missions.eMissionType.UsePerk_AnyType, CGame.Instance.player.selectedPerkItemIds.Count);
        foreach (var perkitemID in CGame.Instance.player.selectedPerkItemIds)
        {
            Missions.OnEvent(Missions.eMissionType.UsePerk_Specific, (int)perkitemID);
        }

        Missions.OnEvent(Missions.eMissionType.PlayOnMap, 1);
		
        {
            bool missionhavenearmiss = false;
            if (Missions.currentMissions != null)
            {
                foreach (var mission in Missions.currentMissions)
                {
                    if (mission.type == Missions.eMissionType.NearMiss)
                    {
                        missionhavenearmiss = true;
                        break;
                    }
                }
            }

            // When no current mission is of type NearMiss, the vehicle's near-miss triggers are
            // destroyed for this run.
            if (!missionhavenearmiss)
            {
                if (vehicle.nearMissTriggers != null)
                    GameObject.Destroy(vehicle.nearMissTriggers.gameObject);
            }


            Gamelogic.Instance.startGameScene.GetComponent<StartGameScene>().Action(vehicle);

            // Energy is spent at each start unless the player has the premium purchase.
            if (!CGame.Instance.player.Has_IAP_GoPremium)
                CGame.Instance.player.ConsumeEnergy(vehicle.vParams.energyConsume);
        }
    }

    public void DeInit()
    {
        roadGenerator.DeInit();
        roadObjectGenerator.DeInit();

        if (vehicle != null)
            GameObject.Destroy(vehicle.gameObject);
    }

    public void Update()
    {
        // A time of 0 means nothing is pending; a positive time in the past means the delayed
        // combo score is due.
        if (scoreToAddWithDelayTime > 0 && scoreToAddWithDelayTime < Time.time)
        {
            score += scoreToAddWithDelay;

            scoreToAddWithDelay = scoreToAddWithDelayTime = 0;
        }
        
        if (State == eState.inprogress)
        {
            if (vehicle.GetAlive)
            {
                // Mission distances are given in thousands of world units: moving 50 units in a
                // frame reports 0.05.
                Missions.OnEvent(Missions.eMissionType.DontHitRoadObjectForXKMeters, (vehicle.transform.position.z - vehiclePosition.z) / 1000.0f);
            }

            vehiclePosition = vehicle.transform.position;
            // As long as no kill has been made, the current z is taken as the distance covered
            // without kills.
            if (kills == 0)
            {
                maxDistanceWithoutKills = vehiclePosition.z;
            }

            if (vehicle.GetAlive)
            {
                Missions.OnEvent(Missions.eMissionType.ReachDistance, (vehiclePosition.z - lastVhcPosZ) / 1000.0f);
            }

            distance = vehiclePosition.z;
            roadGenerator.SetDistanceTaken(distance);
            roadObjectGenerator.SetDistanceTaken(distance);

            // The combo is checked for timeout before this frame's distance score is added.
            UpdateCombo();

            if (deathType == eDeathType.none)
                AddScore((vehiclePosition.z - lastVhcPosZ) * 5.0f, eScoreReason.distance);
            // Updated even when no score was added, so ReachDistance and scoring after a revive
            // measure from the latest position.
            lastVhcPosZ = vehiclePosition.z;

            if (vehicle.GetAlive)
            {
                Missions.OnEvent(Missions.eMissionType.ReachScore, GetScore());
            }

            DEBUG_UpdateEvents();

            if (vehicle != null && vehicle.GetAlive)
				SoundManager.Instance.UpdateZombieSound();
            else
				SoundManager.Instance.stopSounds();

			// Each check needs an earlier record above 0, so a player with no record yet gets no
			// message.
			if (!isHiScore && CGame.Instance.player.HiScore > 0 && CGame.Instance.player.HiScore < GetScore())
			{
				isHiScore = true;
				Missions.OnEvent(Missions.eMissionType.SetNewHiscoreRecord, 1);
				CGame.menuLayer.AddIngameMessage(new IngameMessage(Localization.Localize("INGAMEMESSAGE_highscore"), new Color(1, 1, 0)));
			}
			if (!isBestDistance && CGame.Instance.player.DistanceRecord > 0 && CGame.Instance.player.DistanceRecord < vehiclePosition.z)
			{
				isBestDistance = true;
				Missions.OnEvent(Missions.eMissionType.SetNewDistanceRecord, 1);
				CGame.menuLayer.AddIngameMessage(new IngameMessage(Localization.Localize("INGAMEMESSAGE_distance"), new Color(1, 1, 0)));
			}
			if (!isKillsRecord && CGame.Instance.player.ZombiesKilledInOneRunMax > 0 && CGame.Instance.player.ZombiesKilledInOneRunMax < kills)
			{
				isKillsRecord = true;
				Missions.OnEvent(Missions.eMissionType.SetZombieKillRecord, 1);
				CGame.menuLayer.AddIngameMessage(new IngameMessage(Localization.Localize("INGAMEMESSAGE_kills_record"), new Color(1, 1, 0)));
			}
			if (!isComboRecord && CGame.Instance.player.ComboMax > 0 && CGame.Instance.player.ComboMax < comboMax)
			{
				isComboRecord = true;
				Missions.OnEvent(Missions.eMissionType.SetComboRecord, 1);
				CGame.menuLayer.AddIngameMessage(new IngameMessage(Localization.Localize("INGAMEMESSAGE_combo_record"), new Color(1, 1, 0)));
			}
        }
    }

    public void OnExplosion(Vector3 pos, float radius, float intensity, bool isAffectCar)
    {
        // Intensity falls linearly with distance. With radius 10, distance 4 and intensity 100,
        // the vehicle gets (1 - 0.4) * 100 = 60; past the radius the value is negative.
        float intensityAtVehicle = (1.0f - (Vector3.Distance(vehicle.transform.position, pos) / radius)) * intensity;

        if (isAffectCar)
        {
            vehicle.OnExploded(intensityAtVehicle);
        }

        // The camera shakes even when isAffectCar is false, scaled from the vehicle's intensity:
        // 60 gives a shake of 0.15.
        CameraLogic.Instance.ShakeImpulse(intensityAtVehicle * 0.0025f);
        roadObjectGenerator.OnExplosion(pos, radius, intensity);
    }

    public void GameOver(eDeathType type)
    {
        // The combo pot and any delayed score are added before the final score is read. This runs
        // on every call, including repeat calls.
        LoseCombo(true);

        score += scoreToAddWithDelay;
        scoreToAddWithDelay = scoreToAddWithDelayTime = 0;

        ChangeState(eState.endgame);

        SoundManager.Instance.stopSounds();
        // Everything from here on runs only for the first death of a run.
        if (deathType != eDeathType.none) return;

        deathType = type;

        vehicle.SetActive(false);
        RoadObjectGenerator.instance.OnGameOver(vehicle.type, vehicle.transform.position, vehicle.transform.rotation);



        Missions.OnEvent(Missions.eMissionType.DieXTimes, 1);
        Missions.OnEvent(Missions.eMissionType.DieBetweenXTimes, vehicle.transform.position.z / 1000.0f);
        Missions.OnEvent(Missions.eMissionType.PlayXDaysInARow, 0);
        Missions.OnEvent(Missions.eMissionType.ReachScore, GetScore());
        
        Results results = new Results();
        results.Score = GetScore();
        results.HiScore = CGame.Instance.player.HiScore;
        results.Multiplier = CGame.Instance.player.Level * Player.SCORE_MULTIPLIER;
        results.Kills = kills;
        results.Distance = (int)vehicle.transform.position.z;
        results.Combo = comboMax;

        // Each ExtraCash ability adds its own factor, and the factors are multiplied together.
        float cashBonusMultiplier = vehicle.getCashBonus(Vehicle.eVehicleAbilities.ExtraCash_5) *
            vehicle.getCashBonus(Vehicle.eVehicleAbilities.ExtraCash_10) *
            vehicle.getCashBonus(Vehicle.eVehicleAbilities.ExtraCash_15) *
            vehicle.getCashBonus(Vehicle.eVehicleAbilities.ExtraCash_20) *
            vehicle.getCashBonus(Vehicle.eVehicleAbilities.ExtraCash_25) *
            vehicle.getCashBonus(Vehicle.eVehicleAbilities.ExtraCash_30) *
            vehicle.getCashBonus(Vehicle.eVehicleAbilities.ExtraCash_35) *
            vehicle.getCashBonus(Vehicle.eVehicleAbilities.ExtraCash_40) *
            vehicle.getCashBonus(Vehicle.eVehicleAbilities.ExtraCash_45) *
            vehicle.getCashBonus(Vehicle.eVehicleAbilities.ExtraCash_50);

        float mult = cashBonusMultiplier;

        // Distance cash is 0.075 per unit: 2000 units with mult 1 gives 150. With 40 road cash the
        // total is 190, or 380 with the double-coins purchase.
        float cashTotal = results.Distance * 0.075f * mult;
        roadCash = Mathf.FloorToInt(roadCash * mult);
        burnedVehiclesCash = Mathf.FloorToInt(burnedVehiclesCash * mult);
        float coinTotal = cashTotal + roadCash + burnedVehiclesCash;

        if (CGame.Instance.player.Has_IAP_DoubleCoins)
            coinTotal *= 2;

        results.CashReward = Mathf.FloorToInt(coinTotal);
        // Only CashReward is doubled by double coins; the breakdown fields show the amounts before
        // doubling.
        results.CashReward_Distance = Mathf.FloorToInt(cashTotal);
        results.CashReward_CoinPickup = Mathf.FloorToInt(roadCash);
        results.CashReward_Overtake = Mathf.FloorToInt(burnedVehiclesCash);

        // Each old record is compared before it is overwritten, so the Is* flags show whether this
        // run beat it.
        if (CGame.Instance.player.HiScore < GetScore())
        {
            results.IsHiScore = true;
            CGame.Instance.player.HiScore = GetScore();
        }
        if (CGame.Instance.player.DistanceRecord < (int)vehicle.transform.position.z)
        {
            results.IsDistanceRecord = true;
            CGame.Instance.player.DistanceRecord = (int)vehicle.transform.position.z;
        }
        if (CGame.Instance.player.ZombiesKilledInOneRunMax < kills)
        {
            results.IsKillsRecord = true;
            CGame.Instance.player.ZombiesKilledInOneRunMax = kills;
        }
        if (CGame.Instance.player.ComboMax < comboMax)
        {
            results.IsComboRecord = true;
            CGame.Instance.player.ComboMax = comboMax;
        }

        CGame.Instance.player.DrivenDistance += (int)vehicle.transform.position.z;
        CGame.Instance.player.ZombiesKilled += kills;

        CGame.menuLayer.CloseHUD();
        CGame.menuLayer.ShowResults1GUI(results);

        PluginManager.core.SaveCloudData(CGame.Instance.player.GetSaveDataStr());
        // Progress is a percentage clamped to 0..100: 1000 units without kills reports 50.
        PluginManager.social.ReportAchievement(eAchievement.AvoidZombies2KM, Mathf.Clamp01(maxDistanceWithoutKills / 2000f) * 100);
        PluginManager.social.ReportAchievement(eAchievement.HitCombo150, Mathf.Clamp01(comboMax / 150f) * 100);
        PluginManager.social.ReportAchievement(eAchievement.KillZombieAfterDeath, Mathf.Clamp01(killsAfterDeath / 1f) * 100);
        PluginManager.social.ReportAchievement(eAchievement.Play100Times, CGame.Instance.player.Day);

        // Per-map leaderboards are chosen by scene index, while the two total leaderboards are
        // submitted on every map.
        switch (Application.loadedLevel)
        {
            case (int)Game.eLevel.DESERT:
                PluginManager.social.SubmitScore(eLeaderboard.Desert_Distance, results.Distance);
                PluginManager.social.SubmitScore(eLeaderboard.Desert_Score, results.Score);
                PluginManager.social.SubmitScore(eLeaderboard.Desert_ZombiesKilled, results.Kills);
                break;
            case (int)Game.eLevel.CITY:
                PluginManager.social.SubmitScore(eLeaderboard.City_Distance, results.Distance);
                PluginManager.social.SubmitScore(eLeaderboard.City_Score, results.Score);
                PluginManager.social.SubmitScore(eLeaderboard.City_ZombiesKilled, results.Kills);
                break;
            case (int)Game.eLevel.WINTER:
                PluginManager.social.SubmitScore(eLeaderboard.Winter_Distance, results.Distance);
                PluginManager.social.SubmitScore(eLeaderboard.Winter_Score, results.Score);
                PluginManager.social.SubmitScore(eLeaderboard.Winter_ZombiesKilled, results.Kills);
                break;
        }

        PluginManager.social.SubmitScore(eLeaderboard.Total_KM, CGame.Instance.player.DrivenDistance);
        PluginManager.social.SubmitScore(eLeaderboard.Total_ZombiesKilled, CGame.Instance.player.ZombiesKilled);
    }

    public void ChangeState(eState newState)
    {
        State = newState;
    }

    public void AddKill()
    {
        kills++;
        // A kill still counts when the vehicle is not alive, and it also adds to killsAfterDeath.
        if (!vehicle.GetAlive)
            killsAfterDeath++;
    }

    public void AddRoadCash()
    {
        roadCash += 5;
    }

    public void LoseCombo(bool instant)
    {
        // Keeps only ComboKeepPercent of the chain, truncated; without the perk the combo drops to
        // 0.
        zombieKillCombo = (int)(zombieKillCombo * ComboKeepPercent);
        CGame.menuLayer.SetHUDCombo(zombieKillCombo);
        if (current_combo_score > 0)
            CGame.menuLayer.SetHUDComboLost((int)current_combo_score);

        if (zombieKillCombo == 0)
        {
            lastZombieKilledTime = 0;
        }
        else
        {
            // Restarting the timer gives the kept combo a full COMBO_DEADTIME window; with no
            // combo left, the time is cleared to 0.
            lastZombieKilledTime = Time.time;	// the kept combo runs on from now
        }

        float toAdd = current_combo_score;
        if (instant)
        {
            score += toAdd;
        }
        else
        {
            // Further delayed calls add to the pending amount and move the due time to one second
            // after the latest call.
            scoreToAddWithDelayTime = Time.time + 1.0f;
            scoreToAddWithDelay += toAdd;
        }
        current_combo_score = 0;
    }

    /// <summary>
    /// Applies the combo multiplier to kill score, then the vehicle and level bonuses. Kill score
    /// goes to the combo pot and all other score goes straight to score.
    /// </summary>
    public void AddScore(float add, eScoreReason reason)
    {
        float toAdd = add;

        if (reason == eScoreReason.zombie_killed)
        {
            // Kills within COMBO_DEADTIME of the previous kill extend the chain; a slower kill
            // shows a combo of 1 in the HUD and clears the pot.
            if (Time.time <= lastZombieKilledTime + COMBO_DEADTIME)
            {
                zombieKillCombo++;

                if (comboMax < zombieKillCombo + 1)
                    comboMax = zombieKillCombo + 1;

                // The combo tutorial appears once the shown combo reaches 10, if the player has
                // not seen it and their Day value is above 2.
                if (zombieKillCombo + 1 >= 10 &&
                    !CGame.Instance.player.IngameTutorialCombo &&
                    CGame.Instance.player.Day > 2)
                {
                    CGame.popupLayer.ShowTutorialGUI(Tutorial.eIngameID.combo,
                        Localization.Localize("TUTORIAL_3_title"),
                        Localization.Localize("TUTORIAL_3_desc"));
                }

                if (deathType == eDeathType.none)
                    CGame.menuLayer.SetHUDCombo(zombieKillCombo + 1);

                // Each chained kill adds 5%: with zombieKillCombo = 4 a kill is worth 1.2 times
                // its base.
                toAdd *= 1.0f + zombieKillCombo * 0.05f;

                Missions.OnEvent(Missions.eMissionType.GetComboXTimes, zombieKillCombo + 1);
                Missions.OnEvent(Missions.eMissionType.ReachCombo, zombieKillCombo + 1);
            }
            else
            {
                CGame.menuLayer.SetHUDCombo(1);

                current_combo_score = 0;
            }

            lastZombieKilledTime = Time.time;
        }

        float mlt = vehicle.getScoreBonus(Vehicle.eVehicleAbilities.ExtraScore_10) *
            vehicle.getScoreBonus(Vehicle.eVehicleAbilities.ExtraScore_15) *
            vehicle.getScoreBonus(Vehicle.eVehicleAbilities.ExtraScore_20) *
            vehicle.getScoreBonus(Vehicle.eVehicleAbilities.ExtraScore_25) *
            vehicle.getScoreBonus(Vehicle.eVehicleAbilities.ExtraScore_30) *
            vehicle.getScoreBonus(Vehicle.eVehicleAbilities.ExtraScore_35) *
            vehicle.getScoreBonus(Vehicle.eVehicleAbilities.ExtraScore_40) *
            vehicle.getScoreBonus(Vehicle.eVehicleAbilities.ExtraScore_45) *
            vehicle.getScoreBonus(Vehicle.eVehicleAbilities.ExtraScore_50);


        // The level bonus is a percentage: Level * SCORE_MULTIPLIER gives the extra percent, so a
        // product of 20 multiplies by 1.2.
        toAdd *= mlt * (1 + CGame.Instance.player.Level * Player.SCORE_MULTIPLIER * 0.01f);

        if (reason == eScoreReason.zombie_killed)
            current_combo_score += toAdd;
        else
            score += toAdd;

        // HUD updates stop after death, although score and the pot can still grow.
        if (deathType == eDeathType.none)
        {
            if (reason == eScoreReason.zombie_killed)
                CGame.menuLayer.SetHUDPlusScore((int)current_combo_score, string.Empty);

            if (reason == eScoreReason.distance)
                CGame.menuLayer.SetHUDScore((int)score);
        }
    }

    void UpdateCombo()
    {
        // The combo is lost once COMBO_DEADTIME has passed without a kill, as long as a chain or
        // an unadded pot exists. The delayed path adds the pot one second later.
        if ((zombieKillCombo > 0 || current_combo_score > 0) && Time.time > lastZombieKilledTime + COMBO_DEADTIME)
        {
            LoseCombo(false);
        }
        // Shows the time left before the combo is lost; this is negative once the window has
        // passed.
        CGame.menuLayer.SetHUDComboProgress(COMBO_DEADTIME - (Time.time - lastZombieKilledTime), COMBO_DEADTIME);
    }

    public void StartShootWeapon()
    {
        if (vehicle != null)
            vehicle.StartShootWeapon();
    }

    public void StopShootWeapon()
    {
        if (vehicle != null)
            vehicle.StopShootWeapon();
    }

    public void Revive(eDeathType deathType)
    {
        // The combo timer restarts at the revive, so any combo kept at GameOver gets a fresh
        // window.
        reviveCount++;
        roadObjectGenerator.OnRevive();
        vehicle.Revive(deathType);

        SoundManager.Instance.stopEndGameMusic();

        lastZombieKilledTime = Time.time;
    }

    /// <summary>
    /// Unlike Revive, this hides the revive GUI, leaves reviveCount unchanged and does not restart
    /// the combo timer.
    /// </summary>
    public void RestartGameAfterOutOfFuel()
    {
        CGame.menuLayer.HideReviveGUI();
        roadObjectGenerator.OnRevive();

        vehicle.Revive(eDeathType.out_of_fuel);

        SoundManager.Instance.stopEndGameMusic();
    }

    public void DEBUG_AddEvent(string txt)
    {
        txtEvents.Add(txt);
        timeEvents.Add(Time.time);
    }
    void DEBUG_UpdateEvents()
    {
        // Events expire 3 seconds after being added, and at most one is removed per call, oldest
        // first.
        if (timeEvents.Count > 0 && Time.time > timeEvents[0] + 3.0f)
        {
            timeEvents.RemoveAt(0);
            txtEvents.RemoveAt(0);
        }
    }
}
