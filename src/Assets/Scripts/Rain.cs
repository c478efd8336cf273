/*
 * Every frame after updates, places this object 20 units ahead of the main camera at ground
 * height, pushed ahead in the direction the camera is moving.
 */
using UnityEngine;

public class Rain : MonoBehaviour {

	Vector3 camPos;
	Vector3 pos;
	Vector3 vel;

	void LateUpdate()
	{
		vel = Camera.main.transform.position - camPos;
		camPos = Camera.main.transform.position;
		pos = camPos + Vector3.forward * 20f + Quaternion.Euler(0, Camera.main.transform.localEulerAngles.y, 0) * vel * 100f;
		pos.y = 0;
		transform.position = pos;
	}
}
