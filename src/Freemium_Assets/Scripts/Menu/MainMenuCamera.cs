using UnityEngine;

public class MainMenuCamera : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Starts at a random angle of 40 to 70 degrees around the world origin, so the view
		// differs on each launch.
		transform.RotateAround(Vector3.zero, Vector3.down, Random.Range(40f,70f));
	}
	
	// Update is called once per frame
	void Update () {
		// Turns about one degree per second, whatever the frame rate.
		transform.RotateAround(Vector3.zero, Vector3.down, Time.deltaTime);
	}
}
