/*
 * Activates one randomly chosen child and deactivates the rest; with no children nothing changes.
 */
using UnityEngine;

public class ObjectRandomizer : MonoBehaviour {

	public void Randomize() {
		int n = transform.childCount;
		if(n == 0)
			return;
		int shown = Random.Range(0, n);
		for(int i = 0; i < n; i++)
			transform.GetChild(i).gameObject.SetActive(i == shown);
	}
}
