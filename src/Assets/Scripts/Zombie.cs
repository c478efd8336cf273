/*
 * Per-zombie behaviour for a road object; it is not a MonoBehaviour, so its update methods run
 * only when called from outside. After Activate, Update makes a spotted zombie walk sideways
 * toward the vehicle's x, or lets a jumper latch onto the vehicle for three seconds, and
 * LateUpdate pins a latched zombie beside it. Hits, shots and burning end in Kill, which detaches
 * it from the vehicle, counts the kill and deactivates the road object.
 */
using UnityEngine;

public class Zombie {

	public bool isStorming;

	RoadObject roadObject;
	bool isDead;
	int health;
	int side;
	float stormEndTime;

	public Zombie(RoadObject ro) {
		roadObject = ro;
	}

	Vehicle GetVehicle() {
		return Gamelogic.GameMode() != null ? Gamelogic.GameMode().vehicle : null;
	}

	public void Activate() {
		isDead = false;
		isStorming = false;
		health = roadObject.type == RoadObject.eType.zombie_patientzero ? 300 : 100;
	}

	public void Deactivate() {
		if(isStorming) {
			isStorming = false;
			Vehicle v = GetVehicle();
			if(v != null) v.OnZombieJumpedOff(side);
		}
	}

	public void OnSpotted() {
	}

	public void Update() {
		Vehicle v = GetVehicle();
		if(isDead || !roadObject.isSpotted || v == null || Gamelogic.GameMode().State == GameMode.eState.paused)
			return;

		if(isStorming) {
			if(Time.time > stormEndTime || !v.GetAlive)
				Kill();
			return;
		}

		Transform tr = roadObject.transform;
		float dz = tr.position.z - v.transform.position.z;
		// A jumper latches on when it is between 0 and 6 units ahead of a living vehicle; side 0
		// means it is left of the vehicle (smaller x), 1 right.
		if(roadObject.type == RoadObject.eType.zombie_jumper && dz > 0 && dz < 6f && v.GetAlive) {
			isStorming = true;
			side = tr.position.x < v.transform.position.x ? 0 : 1;
			stormEndTime = Time.time + 3f;
			v.OnZombieJumpedOn(side);
			return;
		}

		float walkSpeed = roadObject.type == RoadObject.eType.zombie_striker ? 4f : 1.5f;
		tr.position = new Vector3(Mathf.MoveTowards(tr.position.x, v.transform.position.x, walkSpeed * Time.deltaTime), tr.position.y, tr.position.z);
	}

	public void LateUpdate() {
		Vehicle v = GetVehicle();
		if(isStorming && v != null)
			roadObject.transform.position = v.transform.position + new Vector3(side == 0 ? -0.8f : 0.8f, 1.2f, 0);
	}

	public void OnHit() {
		if(isDead || isStorming)
			return;
		Missions.OnEvent(Missions.eMissionType.HitZombie, 1);
		Vehicle v = GetVehicle();
		if(v != null && !v.GetAlive)
			Missions.OnEvent(Missions.eMissionType.HitZombiesAfterDie, 1);
		Kill();
	}

	public void OnShot(int damage, Vector3 from) {
		if(isDead)
			return;
		health -= damage;
		if(health <= 0)
			Kill();
	}

	public void Burn() {
		// Burn deals exactly the remaining health, so a living zombie dies in one call.
		OnShot(health, roadObject.transform.position);
	}

	void Kill() {
		// isDead is set first, so any later hit, shot or update returns early.
		isDead = true;
		Deactivate();
		if(Gamelogic.GameMode() != null)
			Gamelogic.GameMode().AddKill();
		Missions.OnEvent(Missions.eMissionType.KillZombie_AnyType, 1);
		roadObject.Deactivate();
	}
}
