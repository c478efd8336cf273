/*
 * Holds a pattern's id and difficulty and draws its faint outline in the editor.
 */
using UnityEngine;

public class RoadObjectPattern : MonoBehaviour
{
	public int id;
	public int difficulty;

	void OnDrawGizmos()
	{
		Gizmos.color = new Color(1, 1, 1, 0.1f);

		Gizmos.DrawWireCube(transform.position, new Vector3(12, 1, 392));
	}
}
