/*
 * Streams road segments ahead of the player from a fixed pool and drives the global road bend.
 * Init builds the pool once from Resources, places two segments end to end and resets the bend.
 * After that, SetDistanceTaken is fed the distance travelled. It recycles the front segment once
 * the player has passed it and blends the bend between two targets. GenerateRoad picks an idle
 * segment using the type rules and weighted chance. DeInit parks the active segments so Init can
 * run again.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class RoadGenerator : MonoBehaviour {

	public Transform poolObject;

	public string[] roadTypePaths;

	private List<Road> roads = new List<Road>();
	private List<Road> activeRoads = new List<Road>();

	public const float ROAD_DIFF_STEP = 700f;

	/// <summary>
	/// These getters read activeRoads[0], the segment being driven on. Init must have run so that
	/// the list is not empty.
	/// </summary>
	public int GetCurrentRoadPatternId() {
		return activeRoads [0].currentPatternId;
	}

	public float GetCurrentRoadWidth() {
		return activeRoads [0].width;
	}

	public Road.eType GetCurrentRoadType() {
		return activeRoads [0].type;
	}
		
	Vector4 roadCurve1;
	Vector4 roadCurve2;
	float roadCurveStartedDistance;

	RoadControll roadControll;
	Road roadLast;

	public void Init () {
		// The pool is built only on the first Init, and later calls reuse it. Listed types get one
		// instance each. tunnel_long and MAX keep max 0, so they get none.
		if(roads.Count == 0) {
			foreach (string path in roadTypePaths) {
				Road road = Resources.Load<Road>(path);
				int max = 0;
				switch(road.type) {
					case Road.eType.urban:
						max = 1;
						break;
					case Road.eType.urban_crater:
						max = 1;
						break;
					case Road.eType.urban_cross:
						max = 1;
						break;
					case Road.eType.bridge:
						max = 1;
						break;
					case Road.eType.tunnel:
						max = 1;
						break;
				}
				for(int i=0; i<max; i++) {
					Road newRoad = Instantiate(road) as Road;
					newRoad.transform.parent = poolObject;
					newRoad.transform.localPosition = Vector3.zero;
					newRoad.Deactivate();
					roads.Add(newRoad);
				}
				Resources.UnloadUnusedAssets();
			}

			roadControll = GameObject.Find("CGame").GetComponent<RoadControll>();
		}

		distance = 0;

		lastTunnelDistance = 0;
		activeRoads.Add(GenerateRoad(Vector3.zero));
		// The second GenerateRoad skips roadLast and every active segment.
		roadLast = activeRoads[0];
		activeRoads.Add(GenerateRoad(Vector3.forward*activeRoads[0].length));

		roadCurve1 = Vector4.zero;
		roadCurve2 = new Vector4(Random.Range(-6.0f, 6.0f), Random.Range(-3.0f, 3.0f), 0, 0);
		roadCurveStartedDistance = 0f;

		roadControll.Direction = roadCurve1;
	}
	
	public void DeInit () {
		for(int i = 0; i < activeRoads.Count; i++) {
			activeRoads[i].Deactivate();
		}
		activeRoads.Clear();
	}

	float distance;
	float lastTunnelDistance;

	public void SetDistanceTaken(float d) {
		distance = d;
			
		// The front segment is recycled once the player is 20 units past its end. Example: a
		// segment at z 0 with length 100 is recycled when distance reaches 120.
		if(distance - activeRoads[0].transform.position.z >= activeRoads[0].length + 20f) {
			// The passed segment is remembered so that GenerateRoad does not reuse it for the very
			// next placement, even though it is now inactive.
			roadLast = activeRoads[0];
			activeRoads[0].Deactivate();
			activeRoads.RemoveAt(0);

			float activeRoadLength = 0f;

			// Starting at 1 counts only the segments beyond the new front one. The do-while adds
			// at least one segment, then keeps adding until that total reaches 200. Example: one
			// remaining extra segment of length 100 plus one new segment of 100 stops the loop.
			for(int i = 1; i < activeRoads.Count; i++) {
				activeRoadLength += activeRoads[i].length;
			}

			do
			{
				activeRoads.Add(GenerateRoad(activeRoads[activeRoads.Count-1].transform.position + Vector3.forward*activeRoads[activeRoads.Count-1].length));
				activeRoadLength += activeRoads[activeRoads.Count-1].length;
			} while(activeRoadLength < 200.0f);
		}

		// A new bend leg starts every 500 units. The old target becomes the start. The new target
		// is flat with a 30% chance. Otherwise it is the old target plus a random step, clamped to
		// x in [-6,6] and y in [-3,3].
		if(d - roadCurveStartedDistance > 500f)
		{
			roadCurve1 = roadCurve2;
			
			if(Random.value < 0.3f)
			{
				roadCurve2 = Vector4.zero;
			}
			else
			{
				roadCurve2 += new Vector4(Random.Range(-2.0f, 2.0f), Random.Range(-3.0f, 3.0f), 0, 0);
				roadCurve2.x = Mathf.Clamp(roadCurve2.x, -6.0f, 6.0f);
				roadCurve2.y = Mathf.Clamp(roadCurve2.y, -3.0f, 3.0f);
			}
		
			roadCurveStartedDistance = distance;
		}
		
		// Vector4.Lerp clamps t to [0,1], so the bend reaches its target 200 units into the leg
		// and holds it for the remaining 300. Example: 100 units in gives the halfway vector.
		roadControll.Direction = Vector4.Lerp(roadCurve1, roadCurve2, (distance - roadCurveStartedDistance)/200.0f);
	}

	Road GenerateRoad(Vector3 pos)
	{
		//Create Deactivated List;
		Dictionary<Road.eType, List<int>> deactivateds = new Dictionary<Road.eType, List<int>>();
		// Groups the pool indexes of idle segments by type, excluding roadLast.
		for (int i = 0; i < roads.Count; i++) {
			if(!roads[i].isActive && roads[i] != roadLast) {
				if(deactivateds.ContainsKey(roads[i].type)) {
					deactivateds[roads[i].type].Add(i);
				}
				else {
					deactivateds.Add(roads[i].type, new List<int>{i});
				}
			}
		}

		// Type defaults to urban. Branches are tested in order against the same rand, and a failed
		// condition falls through. Example: with rand 0.3, distance 2000 and no idle urban_cross,
		// crater needs more than 2500, so bridge is chosen. Tunnels also need 2000 units since the
		// last tunnel.
		Road.eType type = Road.eType.urban;
		float rand = Random.value;

		if (rand < 0.4f && distance > 1000 && deactivateds.ContainsKey(Road.eType.urban_cross)) {
			type =  Road.eType.urban_cross;
		}
		else if (rand < 0.6f && distance > 2500 && deactivateds.ContainsKey(Road.eType.urban_crater)) {
			type =  Road.eType.urban_crater;
		}
		else if (rand < 0.8f && distance > 1500 && deactivateds.ContainsKey(Road.eType.bridge)) {
			type =  Road.eType.bridge;
		}
		else if (rand < 1f && distance > 4000 && deactivateds.ContainsKey(Road.eType.tunnel) && lastTunnelDistance + 2000f < distance) {
			type =  Road.eType.tunnel;
			lastTunnelDistance = distance;
		}

		float all = 0;
		float randChance = 0;
		
		// Weighted pick: sum the chances, draw in [0, all), and take the first segment whose
		// running sum exceeds the draw. Example: with chances 100 and 50, a draw of 120 picks the
		// second.
		for (int i = 0; i < deactivateds[type].Count; i++) {
			all += roads[deactivateds[type][i]].chance;
		}
		rand = Random.Range(0, all);

		Road target = null;
		for (int i = 0; i < deactivateds[type].Count; i++) {
			randChance += roads[deactivateds[type][i]].chance;
			if(rand < randChance) {
				target = roads[deactivateds[type][i]];
				break;
			}
		}

		// Covers the case where no running sum exceeded the draw. For example, all chances 0 make
		// the draw 0, and 0 < 0 never matches. The segment is then picked uniformly.
		if(target == null) {
			target = roads[deactivateds[type][Random.Range(0, deactivateds[type].Count)]];
		}

		target.transform.position = pos;
		target.Activate();

		return target;
	}

}
