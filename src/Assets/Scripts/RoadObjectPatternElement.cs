/*
 * Per-element spawn settings read by the generator: type, roll chance and full-roadblock group.
 */
using UnityEngine;
[ExecuteInEditMode]
public class RoadObjectPatternElement : MonoBehaviour
{
	public RoadObject.eType type = RoadObject.eType.zombie_normal;
	public float chance = 1;

	public int fullRoadBlockIdForThisObject;

	float t;
}
