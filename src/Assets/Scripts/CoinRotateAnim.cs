/*
 * Spins the object about its own vertical axis at speed degrees per second.
 */
using UnityEngine;

public class CoinRotateAnim : MonoBehaviour {

	public float speed = 180f;

	void Update() {
		transform.Rotate(0, speed * Time.deltaTime, 0);
	}
}
