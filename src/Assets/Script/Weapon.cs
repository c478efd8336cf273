/*
 * Holds the static table of weapon params by id and a component that fires on its own. Init fills
 * the magazine from the upgrade level and starts shooting. Each frame, while shooting with rounds
 * left, past the cooldown, in a running game with a road object generator present, Update picks
 * the nearest spotted live target among explosives and zombies and shoots it. Shoot spends one
 * round, damages the zombie or sets off the explosive, reports score and missions for what it hit,
 * and gives the vehicle nitro.
 */
using UnityEngine;

using System.Collections.Generic;

public class Weapon : MonoBehaviour {

	// ##### STATIC MEMBERS ##################################################

	public static int MAX_WEAPON_UPGRADE = 5;

	// Targets are shot within this distance ahead of the car and this far to its sides
	public static float RANGE = 60f;
	public static float RANGE_SIDE = 12f;

	public enum eWeaponID {
		None = 0,
		MachineGun = 1,
		ShotGun = 2,
		FlameThrower = 3,
		RocketLauncher = 4,
		AssaultRifle = 5,
		MAX
	};

	public class WeaponParams {
		public eWeaponID ID;
		public string name;
		public int price;
		public int unlockLevel;
		/// <summary>
		/// Six entries, one per upgrade level from 0 to MAX_WEAPON_UPGRADE, against five upgrade
		/// prices.
		/// </summary>
		public int[] magazines;			// ammo for each upgrade level 0..MAX_WEAPON_UPGRADE
		public int[] magazinePrices;	// price of the next upgrade
		public float damage;
		public float fireRate;			// seconds between two shots

		public string Name { get { return Localization.Localize(name); } }

		public WeaponParams(eWeaponID id, string n, int pr, int ul, int[] m, int[] mp, float d, float fr) {
			this.ID = id;
			this.name = n;
			this.price = pr;
			this.unlockLevel = ul;
			this.magazines = m;
			this.magazinePrices = mp;
			this.damage = d;
			this.fireRate = fr;
		}
	}

	// The params by id; an id without params (None) reads null
	public class WeaponParamsTable : Dictionary<eWeaponID, WeaponParams> {
		/// <summary>
		/// Hides the Dictionary indexer so a missing id reads null instead of throwing, but only
		/// through a reference typed as WeaponParamsTable.
		/// </summary>
		public new WeaponParams this[eWeaponID id] {
			get {
				WeaponParams wp;
				TryGetValue(id, out wp);
				return wp;
			}
		}
	}

	public static WeaponParamsTable weaponParams = new WeaponParamsTable() {
		{ eWeaponID.MachineGun, new WeaponParams(eWeaponID.MachineGun, "MISSION_weapon_minigun", 1000, 1,
			new int[] { 30, 40, 50, 60, 75, 90 }, new int[] { 500, 1000, 2000, 4000, 8000 }, 50, 0.15f) },
		{ eWeaponID.ShotGun, new WeaponParams(eWeaponID.ShotGun, "MISSION_weapon_shotgun", 5000, 3,
			new int[] { 10, 13, 16, 20, 25, 30 }, new int[] { 800, 1600, 3200, 6400, 12800 }, 100, 0.6f) },
		{ eWeaponID.FlameThrower, new WeaponParams(eWeaponID.FlameThrower, "MISSION_weapon_flamethrower", 15000, 6,
			new int[] { 50, 65, 80, 100, 120, 150 }, new int[] { 1200, 2400, 4800, 9600, 19200 }, 34, 0.1f) },
		{ eWeaponID.RocketLauncher, new WeaponParams(eWeaponID.RocketLauncher, "MISSION_weapon_rocketlauncher", 30000, 9,
			new int[] { 5, 6, 8, 10, 12, 15 }, new int[] { 2000, 4000, 8000, 16000, 32000 }, 300, 1.2f) },
		{ eWeaponID.AssaultRifle, new WeaponParams(eWeaponID.AssaultRifle, "MISSION_weapon_assaultrifle", 0, 1,
			new int[] { 20, 25, 30, 35, 40, 50 }, new int[] { 600, 1200, 2400, 4800, 9600 }, 50, 0.2f) }
	};

	// ##### MEMBERS #########################################################

	public eWeaponID ID;
	public int Magazines;

	/// <summary>
	/// Reads through the static table, so an ID of None gives null here and Name would throw.
	/// </summary>
	public WeaponParams WParams { get { return weaponParams[this.ID]; } }
	public string Name { get { return WParams.Name; } }

	private bool isShooting;
	private float nextShotTime;

	public void Init(int upgrade) {
		// Upgrade levels past the array are clamped to its last entry; a MachineGun at upgrade 7
		// gets 90 rounds.
		this.Magazines = WParams.magazines[Mathf.Min(upgrade, WParams.magazines.Length - 1)];
		StartShoot();
	}

	public void StartShoot() {
		this.isShooting = true;
	}

	public void StopShoot() {
		this.isShooting = false;
	}

	void Update() {
		if (!this.isShooting || this.Magazines <= 0 || Time.time < this.nextShotTime) return;
		if (Gamelogic.GameMode() == null || Gamelogic.GameMode().State != GameMode.eState.inprogress || RoadObjectGenerator.instance == null) return;

		// Explosives are searched first and that result is passed in as the one to beat, so a
		// zombie is chosen only when strictly nearer; a tie goes to the explosive.
		RoadObject target = FindTarget(RoadObjectGenerator.instance.zombieList, FindTarget(RoadObjectGenerator.instance.explosiveList, null));
		if (target != null) {
			// The cooldown starts only when a shot is fired; a ShotGun waits 0.6 s before the
			// next.
			this.nextShotTime = Time.time + WParams.fireRate;
			Shoot(target);
		}
	}

	// The nearest live road object of the list ahead of the weapon, or best if nearer
	RoadObject FindTarget(List<RoadObject> list, RoadObject best) {
		Vector3 pos = transform.position;
		foreach (RoadObject ro in list) {
			Vector3 d = ro.transform.position - pos;
			if (ro.isActive && ro.isSpotted && d.z > 0 && d.z < RANGE && Mathf.Abs(d.x) < RANGE_SIDE
				&& (best == null || d.z < best.transform.position.z - pos.z)) {
				best = ro;
			}
		}
		return best;
	}

	void Shoot(RoadObject ro) {
		this.Magazines--;

		if (ro.zombie != null) {
			ro.zombie.OnShot((int)WParams.damage, transform.position);
			// Score and the gun missions count only when this shot left the zombie inactive.
			if (!ro.isActive) {
				Gamelogic.GameMode().AddScore(100, GameMode.eScoreReason.zombie_killed);
				Missions.OnEvent(Missions.eMissionType.KillZombieWithGun_AnyType, 1);
				Missions.OnEvent(Missions.eMissionType.KillZombieWithGun_Specific, (int)this.ID);
			}
		} else {
			Gamelogic.GameMode().OnExplosion(ro.transform.position, 50, 15, false);
			ro.Deactivate();
			Missions.OnEvent(Missions.eMissionType.ShootExplosiveWithWeapon, 1);
		}

		Gamelogic.GameMode().vehicle.addNitroAfterShootTarget();
	}
}
