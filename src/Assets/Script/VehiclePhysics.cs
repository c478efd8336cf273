/*
 * Moves the car forward along +z each frame at a speed that eases toward a target, and sideways
 * from steering plus zombie drift, clamped to the current road width. Init sets the upgraded
 * limits and clears every state flag, but the car stays still until Wakeup or Revive marks it
 * awake. Callers change its state through the public methods: nitro, running out of fuel or
 * armour, the fuel explosion and entering missing road. While it is falling, gravity pulls it down
 * and steering is ignored, and nothing moves while the game mode is paused.
 */
using UnityEngine;

public class VehiclePhysics : MonoBehaviour {

	public float currentSpeed;
	public ParticleSystem fxCraterFire;

	Vehicle.VehicleParams vParams;
	float maxSpeed;
	float acceleration;
	float steer;
	float fallSpeed;
	int zombieDrift;
	bool isAwake;
	bool isNitro;
	bool isOutOfFuel;
	bool isWrecked;
	bool isFalling;

	void Awake() {
		if(rigidbody != null) rigidbody.isKinematic = true;
	}

	public void Init(Vehicle.VehicleParams p, int engineUpgrade) {
		vParams = p;
		// Each engine upgrade adds 3% top speed and 5% acceleration; a maxSpeed of 40 with upgrade
		// 2 gives 40 × 1.06 = 42.4.
		maxSpeed = p.maxSpeed * (1f + engineUpgrade * 0.03f);
		acceleration = p.acceleration * (1f + engineUpgrade * 0.05f);
		currentSpeed = 0;
		steer = 0;
		isAwake = isNitro = isOutOfFuel = isWrecked = isFalling = false;
	}

	public void SetInput(float s) {
		steer = Mathf.Clamp(s, -1f, 1f);
	}

	void Update() {
		if(!isAwake || vParams == null || Gamelogic.GameMode() != null && Gamelogic.GameMode().State == GameMode.eState.paused)
			return;

		float dt = Time.deltaTime;
		if(isOutOfFuel || isWrecked) {
			// A wrecked car brakes at 30 units/s² and an empty one coasts down at 8, both to a
			// stop.
			currentSpeed = Mathf.MoveTowards(currentSpeed, 0, (isWrecked ? 30f : 8f) * dt);
		} else {
			// Nitro raises the target to 1.4 × maxSpeed and reaches it with 4 × acceleration.
			currentSpeed = Mathf.MoveTowards(currentSpeed, maxSpeed * (isNitro ? 1.4f : 1f), acceleration * (isNitro ? 4f : 1f) * dt);
		}

		Vector3 pos = transform.position;
		pos.z += currentSpeed * dt;
		if(isFalling) {
			fallSpeed += 9.81f * dt;
			pos.y -= fallSpeed * dt;
		} else if(!isWrecked && !isOutOfFuel) {
			// Full steer (±1) moves sideways at turnSpeed × 8 per second, plus the zombie drift.
			pos.x += (steer * vParams.turnSpeed * 8f + zombieDrift) * dt;
			float w = Gamelogic.GameMode() != null && Gamelogic.GameMode().roadGenerator != null ? Gamelogic.GameMode().roadGenerator.GetCurrentRoadWidth() : 0;
			// A width of 0, or no road generator, leaves x unclamped.
			if(w > 0) pos.x = Mathf.Clamp(pos.x, -w, w);
			transform.rotation = Quaternion.Euler(0, steer * vParams.maxTurnAngle * 0.5f, 0);
		}
		transform.position = pos;
	}

	public void SPM_Fokozat(bool on) {
		isNitro = on;
	}

	public void Slowdown(float factor) {
		currentSpeed *= 1f - Mathf.Clamp01(factor);
	}

	public void OutOfFuel() {
		isOutOfFuel = true;
		steer = 0;
	}

	public void OutOfArmor() {
		isWrecked = true;
		steer = 0;
	}

	public void OutOfFuelExplosion() {
		isWrecked = true;
		currentSpeed = 0;
	}

	public void OnMissingRoadEntered() {
		// fallSpeed resets only on the first entry, so a second trigger mid-fall keeps the speed
		// built up.
		if(!isFalling) fallSpeed = 0;
		isFalling = true;
	}

	public void Revive() {
		isOutOfFuel = isWrecked = isFalling = false;
		isAwake = true;
	}

	public void Sleep() {
		isAwake = false;
	}

	public void Wakeup() {
		isAwake = true;
	}

	public void SetZombiesOnCar(int[] zombies) {
		// Only the first two counts are read; {0, 2} gives a drift of +2.
		zombieDrift = zombies[1] - zombies[0];
	}

	public void clearSkidMarks() {
	}

	public void PlayCraterFireFX() {
		if(fxCraterFire != null) fxCraterFire.Play();
	}
}
