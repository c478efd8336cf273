/*
 * Plays the start scenery's animations for a vehicle, then hides this object once that vehicle is
 * more than 100 units past it along z.
 */
using UnityEngine;

public class StartGameScene : MonoBehaviour {

	Vehicle vehicle;

	public void Action(Vehicle v) {
		vehicle = v;
		if(CameraLogic.Instance != null) CameraLogic.Instance.SetStartGameMode(false);
		foreach(Animation a in GetComponentsInChildren<Animation>())
			a.Play();
		CGame.menuLayer.SetHUDStartGame();
	}

	void Update() {
		if(vehicle != null && vehicle.transform.position.z > transform.position.z + 100f)
		{
			vehicle = null;
			gameObject.SetActive(false);
		}
	}
}
