/*
 * A pooled obstacle, pickup or enemy whose behaviour depends on which eType range its type falls
 * in. Awake finds a collider. For non-static objects it also caches components and creates helper
 * logic for zombies, exploding cars and meteors. It records the starting height and leaves the
 * object deactivated. Activate and Deactivate move it in and out of play and forward to the
 * helpers, which Update and LateUpdate tick only while active. Collision, trigger and explosion
 * callbacks lead into OnCollided, OnHit and OnExploded, which choose a response by type.
 */
using UnityEngine;

public class RoadObject : MonoBehaviour {
	/// <summary>
	/// Types are grouped between MIN_ and MAX_ markers, and this class tests ranges against those
	/// markers. Several aliases share a marker's number, so whether a check uses inclusive or
	/// exclusive bounds decides if they are included.
	/// </summary>
	public enum eType
	{
		MIN_ZOMBIE = 0,
		zombie_normal,
		zombie_striker,
		zombie_pyro,
		zombie_spitter,
		zombie_patientzero,
		zombie_horde,
		zombie_jumper,
		MAX_ZOMBIE = 100,
		MIN_ROADBLOCK = 101,
		roadblock_car,
		roadblock_explodingcar,
		roadblock_brick,
		roadblock_burnedvehicle_oldcar,
		roadblock_burnedvehicle_buggy,
		roadblock_burnedvehicle_hotrod,
		roadblock_burnedvehicle_hummer,
		roadblock_burnedvehicle_tank,
		roadblock_bigcar,
		roadblock_friendmarker,
		roadblock_meteor,
		MAX_ROADBLOCK = 200,
		MIN_EXPLOSIVE = 201,
		explosive,
		MAX_EXPLOSIVE = 300,		
		MIN_POWERUP = 301,
		powerup_repairkit,
		powerup_fuel,
		powerup_nitro,
		powerup_ammo,
		powerup_coin,
		powerup_coin_pattern_line,
		powerup_coin_pattern_left,
		powerup_coin_pattern_right,
		powerup_coin_pattern_double,
		MAX_POWERUP = 400,
		MIN_FAKETARGET = 401,
		fake_target,
		MAX_FAKETARGET = 403,
		none = MIN_ZOMBIE,
		roadblock_spikestrips = MAX_ZOMBIE,
		roadblock_explodingbarrel = MIN_EXPLOSIVE,
		roadblock_weakbarrier = MAX_EXPLOSIVE,
		powerup_diesel_replacement = MIN_POWERUP,
		police_camera = MAX_POWERUP,
		MIN_PICKUP = MIN_POWERUP,
		MAX_PICKUP = MAX_POWERUP,
	}

	Transform tr;
	Rigidbody rb;
	
	public Collider _collider;
	public eType type;
	public float space_radius;


	public bool isStatic;
	public bool isFixPosition;
	public float heightOffset;

	public AudioSource SFX;
	public ParticleSystem[] FX;
	
	public bool isActive;
	[System.NonSerialized]
	public bool isSpotted;

	[System.NonSerialized]
	public Zombie zombie;
	[System.NonSerialized]
	public bool canLiveBehind;

	RoadObject_ExplCar explodingCar;
	RoadObject_Meteor meteor;

	/// <summary>
	/// The first flag keeps ActivateCollider from re-enabling a collider switched off by a hit
	/// until the next Activate. The second makes vehicle contact count once per activation.
	/// </summary>
	bool isColliderAlreadyDeactivated;
	bool isAlreadyCollided;

	void Awake () {

		// this.collider is Unity's shortcut for a Collider on this object. It overrides the
		// serialized field, and children are searched only when both are missing.
		if(this.collider != null)
		{
			_collider = this.collider;
		}

		if (_collider == null) {						
			_collider = GetComponentInChildren<Collider>();	
		}	

		if (isStatic) {
			
			return;
		}
	
		tr = transform;
		rb = rigidbody;


		// The bounds are exclusive, so none (MIN_ZOMBIE) and roadblock_spikestrips (MAX_ZOMBIE)
		// get no Zombie.
		if(type > eType.MIN_ZOMBIE && type < eType.MAX_ZOMBIE)
		{
			zombie = new Zombie(this);
		}
		
		if(type == eType.roadblock_explodingcar)
		{
			explodingCar = new RoadObject_ExplCar(this);
		}

		if(type == eType.roadblock_meteor)
		{
			meteor = new RoadObject_Meteor(this);
		}
	
		defaultY = tr.position.y;
		animations= this.GetComponentsInChildren<Animation>();
		coinAnim = this.GetComponentInChildren<CoinRotateAnim>();

		slicer = GetComponent<Slicer>();

		// Pooled instances start hidden: non-fixed ones are moved off to -10000 and the collider
		// is disabled until Activate.
		Deactivate();
	}
	
