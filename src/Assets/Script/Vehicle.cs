/*
 * Runs one player vehicle during a run. Awake picks the vehicle's row from the static stats table
 * and uses the player's three upgrade levels to set starting armor and fuel. While the game mode
 * is in progress, Update passes controller input to VehiclePhysics, burns fuel and fills or drains
 * the nitro gauge that switches beast mode on and off. Each frame it also starts a coroutine that
 * ends the run on empty fuel, zero armor or a fall, and then pushes the values to the HUD.
 * Collisions, explosions, missing road and jumping zombies arrive through public callbacks that
 * change armor, fuel, nitro, score and weapon. Revive clears IsDead, which the pending death
 * coroutine checks again before it calls game over.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class Vehicle : MonoBehaviour {

	// ##### STATIC MEMBERS ##################################################

	public static float MAX_VEHICLE_UPGRADE = 10;

	/// <summary>
	/// The number suffix sets the bonus size. ExtraScore and ExtraCash values become multipliers in
	/// getScoreBonus and getCashBonus, so ExtraCash_5 gives 1.05. Each BeastMode value instead
	/// lowers the nitro drain in UpdateNitro, from the base 15 per second to 14 for BeastMode_10,
	/// down to 10 for BeastMode_30.
	/// </summary>
	public enum eVehicleAbilities {
		None = 0,
		BeastMode_10, 
		BeastMode_15,
		BeastMode_20,
		BeastMode_25,
		BeastMode_30,
		ExtraCashInDesert_20,
		ExtraCash_5,
		ExtraCash_10,
		ExtraCash_15,
		ExtraCash_20,
		ExtraCash_25,
		ExtraCash_30,
		ExtraCash_35,
		ExtraCash_40,
		ExtraCash_45,
		ExtraCash_50,
		ExtraScore_10,
		ExtraScore_15,
		ExtraScore_20,
		ExtraScore_25,
		ExtraScore_30,
		ExtraScore_35,
		ExtraScore_40,
		ExtraScore_45,
		ExtraScore_50,
		MAX
	};

	/// <summary>
	/// Only OldCar through Agera have rows in vehicleParams. None, MAX and ANY have none, so the
	/// dictionary lookup in Awake throws for a vehicle of those types.
	/// </summary>
	public enum eVehicleID {
		None = 0,
		OldCar = 1,
		Jeep = 2,
		Buggy = 3,
		Hotrod = 4,
		Hummer = 5,
		Slicer = 6,
		TheMadness = 7,
		Agera = 8,
		MAX = 9,
		ANY
	};

	public enum eUpgradeType { Armor = 1, Engine = 2 };	// the results' fuel button upgrades "Engine": the fuel level (Player.UpgradeVehicle n = 2)

    #region vehicles
    /// <summary>
    /// Holds one vehicle's stats. life and fuel each hold 11 entries, indexed by the armor and fuel
    /// upgrade levels 0 to 10, and each price array holds 10 entries. The whole object is passed to
    /// VehiclePhysics.Init, which reads the driving fields.
    /// </summary>
    public class VehicleParams {
	   	public eVehicleID ID;
		public int unlockLevel;
		
		public int price;
		public int[] price_engine;
		public int[] price_armor;
		public int[] price_fuel;
	
        public string name;
        public string description;
		/// <summary>
		/// Looks the stored key up through Localization on every read, so the text follows the
		/// current language.
		/// </summary>
		public string Name { get { return Localization.Localize(name); } }
		public string Description { get { return Localization.Localize(description); } }
		
		/// <summary>
		/// Maximum armor per armor upgrade level; for OldCar, level 0 gives 2 hits of brick damage
		/// and level 10 gives 12.
		/// </summary>
		public int[] life;
		/// <summary>
		/// Fuel capacity per fuel upgrade level. UpdateFuel burns 1 unit per second outside beast
		/// mode, so OldCar at level 0 runs about 35 seconds without a pickup.
		/// </summary>
		public float[] fuel;
		public float maxSpeed;   
		public float acceleration;
		public float turnSpeed;
		public float maxTurnAngle;
		public float height;
		public int nGears;
		public float slowDownFactor;
		/// <summary>
		/// Scales every nitro gain from hits; a normal zombie's 3 becomes 3.6 for OldCar's 1.2.
		/// </summary>
		public float nitro_fill_multiplier;
		public float shockAbsorbing;
		public int energyConsume;
		/// <summary>
		/// Read by a linear scan in hasSpecAbility; an empty list means every bonus query returns 1
		/// and nitro drains at the base rate.
		/// </summary>
		public List<eVehicleAbilities> abilities;
		
		public Vector3 cameraOffset;
		public float cameraAngle;
		
		/// <summary>
		/// Stores the arrays and list exactly as passed. The argument order follows the field
		/// groups, with ec for energyConsume last.
		/// </summary>
		public VehicleParams( eVehicleID id, 
							int ul, int pr, int[] pre, int[] pra, int[] prf, 
							string n, string desc, 
							int[] l, float[] f, 
							float ms, float acc, float ts, float mta, float h, int g, 
							float sdf, float nfm, float sa, 
                            List<eVehicleAbilities> ab, Vector3 co, float ca, int ec) {
			this.ID = id;
			this.unlockLevel = ul;
			
			this.price = pr;
			this.price_engine = pre;
			this.price_armor = pra;
			this.price_fuel = prf;
			
			this.name = n;
			this.description = desc;
			
			this.life = l;
			this.fuel = f;
			this.maxSpeed = ms;
			this.acceleration = acc;
			this.turnSpeed = ts;
			this.maxTurnAngle = mta;
			this.height = h;
			this.nGears = g;
			this.slowDownFactor = sdf;
			this.nitro_fill_multiplier = nfm;
			this.shockAbsorbing = sa;
			this.abilities = ab;
			
			this.cameraOffset = co;
			this.cameraAngle = ca;
			this.energyConsume = ec;
		}
	}
																									
	/// <summary>
	/// Shared by every Vehicle instance. Each row's arguments run: id, unlock level, price,
	/// engine/armor/fuel upgrade prices, name and description keys, life and fuel per level, the
	/// physics values, abilities, camera offset, camera angle, energy use. The unlock levels are
	/// all distinct, which keeps the ordering used by GetNext/GetPreviousVehicleByUnlockLevel
	/// unambiguous.
	/// </summary>
	public static Dictionary<eVehicleID, VehicleParams> vehicleParams = new Dictionary<eVehicleID, VehicleParams>() {
		{ 
			eVehicleID.OldCar,
			new VehicleParams(	eVehicleID.OldCar,
								0,
								5000,
								new int[] { 100, 250, 400, 500, 650, 900, 1300, 1800, 2200, 2750 },
								new int[] { 100, 250, 400, 500, 650, 900, 1300, 1800, 2200, 2750 },
								new int[] { 100, 250, 400, 500, 650, 900, 1300, 1800, 2200, 2750 },
								"VEHICLE_car1_name", "VEHICLE_car1_desc",
								new int[] { 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 },
								new float[] { 35, 38, 42, 46, 50, 54, 59, 63, 67, 71, 75 },
								55,
								5f,
								1.5f,
								20,
								2f,
								5,
								1.5f,
								1.2f,
								0.3f,
								new List<eVehicleAbilities>() {
								},
								new Vector3( 0, 6.5f, -10.5f ), // cameraOffset
								17.5f,
								1
			)
		},
		{ 
			eVehicleID.Jeep,
			new VehicleParams(	eVehicleID.Jeep,
								6,
								10000,
								new int[] { 500, 700, 1000, 1300, 1700, 2200, 2900, 3500, 4200, 5000 },
								new int[] { 500, 700, 1000, 1300, 1700, 2200, 2900, 3500, 4200, 5000 },
								new int[] { 500, 700, 1000, 1300, 1700, 2200, 2900, 3500, 4200, 5000 },
								"VEHICLE_car2_name", "VEHICLE_car2_desc",
								new int[] { 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13 }, 
								new float[] { 55, 59, 62, 65, 69, 73, 78, 82, 88, 94, 100  },
								58,
								5.5f,
								1.65f,
								20,
								1.5f,
								5,
								1.5f,
								1.1f,
								0.35f,
								new List<eVehicleAbilities>() {
									eVehicleAbilities.BeastMode_15,
									eVehicleAbilities.ExtraCash_5
								},
								new Vector3( 0, 6.5f, -10.0f ), // cameraOffset,
								17.5f,
								1
								
			)
		},
		{ 
			eVehicleID.Buggy,
			new VehicleParams(	eVehicleID.Buggy,
								9,
								30000,
								new int[] { 750, 1200, 1500, 2000, 2500, 3300, 4500, 5500, 6300, 7500 },
								new int[] { 750, 1200, 1500, 2000, 2500, 3300, 4500, 5500, 6300, 7500 },
								new int[] { 750, 1200, 1500, 2000, 2500, 3300, 4500, 5500, 6300, 7500 },
								"VEHICLE_car3_name", "VEHICLE_car3_desc",
								new int[] { 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 },
								new float[] { 70, 74, 77, 80, 84, 88, 93, 97, 101, 105, 110 },
								58,
								6.5f,
								1.8f,
								22,
								1.5f,
								5,
								1.3f,
								1.15f,
								0.4f,
								new List<eVehicleAbilities>() {
									eVehicleAbilities.BeastMode_15,
									eVehicleAbilities.ExtraScore_20
								},
								new Vector3( 0, 6.0f, -10f ), // cameraOffset
								17.0f,
								1
			)
		},
        { 
			eVehicleID.Hotrod,
			new VehicleParams(	eVehicleID.Hotrod,
								12,
								75000,
								new int[] { 1200, 2000, 2900, 3900, 5000, 6000, 8000, 9900, 11900, 14000 },
								new int[] { 1200, 2000, 2900, 3900, 5000, 6000, 8000, 9900, 11900, 14000 },
								new int[] { 1200, 2000, 2900, 3900, 5000, 6000, 8000, 9900, 11900, 14000 },
								"VEHICLE_car4_name", "VEHICLE_car4_desc",
								new int[] { 6, 7, 8, 9, 10, 12, 13, 14, 16, 18, 20 },
								new float[] { 75, 80, 90, 92, 97, 104, 110, 117, 121, 127, 135 },
								60,
								7.5f,
								2f,
								25,
								1.8f,
								6,
								1.2f,
								1.0f,
                                0.35f,
								new List<eVehicleAbilities>() {
									eVehicleAbilities.BeastMode_20,
									eVehicleAbilities.ExtraCash_10,
									eVehicleAbilities.ExtraScore_30
								},
								new Vector3( 0, 6.0f, -10.5f ), // cameraOffset
								17.0f,
								1
			)
		},	
		{ 
			eVehicleID.Slicer,
			new VehicleParams(	eVehicleID.Slicer,
								15,
								100000,
								new int[] { 1200, 2000, 2900, 3900, 5000, 6000, 8000, 9900, 11900, 14000 },
								new int[] { 1200, 2000, 2900, 3900, 5000, 6000, 8000, 9900, 11900, 14000 },
								new int[] { 1200, 2000, 2900, 3900, 5000, 6000, 8000, 9900, 11900, 14000 },
								"VEHICLE_car6_name", "VEHICLE_car6_desc",
								new int[] { 3, 4, 6, 7, 8, 10, 11, 13, 14, 15, 16 },
								new float[] { 90, 94, 98, 102, 106, 110, 117, 123, 130, 137, 145 },
								62,
								6,
								3,
								20,
								1.8f,
								6,
								1,
								1.2f,
                                0.15f,
								new List<eVehicleAbilities>() {
									eVehicleAbilities.BeastMode_30,
									eVehicleAbilities.ExtraScore_30
								},
								new Vector3( 0, 6.0f, -10.0f ), // cameraOffset
								17.0f,
								1
			)
		},
        { 
			eVehicleID.Hummer,
			new VehicleParams(	eVehicleID.Hummer,
								18,
								125000,
								new int[] { 2000, 4000, 6000, 8000, 10000, 12000, 14000, 16000, 18000, 20000 },
								new int[] { 2000, 4000, 6000, 8000, 10000, 12000, 14000, 16000, 18000, 20000 },
								new int[] { 2000, 4000, 6000, 8000, 10000, 12000, 14000, 16000, 18000, 20000 },
								"VEHICLE_car5_name", "VEHICLE_car5_desc",
								new int[] { 10, 11, 12, 13, 14, 16, 17, 19, 21, 23, 25 },
								new float[] { 80, 85, 90, 97, 102, 109, 115, 122, 127, 132, 140 },
								60,
								5,
								2,
								22.5f,
								2,
								5,
								0.5f,
								1.0f,
                                0.1f,
								new List<eVehicleAbilities>() {
									eVehicleAbilities.BeastMode_25,
									eVehicleAbilities.ExtraScore_30,
									eVehicleAbilities.ExtraCash_20
								},
								new Vector3( 0, 6.0f, -10.0f ), // cameraOffset
								16.0f,
								1
			)
		},
		{ 
			eVehicleID.TheMadness,
			new VehicleParams(	eVehicleID.TheMadness,
								21, //level
								150000, //price
								new int[] { 2000, 4000, 6000, 8000, 10000, 12000, 14000, 16000, 18000, 20000 },
								new int[] { 2000, 4000, 6000, 8000, 10000, 12000, 14000, 16000, 18000, 20000 },
								new int[] { 2000, 4000, 6000, 8000, 10000, 12000, 14000, 16000, 18000, 20000 },
								"VEHICLE_car7_name", 
								"VEHICLE_car7_desc",
								new int[] { 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28 }, // life
								new float[] { 100, 105, 110, 117, 125, 132, 140, 147, 153, 160, 170 }, // fuel
								62, // maxspeed
								6.5f, // acceleration
								2.5f, // turn speed
								21, // max turn angle
								2, // height
								5, // number of gears
								0.85f, // slowdown factor attribute
								1.1f, // nitro fill multiplier attribute
                                0.3f, // shock absorbing attribute
								new List<eVehicleAbilities>() {
									eVehicleAbilities.ExtraScore_50,
									eVehicleAbilities.ExtraCash_25,
									eVehicleAbilities.BeastMode_20
								},
								new Vector3( 0, 6f, -9.75f ), // cameraOffset
								17f, // camera angle
								1
			)
		},
		{ 
			eVehicleID.Agera,
			new VehicleParams(	eVehicleID.Agera,
								22, //level
								150000, //price
								new int[] { 2000, 4000, 6000, 8000, 10000, 12000, 14000, 16000, 18000, 20000 },
								new int[] { 2000, 4000, 6000, 8000, 10000, 12000, 14000, 16000, 18000, 20000 },
								new int[] { 2000, 4000, 6000, 8000, 10000, 12000, 14000, 16000, 18000, 20000 },
								"VEHICLE_car8_name", 
								"VEHICLE_car8_desc",
								new int[] { 7, 8, 9, 10, 11, 12, 13, 14, 16, 18, 21 }, // life
								new float[] { 110, 117, 125, 132, 140, 147, 155, 163, 170, 178, 195 }, // fuel
								63, // maxspeed
								7.5f, // acceleration
								2f, // turn speed
								25, // max turn angle
								1.8f, // height
								6, // number of gears
								1f, // slowdown factor attribute
								1.2f, // nitro fill multiplier attribute
                                0.15f, // shock absorbing attribute
								new List<eVehicleAbilities>() {
									eVehicleAbilities.ExtraScore_35,
									eVehicleAbilities.ExtraCash_40,
									eVehicleAbilities.BeastMode_20
								},
								new Vector3( 0, 6f, -10f ), // cameraOffset
								16f, // camera angle
								1
			)
		}
	};
	#endregion
	
    // ##### PROPERTIES #######################################################
    	
	[HideInInspector] public VehiclePhysics vPhysics;		
	public Weapon Weapon {
		get {
			return this.weapon;
		}
	}				
	public int Life {  get { return this._life; } }
	public float Fuel { get { return this._fuel; } }
	public float Nitro { get { return this._nitro; } set {this._nitro = value; } }
	/// <summary>
	/// Copied from the transform only while the run is in progress, so during a pause or after
	/// deactivation it keeps the last in-progress position.
	/// </summary>
	public Vector3 Position { get { return this._position; } }
	/// <summary>
	/// Read live from the transform, unlike Position.
	/// </summary>
	public Quaternion Rotation { get { return this.transform.rotation; } }
	public bool GetActive { get { return this.IsActive; } }
	public bool GetAlive { get { return !this.IsDead; } }
	public bool GetNitro { get { return this.IsInNitro; } }
	
	// ##### VEHICLE MEMBERS #################################################
		
    public eVehicleID type;
	/// <summary>
	/// Shown at exactly 1 armor, while fxBurn shows at 0 or below. Revive dereferences both without
	/// a null check, so both need to be assigned on vehicles that can be revived.
	/// </summary>
	public ParticleSystem fxDamage;
	public ParticleSystem fxBurn;
	public ParticleSystem fx_Pickup;
	public ParticleSystem fx_Pickup_Sub;
	/// <summary>
	/// Indexed by pickup: 0 for the repair kit, 1 for ammo, 2 for fuel and 3 for nitro. The list
	/// therefore needs at least four entries whenever fx_Pickup is set.
	/// </summary>
	public List<Color> fx_Pickup_Colors;
	public ParticleSystem fx_Wreck;
	
	public VehicleParams vParams;	
	
	private Weapon weapon;
	public	Transform weaponParent;
			
	/// <summary>
	/// Current armor. Heavy hits can push it below zero, and repair kits can raise it above the
	/// table maximum.
	/// </summary>
	private int _life;
	private float _fuel;
	/// <summary>
	/// Beast-mode gauge on a 0 to 100 scale. Pickups and hits can push it past 100, and UpdateNitro
	/// clamps it back each frame before reading it.
	/// </summary>
	private float _nitro;
	private Vector3 _position;

	private bool IsActive;
	/// <summary>
	/// Public, so other code can also read or set beast mode directly; UpdateNitro is the code here
	/// that turns it on and off.
	/// </summary>
	public  bool IsInNitro;
	private bool IsDead;

	public  GameObject nearMissTriggers;

	/// <summary>
	/// Upgrade levels used as indices into the life and fuel arrays; values must stay within 0 to
	/// 10.
	/// </summary>
	private int UpgrLevel_Engine;
	private int UpgrLevel_Armor;
	private int UpgrLevel_Fuel;
				
	/// <summary>
	/// Weapon prefabs that AddRandomWeapon draws from; filled once in Awake.
	/// </summary>
	private List<Weapon> selectableWeapons = new List<Weapon>();
	
	/// <summary>
	/// While false, fuel burns at all times outside beast mode. While true, fuel burns only within
	/// 5 seconds of the last hit, and UpdateAutoRepair may refill it.
	/// </summary>
	private bool fuelConsumeOnlyAfterCollision = false;
	/// <summary>
	/// Set for any road object below the power-up range; read by UpdateFuel and UpdateAutoRepair.
	/// </summary>
	private float lastCollisionTime = 0f;
	/// <summary>
	/// Start of the 1 second after beast mode ends during which CanLoseLife still refuses damage.
	/// </summary>
	private float nitroEmptiedTime = 0f;
	
	/// <summary>
	/// Cleared at the top of every Update; OnExploded sets it so that further damage checks in the
	/// same frame are refused.
	/// </summary>
	private bool isExplodedThisFrame = false;
	
	/// <summary>
	/// Counts of zombies riding on each side; OnZombieJumpedOn and OnZombieJumpedOff use the side
	/// argument (0 or 1) as the index.
	/// </summary>
	private int[] zombiesOnCar = new int[2];
	
	/// <summary>
	/// Audio source of the beast-off sound. It is cleared when beast mode starts so that the sound
	/// plays once per beast mode.
	/// </summary>
	AudioSource beastOff;
	
	/// <summary>
	/// Must run before Init and before any callback, since it sets vParams, the upgrade levels and
	/// vPhysics.
	/// </summary>
	void Awake() {
		vParams = vehicleParams[this.type];

		// Reads upgrade slots 0, 1 and 2 as the engine, armor and fuel levels.
		UpgrLevel_Engine = CGame.Instance.player.GetVehicleUpgrade(this.type, 0);
		UpgrLevel_Armor = CGame.Instance.player.GetVehicleUpgrade(this.type, 1);
		UpgrLevel_Fuel = CGame.Instance.player.GetVehicleUpgrade(this.type, 2);
		
		// Starts the run at full armor and full fuel for the current upgrade levels.
		this._life = vParams.life[UpgrLevel_Armor];
		this._fuel = vParams.fuel[UpgrLevel_Fuel];
		this.IsInNitro = false;

		vPhysics = GetComponent<VehiclePhysics>();
		
		this.IsActive = true;
		this.IsDead = false;
		
		zombiesOnCar[0] = zombiesOnCar[1] = 0;
		
		// Hands this vehicle to the camera if a camera logic instance exists.
		if(CameraLogic.Instance != null) CameraLogic.Instance.AttachToVehicle(this);
		
		UpdateAvailableWeapons();
	}
	
	/// <summary>
	/// Appends to selectableWeapons without clearing it first.
	/// </summary>
	public void UpdateAvailableWeapons() {
		foreach(Weapon.eWeaponID id in System.Enum.GetValues(typeof(Weapon.eWeaponID))) {
			// A weapon qualifies if its unlock level is at or below the player's level (None and
			// MAX are skipped), or if the player owns it. Ownership alone also adds a weapon,
			// whatever its unlock level.
			if((id != Weapon.eWeaponID.None && id != Weapon.eWeaponID.MAX && Weapon.weaponParams[id].unlockLevel <= CGame.Instance.player.Level) || CGame.Instance.player.ownedWeapons.ContainsKey(id)) {
				selectableWeapons.Add(CGame.Instance.GetWeaponPrefab(id));
			}
		}		
	}
	
	/// <summary>
	/// Mutes every audio source on the vehicle when the player has voice disabled.
	/// </summary>
	void Start() {
		Mute(!CGame.Instance.player.IsVoiceEnabled);
	}
	
	/// <summary>
	/// Hands the stats row and engine level to VehiclePhysics; vPhysics is only assigned in Awake,
	/// so this must come after it.
	/// </summary>
	public void Init() {
		vPhysics.Init(vParams, UpgrLevel_Engine);
	}

	/// <summary>
	/// Wakes the physics and applies the instant beast mode perk.
	/// </summary>
	public void StartEngine() {
		vPhysics.Wakeup();

		// Setting the gauge to 100 makes the next UpdateNitro switch beast mode on.
		if (CGame.Instance.player.selectedPerkItemIds.Contains( PerkItem.eID.instant_beast_mode ) ) {
			this._nitro = 100;
		}
	}
		
	/// <summary>
	/// Runs the whole per-frame loop, but only while the vehicle is active and the game mode is in
	/// progress.
	/// </summary>
	void Update() {
		// Reset before anything else so that an explosion flag only blocks damage for the frame in
		// which it was set.
		isExplodedThisFrame = false;

		if (this.IsActive && Gamelogic.GameMode() != null && Gamelogic.GameMode().State == GameMode.eState.inprogress) {
            this._position = transform.position;
			
			UpdateInput();

			if(!this.IsDead) {
				
				UpdateFuel();
				UpdateNitro();
				
				// Started on every frame while alive. Each coroutine ends at once unless a death
				// condition holds; once one sets IsDead, no new ones start, because this block is
				// skipped.
				StartCoroutine( CheckVehicleAlive() );
				
				if(CGame.menuLayer.hud != null) {
					CGame.menuLayer.hud.SetArmor(this._life, vParams.life[UpgrLevel_Armor]);
					CGame.menuLayer.hud.SetFuel(this._fuel, vParams.fuel[UpgrLevel_Fuel]);
					CGame.menuLayer.hud.SetNitro(this._nitro, 100, this.IsInNitro);
					CGame.menuLayer.hud.SetAmmo(this.weapon != null ? this.weapon.Magazines : 0);
				}
			}
			
			if(CGame.menuLayer.hud != null) {
				// Shows the distance as the z coordinate truncated to an int, so z = 153.8
				// displays 153.
				CGame.menuLayer.hud.SetDistance((int)this._position.z);
			}
		} else if( Gamelogic.GameMode() != null && Gamelogic.GameMode().State == GameMode.eState.paused ) {
			// Stops the beast-mode loop sound while the game is paused.
			SoundManager.Instance.stopBeastLoop();
		}
	}
		
	void UpdateInput() {
        // A dead vehicle takes no input, and its skid sound is stopped on every frame.
        if (this.IsDead) {
			SoundManager.Instance.StopCarSkidding();
			return;
		}

		vPhysics.SetInput( UController.Instance.GetControl() );
		
	}

	/// <summary>
	/// Linear search of the vehicle's ability list; for example, it returns true for BeastMode_15
	/// on the Jeep.
	/// </summary>
	bool hasSpecAbility(eVehicleAbilities ab) {
		foreach(eVehicleAbilities a in vParams.abilities) {
			if(a == ab) return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the multiplier only if the vehicle has that exact ability and it is a score ability,
	/// otherwise 1. For example, the Buggy's ExtraScore_20 gives 1.20, while asking the Buggy for
	/// ExtraScore_30 gives 1.
	/// </summary>
	public float getScoreBonus(eVehicleAbilities ab) {
		if(hasSpecAbility(ab)) {
			switch(ab) {
				case eVehicleAbilities.ExtraScore_10: return 1.10f;
				case eVehicleAbilities.ExtraScore_15: return 1.15f;
				case eVehicleAbilities.ExtraScore_20: return 1.20f;
				case eVehicleAbilities.ExtraScore_25: return 1.25f;
				case eVehicleAbilities.ExtraScore_30: return 1.30f;
				case eVehicleAbilities.ExtraScore_35: return 1.35f;
				case eVehicleAbilities.ExtraScore_40: return 1.40f;
				case eVehicleAbilities.ExtraScore_45: return 1.45f;
				case eVehicleAbilities.ExtraScore_50: return 1.50f;
			}
		} 
		return 1;
	}
		
	/// <summary>
	/// Works like getScoreBonus for cash abilities. ExtraCashInDesert_20 returns 1.20 wherever it
	/// is asked for; no desert check is made here.
	/// </summary>
	public float getCashBonus(eVehicleAbilities ab) {
		if(hasSpecAbility(ab)) {
			switch(ab) {
				case eVehicleAbilities.ExtraCashInDesert_20: return 1.20f;
				case eVehicleAbilities.ExtraCash_5: return 1.05f;
				case eVehicleAbilities.ExtraCash_10: return 1.10f;
				case eVehicleAbilities.ExtraCash_15: return 1.15f;
				case eVehicleAbilities.ExtraCash_20: return 1.20f;
				case eVehicleAbilities.ExtraCash_25: return 1.25f;
				case eVehicleAbilities.ExtraCash_30: return 1.30f;
				case eVehicleAbilities.ExtraCash_35: return 1.35f;
				case eVehicleAbilities.ExtraCash_40: return 1.40f;
				case eVehicleAbilities.ExtraCash_45: return 1.45f;
				case eVehicleAbilities.ExtraCash_50: return 1.50f;
			}
		} 
		return 1;
	}

	/// <summary>
	/// Burns 1 unit per second scaled by frame time, so beast mode pauses fuel use. For example, 46
	/// fuel lasts 46 seconds of normal driving.
	/// </summary>
	void UpdateFuel() {
		float consumePerSec = 1;
		
		if(!IsInNitro) {
			if(!fuelConsumeOnlyAfterCollision || Time.time - lastCollisionTime < 5 ) {
				_fuel -= consumePerSec * Time.deltaTime;
			}
		}
	}
	
	/// <summary>
	/// The order matters. The gauge is clamped first, then beast mode may start at 100 or end at 0,
	/// then the gauge drains for the current state.
	/// </summary>
	void UpdateNitro() {
		// Keeps overfills (such as 100 plus a 20-point striker bonus) and negative values from
		// decay inside 0 to 100.
		this._nitro = Mathf.Clamp(this._nitro, 0, 100);
		
		// Fill up nitro
		if(this._nitro >= 100 && !IsInNitro && this._life > 0) {
			// Beast mode needs armor above 0, so a wrecked car at a full gauge does not enter it.
			this.IsInNitro = true;
			
			vPhysics.SPM_Fokozat(true);
			// Clearing the reference allows the beast-off sound to play once near the end of this
			// beast mode.
			this.beastOff = null;
			
			if(CameraLogic.Instance != null) CameraLogic.Instance.SetBeastMode(true);

			// Shows the beast mode tutorial popup until the player's flag records it as seen.
			if(!CGame.Instance.player.IngameTutorialBeastMode) {
				CGame.popupLayer.ShowTutorialGUI(Tutorial.eIngameID.beast, Localization.Localize("TUTORIAL_6_title"), Localization.Localize("TUTORIAL_6_desc"));
			}
		}
		
		// Empty nitro
		if(this._nitro <= 0 && IsInNitro) {
			// Ends beast mode when the gauge is empty and starts the 1 second damage grace period.
			this.IsInNitro = false;

			vPhysics.SPM_Fokozat(false);

			if(CameraLogic.Instance != null) CameraLogic.Instance.SetBeastMode(false);
			
			nitroEmptiedTime = Time.time;
		}
		
		// Reduce nitro
		if(this.IsInNitro) {
			// The checks run in order, so if a vehicle had several BeastMode abilities the last
			// match, which is the lowest rate, would win.
			float beastModeLoseNitroPerSec = 15;
			if(hasSpecAbility(eVehicleAbilities.BeastMode_10)) beastModeLoseNitroPerSec = 14f;
			if(hasSpecAbility(eVehicleAbilities.BeastMode_15)) beastModeLoseNitroPerSec = 13f;
			if(hasSpecAbility(eVehicleAbilities.BeastMode_20)) beastModeLoseNitroPerSec = 12f;
			if(hasSpecAbility(eVehicleAbilities.BeastMode_25)) beastModeLoseNitroPerSec = 11f;
			if(hasSpecAbility(eVehicleAbilities.BeastMode_30)) beastModeLoseNitroPerSec = 10f;
			
			// Example: the Jeep's BeastMode_15 gives 13 per second. With a multiplier of 1, a full
			// gauge lasts about 7.7 seconds.
			beastModeLoseNitroPerSec = beastModeLoseNitroPerSec * Gamelogic.GameMode().beastReductionMultiplier;

			// Each beast-mode frame also reports its duration to the BeastModeForXSecs mission.
			_nitro = _nitro - Time.deltaTime * beastModeLoseNitroPerSec;
			Missions.OnEvent(Missions.eMissionType.BeastModeForXSecs, Time.deltaTime);
			
			// Below 10.5 the loop stops and the off sound plays once. Above it the loop keeps
			// playing unless the off sound is still audible.
			if(_nitro < 10*1.05f) {
				SoundManager.Instance.stopBeastLoop();
				if(beastOff == null)
					beastOff = SoundManager.Instance.Play2DSound(SoundManager.eSounds.Ingame_Beast_Mode_Off, transform, 1);
			} else {
				if(beastOff == null || !beastOff.isPlaying)
					SoundManager.Instance.playBeastLoop();
			}
			
		} else {
			// Outside beast mode the gauge decays 2 per second, so gains must outpace that to fill
			// it.
			this._nitro = this._nitro - Time.deltaTime * 2;
		}
	}
	
	/// <summary>
	/// Refills fuel, not armor, by 1.5% of capacity per second once 3 seconds have passed without a
	/// hit, capped at capacity. This only applies while fuelConsumeOnlyAfterCollision is true. For
	/// example, a capacity of 100 gains 1.5 per second.
	/// </summary>
	void UpdateAutoRepair() {
		if(fuelConsumeOnlyAfterCollision && this._life > 0 && !this.IsDead && Time.time - lastCollisionTime > 3) {
			this._fuel = Mathf.Min(this._fuel + (vParams.fuel[UpgrLevel_Fuel])*Time.deltaTime*0.015f, vParams.fuel[UpgrLevel_Fuel]);
		}
	}
	
	/// <summary>
	/// Damage is refused during beast mode, for 1 second after it ends, and after an explosion
	/// already hit in this frame.
	/// </summary>
	bool CanLoseLife() {
		return !IsInNitro && Time.time > nitroEmptiedTime + 1 && !isExplodedThisFrame;
	}
					
	/// <summary>
	/// Parents the weapon to weaponParent at zero local offset and rotation, so it follows the
	/// vehicle.
	/// </summary>
	public void SetWeapon(Weapon w) {
		this.weapon = w;
		this.weapon.transform.parent = this.weaponParent;
		this.weapon.transform.localPosition = new Vector3(0, 0, 0);
		this.weapon.transform.localRotation = Quaternion.identity;
	}	
	
	public void StartShootWeapon() {
		if(this.weapon != null) {
			this.weapon.StartShoot();
		}
	}

	public void StopShootWeapon() {
		if(this.weapon != null) {
			this.weapon.StopShoot();
		}
	}
	
	/// <summary>
	/// Inactive vehicles put their physics to sleep, and Update skips all per-frame logic for them.
	/// </summary>
	public void SetActive(bool a) {
		this.IsActive = a;
		
		if( this.IsActive ) {
			vPhysics.Wakeup();
		} else {
			vPhysics.Sleep();
		}
	}
				
	/// <summary>
	/// Turns physics off for display use outside a run.
	/// </summary>
	public void InitInGarage() {
		this.vPhysics.enabled = false;
	}
		
	/// <summary>
	/// Checks deaths in a fixed order: fuel first, then armor, then falling below y = -10. Only the
	/// first that holds is handled in a given call.
	/// </summary>
	IEnumerator CheckVehicleAlive() {
		if(this.fxDamage != null) {
			// Updates the damage effects from armor: none above 1, smoke at exactly 1, fire at 0
			// or below, with the effect's sound following the voice setting.
			if(this._life > 1) {
				this.fxDamage.gameObject.SetActive(false);
				this.fxBurn.gameObject.SetActive(false);
			} else if(this._life == 1) {
				this.fxDamage.gameObject.SetActive(true);
				this.fxBurn.gameObject.SetActive(false);
				
				if(this.fxDamage != null) {					
                    if(this.fxDamage.GetComponent<AudioSource>() != null) {
						this.fxDamage.GetComponent<AudioSource>().enabled = CGame.Instance.player.IsVoiceEnabled;
					}
				}			
			} else if(this.fxBurn != null) {
				this.fxDamage.gameObject.SetActive(false);
				this.fxBurn.gameObject.SetActive(true);

                if(this.fxBurn.GetComponent<AudioSource>() != null) {
					this.fxBurn.GetComponent<AudioSource>().enabled = CGame.Instance.player.IsVoiceEnabled;
				}
			}
		}
		
		// An empty tank takes priority over zero armor when both happen at once.
		if(this._fuel <= 0) {
			this.IsDead = true;
						
			vPhysics.OutOfFuel();
			
			stopCarSkidding();
			
			if(CGame.menuLayer.hud != null) {
				CGame.menuLayer.hud.SetEndGame(GameMode.eDeathType.out_of_fuel);
			}
            
			Missions.OnEvent(Missions.eMissionType.Die_OutOfFuelXTimes, 1);
			
			CGame.popupLayer.ClosePauseGUI();
			// The 5 second wait leaves time for a fuel pickup, which clears IsDead in
			// OnCollideWithRoadObject, to cancel the death.
			yield return new WaitForSeconds(5);
			
			// The explosion and game over only happen if nothing revived the car during the wait.
			if(this.IsDead) {
				ParticleManager.Instance.MakeParticle(ParticleManager.eParticleType.fxGroundExplosion, this.transform.position, 3f);
				
				vPhysics.OutOfFuelExplosion();
				
				if(this.fxBurn != null) {
					this.fxDamage.gameObject.SetActive(false);
					this.fxBurn.gameObject.SetActive(true);
					if(this.fxBurn.GetComponent<AudioSource>() != null) {
						this.fxBurn.GetComponent<AudioSource>().enabled = CGame.Instance.player.IsVoiceEnabled;
					} 
				}
								
				Gamelogic.GameMode().GameOver(GameMode.eDeathType.out_of_fuel);
			}
			
		} else if(this._life <= 0 ) {
			// An armor death plays the explosion at once and then slow motion before the final
			// check.
			this.IsDead = true;

			vPhysics.OutOfArmor();
			
			stopCarSkidding();
			
			ParticleManager.Instance.MakeParticle( ParticleManager.eParticleType.fxGroundExplosion, this.transform.position, 3f );
			
			if(CGame.menuLayer.hud != null) {
				CGame.menuLayer.hud.SetEndGame(GameMode.eDeathType.out_of_life);
			}
			
			CGame.popupLayer.ClosePauseGUI();
			yield return new WaitForSeconds( 0.1f );
			
			yield return StartCoroutine( Util.BulletTime( 0.2f, 0.2f ) );
						
			// Each check of IsDead after a wait lets Revive or a fuel pickup made in between
			// cancel the game over.
			if(this.IsDead) {
				Missions.OnEvent(Missions.eMissionType.Die_explosion, 1);
				yield return new WaitForSeconds( 4 );
						
				if(this.IsDead) {
					Gamelogic.GameMode().GameOver(GameMode.eDeathType.out_of_life);
				}
			}
		
		} else if(transform.position.y < -10f) {
			// Falling off the road ends the run at once, with no delay and no check for a revive.
			this.IsDead = true;
			
			stopCarSkidding();
							
			if(CGame.menuLayer.hud != null) {
				CGame.menuLayer.hud.SetEndGame(GameMode.eDeathType.falloff);
			}
			
			CGame.popupLayer.ClosePauseGUI();
			
			Gamelogic.GameMode().GameOver(GameMode.eDeathType.falloff);
		
		}
	}
	
	/// <summary>
	/// Stops the skid sound and clears skid marks; the marks are only cleared while vPhysics
	/// exists.
	/// </summary>
	public void stopCarSkidding() {
		SoundManager.Instance.StopCarSkidding();
		if(vPhysics != null) vPhysics.clearSkidMarks();
	}
	
	/// <summary>
	/// Each death type refills its own stat in full and adds a partial amount to the other. Out of
	/// fuel gives full fuel and +2 armor, capped. Out of life gives full armor and +10 fuel,
	/// capped. Other death types only reset the flags.
	/// </summary>
	public void Revive(GameMode.eDeathType deathType) {
		switch (deathType) {
			case GameMode.eDeathType.out_of_fuel:
				this._fuel = vParams.fuel[UpgrLevel_Fuel];
				this._life = Mathf.Min( this._life+2, vParams.life[UpgrLevel_Armor]);
				break;
			case GameMode.eDeathType.out_of_life:
				this._fuel = Mathf.Min( this._fuel+10, vParams.fuel[UpgrLevel_Fuel]);
				this._life = vParams.life[UpgrLevel_Armor];
				break;
		}
		
		this.IsDead = false;
		
		// Restores normal game speed after the slow motion of the armor death.
		Time.timeScale = 1;
			
		vPhysics.Revive();
		
		this.fxDamage.gameObject.SetActive(false);
		this.fxBurn.gameObject.SetActive(false);
		
		if( CGame.menuLayer.hud != null ) {
			CGame.menuLayer.hud.SetInGame();			
		}
	}
	
	/// <summary>
	/// GetComponentsInChildren also returns sources on this object itself, so every vehicle sound
	/// is affected.
	/// </summary>
	public void Mute(bool b) {
		AudioSource[] audioSources = this.GetComponentsInChildren<AudioSource>();
		
		if(audioSources != null) {
			foreach(AudioSource audioSource in audioSources) {
				if(audioSource != null) audioSource.mute = b;
			}
		}
	}

	/// <summary>
	/// Searches the scene for every Vehicle, so it also reaches vehicles that no other object
	/// references.
	/// </summary>
	public static void MuteVehicles( bool mute ) {
		Vehicle[] vehicles = Object.FindObjectsOfType( typeof(Vehicle) ) as Vehicle[];
		
		if( vehicles != null ) {
			foreach( Vehicle vehicle in vehicles ) {
				if( vehicle != null ) {
					vehicle.Mute( mute );
				}
			}
		}
		
	}

	
		
	/// <summary>
	/// Adds 1.5 times the fill multiplier per target, so OldCar gains 1.8; outside beast mode only.
	/// </summary>
	public  void addNitroAfterShootTarget() {
		if( !this.IsInNitro ) {
			this._nitro += 1.5f * vParams.nitro_fill_multiplier;
		}

	}
		
	/// <summary>
	/// The object type is classified by integer ranges that lie strictly between the MIN_ and MAX_
	/// markers of RoadObject.eType. Mission events are sent for every object before that
	/// classification.
	/// </summary>
	public void OnCollideWithRoadObject(RoadObject ro) {
		foreach(Missions.MissionDontHitRoadObjectForXMeters m in Missions.currentDontHitRoadObjectForXMetersMissions) {
			m.HitRoadObject(ro.type);
		}
		
		Missions.OnEvent(Missions.eMissionType.HitObject, (int)(ro.type));
		if(Gamelogic.Instance.gameMode.vehicle.IsInNitro) {
			Missions.OnEvent(Missions.eMissionType.HitObjectInBeastMode, (int)ro.type);
		}
		
		// Every type below the power-up range counts as a hit for the fuel and refuel timers.
		if((int)ro.type < (int)RoadObject.eType.MIN_POWERUP) {
			lastCollisionTime = Time.time;
		}
		
        if((int)ro.type > (int)RoadObject.eType.MIN_ZOMBIE && (int)ro.type < (int)RoadObject.eType.MAX_ZOMBIE) {
		    // Storming zombies return early and give no particles, score or nitro, although the
		    // mission events and hit time above are already recorded.
		    if(ro.zombie.isStorming) return;
			
			ParticleManager.Instance.MakeParticle( 
				CGame.Instance.player.IsBloodEnabled ? ParticleManager.eParticleType.fxZombieHitRed : 
													  ParticleManager.eParticleType.fxZombieHitGreen, 
				ro.transform.position + Vector3.up, 
				transform.rotation, 
				1, 
				vPhysics.currentSpeed * Random.Range(0.4f, 0.75f) );
			
			switch(ro.type) {
				case RoadObject.eType.zombie_normal:
					// A normal zombie outside beast mode slows the car slightly and adds 3 nitro
					// times the multiplier. For OldCar that is 3.6, so about 28 such hits fill the
					// gauge from empty, ignoring decay.
					if(!IsInNitro) {
						vPhysics.Slowdown(0.01f);
						this._nitro += 3 * vParams.nitro_fill_multiplier;	
					}
					Gamelogic.GameMode().AddScore(100 , GameMode.eScoreReason.zombie_killed);
					break;
				case RoadObject.eType.zombie_striker:
					// A striker adds 20 nitro times the multiplier and 2000 score, and plays an
					// explosion; it does no damage to the vehicle.
					if(!IsInNitro) {
						this._nitro += 20 * vParams.nitro_fill_multiplier;
					}
					Gamelogic.GameMode().AddScore(2000 , GameMode.eScoreReason.zombie_killed);
					
					ParticleManager.Instance.MakeParticle( ParticleManager.eParticleType.fxGroundExplosion, ro.transform.position, 2 );
					SoundManager.Instance.Play2DSound(SoundManager.eSounds.Ingame_Explosion, transform, 0.5f);
					
					vPhysics.PlayCraterFireFX();
					
					break;
				case RoadObject.eType.zombie_jumper:
					Gamelogic.GameMode().AddScore(100 , GameMode.eScoreReason.zombie_killed);

					if(!IsInNitro) {
						this._nitro += 3 * vParams.nitro_fill_multiplier;
					}
					break;
			}
			
		} else if( (int)ro.type > (int)RoadObject.eType.MIN_ROADBLOCK && (int)ro.type < (int)RoadObject.eType.MAX_ROADBLOCK) {
            // The snow dust effect is only added when the loaded level is the winter level.
            if(Application.loadedLevel == (int)Game.eLevel.WINTER) {
				ParticleManager.Instance.MakeParticle( ParticleManager.eParticleType.fxSnowDustFromobjects, 
					ro.transform.position + Vector3.up, transform.rotation, 1, vPhysics.currentSpeed * Random.Range(0.3f, 0.7f) );
			}
			
			// Within beast mode or its grace period, roadblocks cost nothing: no tutorial, damage,
			// wreck effect or combo loss.
			if(CanLoseLife()) {
				if(!CGame.Instance.player.IngameTutorialCrash && this.GetAlive) {
					CGame.popupLayer.ShowTutorialGUI(Tutorial.eIngameID.crash, Localization.Localize("TUTORIAL_2_title"), Localization.Localize("TUTORIAL_2_desc") );
				}
				switch(ro.type) {
					case RoadObject.eType.roadblock_brick:
						vPhysics.Slowdown(0.2f);
						RemoveLife(1);
						break;
					case RoadObject.eType.roadblock_car:
						vPhysics.Slowdown(0.3f);
						RemoveLife(1);
						break;
					case RoadObject.eType.roadblock_bigcar:
						vPhysics.Slowdown(0.4f);
						RemoveLife(2);
						break;
					case RoadObject.eType.roadblock_explodingcar:
						vPhysics.Slowdown(0.3f);
						RemoveLife(3);
						break;
					case RoadObject.eType.roadblock_meteor:
						// A meteor removes 100 armor, which ends the run for any value in the life
						// tables.
						RemoveLife(100);
						break;
					// A friend marker does no damage, but still plays the wreck effect and loses
					// the combo below.
					case RoadObject.eType.roadblock_friendmarker:
						break;
				}
				
				if(fx_Wreck != null) {
					fx_Wreck.Play(true);
				}
				
				Gamelogic.GameMode().LoseCombo( false );
			}
		} else if((int)ro.type > (int)RoadObject.eType.MIN_EXPLOSIVE && (int)ro.type < (int)RoadObject.eType.MAX_EXPLOSIVE) {
			// An explosive always explodes and is deactivated; only the combo loss depends on
			// CanLoseLife.
			if(CanLoseLife()) {
				Gamelogic.GameMode().LoseCombo(false);
			}

			ParticleManager.Instance.MakeParticle(ParticleManager.eParticleType.fxGroundExplosion, ro.transform.position, 2);
			SoundManager.Instance.Play2DSound(SoundManager.eSounds.Ingame_ExplosionBig, ro.transform, 0.5f);
			
			// The last argument tells the game mode whether the explosion may hurt, which is false
			// during beast mode.
			Gamelogic.GameMode().OnExplosion(transform.position, 50, 15, !IsInNitro);
			
			vPhysics.PlayCraterFireFX();
			
			ro.Deactivate();
			
        } else if( (int)ro.type > (int)RoadObject.eType.MIN_POWERUP && (int)ro.type < (int)RoadObject.eType.MAX_POWERUP) {
            // A dead vehicle can only collect fuel, since that is what revives an out-of-fuel
            // death. Any power-up is still deactivated below.
            if(!IsDead || ro.type == RoadObject.eType.powerup_fuel) {
				switch(ro.type) {
					case RoadObject.eType.powerup_coin: 
						Gamelogic.GameMode().AddRoadCash();
						SoundManager.Instance.Play2DSound(SoundManager.eSounds.Ingame_Coin, transform);
					break;
					case RoadObject.eType.powerup_fuel: 
						// Picking up fuel with an empty tank during the death wait revives the run
						// through the game mode, before the fuel is added.
						if(IsDead && _fuel <= 0) {
							IsDead = false;
							Gamelogic.GameMode().RestartGameAfterOutOfFuel();
						}
						// Adds 10 fuel capped at capacity; the delayed sound only plays if the
						// spark sound started.
						_fuel = Mathf.Min( _fuel + 10, vParams.fuel[UpgrLevel_Fuel]);
						CGame.menuLayer.AddIngameMessage(new IngameMessage( Localization.Localize("INGAMEMESSAGE_fuel_pack"), new Color( 0, 1.0f, 0 ) ) );
						AudioSource sparkSound = SoundManager.Instance.Play2DSound(SoundManager.eSounds.Ingame_Electric_Spark, transform);
						if(sparkSound != null) {
							Util.CallWithDelay(0.5f, delegate { SoundManager.Instance.Play2DSound(SoundManager.eSounds.Ingame_Fuel, transform); });
						}
						
						if(fx_Pickup != null) {
							fx_Pickup.startColor = fx_Pickup_Colors[2];
							fx_Pickup_Sub.startColor = fx_Pickup_Colors[2];
							fx_Pickup.Play();
						}
						
					break;
					case RoadObject.eType.powerup_nitro:
						this._nitro = 100;
						CGame.menuLayer.AddIngameMessage(new IngameMessage( Localization.Localize("INGAMEMESSAGE_beast"), new Color( 1, 0, 0 ) ) );
						sparkSound = SoundManager.Instance.Play2DSound(SoundManager.eSounds.Ingame_Electric_Spark, transform);
						if(sparkSound != null) {
							Util.CallWithDelay(0.5f, delegate { SoundManager.Instance.Play2DSound(SoundManager.eSounds.Ingame_NitroPickUp, transform); });
						}
						if(fx_Pickup != null) {
							fx_Pickup.startColor = fx_Pickup_Colors[3];
							fx_Pickup_Sub.startColor = fx_Pickup_Colors[3];
							fx_Pickup.Play();
						}
					break;
					case RoadObject.eType.powerup_repairkit: 
						// Below maximum a kit adds 3, capped; at or above maximum it adds 1 with
						// no cap. For the Jeep at armor level 0 (max 3), 2 becomes 3, and 3
						// becomes 4.
						if(this._life < vParams.life[UpgrLevel_Armor]) {
							this._life = Mathf.Min(this._life + 3, vParams.life[UpgrLevel_Armor]);
						} else {
							this._life += 1;
						}
						CGame.menuLayer.AddIngameMessage(new IngameMessage( Localization.Localize("INGAMEMESSAGE_armor_pack"), new Color( 0, 0.66f, 1.0f ) ) );
						sparkSound = SoundManager.Instance.Play2DSound(SoundManager.eSounds.Ingame_Electric_Spark, transform);
						if(sparkSound != null) {
							Util.CallWithDelay(0.5f, delegate { SoundManager.Instance.Play2DSound(SoundManager.eSounds.Ingame_RepairKit, transform); });
						}
						
						if(fx_Pickup != null) {
							fx_Pickup.startColor = fx_Pickup_Colors[0];
							fx_Pickup_Sub.startColor = fx_Pickup_Colors[0];
							fx_Pickup.Play();
						}
					break;
					case RoadObject.eType.powerup_ammo: 						
						AddRandomWeapon();
						
						if(fx_Pickup != null) {
							fx_Pickup.startColor = fx_Pickup_Colors[1];
							fx_Pickup_Sub.startColor = fx_Pickup_Colors[1];
							fx_Pickup.Play();
						}
						
						sparkSound = SoundManager.Instance.Play2DSound(SoundManager.eSounds.Ingame_Electric_Spark, transform);
						if(sparkSound != null) {
							Util.CallWithDelay(0.5f, delegate { SoundManager.Instance.Play2DSound(SoundManager.eSounds.Ingame_AmmoPickUp, transform); });
						}
					break;
				}
			}
			ro.Deactivate();
        }
	}
		
	/// <summary>
	/// Replaces the current weapon with a random prefab from selectableWeapons. If the list is
	/// empty, the old weapon is still destroyed and the vehicle is left without one.
	/// </summary>
	public void AddRandomWeapon() {
		if(weapon != null) {
			GameObject.Destroy(weapon.gameObject);
			weapon = null;
		}
		if( selectableWeapons.Count == 0 ) return;
		// Random.Range with int arguments excludes the upper bound, so every index in the list is
		// equally likely.
		weapon = (Weapon) GameObject.Instantiate(selectableWeapons[Random.Range(0, selectableWeapons.Count)]);
		weapon.Init(CGame.Instance.player.GetWeaponUpgrade(weapon.ID));
		SetWeapon(weapon);
		
		if(CGame.Instance.player.selectedPerkItemIds.Contains(PerkItem.eID.ammo_boost)) {
			// The ammo boost perk multiplies magazines by 1.5 and truncates the result, so 5
			// becomes 7.
			Weapon.Magazines = (int) (Weapon.Magazines * 1.5f);
		}
		
		CGame.menuLayer.AddIngameMessage(new IngameMessage(string.Empty + weapon.Name, new Color( 1, 0.78f, 0.05f ) ) );
	}
	
	/// <summary>
	/// Missing road costs 3 armor, the combo and half the speed, all subject to CanLoseLife. The
	/// physics is told about it in every case.
	/// </summary>
	public void OnMissingRoadEntered() {
		if(CanLoseLife()) {
			RemoveLife(3);
			Gamelogic.GameMode().LoseCombo( false );
			vPhysics.Slowdown(0.5f);
		}
		vPhysics.OnMissingRoadEntered();
	}
		
	/// <summary>
	/// The updated per-side counts are passed to physics after each change.
	/// </summary>
	public void OnZombieJumpedOn(int side) {
		zombiesOnCar[side]++;
		vPhysics.SetZombiesOnCar(zombiesOnCar);
		SoundManager.Instance.PlaySound(SoundManager.eSounds.Ingame_Jumper_Land);
	}
	
	public void OnZombieJumpedOff(int side) {
		// Counts never drop below zero, even if there are more jump-offs than jump-ons.
		zombiesOnCar[side]--;
		if(zombiesOnCar[side] < 0) zombiesOnCar[side] = 0;
		vPhysics.SetZombiesOnCar(zombiesOnCar);
	}

	/// <summary>
	/// Sets the per-frame flag before removing armor, so a second explosion in the same frame is
	/// refused by CanLoseLife.
	/// </summary>
	public void OnExploded(float strength) {
		if(CanLoseLife()) {
			isExplodedThisFrame = true;
			RemoveLife(3);
			Gamelogic.GameMode().LoseCombo( false );
			vPhysics.Slowdown(0.35f);
		}
	}
	
	/// <summary>
	/// Applies no floor and no death check; CheckVehicleAlive detects zero or negative armor on the
	/// next frame.
	/// </summary>
	public void RemoveLife(int v) {
		_life -= v;
		CGame.menuLayer.SetDamageTaken(v);
	}
	
	/// <summary>
	/// Sorts a copy of the table by unlock level and returns the entry after actVehicle, wrapping
	/// from the last to the first. Agera (22) gives OldCar, and Hotrod (12) gives Slicer (15). An
	/// ID with no row gives OldCar.
	/// </summary>
	public static eVehicleID GetNextVehicleByUnlockLevel(eVehicleID actVehicle) {
		List<VehicleParams> vehicles = new List<VehicleParams>();
		foreach(eVehicleID id in vehicleParams.Keys) {
			vehicles.Add(vehicleParams[id]);
		}
		vehicles.Sort((VehicleParams v1, VehicleParams v2) => { return v1.unlockLevel.CompareTo(v2.unlockLevel); } );
		for(int i=0; i<vehicles.Count; i++) {
			if(vehicles[i].ID == actVehicle) {
				if(i == vehicles.Count-1) return vehicles[0].ID;
				return vehicles[i+1].ID;
			}
		}
		return eVehicleID.OldCar;
	}
	
	/// <summary>
	/// Mirror of GetNextVehicleByUnlockLevel that steps backward. OldCar wraps to Agera, an ID with
	/// no row gives OldCar, and Slicer (15) gives Hotrod (12).
	/// </summary>
	public static eVehicleID GetPreviousVehicleByUnlockLevel(eVehicleID actVehicle) {
		List<VehicleParams> vehicles = new List<VehicleParams>();
		foreach(eVehicleID id in vehicleParams.Keys) {
			vehicles.Add(vehicleParams[id]);
		}
		vehicles.Sort((VehicleParams v1, VehicleParams v2) => { return v1.unlockLevel.CompareTo(v2.unlockLevel); } );
		for(int i=0; i<vehicles.Count; i++) {
			if(vehicles[i].ID == actVehicle) {
				if(i == 0) return vehicles[vehicles.Count-1].ID;
				return vehicles[i-1].ID;
			}
		}
		return eVehicleID.OldCar;
	}
}
