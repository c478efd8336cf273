/*
 * Tracks the three missions of the player's current level and turns gameplay reports into mission
 * progress. InitMissionsForLevel builds the missions from a fixed per-level table, and gameplay
 * code reports events through OnEvent with a mission type and a number. Each Mission subclass uses
 * that number in its own way: it adds it, overwrites with it, counts exact or ranged matches,
 * keeps the highest value, or measures a stretch between hits. Most subclasses only change
 * progress when their stored vehicle and map equal the shared static currentVehicle and
 * currentMap. When a mission reaches its goal, progress is clamped to the goal and
 * OnMissionCompleted is raised. EndRun, SetLastProgress, Save and Load then manage per-run resets,
 * game-over display values and persistence by slot in the player's MissionData.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Missions
{
    public delegate void MissionCompletedDelegate(Mission mission);
    /// <summary>
    /// Raised from a mission's OnEvent on the report that brings progress up to the goal. After
    /// that, OnEvent returns at its first IsCompleted check, so further reports for the same
    /// mission do not raise it again.
    /// </summary>
    public static event MissionCompletedDelegate OnMissionCompleted;

    /// <summary>
    /// Shared filter state. Most OnEvent overrides add progress only when their own vehicle and map
    /// equal these two values. Constructors given ANY copy the values in at construction time, and
    /// most Skip overrides overwrite them briefly and then restore them.
    /// </summary>
    public static Vehicle.eVehicleID currentVehicle;
    public static Map.eMapId currentMap;
    /// <summary>
    /// Holds exactly MissionsPerLevel entries after InitMissionsForLevel runs for levels 1 to 34,
    /// and null for any other level. Each static method below tests for null before iterating.
    /// </summary>
    public static List<Mission> currentMissions = new List<Mission>();
    /// <summary>
    /// Rebuilt on every InitMissionsForLevel from the missions of that level. Callers that detect a
    /// road-object hit can call HitRoadObject on these directly instead of type-testing every entry
    /// of currentMissions.
    /// </summary>
    public static List<MissionDontHitRoadObjectForXMeters> currentDontHitRoadObjectForXMetersMissions = new List<MissionDontHitRoadObjectForXMeters>();

    /// <summary>
    /// Also used as the stride into ServerData.MissionParams. Level L owns indices (L-1)*3 to
    /// (L-1)*3+2; for example, level 4 uses 9, 10 and 11.
    /// </summary>
    private const int MissionsPerLevel = 3;
    /// <summary>
    /// Write position while InitMissionsForLevel fills currentMissions. The Mission constructor
    /// reads it to pick its server goal, so it must be zero before the first mission of a level is
    /// built.
    /// </summary>
    private static int curr = 0;

    /// <summary>
    /// Maps a mission type to the localized sentence that the constructors fill with {0}/{1}
    /// placeholders. Every declared enum member has a case, so the default key is only reached by
    /// an integer cast to a value outside the enum.
    /// </summary>
    private static String GetDescriptionTemplate(eMissionType type)
    {
        switch (type)
        {
            case eMissionType.BeastModeForXSecs: return Localization.Localize("MISSION_BeastModeForXSecs");
            case eMissionType.Die_explosion: return Localization.Localize("MISSION_Die_explosion");
            case eMissionType.Die_OutOfFuelXTimes: return Localization.Localize("MISSION_Die_OutOfFuelXTimes");
            case eMissionType.DieBetweenXTimes: return Localization.Localize("MISSION_DieBetweenXTimes");
            case eMissionType.DieXTimes: return Localization.Localize("MISSION_DieXTimes");
            case eMissionType.DontHitRoadObjectForXKMeters: return Localization.Localize("MISSION_DontHitRoadObjectForXMeters");
            case eMissionType.FireBullets: return Localization.Localize("MISSION_FireBullets");
            case eMissionType.GetComboXTimes: return Localization.Localize("MISSION_GetComboXTimes");
            case eMissionType.GlanceOffZombies: return Localization.Localize("MISSION_GlanceOffZombies");
            case eMissionType.HitObject: return Localization.Localize("MISSION_HitObject");
            case eMissionType.HitObjectInBeastMode: return Localization.Localize("MISSION_HitObjectInBeastMode");
            case eMissionType.HitZombie: return Localization.Localize("MISSION_HitZombie");
            case eMissionType.HitZombiesAfterDie: return Localization.Localize("MISSION_HitZombiesAfterDie");
            case eMissionType.KillZombie_AnyType: return Localization.Localize("MISSION_KillZombie_AnyType");
            case eMissionType.KillZombieWithGun_AnyType: return Localization.Localize("MISSION_KillZombieWithGun_AnyType");
            case eMissionType.KillZombieWithGun_Specific: return Localization.Localize("MISSION_KillZombieWithGun_Specific");
            case eMissionType.NearMiss: return Localization.Localize("MISSION_NearMiss");
            case eMissionType.PlayXDaysInARow: return Localization.Localize("MISSION_PlayXDaysInARow");
            case eMissionType.ReachCombo: return Localization.Localize("MISSION_ReachCombo");
            case eMissionType.ReachDistance: return Localization.Localize("MISSION_ReachDistance");
            case eMissionType.ReachDistance_WithoutGun: return Localization.Localize("MISSION_ReachDistance_WithoutGun");
            case eMissionType.ReachScore: return Localization.Localize("MISSION_ReachScore");
            case eMissionType.RefuelAfterDeath: return Localization.Localize("MISSION_RefuelAfterDeath");
            case eMissionType.RepairAfterDeath: return Localization.Localize("MISSION_RepairAfterDeath");
            case eMissionType.SetNewDistanceRecord: return Localization.Localize("MISSION_SetNewDistanceRecord");
            case eMissionType.SetNewHiscoreRecord: return Localization.Localize("MISSION_SetNewHiscoreRecord");
            case eMissionType.ShootExplosiveWithWeapon: return Localization.Localize("MISSION_ShootExplosiveWithWeapon");
            case eMissionType.SkipThisMission: return Localization.Localize("MISSION_SkipThisMission");
            case eMissionType.UsePerk_AnyType: return Localization.Localize("MISSION_UsePerk_AnyType");
            case eMissionType.UsePerk_Specific: return Localization.Localize("MISSION_UsePerk_Specific");
            case eMissionType.SetComboRecord: return Localization.Localize("MISSION_SetComboRecord");
            case eMissionType.SetZombieKillRecord: return Localization.Localize("MISSION_SetZombieKillRecord");
            case eMissionType.PickupObject: return Localization.Localize("MISSION_PickupObject");
            case eMissionType.BlowUpBarrel: return Localization.Localize("MISSION_BlowUpBarrel");
			case eMissionType.PlayOnMap: return Localization.Localize("MISSION_PlayOnMap");
            default: return Localization.Localize("MISSION_no_description");
        }
    }
    /// <summary>
    /// The leading space lets constructors append the result straight onto an existing description.
    /// The boolean picks the per-run or the cumulative wording.
    /// </summary>
    private static String GetDescriptionPostfix(Boolean isOnASingleRun)
    {
        if (isOnASingleRun)
        {
            return " " + Localization.Localize("MISSION_postfix_single_run");
        }
        return " " + Localization.Localize("MISSION_postfix_in_total");
    }
    /// <summary>
    /// Used to fill the {1} placeholder of MissionShootObjectWithWeapon descriptions. Any weapon id
    /// without its own case falls back to the no-weapon text.
    /// </summary>
    private static String GetWeaponName(Weapon.eWeaponID type)
    {
        switch (type)
        {
            case Weapon.eWeaponID.FlameThrower: return Localization.Localize("MISSION_weapon_flamethrower");
            case Weapon.eWeaponID.MachineGun: return Localization.Localize("MISSION_weapon_minigun");
            case Weapon.eWeaponID.RocketLauncher: return Localization.Localize("MISSION_weapon_rocketlauncher");
            case Weapon.eWeaponID.ShotGun: return Localization.Localize("MISSION_weapon_shotgun");
            default: return Localization.Localize("MISSION_weapon_noweapon");
        }
    }
    /// <summary>
    /// Vehicle names come from Vehicle.vehicleParams rather than from the localization table.
    /// Whatever Name holds there is shown as it is.
    /// </summary>
    private static String GetVehicleName(Vehicle.eVehicleID type)
    {
        return Vehicle.vehicleParams[type].Name;
    }
    /// <summary>
    /// The winter map uses the MAPGUI_tundra key. Any other map id, including ANY, returns a fixed
    /// unlocalized marker string.
    /// </summary>
    private static String GetMapName(Map.eMapId map)
    {
        switch (map)
        {
            case Map.eMapId.city: return Localization.Localize("MAPGUI_city");
            case Map.eMapId.desert: return Localization.Localize("MAPGUI_desert");
            case Map.eMapId.winter: return Localization.Localize("MAPGUI_tundra");
            default: return "NO_MAP_NAME";
        }
    }
    /// <summary>
    /// Fills the {1} placeholder of MissionUseSpecificPerk descriptions. Unknown perk ids fall back
    /// to the no-perk text.
    /// </summary>
    private static String GetPerkName(PerkItem.eID type)
    {
        switch (type)
        {
            case PerkItem.eID.ammo_boost: return Localization.Localize("MISSION_perk_ammo_boost");
            case PerkItem.eID.final_revenge: return Localization.Localize("MISSION_perk_final_revenge");
            case PerkItem.eID.instant_beast_mode: return Localization.Localize("MISSION_perk_instant_beast");
            case PerkItem.eID.keep_combo: return Localization.Localize("MISSION_perk_keep_combo");
            case PerkItem.eID.more_powerups: return Localization.Localize("MISSION_perk_more_powerups");
            case PerkItem.eID.rage: return Localization.Localize("MISSION_perk_rage");
            default: return Localization.Localize("MISSION_perk_no_perk");
        }
    }
    /// <summary>
    /// Names a single road-object type. The ranged overload below also calls this for each type it
    /// lists.
    /// </summary>
    private static String GetRoadObjectName(RoadObject.eType type)
    {
        switch (type)
        {
            case RoadObject.eType.explosive: return Localization.Localize("MISSION_roadobject_explosive");
            case RoadObject.eType.powerup_ammo: return Localization.Localize("MISSION_roadobject_powerup_ammo");
            case RoadObject.eType.powerup_coin: return Localization.Localize("MISSION_roadobject_powerup_coin");
            case RoadObject.eType.powerup_fuel: return Localization.Localize("MISSION_roadobject_powerup_fuel");
            case RoadObject.eType.powerup_nitro: return Localization.Localize("MISSION_roadobject_powerup_nitro");
            case RoadObject.eType.powerup_repairkit: return Localization.Localize("MISSION_roadobject_powerup_repairkit");
            case RoadObject.eType.roadblock_brick: return Localization.Localize("MISSION_roadobject_roadblock_brick");
            case RoadObject.eType.roadblock_burnedvehicle_buggy: return Localization.Localize("MISSION_roadobject_roadblock_burnedvehicle_buggy");
            case RoadObject.eType.roadblock_burnedvehicle_hotrod: return Localization.Localize("MISSION_roadobject_roadblock_burnedvehicle_hotrod");
            case RoadObject.eType.roadblock_burnedvehicle_hummer: return Localization.Localize("MISSION_roadobject_roadblock_burnedvehicle_hummer");
            case RoadObject.eType.roadblock_burnedvehicle_oldcar: return Localization.Localize("MISSION_roadobject_roadblock_burnedvehicle_oldcar");
            case RoadObject.eType.roadblock_burnedvehicle_tank: return Localization.Localize("MISSION_roadobject_roadblock_burnedvehicle_tank");
            case RoadObject.eType.roadblock_car: return Localization.Localize("MISSION_roadobject_roadblock_car");
            case RoadObject.eType.roadblock_explodingcar: return Localization.Localize("MISSION_roadobject_roadblock_explodingcar");
            case RoadObject.eType.zombie_jumper: return Localization.Localize("MISSION_roadobject_zombie_jumper");
            case RoadObject.eType.zombie_normal: return Localization.Localize("MISSION_roadobject_zombie_normal");
            case RoadObject.eType.zombie_patientzero: return Localization.Localize("MISSION_roadobject_zombie_patientzero");
            case RoadObject.eType.zombie_pyro: return Localization.Localize("MISSION_roadobject_zombie_pyro");
            case RoadObject.eType.zombie_spitter: return Localization.Localize("MISSION_roadobject_zombie_spitter");
            case RoadObject.eType.zombie_striker: return Localization.Localize("MISSION_roadobject_zombie_striker");
            default: return Localization.Localize("MISSION_roadobject_no_object");
        }
    }
    /// <summary>
    /// Names an inclusive type range. An equal pair gives one name, and four exact category ranges
    /// map to a single group word. Any other range is spelled out member by member.
    /// </summary>
    private static String GetRoadObjectName(RoadObject.eType min, RoadObject.eType max)
    {
        if (min == max) return GetRoadObjectName(min);

        if (min == RoadObject.eType.MIN_ZOMBIE && max == RoadObject.eType.MAX_ZOMBIE)
        {
            return Localization.Localize("MISSION_roadobject_single_zombie");
        }
        if (min == RoadObject.eType.MIN_ROADBLOCK && max == RoadObject.eType.MAX_ROADBLOCK)
        {
            return Localization.Localize("MISSION_roadobject_single_roadblock");
        }
        if (min == RoadObject.eType.MIN_EXPLOSIVE && max == RoadObject.eType.MAX_EXPLOSIVE)
        {
            return Localization.Localize("MISSION_roadobject_single_explosive");
        }
        // This pair is the exact range that level 20's HitObject mission passes, so that mission
        // gets the one-word power-up name.
        if (min == RoadObject.eType.MIN_POWERUP && max == RoadObject.eType.powerup_ammo)
        {
            return Localization.Localize("MISSION_roadobject_single_powerup");
        }

        String result = String.Empty;
        // Lists every enum value from min up to max joined by the localized "or". For a range of
        // three consecutive values A, B, C, the loop adds "A or " and "B or ", and the line after
        // it adds "C".
        for (int i = (int)min; i < (int)max; i++)
        {
            result += GetRoadObjectName((RoadObject.eType)i);
            result += " " + Localization.Localize("MISSION_roadobject_or") + " ";
        }
        result += GetRoadObjectName(max);
        return result;
    }
    /// <summary>
    /// Rebuilds currentMissions for one level from the hard-coded table below. The list is then
    /// scanned for missions that need road-object hit reports. Levels outside 1 to 34 leave
    /// currentMissions null, which makes every other static method in this class do nothing.
    /// </summary>
    public static void InitMissionsForLevel(int level)
    {
        // A List created with a capacity still has Count 0. Adding MissionsPerLevel nulls first is
        // what lets the indexer assignments below work, because assigning index 0 of an empty list
        // throws.
        currentMissions = new List<Mission>(MissionsPerLevel);
        for (int i = 0; i < MissionsPerLevel; i++) currentMissions.Add(null);
        curr = 0;
        // The goals written in this table are only used when ServerData.MissionParams is null.
        // Otherwise the Mission constructor replaces them with the server value for this level and
        // slot.
        switch (level)
        {
            // In currentMissions[curr++] = new ..., C# evaluates the index and applies the
            // increment before running the constructor. So inside the constructor curr-1 is the
            // slot being filled: for the third mission of level 2, curr is 3 and the server index
            // is 3 + 2 = 5.
            case 1: // Vedi / Vici
                // Reach 500m (Additive)
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.ReachDistance, 0.5f, true, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 500);
                // Kill 15 zombies
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.KillZombie_AnyType, 15, false, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 500);
                // Die 3 times 
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.DieXTimes, 3, false, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 500);
                break;
            case 2: // "Small Horde" - "Smaller Horde" - "Evening Train" - "Halftime" )
                // Reach combo 10
                currentMissions[curr++] = new MissionReachCombo(eMissionType.ReachCombo, 10, true, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 1000);
                // get 10000 score
                currentMissions[curr++] = new MissionSingleActualValue(eMissionType.ReachScore, 10000, false, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 1000);
                // Die between 1000-2500 m
                currentMissions[curr++] = new MissionDieBetween(eMissionType.DieBetweenXTimes, 1, 1f, 2.5f, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 1000);
                break;
            case 3:  // "Divided Highway"
                // Run out of fuel 2 times
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.Die_OutOfFuelXTimes, 2, false, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 2000);
                // Get mine / fire damage 1 time
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.Die_explosion, 1, false, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 2000);
                // Die 5 times
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.DieXTimes, 5, false, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 2000);
                break;
            case 4:  // "Scopenhagen"
                // Kill 80 zombies with the turrent
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.KillZombieWithGun_AnyType, 80, false, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 3000);
                // Glance off 6 zombies
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.GlanceOffZombies, 6, false, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 3000);
                // Have a repair kit after each death 1 time
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.RepairAfterDeath, 1, false, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 3000);
                break;
            case 5: // "Day Off"
                // Use 3 "instant beast mode" power-ups
                currentMissions[curr++] = new MissionUseSpecificPerk(eMissionType.UsePerk_Specific, 3, false, PerkItem.eID.instant_beast_mode, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 3500);
                // Die between 2500-3000 m
                currentMissions[curr++] = new MissionDieBetween(eMissionType.DieBetweenXTimes, 1, 2.5f, 3f, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 3500);
                // Get combo 25 3 times
                currentMissions[curr++] = new MissionGetComboXTimes(eMissionType.GetComboXTimes, 3, false, 25, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 3500);
                break;
            case 6:  // "Bridge"
                // Spent 50 seconds in beast mode
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.BeastModeForXSecs, 50, false, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 3700);
                // Hit 60 zombies
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.HitZombie, 60, true, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 3700);
                // Kill 100 zombies with the turrent
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.KillZombieWithGun_AnyType, 100, false, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 3700);
                break;
            // The third mission uses the MIN_EXPLOSIVE..MAX_EXPLOSIVE range. Hitting any type
            // inside that range resets the mission's stretch through HitRoadObject.
            case 7: // "Outskirts"
                // Reach 6 km in one run
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.ReachDistance, 6, true, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 4000);
                // Pick up 10 ammo power-ups
                currentMissions[curr++] = new MissionHitRoadObject(eMissionType.HitObject, 10, false, RoadObject.eType.powerup_ammo, RoadObject.eType.powerup_ammo, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 4000);
                // Don't explode any barrels for a 4 km long part of the road
                currentMissions[curr++] = new MissionDontHitRoadObjectForXMeters(eMissionType.DontHitRoadObjectForXKMeters, 4, RoadObject.eType.MIN_EXPLOSIVE, RoadObject.eType.MAX_EXPLOSIVE, Vehicle.eVehicleID.ANY, Map.eMapId.ANY,   4000);
                break;
            case 8: // "Fountain Way"
                // Have a repair kit after each death 3 times 
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.RepairAfterDeath, 3, false, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 5000);
                // Hit at least 5 zombies after each time you die
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.HitZombiesAfterDie, 5, false, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 5000);
                // Glance off 50 zombies
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.GlanceOffZombies, 50, false, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 5000);
                break;
            case 9: // "Industrial Area"
                // Pickup 15 fuel tanks, while driving the Jeep
                currentMissions[curr++] = new MissionHitRoadObject(eMissionType.HitObject, 15, false, RoadObject.eType.powerup_fuel, RoadObject.eType.powerup_fuel, Vehicle.eVehicleID.Jeep, Map.eMapId.ANY, 5500);
                // Get a final score of 250 000
                currentMissions[curr++] = new MissionSingleActualValue(eMissionType.ReachScore, 250000, true, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 5500);
                // Get combo 20 6 times
                currentMissions[curr++] = new MissionGetComboXTimes(eMissionType.GetComboXTimes, 6, true, 20, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 5500);
                break;
            case 10: // "Blast On"
                // Die between 8500-9000 m
                currentMissions[curr++] = new MissionDieBetween(eMissionType.DieBetweenXTimes, 1, 8.5f, 9f, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 6000);
                // Use 2 power-ups in one game
                currentMissions[curr++] = new MissionSingleActualValue(eMissionType.UsePerk_AnyType, 2, true, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 6000);
                // Reach 50 km
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.ReachDistance, 50, false, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 6000);
                break;
            case 11: // "Old Railroad"
                // Use a powerup 20 times over all
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.UsePerk_AnyType, 20, false, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 6500);
                // Kill 100 zombies with a run over, while being in the Old Car
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.KillZombie_AnyType, 100, true, Vehicle.eVehicleID.OldCar, Map.eMapId.ANY, 6500);
                // Set a new combo record in the Jeep
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.SetComboRecord, 1, false, Vehicle.eVehicleID.Jeep, Map.eMapId.ANY, 6500);
                break;
            case 12: // "Parking lot Frenzy"
                // Reach 12 000 m
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.ReachDistance, 12, true, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 7000);
                // Reach a final score of 500 000
                currentMissions[curr++] = new MissionSingleActualValue(eMissionType.ReachScore, 500000, true, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 7000);
                // Pick up 20 ammo power-ups
                currentMissions[curr++] = new MissionHitRoadObject(eMissionType.HitObject, 20, false, RoadObject.eType.powerup_ammo, RoadObject.eType.powerup_ammo, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 7000);
                break;
            case 13: // "Cement Factory"
                // Spent 25 seconds in beast mode
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.BeastModeForXSecs, 25, true, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 7500);
                // Get combo 60 20 times
                currentMissions[curr++] = new MissionGetComboXTimes(eMissionType.GetComboXTimes, 20, false, 60, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 7500);
                // Pickup 2500 coins
                currentMissions[curr++] = new MissionHitRoadObject(eMissionType.HitObject, 2500, false, RoadObject.eType.powerup_coin, RoadObject.eType.powerup_coin, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 7500);
                break;
            case 14: // "Sharp Fork"
                // Kill 100 zombies with the Flame Thrower
                currentMissions[curr++] = new MissionShootObjectWithWeapon(eMissionType.KillZombieWithGun_Specific, 100, false, Weapon.eWeaponID.FlameThrower, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 8000);
                // Hit 500 zombies with Old Car
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.HitZombie, 500, false, Vehicle.eVehicleID.OldCar, Map.eMapId.ANY, 8000);
                // set zombie kill record
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.SetZombieKillRecord, 1, false, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 8000);
                break;
            case 15: // "Zombie Airport"
                // Use 3 power - ups in one game                
                currentMissions[curr++] = new MissionSingleActualValue(eMissionType.UsePerk_AnyType, 3, true, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 9000);
                // get score 650 000
                currentMissions[curr++] = new MissionSingleActualValue(eMissionType.ReachScore, 650000, true, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 9000);
                // Run 15km on the city map
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.ReachDistance, 15, true, Vehicle.eVehicleID.ANY, Map.eMapId.city, 9000);
                break;
            case 16: // "Suberbia"
                // Blow up 100 barrels
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.BlowUpBarrel, 100, false, Vehicle.eVehicleID.ANY, Map.eMapId.city, 9500);
                // Die between 7000-7500 m
                currentMissions[curr++] = new MissionDieBetween(eMissionType.DieBetweenXTimes, 1, 7f, 7.5f, Vehicle.eVehicleID.ANY, Map.eMapId.city, 9500);
                // Glance off 100 Zombies
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.GlanceOffZombies, 100, false, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 9500);
                break;
            case 17: // "Western Town"
                // Reach 200x relative combo value on the Desert map
                currentMissions[curr++] = new MissionReachCombo(eMissionType.ReachCombo, 200, true, Vehicle.eVehicleID.ANY, Map.eMapId.desert, 10000);
                // Hit 50 barrels in beast mode while driving the Buggy on the City map
                currentMissions[curr++] = new MissionHitRoadObject(eMissionType.HitObjectInBeastMode, 50, false, RoadObject.eType.explosive, RoadObject.eType.explosive, Vehicle.eVehicleID.Buggy, Map.eMapId.city, 10000);
                // Kill 25 zombies with the Flame Thrower on the City map
                currentMissions[curr++] = new MissionShootObjectWithWeapon(eMissionType.KillZombieWithGun_Specific, 25, true, Weapon.eWeaponID.FlameThrower, Vehicle.eVehicleID.ANY, Map.eMapId.city, 10000);
                break;
            case 18: // "Chaofield"
                // Set a new hiscore
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.SetNewHiscoreRecord, 1, false, Vehicle.eVehicleID.ANY, Map.eMapId.city, 10500);
                // Avoid Bricks for 5 km on the Desert map
                currentMissions[curr++] = new MissionDontHitRoadObjectForXMeters(eMissionType.DontHitRoadObjectForXKMeters, 5, RoadObject.eType.roadblock_brick, RoadObject.eType.roadblock_brick, Vehicle.eVehicleID.ANY, Map.eMapId.desert, 10500);
                // Run out of fuel 20 times in the Hotrod
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.Die_OutOfFuelXTimes, 20, false, Vehicle.eVehicleID.Hotrod, Map.eMapId.ANY, 10500);
                break;
            case 19: // "Old Country Road"
                // Use 20 power-ups
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.UsePerk_AnyType, 20, false, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 11000);
                // Reach 130km in the Buggy
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.ReachDistance, 130, false, Vehicle.eVehicleID.Buggy, Map.eMapId.ANY, 11000);
                // Hit at least 5 zombies after each time you die in the Buggy
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.HitZombiesAfterDie, 5, false, Vehicle.eVehicleID.Buggy, Map.eMapId.ANY, 11000);
                break;
            // The second mission passes the MIN_POWERUP..powerup_ammo range with the Jeep as its
            // vehicle filter. It counts a hit for any reported type whose integer lies inside that
            // range.
            case 20: // "Tops Genetics"
                // Use 4 power-ups in one game with the Slicer
                currentMissions[curr++] = new MissionSingleActualValue(eMissionType.UsePerk_AnyType, 4, true, Vehicle.eVehicleID.Slicer, Map.eMapId.ANY, 11500);
                // Hit 12 power-ups in one game
                currentMissions[curr++] = new MissionHitRoadObject(eMissionType.HitObject, 12, true, RoadObject.eType.MIN_POWERUP, RoadObject.eType.powerup_ammo, Vehicle.eVehicleID.Jeep, Map.eMapId.ANY, 11500);
                // Hit 100 Bricks in beast mode with the Buggy on the City map
                currentMissions[curr++] = new MissionHitRoadObject(eMissionType.HitObjectInBeastMode, 100, false, RoadObject.eType.roadblock_brick, RoadObject.eType.roadblock_brick, Vehicle.eVehicleID.Buggy, Map.eMapId.city, 11500);
                break;
            case 21: // "Squish"
                // Hit 15 cars in one run in the Jeep
                currentMissions[curr++] = new MissionHitRoadObject(eMissionType.HitObject, 15, true, RoadObject.eType.roadblock_car, RoadObject.eType.roadblock_car, Vehicle.eVehicleID.Jeep, Map.eMapId.city, 12000);
                // Set a new distance record in the Buggy
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.SetNewDistanceRecord, 1, false, Vehicle.eVehicleID.Buggy, Map.eMapId.city, 12000);
                // Kill 1000 zombies 
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.KillZombieWithGun_AnyType, 1000, false, Vehicle.eVehicleID.ANY, Map.eMapId.city, 12000);
                break;
            case 22: // "Dwarfs"
                // Kill 350 zombies with the Rocket Launcher on the Desert map
                currentMissions[curr++] = new MissionShootObjectWithWeapon(eMissionType.KillZombieWithGun_Specific, 350, false, Weapon.eWeaponID.RocketLauncher, Vehicle.eVehicleID.ANY, Map.eMapId.desert, 12500);
                // Glance off 250 zombies
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.GlanceOffZombies, 250, false, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 12000);
                // Die between 7000-7500 m in the Hotrod                
                currentMissions[curr++] = new MissionDieBetween(eMissionType.DieBetweenXTimes, 1, 7f, 7.5f, Vehicle.eVehicleID.Hotrod, Map.eMapId.city, 12000);
                break;
            case 23: // "Dunno"
                // Set a new hiscore
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.SetNewHiscoreRecord, 1, false, Vehicle.eVehicleID.ANY, Map.eMapId.city, 12000);
                // Hit 30 Nurses on the Hotrod
                currentMissions[curr++] = new MissionHitRoadObject(eMissionType.HitObject, 30, false, RoadObject.eType.zombie_striker, RoadObject.eType.zombie_striker, Vehicle.eVehicleID.Hotrod, Map.eMapId.ANY, 12000);
                // Reach a relative combo value of 250 in the Buggy
                currentMissions[curr++] = new MissionReachCombo(eMissionType.ReachCombo, 250, true, Vehicle.eVehicleID.Buggy, Map.eMapId.ANY, 12000);
                break;
            case 24: // "I"
                // Pickup 5000 coins on the Hotrod
                currentMissions[curr++] = new MissionHitRoadObject(eMissionType.HitObject, 5000, false, RoadObject.eType.powerup_coin, RoadObject.eType.powerup_coin, Vehicle.eVehicleID.Hotrod, Map.eMapId.ANY, 12000);
                // Run out of fuel 20 times on the Slicer
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.Die_OutOfFuelXTimes, 20, false, Vehicle.eVehicleID.Slicer, Map.eMapId.ANY, 12000);
                // Avoid Bricks for 6 km on the city map
                currentMissions[curr++] = new MissionDontHitRoadObjectForXMeters(eMissionType.DontHitRoadObjectForXKMeters, 6, RoadObject.eType.roadblock_brick, RoadObject.eType.roadblock_brick, Vehicle.eVehicleID.ANY, Map.eMapId.city, 12000);
                break;
            case 25: // "Feels Like Home"
                // Use 5 power-ups
                currentMissions[curr++] = new MissionSingleActualValue(eMissionType.UsePerk_AnyType, 5, true, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 12000);
                // Set a new combo record with the Buggy
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.SetComboRecord, 1, false, Vehicle.eVehicleID.Buggy, Map.eMapId.ANY, 12000);
                // Set a new zombie run over record 1 time with the Slicer
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.SetZombieKillRecord, 1, false, Vehicle.eVehicleID.Slicer, Map.eMapId.ANY, 12000);
                break;
            case 26:  // "Crater Highway"
                // Glance off 200 zombies on the Hotrod
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.GlanceOffZombies, 200, false, Vehicle.eVehicleID.Hotrod, Map.eMapId.city, 12000);
                // Kill 1600 zombies
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.KillZombieWithGun_AnyType, 1600, false, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 12000);
                // Blow up 20 times on the Hotrod on the City Map
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.Die_explosion, 20, false, Vehicle.eVehicleID.Hotrod, Map.eMapId.city, 12000);
                break;
            case 27: // "Such Herd"
                // Reach 400 km
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.ReachDistance, 400, false, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 12000);
                // Don't explode a single zombie for 3 km 
                currentMissions[curr++] = new MissionDontHitRoadObjectForXMeters(eMissionType.DontHitRoadObjectForXKMeters, 3, RoadObject.eType.MIN_ZOMBIE, RoadObject.eType.MAX_ZOMBIE, Vehicle.eVehicleID.Hotrod, Map.eMapId.ANY, 12000);
                // Die 25 times in the Hotrod
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.DieXTimes, 25, false, Vehicle.eVehicleID.Hotrod, Map.eMapId.ANY, 12000);
                break;
            // These three missions use three different types with a goal of 1. Each completes on
            // its first matching report rather than all together.
            case 28: // "Poorly Drawn"
                // set 3 new records overall
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.SetNewDistanceRecord, 1, false, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 12000);
                // Same shape as the line above, but it is only driven by SetComboRecord reports.
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.SetComboRecord, 1, false, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 12000);
                // Only driven by SetZombieKillRecord reports; it is the last of the three slots.
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.SetZombieKillRecord, 1, false, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 12000);
                break;
            case 29: // "Icebox"
                // Play 10 times on the Winter Map 
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.PlayOnMap, 10, false, Vehicle.eVehicleID.ANY, Map.eMapId.winter, 12000);
                // Kill 1500 zombies on the Winter map in the Hummer
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.KillZombie_AnyType, 1500, false, Vehicle.eVehicleID.Hummer, Map.eMapId.winter, 12000);
                // Get combo 150 20 times in the Hummer
                currentMissions[curr++] = new MissionGetComboXTimes(eMissionType.GetComboXTimes, 20, false, 150, Vehicle.eVehicleID.Hummer, Map.eMapId.ANY, 12000);
                break;
            case 30:
                // Avoid Bricks for 10 km on the Winter map
                currentMissions[curr++] = new MissionDontHitRoadObjectForXMeters(eMissionType.DontHitRoadObjectForXKMeters, 10, RoadObject.eType.roadblock_brick, RoadObject.eType.roadblock_brick, Vehicle.eVehicleID.ANY, Map.eMapId.winter, 12000);
                // Die on the Winter map between 14000-15000 m in the Hummer
                currentMissions[curr++] = new MissionDieBetween(eMissionType.DieBetweenXTimes, 1, 14f, 15f, Vehicle.eVehicleID.Hummer, Map.eMapId.winter, 12000);
                // Run 200 km
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.ReachDistance, 200, false, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 12000);
                break;
            case 31:
                // Reach 20 km on the Winter Map
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.ReachDistance, 20, true, Vehicle.eVehicleID.ANY, Map.eMapId.winter, 12000);
                // Glance off 200 thawing zombies with the Hummer on the Winter Map
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.GlanceOffZombies, 200, false, Vehicle.eVehicleID.Hummer, Map.eMapId.winter, 12000);
                // Hit 5 nurses in one run
                currentMissions[curr++] = new MissionHitRoadObject(eMissionType.HitObject, 5, true, RoadObject.eType.zombie_striker, RoadObject.eType.zombie_striker, Vehicle.eVehicleID.Hummer, Map.eMapId.ANY, 12000);
                break;
            case 32:
                // Pickup 20 nitros
                currentMissions[curr++] = new MissionHitRoadObject(eMissionType.HitObject, 20, false, RoadObject.eType.powerup_nitro, RoadObject.eType.powerup_nitro, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 12000);
                // Plow down 300 zombies with the Hummer on the Desert Map
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.KillZombie_AnyType, 300, true, Vehicle.eVehicleID.Hummer, Map.eMapId.desert, 12000);
                // Get combo 150 3 times in one run
                currentMissions[curr++] = new MissionGetComboXTimes(eMissionType.GetComboXTimes, 3, true, 150, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 12000);
                break;
            case 33:
                // Die between 20000-21000 m on the Desert map
                currentMissions[curr++] = new MissionDieBetween(eMissionType.DieBetweenXTimes, 1, 20f, 21f, Vehicle.eVehicleID.ANY, Map.eMapId.desert, 12000);
                // Blow up 30 barrels inside one run
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.BlowUpBarrel, 30, true, Vehicle.eVehicleID.ANY, Map.eMapId.desert, 12000);
                // Hit 30 Jumpers in beast mode on the City-map
                currentMissions[curr++] = new MissionHitRoadObject(eMissionType.HitObjectInBeastMode, 30, false, RoadObject.eType.zombie_jumper, RoadObject.eType.zombie_jumper, Vehicle.eVehicleID.ANY, Map.eMapId.city, 12000);
                break;
            case 34:
                // Pickup 15 fuel cans in Beast Mode
                currentMissions[curr++] = new MissionHitRoadObject(eMissionType.HitObjectInBeastMode, 15, false, RoadObject.eType.powerup_fuel, RoadObject.eType.powerup_fuel, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 12000);
                // Use 40 power-ups
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.UsePerk_AnyType, 40, false, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 12000);
                // Set a new hiscore
                currentMissions[curr++] = new MissionSingleAdditive(eMissionType.SetNewHiscoreRecord, 1, false, Vehicle.eVehicleID.ANY, Map.eMapId.ANY, 12000);
                break;

            // Any level without a case leaves currentMissions null. The extraction below then
            // produces an empty list.
            default:
                currentMissions = null;
                break;
        }
        // Setup missions that need extra setup
        currentDontHitRoadObjectForXMetersMissions = new List<MissionDontHitRoadObjectForXMeters>();
        // Rebuilt even when currentMissions is null, so the list never holds missions left over
        // from a previous level.
        if (currentMissions != null)
        {
            foreach(Mission mission in currentMissions) {
                // The type test also skips the null entries, because `is` is false for null.
                if (mission is MissionDontHitRoadObjectForXMeters) 
                {
                    currentDontHitRoadObjectForXMetersMissions.Add((MissionDontHitRoadObjectForXMeters)mission);
                }
            }
        }
    }

    /// <summary>
    /// Called at the end of a run. Single-run missions that are still incomplete go back to zero,
    /// while completed ones and cumulative missions keep their progress.
    /// </summary>
    public static void EndRun()
    {
        if (currentMissions != null)
        {
            foreach(Mission mission in currentMissions)
            {
                if (mission.isOnASingleRun)
                {
                    if (!mission.IsCompleted()) mission.EndRun();
                }
            }
        }
    }

    /// <summary>
    /// Fans one gameplay report out to every mission of the given type. The meaning of value
    /// depends on the subclass: an amount to add, a total, a distance, a combo count, or an enum id
    /// cast to float.
    /// </summary>
    public static void OnEvent(eMissionType type, float value)
    {
        if (currentMissions == null) return;

        foreach(Mission mission in currentMissions) {
            if (mission!=null && mission.type==type) mission.OnEvent(value);
        }
    }

    // To be called when a death happens to show current progress at game over screen for single run missions
    public static void SetLastProgress()
    {
        if (currentMissions == null) return;

        // Each mission picks the goal or zero for single-run missions, or its current progress for
        // cumulative ones. Game-over display code can then read lastProgress.
        foreach (Mission mission in currentMissions)
        {
            mission.SetLastProgress();
        }
    }

    /// <summary>
    /// Pulls goals from ServerData.MissionParams for the player's level. Level 4 reads indices 9,
    /// 10 and 11 in slot order. Completed missions keep their goal, but index still advances so
    /// later slots stay aligned.
    /// </summary>
    public static void UpdateGoals()
    {
        if (currentMissions != null && CGame.Instance != null && CGame.Instance.player != null)
        {
            int index = (CGame.Instance.player.Level - 1) * MissionsPerLevel;
            foreach (Mission mission in currentMissions)
            {
                if (mission != null && !mission.IsCompleted())
                {
                    mission.goal = ServerData.MissionParams[index];
                }
                index++;
            }
        }
    }

    /// <summary>
    /// Slots are numbered 0 to 2 by list position. Saving stops at the first null entry, so slots
    /// after a null are not written.
    /// </summary>
    public static void SaveMissions()
    {
        if (currentMissions == null) return;
        
        int slot = 0;
        foreach (Mission mission in currentMissions)
        {
            if (mission == null) break;
            mission.Save(slot);
            slot++;
        }
    }

    /// <summary>
    /// Rebuilds the level's missions first, so earlier Mission objects are replaced. It then
    /// restores each one from the slot of the same position; slot still advances past a null entry.
    /// </summary>
    public static void LoadMissions(int level)
    {
        InitMissionsForLevel(level);
        if (currentMissions == null) return;

        int slot = 0;
        foreach (Mission mission in currentMissions)
        {
            if (mission != null) mission.Load(slot);
            slot++;
        }
    }

    /// <summary>
    /// Save keys depend only on the slot, so every level writes the same three slots. Walking from
    /// level 34 down to 1 zeroes each slot with each level's mission type, including the extra keys
    /// of subclasses that add them. The walk leaves level 1's missions in currentMissions.
    /// </summary>
    public static void ClearSaveData()
    {
        if (currentMissions == null) InitMissionsForLevel(1);

        for (int level = 34; level > 0; level--)
        {
            InitMissionsForLevel(level);
            int slot = 0;
            foreach (Mission mission in currentMissions)
            {
                if (mission != null) mission.ClearSaveData(slot++);
            }
        }
    }

    /// <summary>
    /// False when there is no mission list or any slot is empty. Otherwise it is true only if every
    /// mission's progress has reached its goal.
    /// </summary>
    public static Boolean IsAllCompleted()
    {
        if (currentMissions == null) return false;

        foreach (Mission mission in currentMissions)
        {
            if (mission == null || !mission.IsCompleted())
            {
                return false;
            }
        }
        return true;
    }

    #region Missions
    /// <summary>
    /// Every member has an explicit number. Missions.OnEvent matches on this type, and
    /// GetDescriptionTemplate maps each member to its localization key.
    /// </summary>
    public enum eMissionType
    {
        ReachDistance = 0,
        ReachScore = 1,
        DieXTimes = 2,
        DieBetweenXTimes = 3,
        GetComboXTimes = 4,
        KillZombie_AnyType = 5,
        Die_OutOfFuelXTimes = 6,
        Die_explosion = 7,
        UsePerk_AnyType = 8,
        UsePerk_Specific = 9,
        SetNewDistanceRecord = 10,
        SetNewHiscoreRecord = 11,
        GlanceOffZombies = 12,
        KillZombieWithGun_AnyType = 13,
        KillZombieWithGun_Specific = 14,
        HitZombie = 15,
        FireBullets = 16,
        ReachDistance_WithoutGun = 17,
        ReachCombo = 18,
        DontHitRoadObjectForXKMeters = 19,
        ShootExplosiveWithWeapon = 20,
        PlayXDaysInARow = 21,
        NearMiss = 22,
        HitZombiesAfterDie = 23,
        BeastModeForXSecs = 24,
        SkipThisMission = 25,
        RefuelAfterDeath = 26,
        RepairAfterDeath = 27,
        HitObjectInBeastMode = 28,
        HitObject = 29,
        SetZombieKillRecord = 30,
        SetComboRecord = 31,   
		PickupObject = 32,
		BlowUpBarrel = 33,
		PlayOnMap = 34,
    }

    /// <summary>
    /// Shared state and default behaviour for one mission. Progress runs from 0 to goal and is
    /// clamped to goal on completion. Subclasses override OnEvent to decide how a reported value
    /// changes progress.
    /// </summary>
    public abstract class Mission
    {
        /// <summary>
        /// The key that Missions.OnEvent compares against the reported type before forwarding a
        /// value.
        /// </summary>
        public eMissionType type;
        /// <summary>
        /// The localized description built by each subclass constructor from the template, its
        /// placeholders and the optional vehicle, map and postfix parts.
        /// </summary>
        public String info;
        /// <summary>
        /// The target for progress. It comes from the constructor argument or
        /// ServerData.MissionParams, and UpdateGoals can replace it while the mission is
        /// incomplete.
        /// </summary>
        public float goal;
        public float progress;
        /// <summary>
        /// A snapshot for display taken by SetLastProgress. It is saved and loaded beside progress
        /// under the "_last" key.
        /// </summary>
        public float lastProgress;
		/// <summary>
		/// When true, EndRun resets progress if the goal was not reached in that run. It also picks
		/// the per-run description postfix.
		/// </summary>
		public Boolean isOnASingleRun;

        /// <summary>
        /// Compared with Missions.currentVehicle on every report. Subclass constructors replace ANY
        /// with the currentVehicle value at construction time.
        /// </summary>
        public Vehicle.eVehicleID vehicle;
        public Map.eMapId map;
        public int skipValue; // amount of coins to be paid to skip from this mission

        /// <summary>
        /// When ServerData.MissionParams is set, the goal argument is ignored. The goal is then
        /// read at (Level-1)*3 + (curr-1), which needs CGame.Instance.player to be available and
        /// curr to hold the slot number plus one.
        /// </summary>
        public Mission(eMissionType type, float goal, Boolean isOnASingleRun, Vehicle.eVehicleID vehicle, Map.eMapId map, int skipValue)
        {
            this.type = type;
            if (ServerData.MissionParams == null) this.goal = goal;
            else this.goal = ServerData.MissionParams[((CGame.Instance.player.Level - 1) * MissionsPerLevel) + (curr - 1)];
            this.progress = 0;
			this.isOnASingleRun = isOnASingleRun;
            this.vehicle = vehicle;
            this.map = map;
            this.skipValue = skipValue;
        }

        /// <summary>
        /// Adds value only when the vehicle and map filters match the shared current values. The
        /// completion check runs even when nothing was added, so a goal lowered to at or below
        /// progress also completes on the next report.
        /// </summary>
        public virtual void OnEvent(float value)
        {
            if (IsCompleted()) return;

            if (vehicle == currentVehicle && map == currentMap)
			{
				progress += value;
			}
            if (IsCompleted())
            {
                // Clamps any overshoot, so progress 14 against goal 10 is stored and displayed as
                // 10.
                progress = goal;
                if (Missions.OnMissionCompleted != null) OnMissionCompleted.Invoke(this);
            }
        }

        /// <summary>
        /// Uses &gt;=, so a goal of 0 or less counts as completed from the start and blocks every
        /// OnEvent.
        /// </summary>
        public Boolean IsCompleted()
        {
            if (progress >= goal) return true;
            
            return false;
        }

        /// <summary>
        /// Base reset used for unfinished single-run missions. Subclasses with extra per-run state
        /// override it and call this first.
        /// </summary>
        public virtual void EndRun()
        {
            progress = 0;
        }

        /// <summary>
        /// Single-run missions show all or nothing: goal when completed, otherwise 0, even if some
        /// progress was made. Cumulative missions show their running total.
        /// </summary>
        public void SetLastProgress()
        {
            if (isOnASingleRun)
            {
                if (IsCompleted()) lastProgress = goal;
                else lastProgress = 0;
            }
            else
            {
                lastProgress = progress;
            }
        }

        public virtual void Skip() // Fakes that the right value has been hit (Used in test mode and through skipping for coins)
        {
            // Swapping in the mission's own vehicle and map makes the filter check in OnEvent
            // pass. The old values are restored afterwards so later reports use the real current
            // state.
            Vehicle.eVehicleID oldVehicle = currentVehicle;
            Map.eMapId oldMap = currentMap;
            currentVehicle = vehicle;
            currentMap = map;

            OnEvent(goal);

            currentVehicle = oldVehicle;
            currentMap = oldMap;
        }

        /// <summary>
        /// Writes progress and lastProgress as strings under "m_{slot}_pr" and "m_{slot}_pr_last".
        /// It calls SaveData on either branch, and does nothing when the player or MissionData is
        /// missing.
        /// </summary>
        public virtual void Save(int slot)
        {
            String prefix = "m_" + slot + "_pr"; // m = mission, then slot number, pr = progress
            if (CGame.Instance.player != null && CGame.Instance.player.MissionData != null)
            {
                if (CGame.Instance.player.MissionData.ContainsKey(prefix))
                {                    
                    CGame.Instance.player.MissionData[prefix] = progress.ToString();
                    CGame.Instance.player.MissionData[prefix + "_last"] = lastProgress.ToString();
                    CGame.Instance.player.SaveData();
                }
                else
                {                   
                    CGame.Instance.player.MissionData.Add(prefix, progress.ToString());
                    CGame.Instance.player.MissionData.Add(prefix + "_last", lastProgress.ToString());
                    CGame.Instance.player.SaveData();
                }
            }
        }

        /// <summary>
        /// The inverse of Save. A missing player or MissionData only logs a warning, a missing key
        /// leaves progress untouched, and a stored null reads as 0.
        /// </summary>
        public virtual void Load(int slot)
        {
            String prefix = "m_" + slot + "_pr"; // m = mission, then slot number, pr = progress
            if (CGame.Instance.player == null)
            {
                Debug.LogWarning("Player is null");
                return;
            }
            if (CGame.Instance.player.MissionData == null)
            {
                Debug.LogWarning("Missiondata is null");
                return;
            }
            if (!CGame.Instance.player.MissionData.ContainsKey(prefix))
            {
                return;
            }
            if (CGame.Instance.player != null && CGame.Instance.player.MissionData != null && CGame.Instance.player.MissionData.ContainsKey(prefix))
            {                
                // The stored strings are parsed with float.Parse. Text that is not a number makes
                // Load throw rather than fall back to 0.
                progress = CGame.Instance.player.MissionData[prefix] == null ? 0 : float.Parse(CGame.Instance.player.MissionData[prefix].ToString());
                lastProgress = CGame.Instance.player.MissionData[prefix + "_last"] == null ? 0 : float.Parse(CGame.Instance.player.MissionData[prefix + "_last"].ToString());
            }
        }
        
        /// <summary>
        /// Zeroes both values and writes them back right away through Save, so the slot keys exist
        /// afterwards even if they were absent before.
        /// </summary>
        public virtual void ClearSaveData(int slot)
        {
            progress = 0;
            lastProgress = 0;
            Save(slot);
        }
        
    }

    // Missions That adds up... E.g. Kill a total of 30 zombies. This can span multiple runs
    public class MissionSingleAdditive : Mission
    {
        /// <summary>
        /// Used for totals built up from increments, such as distance, kills or deaths. The
        /// description shows the goal and quotes the vehicle and map names. With ANY, the filter
        /// becomes the currentVehicle or currentMap value of the moment.
        /// </summary>
        public MissionSingleAdditive(eMissionType type, float goal, Boolean isOnASingleRun, Vehicle.eVehicleID vehicle, Map.eMapId map, int skipValue)
            : base (type, goal, isOnASingleRun, vehicle, map, skipValue)
        {
            info = GetDescriptionTemplate(type);
            info = info.Replace("{0}", this.goal.ToString());
            if (vehicle != Vehicle.eVehicleID.ANY) info += " " + Localization.Localize("MISSION_WithCar").Replace("{0}", "'" + GetVehicleName(vehicle) + "'");
            else this.vehicle = currentVehicle;
            if (map != Map.eMapId.ANY) info += " " + Localization.Localize("MISSION_OnMap").Replace("{0}", "'" + GetMapName(map) + "'");
            else this.map = currentMap;

            // These types get no per-run/total postfix. Every other type appends
            // GetDescriptionPostfix.
            if (type != eMissionType.DieXTimes && type != eMissionType.ReachScore &&
                type != eMissionType.SetNewDistanceRecord && type != eMissionType.SetNewHiscoreRecord && 
                type != eMissionType.SetComboRecord && type != eMissionType.SetZombieKillRecord && type != eMissionType.PlayOnMap)
            {
                info += GetDescriptionPostfix(isOnASingleRun);
            }
        }

        public override void OnEvent(float value)
        {
            if (IsCompleted()) return;

            // Each matching report adds its value. Reporting 5 kills and then 12 against a goal of
            // 15 gives 17, which the next lines clamp to 15.
            if (vehicle == currentVehicle && map == currentMap) progress += value;
            if (IsCompleted())
            {
                progress = goal;
                if (Missions.OnMissionCompleted != null) OnMissionCompleted.Invoke(this);
            }
        }

        public override void Skip() // Fakes that the right value has been hit (Used in test mode and through skipping for coins)
        {
            Vehicle.eVehicleID oldVehicle = currentVehicle;
            Map.eMapId oldMap = currentMap;
            currentVehicle = vehicle;
            currentMap = map;

            OnEvent(goal);

            currentVehicle = oldVehicle;
            currentMap = oldMap;
        }
    }

    // Missions that takes a specifid value
    // Reach a final score of 100 000 pts
    public class MissionSingleActualValue : Mission
    {
        /// <summary>
        /// Used for values that are reported whole, such as a score. Unlike the additive mission,
        /// vehicle and map names are inserted without quotes.
        /// </summary>
        public MissionSingleActualValue(eMissionType type, float goal, Boolean isOnASingleRun, Vehicle.eVehicleID vehicle, Map.eMapId map, int skipValue)
            : base (type, goal, isOnASingleRun, vehicle, map, skipValue)
        {
            info = GetDescriptionTemplate(type);
            info = info.Replace("{0}", this.goal.ToString());
            if (vehicle != Vehicle.eVehicleID.ANY) info += " " + Localization.Localize("MISSION_WithCar").Replace("{0}", GetVehicleName(vehicle));
            else this.vehicle = currentVehicle;
            if (map != Map.eMapId.ANY) info += " " + Localization.Localize("MISSION_OnMap").Replace("{0}",GetMapName(map));
            else this.map = currentMap;
            // Only ReachScore goes without the postfix here.
            if (type != eMissionType.ReachScore) info += GetDescriptionPostfix(isOnASingleRun);
        }

        public override void OnEvent(float value)
        {
            if (IsCompleted()) return;
            
            // Each matching report replaces progress instead of adding to it. Reporting 8000 and
            // then 6000 leaves 6000, and a later 12000 against goal 10000 completes.
            if (vehicle == currentVehicle && map == currentMap) progress = value;
            if (IsCompleted())
            {
                progress = goal;
                if (Missions.OnMissionCompleted != null) OnMissionCompleted.Invoke(this);
            }
        }

        public override void Skip() // Fakes that the right value has been hit (Used in test mode and through skipping for coins)
        {
            Vehicle.eVehicleID oldVehicle = currentVehicle;
            Map.eMapId oldMap = currentMap;
            currentVehicle = vehicle;
            currentMap = map;

            OnEvent(goal);

            currentVehicle = oldVehicle;
            currentMap = oldMap;
        }
    }

    // Missions That adds up and has to be between 2 values. E.g. Die between 4000 and 5000 meters
    public class MissionDieBetween : Mission
    {
        public float minDistance;
        public float maxDistance;

        /// <summary>
        /// Counts reports whose value falls inside an inclusive [minDistance, maxDistance] window.
        /// It is always cumulative, because isOnASingleRun is passed as false. The description
        /// fills {0} and {1} with the bounds rather than the goal.
        /// </summary>
        public MissionDieBetween(eMissionType type, float goal, float minDistance, float maxDistance, Vehicle.eVehicleID vehicle, Map.eMapId map, int skipValue)
            : base (type, goal, false, vehicle, map, skipValue)
        {
            this.minDistance = minDistance;
            this.maxDistance = maxDistance;
            info = GetDescriptionTemplate(type);
            info = info.Replace("{0}", minDistance.ToString());
            info = info.Replace("{1}", maxDistance.ToString());
            if (vehicle != Vehicle.eVehicleID.ANY) info += " " + Localization.Localize("MISSION_WithCar").Replace("{0}", GetVehicleName(vehicle));
            else this.vehicle = currentVehicle;
            if (map != Map.eMapId.ANY) info += " " + Localization.Localize("MISSION_OnMap").Replace("{0}", GetMapName(map)); 
            else this.map = currentMap;
        }

        public override void OnEvent(float value)
        {
            if (IsCompleted()) return;

            // The bounds are inclusive. With bounds 2.5 and 3, reports of 2.5, 2.8 and 3 each add
            // 1, while 3.01 adds nothing.
            if (value >= minDistance && value <= maxDistance && vehicle == currentVehicle && map == currentMap) progress += 1;
            if (IsCompleted())
            {
                progress = goal;
                if (Missions.OnMissionCompleted != null) OnMissionCompleted.Invoke(this);
            }
        }

        public override void Skip() // Fakes that the right value has been hit (Used in test mode and through skipping for coins)
        {
            Vehicle.eVehicleID oldVehicle = currentVehicle;
            Map.eMapId oldMap = currentMap;
            currentVehicle = vehicle;
            currentMap = map;

            // Setting progress one below the goal and reporting minDistance, which lies inside the
            // window, makes the single +1 reach the goal exactly.
            progress = goal - 1;
            OnEvent(minDistance);

            currentVehicle = oldVehicle;
            currentMap = oldMap;
        }
    }

    // Get combo X times. E.g. Get combo 10 times
    public class MissionGetComboXTimes : Mission
    {
        public int combo;
        /// <summary>
        /// Counts reports whose value equals combo exactly; goal is the number of such reports
        /// needed. Level 5 passes goal 3 and combo 25, filling {0} with 25 and {1} with 3.
        /// </summary>
        public MissionGetComboXTimes(eMissionType type, float goal, Boolean isOnASingleRun, int combo, Vehicle.eVehicleID vehicle, Map.eMapId map, int skipValue)
            : base (type, goal, isOnASingleRun, vehicle, map, skipValue)
        {
            this.combo = combo;
            info = GetDescriptionTemplate(type);
            info = info.Replace("{0}", combo.ToString());
            info = info.Replace("{1}", this.goal.ToString());
            if (vehicle != Vehicle.eVehicleID.ANY) info += " " + Localization.Localize("MISSION_WithCar").Replace("{0}", GetVehicleName(vehicle));
            else this.vehicle = currentVehicle;
            if (map != Map.eMapId.ANY) info += " " + Localization.Localize("MISSION_OnMap").Replace("{0}", GetMapName(map)); 
            else this.map = currentMap;
            info += GetDescriptionPostfix(isOnASingleRun);
        }

        public override void OnEvent(float value)
        {
            if (IsCompleted()) return;
            
            // Float equality: a report of 25 counts toward combo 25, but 26 or 25.5 does not.
            if (value == combo && vehicle == currentVehicle && map == currentMap) progress += 1;
            if (IsCompleted())
            {
                progress = goal;
                if (Missions.OnMissionCompleted != null) OnMissionCompleted.Invoke(this);
            }
        }

        public override void Skip() // Fakes that the right value has been hit (Used in test mode and through skipping for coins)
        {
            Vehicle.eVehicleID oldVehicle = currentVehicle;
            Map.eMapId oldMap = currentMap;
            currentVehicle = vehicle;
            currentMap = map;

            // Leaves one count to go, then reports the exact combo value so the equality test adds
            // the last one.
            progress = goal - 1;
            OnEvent(combo);

            currentVehicle = oldVehicle;
            currentMap = oldMap;
        }
    }
	
	// Reach combo value of X
    public class MissionReachCombo : Mission
    {
        /// <summary>
        /// Tracks the highest combo value reported. The description shows the goal, with no
        /// postfix.
        /// </summary>
        public MissionReachCombo(eMissionType type, float goal, Boolean isOnASingleRun, Vehicle.eVehicleID vehicle, Map.eMapId map, int skipValue)
            : base (type, goal, isOnASingleRun, vehicle, map, skipValue)
        {
            info = GetDescriptionTemplate(type);
            info = info.Replace("{0}", this.goal.ToString());
            if (vehicle != Vehicle.eVehicleID.ANY) info += " " + Localization.Localize("MISSION_WithCar").Replace("{0}", GetVehicleName(vehicle));
            else this.vehicle = currentVehicle;
            if (map != Map.eMapId.ANY) info += " " + Localization.Localize("MISSION_OnMap").Replace("{0}", GetMapName(map)); 
            else this.map = currentMap;
        }

        public override void OnEvent(float value)
        {
            if (IsCompleted()) return;
            
            // Progress only rises. Reports 40, 120 and then 80 leave progress at 120.
            if (value > progress && vehicle == currentVehicle && map == currentMap) progress = value;

            if (IsCompleted())
            {
                progress = goal;
                if (Missions.OnMissionCompleted != null) OnMissionCompleted.Invoke(this);
            }
        }

        public override void Skip() // Fakes that the right value has been hit (Used in test mode and through skipping for coins)
        {
            Vehicle.eVehicleID oldVehicle = currentVehicle;
            Map.eMapId oldMap = currentMap;
            currentVehicle = vehicle;
            currentMap = map;

            // goal - 1 is below goal, so reporting goal passes the value > progress test and
            // completes.
            progress = goal - 1;
            OnEvent(goal);

            currentVehicle = oldVehicle;
            currentMap = oldMap;
        }
    }

    // Use a specific Power-Up X times
    public class MissionUseSpecificPerk : Mission
    {
        public PerkItem.eID perkType;

        /// <summary>
        /// Counts uses of one perk. The reported value is the perk's enum id cast to float, and the
        /// perk name is quoted into {1}.
        /// </summary>
        public MissionUseSpecificPerk(eMissionType type, float goal, Boolean isOnASingleRun, PerkItem.eID perkType, Vehicle.eVehicleID vehicle, Map.eMapId map, int skipValue)
            : base (type, goal, isOnASingleRun, vehicle, map, skipValue)
        {
            this.perkType = perkType;
            info = GetDescriptionTemplate(type);
            info = info.Replace("{0}", this.goal.ToString());
            info = info.Replace("{1}", "'" + GetPerkName(perkType) + "'");
            if (vehicle != Vehicle.eVehicleID.ANY) info += " " + Localization.Localize("MISSION_WithCar").Replace("{0}", "'" + GetVehicleName(vehicle) + "'");
            else this.vehicle = currentVehicle;
            if (map != Map.eMapId.ANY) info += " " + Localization.Localize("MISSION_OnMap").Replace("{0}", "'" + GetMapName(map) + "'"); 
            else this.map = currentMap;
            info += GetDescriptionPostfix(isOnASingleRun);
        }

        public override void OnEvent(float value)
        {
            if (IsCompleted()) return;
            
            // Both sides are truncated to int before comparing, so the float report has to carry
            // the perk's enum number.
            if ((int)value == (int)perkType && vehicle == currentVehicle && map == currentMap) progress += 1;
            if (IsCompleted())
            {
                progress = goal;
                if (Missions.OnMissionCompleted != null) OnMissionCompleted.Invoke(this);
            }
        }

        public override void Skip() // Fakes that the right value has been hit (Used in test mode and through skipping for coins)
        {
            Vehicle.eVehicleID oldVehicle = currentVehicle;
            Map.eMapId oldMap = currentMap;
            currentVehicle = vehicle;
            currentMap = map;

            // Reports the mission's own perk id with one count left, which supplies the final +1.
            progress = goal - 1;
            OnEvent((int)perkType);

            currentVehicle = oldVehicle;
            currentMap = oldMap;
        }
    }

    // Kill X objects with a specific weapon
    public class MissionShootObjectWithWeapon : Mission
    {
        public Weapon.eWeaponID weaponType;

        /// <summary>
        /// Counts reports whose value, truncated to int, equals the weapon enum id. Level 14 uses
        /// it with the flame thrower id.
        /// </summary>
        public MissionShootObjectWithWeapon(eMissionType type, float goal, Boolean isOnASingleRun, Weapon.eWeaponID weaponType, Vehicle.eVehicleID vehicle, Map.eMapId map, int skipValue)
            : base (type, goal, isOnASingleRun, vehicle, map, skipValue)
        {
            this.weaponType = weaponType;
            info = GetDescriptionTemplate(type);
            info = info.Replace("{0}", this.goal.ToString());
            info = info.Replace("{1}", "'" + GetWeaponName(weaponType) + "'");
            if (vehicle != Vehicle.eVehicleID.ANY) info += " " + Localization.Localize("MISSION_WithCar").Replace("{0}", GetVehicleName(vehicle));
            else this.vehicle = currentVehicle;
            if (map != Map.eMapId.ANY) info += " " + Localization.Localize("MISSION_OnMap").Replace("{0}", GetMapName(map));
            else this.map = currentMap;
            info += GetDescriptionPostfix(isOnASingleRun);
        }

        public override void OnEvent(float value)
        {
            if (IsCompleted()) return;

            // Any report under this mission's type whose integer matches the weapon id adds 1,
            // whatever the value otherwise means.
            if ((int)value == (int)weaponType && vehicle == currentVehicle && map == currentMap) progress += 1;
            if (IsCompleted())
            {
                progress = goal;
                if (Missions.OnMissionCompleted != null) OnMissionCompleted.Invoke(this);
            }
        }

        public override void Skip() // Fakes that the right value has been hit (Used in test mode and through skipping for coins)
        {
            Vehicle.eVehicleID oldVehicle = currentVehicle;
            Map.eMapId oldMap = currentMap;
            currentVehicle = vehicle;
            currentMap = map;

            progress = goal - 1;
            OnEvent((int)weaponType);

            currentVehicle = oldVehicle;
            currentMap = oldMap;
        }
    }

    // Dont  hit any x-object for at least x meters 
    public class MissionDontHitRoadObjectForXMeters : Mission
    {
        public RoadObject.eType minType;
        public RoadObject.eType maxType;

        /// <summary>
        /// Distance since last hit
        /// </summary>
        private float distanceSinceLastHit;

        /// <summary>
        /// Progress is the longest stretch so far without hitting a road object whose type lies in
        /// [minType, maxType]. Reported values are distances added to the current stretch. The
        /// mission is always single-run, so an unfinished stretch record is dropped by EndRun.
        /// </summary>
        public MissionDontHitRoadObjectForXMeters(eMissionType type, float goal, RoadObject.eType _minType, RoadObject.eType _maxType, Vehicle.eVehicleID vehicle, Map.eMapId map, int skipValue)
            : base (type, goal, true, vehicle, map, skipValue)
        {
            minType = _minType;
            maxType = _maxType;
            distanceSinceLastHit = 0;
            info = GetDescriptionTemplate(type);
            info = info.Replace("{0}", GetRoadObjectName(minType, maxType));
            info = info.Replace("{1}", this.goal.ToString());
            if (vehicle != Vehicle.eVehicleID.ANY) info += " " + Localization.Localize("MISSION_WithCar").Replace("{0}", GetVehicleName(vehicle));
            else this.vehicle = currentVehicle;
            if (map != Map.eMapId.ANY) info += " " + Localization.Localize("MISSION_OnMap").Replace("{0}", GetMapName(map));
            else this.map = currentMap;
        }

        /// <summary>
        /// Reports are distance increments, and HitRoadObject is the only way to start a new
        /// stretch.
        /// </summary>
        public override void OnEvent(float value)
        {
            if (IsCompleted()) return;
            
            if (vehicle == currentVehicle && map == currentMap)
            {
                distanceSinceLastHit += value;
                // Keeps the best stretch, not the current one. Adding 1.5 and 1.5 gives 3; after a
                // hit, adding 2 leaves progress at 3 while the stretch is 2.
                progress = Mathf.Max(distanceSinceLastHit, progress);
            }
            if (IsCompleted())
            {
                progress = goal;
                if (Missions.OnMissionCompleted != null) OnMissionCompleted.Invoke(this);
            }
        }

        /// <summary>
        /// Reached through currentDontHitRoadObjectForXMetersMissions. It does nothing once
        /// completed, and both ends of the type range count as hits.
        /// </summary>
        public void HitRoadObject(RoadObject.eType roadObject)
        {
            if (!IsCompleted() && roadObject <= maxType && roadObject >= minType)
            {
                distanceSinceLastHit = 0;
            }
        }

        /// <summary>
        /// Clears the stretch as well as progress, so a new run never continues the previous run's
        /// distance.
        /// </summary>
        public override void EndRun()
        {
            base.EndRun();
            distanceSinceLastHit = 0;
        }

        public override void Skip() // Fakes that the right value has been hit (Used in test mode and through skipping for coins)
        {
            Vehicle.eVehicleID oldVehicle = currentVehicle;
            Map.eMapId oldMap = currentMap;
            currentVehicle = vehicle;
            currentMap = map;

            // A single report of the full goal distance makes both the stretch and progress reach
            // it.
            OnEvent(goal);

            currentVehicle = oldVehicle;
            currentMap = oldMap;
        }
    }

    // Play 7 days in a row
    public class MissionFinishDriveXDaysInARow : Mission
    {
        private DateTime startDate;

        /// <summary>
        /// Has no vehicle or map parameters: the base receives the current shared values. The start
        /// day is set to today and is persisted separately under an "_sD" key.
        /// </summary>
        public MissionFinishDriveXDaysInARow(eMissionType type, float goal, int skipValue)
            : base (type, goal, false, currentVehicle, currentMap, skipValue)
        {
            startDate = DateTime.Today;

            info = GetDescriptionTemplate(type);
            info = info.Replace("{0}", this.goal.ToString());
            if (vehicle != Vehicle.eVehicleID.ANY) info += " " + Localization.Localize("MISSION_WithCar").Replace("{0}", GetVehicleName(vehicle));
            else this.vehicle = currentVehicle;
            if (map != Map.eMapId.ANY) info += " " + Localization.Localize("MISSION_OnMap").Replace("{0}", GetMapName(map));
            else this.map = currentMap;
        }

        public override void OnEvent(float value)
        {
            if (IsCompleted()) return;
            // Progress counts consecutive days after startDate. With start day D and progress 0, a
            // report on D+1 gives 1, and a second report on D+1 leaves it unchanged. A report on
            // D+3 fails both day tests, so the streak restarts at 0 from that day.
            if (startDate.AddDays((int)progress + 1) == DateTime.Today) progress += 1;
            else if (startDate.AddDays((int)progress) != DateTime.Today)
            {
                progress = 0;
                startDate = DateTime.Today;
            }
            if (IsCompleted())
            {
                progress = goal;
                if (Missions.OnMissionCompleted != null) OnMissionCompleted.Invoke(this);
            }
        }

        public override void Skip() // Fakes that the right value has been hit (Used in test mode and through skipping for coins)
        {
            // Backdates the start by goal days and sets progress to the goal directly. OnEvent
            // then returns at its first IsCompleted check.
            startDate = DateTime.Today.AddDays(-goal);
            progress = goal;
            OnEvent(0);
        }

        /// <summary>
        /// Adds the start day, as DateTime ticks in a string, under "m_{slot}_sD" after the base
        /// keys are written.
        /// </summary>
        public override void Save(int slot)
        {
            base.Save(slot);
            String prefix = "m_" + slot + "_sD"; // m = mission, then slot number, sD = start date
            if (CGame.Instance.player != null && CGame.Instance.player.MissionData != null)
            {
                if (CGame.Instance.player.MissionData.ContainsKey(prefix))
                {                    
                    CGame.Instance.player.MissionData[prefix] = startDate.Ticks.ToString();
                }
                else
                {                    
                    CGame.Instance.player.MissionData.Add(prefix, startDate.Ticks.ToString());
                }
            }
        }

        public override void Load(int slot)
        {
            base.Load(slot);
            String prefix = "m_" + slot + "_sD"; // m = mission, then slot number, sD = start date
            if (CGame.Instance.player != null && CGame.Instance.player.MissionData != null && CGame.Instance.player.MissionData.ContainsKey(prefix))
            {               
                // A null entry falls back to today's ticks. Anything else goes through Int64.Parse
                // and is used as ticks.
                startDate = new DateTime(CGame.Instance.player.MissionData[prefix] == null ? DateTime.Today.Ticks :Int64.Parse(CGame.Instance.player.MissionData[prefix].ToString()));
            }
        }

        /// <summary>
        /// The base call zeroes the counters and saves. The start day is then reset to today and
        /// everything is saved again so the "_sD" key is rewritten.
        /// </summary>
        public override void ClearSaveData(int slot) {

            base.ClearSaveData(slot);
            startDate = DateTime.Today;
            Save(slot);
        }
    }

    // Get near misses with road objects X times
    public class MissionNearMiss : Mission
    {
        public RoadObject.eType minType;
        public RoadObject.eType maxType;

        /// <summary>
        /// Counts reports whose value, as an int, lies inside an inclusive range of road-object
        /// types. The description shows the goal and the named range.
        /// </summary>
        public MissionNearMiss(eMissionType type, float goal, RoadObject.eType minType, RoadObject.eType maxType, Boolean isOnASingleRun, Vehicle.eVehicleID vehicle, Map.eMapId map, int skipValue)
            : base (type, goal, isOnASingleRun, vehicle, map, skipValue)
        {
            this.minType = minType;
            this.maxType = maxType;
            info = GetDescriptionTemplate(type);
            info = info.Replace("{0}", this.goal.ToString());
            info = info.Replace("{1}", GetRoadObjectName(minType, maxType));
            if (vehicle != Vehicle.eVehicleID.ANY) info += " " + Localization.Localize("MISSION_WithCar").Replace("{0}", GetVehicleName(vehicle));
            else this.vehicle = currentVehicle;
            if (map != Map.eMapId.ANY) info += " " + Localization.Localize("MISSION_OnMap").Replace("{0}", GetMapName(map));
            else this.map = currentMap;
            info += GetDescriptionPostfix(isOnASingleRun);
        }

        public override void OnEvent(float value)
        {
            if (IsCompleted()) return;
            
            // Reports carry a road-object type id as a float. With range 5 to 7, a report of 6
            // adds 1 and 8 adds nothing.
            if ((int)value >= (int)minType && (int)value <= (int)maxType && vehicle == currentVehicle && map == currentMap) progress += 1;
            if (IsCompleted())
            {
                progress = goal;
                if (Missions.OnMissionCompleted != null) OnMissionCompleted.Invoke(this);
            }
        }

        public override void Skip() // Fakes that the right value has been hit (Used in test mode and through skipping for coins)
        {
            Vehicle.eVehicleID oldVehicle = currentVehicle;
            Map.eMapId oldMap = currentMap;
            currentVehicle = vehicle;
            currentMap = map;

            progress = goal - 1;
            // minType is inside the range by definition, so it always counts as the final hit.
            OnEvent((int)minType);

            currentVehicle = oldVehicle;
            currentMap = oldMap;
        }
    }

    // Pickup 15 power-ups / barrels in a single run
    public class MissionHitRoadObject : Mission
    {
        public RoadObject.eType minType;
        public RoadObject.eType maxType;

        public MissionHitRoadObject(eMissionType type, float goal, Boolean _isOnSingleRun, RoadObject.eType _minType, RoadObject.eType _maxType, Vehicle.eVehicleID vehicle, Map.eMapId map, int skipValue)
            : base (type, goal, _isOnSingleRun, vehicle, map, skipValue)
        {
            // Counts hits on road-object types in [minType, maxType]. The pickup template replaces
            // the given type's template when the whole range lies between MIN_PICKUP and
            // MAX_PICKUP.
            minType = _minType;
            maxType = _maxType;

            // Set pickup description
            if ((_minType >= RoadObject.eType.MIN_PICKUP && _maxType <= RoadObject.eType.MAX_PICKUP)) // Check if its exclusively a pickup
            {
                info = GetDescriptionTemplate(eMissionType.PickupObject);
            }
            else
            {
                info = GetDescriptionTemplate(type);
            }
            // Both templates use {0} for the goal and {1} for the object name or range.
            info = info.Replace("{0}", this.goal.ToString());         
            info = info.Replace("{1}", GetRoadObjectName(minType, maxType));
            if (vehicle != Vehicle.eVehicleID.ANY) info += " " + Localization.Localize("MISSION_WithCar").Replace("{0}", GetVehicleName(vehicle));
            else this.vehicle = currentVehicle;
            if (map != Map.eMapId.ANY) info += " " + Localization.Localize("MISSION_OnMap").Replace("{0}", GetMapName(map));
            else this.map = currentMap;
            info += GetDescriptionPostfix(isOnASingleRun);
        }

        public override void OnEvent(float value)
        {
            if (IsCompleted()) return;
            
            // Each report is one object, identified by its type id cast to float, and a match adds
            // exactly 1. For example, a coin mission with goal 2500 needs 2500 reports of the coin
            // type id.
            if ((int)value >= (int)minType && (int)value <= (int)maxType && vehicle == currentVehicle && map == currentMap) progress += 1;
            if (IsCompleted())
            {
                progress = goal;
                if (Missions.OnMissionCompleted != null) OnMissionCompleted.Invoke(this);
            }
        }

        public override void Skip() // Fakes that the right value has been hit (Used in test mode and through skipping for coins)
        {
            Vehicle.eVehicleID oldVehicle = currentVehicle;
            Map.eMapId oldMap = currentMap;
            currentVehicle = vehicle;
            currentMap = map;

            progress = goal - 1;
            // One below the goal plus a report of minType, which always lies in range, gives the
            // last hit.
            OnEvent((int)minType);

            currentVehicle = oldVehicle;
            currentMap = oldMap;
        }
    }
    #endregion
}