	// Update is called once per frame
	void Update () {
		if (isStatic) {
		
			return;
		}
		if (!isActive)
			return;

		if(zombie != null)
			zombie.Update();

		if(explodingCar != null)
			explodingCar.Update();

		if(meteor != null)
			meteor.Update();
				
	}

	void LateUpdate()
	{
		if (isStatic) {
			return;
		}

		if (!isActive)
			return;

		if(zombie != null)
			zombie.LateUpdate();
	}
	
	void OnDrawGizmos() {
		Gizmos.color = new Color(0, 0.5f, 0, 0.02f);
		Gizmos.DrawSphere(transform.position, space_radius);
	}
	
	[System.NonSerialized]
	public float defaultY;

	Animation[] animations;
	CoinRotateAnim coinAnim;

	Slicer slicer;

	public void Activate() {
		isActive = true;
		isColliderAlreadyDeactivated = false;

		if(isStatic)
		{
			return;
		}
		
		if(zombie != null)
		{
			zombie.Activate();
		}
		
		if(explodingCar != null)
		{
			explodingCar.Activate();
		}
		gameObject.SetActive(true);

		//Slicing Reset
		if(slicer!=null)
			slicer.Reset();
		else if(rb != null) {
			// Without a Slicer, gravity switched on by an earlier hit is switched off again for
			// reuse.
			rb.useGravity = false;
		}	

		
		isAlreadyCollided = false;
		isSpotted = false;

		
		//FX
		if(SFX!=null)
			SFX.Play();

		enabled = true;
	}

	/// <summary>
	/// Only meteors respond to this step, which is separate from Activate.
	/// </summary>
	public void LateActivate()
	{
		if(meteor != null)
			meteor.LateActivate();
	}
	
	public void Deactivate() {
		Deactivate(0);
	}

	public void Deactivate(float delay)
	{
		
		// Flags are cleared and effects stopped even for static objects. Moving, physics and
		// helper resets happen only for non-static ones.
		enabled = false;
		isActive = false;


		if(SFX!=null)
			SFX.Stop();
		if(FX.Length>0) {
			foreach(ParticleSystem fx in FX) {
				fx.Stop();
			}
		}
		
		if(isStatic)
		{
			return;
		}

		if(!isFixPosition)
		{
			// A delayed move is skipped if the object was reactivated in the meantime, so a reused
			// object is not pulled away. Y is kept in both paths.
			if(delay>0)
			{
				Util.CallWithDelay(delay, ()=>{
					if(isActive)
						return;
					tr.position = new Vector3(-10000, tr.position.y, -10000);
				});
			}
			else
				tr.position = new Vector3(-10000, tr.position.y, -10000);
		}
		
		if(_collider!=null)
			this._collider.enabled = false;
		
		if (rb!=null) {
			rb.useGravity = false;
			rb.velocity = Vector3.zero;
			rb.angularVelocity = Vector3.zero;
		}

		//Slicing Reset
		if(slicer!=null)
			slicer.Reset();
		
		
		if(zombie != null)
		{
			zombie.Deactivate();
		}
		
		if(explodingCar != null)
		{
			explodingCar.Deactivate();
		}

		if(meteor != null)
			meteor.Deactivate();
		
		isAlreadyCollided = false;

		// Animations and coin rotation stay off until OnSpotted turns them on.
		if(animations!= null)
		{
			foreach(Animation a in animations) {
				a.enabled = false;
			}
		}
		if(coinAnim!=null) {
			coinAnim.enabled = false;
		}
	}


	public void ActivateCollider()
	{
		if(isColliderAlreadyDeactivated)
			return;
		// There is no null check, so this needs a collider found in Awake.
		_collider.enabled = true;
	}
	
	public void DeactivateCollider() 
	{
		_collider.enabled = false;
		isColliderAlreadyDeactivated = true;
	}

	public void OnSpotted()
	{
		isSpotted = true;
		
		//FX
		if(FX.Length>0) {
			foreach(ParticleSystem fx in FX) {
				fx.Play(true);
			}
		}
		
		if(zombie != null)
		{
			zombie.OnSpotted();
		}

		//Enable animations(for coins only at this time)
		if(animations!= null)
		{
			foreach(Animation a in animations) {
				a.enabled = true;
			}
		}
		if(coinAnim!=null) {
			coinAnim.enabled = true;
		}

	}

	public void OnHit()
	{
		
		if (!isActive) 
			return;
		// Roadblocks are marked inactive without Deactivate. They stay in place or fall with
		// gravity, and later hits and collisions are ignored. Zombies delegate to their helper,
		// and anything else is removed at once.
		if (type >= eType.MIN_ROADBLOCK && type <= eType.MAX_ROADBLOCK)
		{
			isActive = false;
			
			if(rb != null)
			{
				rb.useGravity = true;
			}

			SoundManager.Instance.playCarHitSounds();

		}
		else if(zombie != null)
		{
			zombie.OnHit();
		}
		else 
		{
			Deactivate();
		}

	}
	
