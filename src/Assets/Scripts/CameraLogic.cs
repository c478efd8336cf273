/*
 * Keeps the camera on the vehicle given to AttachToVehicle, in LateUpdate so it reads the car's
 * position after the car has moved. In start-game mode it sits at a fixed offset looking at the
 * car; otherwise it uses the vehicle's camera offset and angle, enlarged in beast mode, plus a
 * vertical shake that decays over time.
 */
using UnityEngine;

public class CameraLogic : MonoBehaviour {

	public static CameraLogic Instance;

	public Vector3 startGameOffset = new Vector3(4f, 2f, 9f);

	Vehicle vehicle;
	bool isStartGameMode;
	bool isBeastMode;
	float shake;
	float fovDefault;

	void Awake() {
		Instance = this;
		Camera cam = GetComponent<Camera>();
		// fovDefault stays 0 without a Camera, which turns off the field-of-view easing.
		if(cam != null) fovDefault = cam.fieldOfView;
	}

	public void AttachToVehicle(Vehicle v) {
		vehicle = v;
	}

	public void SetStartGameMode(bool on) {
		isStartGameMode = on;
	}

	public void SetBeastMode(bool on) {
		isBeastMode = on;
	}

	public void ShakeImpulse(float amount) {
		shake += amount;
	}

	void LateUpdate() {
		if(vehicle == null)
			return;

		Vector3 target = vehicle.transform.position;
		if(isStartGameMode) {
			transform.position = target + startGameOffset;
			transform.LookAt(target);
		} else {
			Vector3 offset = vehicle.vParams.cameraOffset * (isBeastMode ? 1.15f : 1f);
			// The camera follows only 70% of the car's sideways move and stops dropping at y = −2
			// when the car falls.
			transform.position = new Vector3(target.x * 0.7f, Mathf.Max(target.y, -2f), target.z) + offset
				+ Vector3.up * Mathf.Sin(Time.time * 60f) * shake * 20f;
			transform.rotation = Quaternion.Euler(vehicle.vParams.cameraAngle, 0, 0);
		}

		Camera cam = GetComponent<Camera>();
		if(cam != null && fovDefault > 0) cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, fovDefault * (isBeastMode ? 1.2f : 1f), Time.deltaTime * 3f);
		// Shake falls by 0.1 per second, so an impulse of 0.2 lasts 2 s.
		shake = Mathf.MoveTowards(shake, 0, Time.deltaTime * 0.1f);
	}
}
