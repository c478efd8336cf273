/*
 * While Rotate is set, orbits the object around pivot about the world up axis at speed degrees per
 * second.
 */
using UnityEngine;

public class GarageCamera : MonoBehaviour {

	public bool Rotate;
	public Vector3 pivot = Vector3.zero;
	public float speed = 10f;

	void Update() {
		if(Rotate)
			transform.RotateAround(pivot, Vector3.up, speed * Time.deltaTime);
	}
}