	public void OnExploded(float intensity, Vector3 center)
	{
		if (!isActive) 
			return;
		// Exclusive bounds mean only explosive qualifies here. roadblock_explodingbarrel equals
		// MIN_EXPLOSIVE and is left out.
		if(type > eType.MIN_EXPLOSIVE && type < eType.MAX_EXPLOSIVE)
		{
			Deactivate();

			//Particle
			ParticleManager.Instance.MakeParticle(ParticleManager.eParticleType.fxGroundExplosion, tr.position, 2f);

			//Sound
			SoundManager.Instance.Play2DSound(SoundManager.eSounds.Ingame_ExplosionBig, tr, 0.5f);

			Missions.OnEvent(Missions.eMissionType.BlowUpBarrel, 1);
		}
		  			
		// The slicer and zombie steps run for any type, including one just deactivated above.
		if(slicer!=null) {
			slicer.SetHit();
			DeactivateCollider();
		}
		
		if(zombie != null) {
			zombie.OnShot(1000, center);
		}
		
	}
	
	public RoadObject getParent()
	{
		Transform parentTransform = tr.parent;

		if(parentTransform != null)
		{
			RoadObject parent = parentTransform.GetComponent<RoadObject>();
			
			return parent;
		}

		return null;
	}

	void OnCollisionEnter(Collision collision)
	{	
		// Vehicle contact needs an exact tag match, while striker and powerup sources match by tag
		// substring.
		OnCollided(
			collision.collider.gameObject.tag == "Vehicle", 
			false,
			collision.collider.gameObject.tag.Contains("RoadObjectType_Zombie_striker"),
		    collision.collider.gameObject.tag.Contains("RoadObjectType_Powerup"));
	}

	void OnTriggerEnter(Collider collider)
	{
		// While active, a near-miss trigger only reports the type number as a mission event and
		// skips the collision path.
		if (isActive && collider.gameObject.tag == "NearMissTrigger") {
			Missions.OnEvent(Missions.eMissionType.NearMiss, (int)type);
		}
		else
		{	
			OnCollided(
				collider.gameObject.tag == "Vehicle", 
				collider.gameObject.tag == "Flamethrower",
				collider.gameObject.tag.Contains("RoadObjectType_Zombie_striker"),
				collider.gameObject.tag.Contains("RoadObjectType_Powerup"));

			// Layer 21 contacts fling the rigidbody even when the object is inactive. The force is
			// a random 20000–40000 along a mostly backward and upward direction, tilted by the x
			// offset from the other object. A random torque impulse is added. Example: an offset
			// of x 2 gives an x component of 0.6 before normalizing.
			if(collider.gameObject.layer == 21)
			{
				if(rb != null) {								
					Vector3 signX = tr.position - collider.gameObject.transform.position;
					
					rb.WakeUp ();		
					rb.useGravity = true;
					rb.AddForce (Random.Range(20000f, 40000f) * 
					             new Vector3 (signX.x * 0.3f, Random.Range (0.25f, 0.7f), -1).normalized);
					rb.AddTorque(1500000 * 
					             new Vector3 (Random.Range(-1f,1f), signX.x, Random.Range(-1f,1f)), 
					             ForceMode.Impulse);
				}
			}
		}
	}

	void OnCollided(bool withVehicle, bool withFlameThrower, bool withStriker = false, bool withPowerup = false)
	{
		
		if (!isActive) 
			return;

		// Vehicle contact is handled once per activation; later vehicle contacts return here.
		if(withVehicle)
		{
			if(isAlreadyCollided)
			{
				return;
			}
			else
			{
				isAlreadyCollided = true;

			}		
		}
		
		// Strikers ignore powerups and powerups ignore strikers, so neither consumes the other.
		if(type == eType.zombie_striker && withPowerup)
		{
			return;
		}
		if (withStriker && type >= eType.MIN_POWERUP && type <= eType.MAX_POWERUP) {
			return;
		}

		if(slicer!=null) {
			slicer.SetHit();
			DeactivateCollider();
		}

		if(withVehicle)
		{
			Gamelogic.Instance.gameMode.vehicle.OnCollideWithRoadObject(this);
		}
		
		if(zombie != null)
		{						
			// A flamethrower burns the zombie. A striker is hit only by the vehicle, and other
			// zombies by any contact.
			if(withFlameThrower) {
				zombie.Burn();
			} else if(withVehicle || type != eType.zombie_striker) {
				zombie.OnHit();
			}
		}
		else if(type >= eType.MIN_ROADBLOCK && type <= eType.MAX_ROADBLOCK)
		{
			if(rb!=null)
			{
				rb.useGravity = true;
			}

			SoundManager.Instance.playCarHitSounds();

		}
		else 
		{
			Deactivate();
		}
	}
}
