/*
 * Spawns, pools and retires the obstacles, zombies and pickups placed along the road as the player
 * advances in z. Awake builds a pool of prefab instances per type and reads the global patterns
 * from the scene. Init picks the level's difficulty table and lays the first pattern, and the game
 * then reports progress through SetDistanceTaken. Patterns become a queue of pending spawns. Every
 * tenth of a second, entries within 200 units ahead are taken from the pool, and active objects
 * are deactivated, armed or marked by their z relative to distance.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class RoadObjectGenerator : MonoBehaviour
{
	/// <summary>
	/// Pool settings per type: Awake makes startCount instances, each from a random entry of paths
	/// loaded through Resources, so paths needs at least one entry whenever instances are made.
	/// </summary>
	[System.Serializable]
	public class ObjectPoolItem
	{
		public RoadObject.eType type;
		public int startCount;
		public List<string> paths;
		[HideInInspector]
		public List<RoadObject> objects = new List<RoadObject>();
	}


    public List<ObjectPoolItem> objectPoolItems;
	public Transform poolObject;
	public Transform globalPatternsParent;

	public bool useGlobalPatterns = true;
	public float globalPatternsLength = 500;
	/// <summary>
	/// Start z of the next global pattern; Update keeps it at least two pattern lengths past
	/// distance.
	/// </summary>
	float globalPatternsDistanceNext = 0;


	public static RoadObjectGenerator instance;    

	/// <summary>
	/// Every pooled instance grouped by type; GenerateRoadObject takes free ones from here and adds
	/// to it when the pool grows.
	/// </summary>
	Dictionary<RoadObject.eType, List<RoadObject>> roadObjectByType = new Dictionary<RoadObject.eType, List<RoadObject>>();
	List<RoadObject> roadObjectList = new List<RoadObject>();

	float distance;
	
	float checkFrustumTime;
	/// <summary>
	/// -1 marks the easy city start; otherwise 0 to 3, an index into
	/// minRandomPatternsPerDifficulty.
	/// </summary>
	int difficulty;
	[HideInInspector]
	public bool hasExtraChancePowerups;
	/// <summary>
	/// Time.time before which no new full roadblock group may begin.
	/// </summary>
	float nextRoadBlockTime = 0f;	

	int genI;
	RoadObjectToGenerate rog;
	
	/// <summary>
	/// Pending spawns, filled by GeneratePatternObjects and drained by UpdateRoadObjectsLogic once
	/// the player is within 200 units.
	/// </summary>
	List<RoadObjectToGenerate> roadObjectsToGenerate = new List<RoadObjectToGenerate>();

	[HideInInspector]
	public List<Road.RoadObjectPatternInfo> globalPatterns = new List<Road.RoadObjectPatternInfo>();

	/// <summary>
	/// Instances whose type lies strictly between MIN_ZOMBIE and MAX_ZOMBIE; this list and
	/// explosiveList also get each instance added when the pool grows.
	/// </summary>
	[HideInInspector]
	public List<RoadObject> zombieList = new List<RoadObject>();
	[HideInInspector]
	public List<RoadObject> explosiveList = new List<RoadObject>();

	Dictionary<RoadObject.eType, int> debugMax = new Dictionary<RoadObject.eType, int>();

	/// <summary>
	/// Fewest candidate patterns GetRandomGoodPattern gathers before choosing, for difficulty 0 to
	/// 3.
	/// </summary>
	int[] minRandomPatternsPerDifficulty = new int[] {
		1, 5, 10, 15
	};

	//Desert
	private static int[] difficulty_distances_desert = new int[]{ 0, 500, 2500, 7000, int.MaxValue };
	
	//City
	private static int[] difficulty_distances_city = new int[]{ 0, 500, 1500, 8000, int.MaxValue };

	//Winter
	private static int[] difficulty_distances_winter = new int[]{ 0, 500, 1000, 6000, int.MaxValue };

	/// <summary>
	/// Distance thresholds for the current level: difficulty is the highest index whose value
	/// distance has reached.
	/// </summary>
	int[] difficulty_distances;

	/// <summary>
	/// Must run after Init, which picks the table. Example in the desert at 3000: scanning down,
	/// 7000 is not reached but 2500 is, giving 2. In the city up to day 10, the first 300 units
	/// stay at -1. The result is capped at 3.
	/// </summary>
	public void SetDistanceTaken(float d)
	{
		distance = d;

		//City
		if (CGame.Instance.player.Day <= 10 && Application.loadedLevel == (int)Game.eLevel.CITY && distance < 300)
		{
			difficulty = -1;
		}
		else
		{
			difficulty = 0;
			for (int i = difficulty_distances.Length - 1; i >= 0; i--)
			{
				if (distance >= difficulty_distances[i])
				{
					difficulty = i;
					break;
				}
			}
		}

		if (difficulty > 3)
		{
			difficulty = 3;
		}
		
	}

	/// <summary>
	/// For each pool item, startCount instances are parented under poolObject and registered by
	/// type, in the flat list and, by exclusive enum ranges, in the zombie and explosive lists.
	/// Unreferenced assets are then unloaded and the global patterns read.
	/// </summary>
	void Awake()
	{
		instance = this;

		Transform t;
		RoadObject ro;

		foreach (ObjectPoolItem opi in objectPoolItems)
		{
			for (int i = 0; i < opi.startCount; i++)
			{
				t = Instantiate(Resources.Load<Transform>(opi.paths[Random.Range(0, opi.paths.Count)])) as Transform;
				t.parent = poolObject;
				ro = t.GetComponent<RoadObject>();

				if (!roadObjectByType.ContainsKey(opi.type))
				{
					roadObjectByType.Add(opi.type, new List<RoadObject>() { ro });
				}
				else
				{
					roadObjectByType[opi.type].Add(ro);
				}


				roadObjectList.Add(ro);

				if (ro.type > RoadObject.eType.MIN_ZOMBIE && ro.type < RoadObject.eType.MAX_ZOMBIE)
				{
					zombieList.Add(ro);
				}

				if (ro.type > RoadObject.eType.MIN_EXPLOSIVE && ro.type < RoadObject.eType.MAX_EXPLOSIVE)
				{
					explosiveList.Add(ro);
				}
			}
		}

		Resources.UnloadUnusedAssets();

		SetGlobalPatterns ();
	}

	/// <summary>
	/// Each active child of globalPatternsParent becomes a record with the id and difficulty of its
	/// RoadObjectPattern and one entry per child element; inactive children are skipped, and a
	/// missing parent leaves the list empty.
	/// </summary>
	void SetGlobalPatterns()
	{
		Transform patternsParent = globalPatternsParent;

		if (patternsParent != null) {
			Road.RoadObjectPatternInfo info;
			Transform patternTransform;
			int childCount = patternsParent.childCount;
			for (int i=0; i<childCount; i++)
			{
				info = new Road.RoadObjectPatternInfo();
				patternTransform = patternsParent.GetChild(i);

				if (!patternTransform.gameObject.activeSelf) {
					continue;
				}

				info.id = patternTransform.GetComponent<RoadObjectPattern>().id;
				info.difficulty = patternTransform.GetComponent<RoadObjectPattern>().difficulty;

				int pc = patternTransform.childCount;

				for (int j=0; j<pc; j++)
				{
					info.objects.Add(patternTransform.GetChild(j).GetComponent<RoadObjectPatternElement>());
				}

				globalPatterns.Add(info);
			}
		}
	}

	/// <summary>
	/// Resets per-run state: the city gives difficulty -1 through day 5, the level picks the
	/// distance table, and the more_powerups perk is recorded. With global patterns, the cursor
	/// returns to 0 and the first pattern is laid there.
	/// </summary>
	public void Init()
	{
		difficulty = 0;
		if (CGame.Instance.player.Day <= 5 && Application.loadedLevel == (int)Game.eLevel.CITY)
		{
			difficulty = -1;
		}


		if (Application.loadedLevel == (int)Game.eLevel.CITY)
		{
			difficulty_distances = difficulty_distances_city;
		}
		else if (Application.loadedLevel == (int)Game.eLevel.DESERT)
		{
			difficulty_distances = difficulty_distances_desert;
		}
		else if (Application.loadedLevel == (int)Game.eLevel.WINTER)
		{
			difficulty_distances = difficulty_distances_winter;
		}

		hasExtraChancePowerups = CGame.Instance.player.selectedPerkItemIds.Contains( PerkItem.eID.more_powerups );

		if (useGlobalPatterns)
		{
			globalPatternsDistanceNext = 0;

			CreateNewGlobalPattern ();
		}
	}	

	public void DeInit()
	{
		roadObjectsToGenerate.Clear();

		foreach (RoadObject ro in roadObjectList)
		{
			if (ro.isActive)
			{
				ro.Deactivate();
			}
		}
	}

	class RoadObjectToGenerate
	{
		public RoadObject.eType type;
		public Vector3 pos;
		public Quaternion rot;
	}

	class BurnedVehicle
	{
		public RoadObject.eType type;
		public Vector3 pos;
		public Quaternion rot;
	}

	/// <summary>
	/// Adds at most one global pattern per frame. Example with length 500: Init lays one at 0
	/// (cursor 500), and at distance 0 the next frame lays one at 500 (cursor 1000). If no pattern
	/// fits, the cursor stays and the attempt repeats next frame.
	/// </summary>
	void Update()
	{
		if (useGlobalPatterns)
		{
			if (globalPatternsDistanceNext < distance + globalPatternsLength*2)
			{
				CreateNewGlobalPattern();
			}
		}

		if (Gamelogic.GameMode().State != GameMode.eState.inprogress)
		{
			return;
		}

		UpdateRoadObjectsLogic();
	}

	void DEBUG_COUNTTYPE(RoadObject.eType type)
	{
		int count = 0;
		
		foreach (RoadObject ro in roadObjectByType[type])
		{
			if (ro.isActive)
			{
				count++;
			}
		}

		if (!debugMax.ContainsKey(type))
		{
			debugMax.Add(type, count);
		}

		if (count > debugMax[type])
		{
			debugMax[type] = count;
		}
	}

	void DEBUG_LISTTYPES()
	{
		if (debugMax.Count == 0)
		{
			return;
		}

		Debug.Log("# OF ACTIVE OBJECTS AT THE SAME TIME:");

		foreach (RoadObject.eType t in debugMax.Keys)
		{
			Debug.Log(t + ": " + debugMax[t]);
		}
	}

	/// <summary>
	/// First, queued entries within 200 units ahead are spawned. Then each active instance gets at
	/// most one action per tick, so arming the collider and OnSpotted fall on separate ticks.
	/// </summary>
	void UpdateRoadObjectsLogic()
	{
		checkFrustumTime += Time.deltaTime;

		if (checkFrustumTime > 0.1f)
		{
			checkFrustumTime = 0f;

			for (int i = 0; i < roadObjectsToGenerate.Count; i++)
			{
				rog = roadObjectsToGenerate[i];

				if (rog.pos.z < distance + 200)
				{
					RoadObject ro = GenerateRoadObject(rog.type);

					if (!ro.isFixPosition)
					{
						ro.transform.position = rog.pos;
						ro.transform.rotation = rog.rot;
					}

					ro.LateActivate();

					// Stepping i back keeps the entry that slid into slot i from being skipped.
					roadObjectsToGenerate.RemoveAt(i);

					i--;
				}
			}

			foreach (RoadObject ro in roadObjectList)
			{
				if (ro.isActive)
				{
					// An object more than 5 units behind, or 15 for zombie_jumper, goes back to
					// the pool unless canLiveBehind is set. Within 100 ahead, a disabled collider
					// is enabled, and within 150 ahead the object is marked spotted once.
					if (ro.transform.position.z < distance - ((ro.type == RoadObject.eType.zombie_jumper) ? 15 : 5) && !ro.canLiveBehind)
					{
						ro.Deactivate();
					}else
					if (ro.transform.position.z < distance + 100f && ro._collider != null && !ro._collider.enabled)
					{
						ro.ActivateCollider();
					}else
					if (ro.transform.position.z < distance + 150f && !(ro.isSpotted))
					{
						ro.OnSpotted();
					}
				}
			}
		}
	}

	/// <summary>
	/// Per-road spawning when global patterns are off: picks from the road's own patterns at zero
	/// offset. It then places one friend marker, on a random side 3 units past the road width, for
	/// the first record inside the road's z span that still needs showing.
	/// </summary>
	public void CreateNewPattern(Road r)
	{
		if (useGlobalPatterns)
		{
			return;
		}

		Road.RoadObjectPatternInfo p = GetRandomGoodPattern(r.patterns);

		if (p != null)
		{
			r.currentPatternId = p.id;

			GeneratePatternObjects(p, 0);
		}

		foreach (Score score in Gamelogic.GameMode().friendsDistanceRecord) 
		{
			if (r.transform.position.z < score.score) 
			{
				if (r.transform.position.z + r.length > score.score && Gamelogic.GameMode().NeedFriendDistanceRecordShowed(score)) 
				{
					RoadObject ro = GenerateRoadObject(RoadObject.eType.roadblock_friendmarker);
				
					if (ro != null) 
					{
						ro.transform.position = new Vector3(Mathf.Sign(Random.value - 0.5f) * (r.width + 3), 0, score.score);

						ro.GetComponent<FriendMarker>().DisplayFriend(score.friend.photo);

						break;
					}
				}
			}
		}
	}

	void CreateNewGlobalPattern()
	{
		if (!useGlobalPatterns)
		{
			return;
		}
		
		Road.RoadObjectPatternInfo p = GetRandomGoodPattern(globalPatterns);
		
		if (p != null)
		{
			GeneratePatternObjects(p, globalPatternsDistanceNext);
			globalPatternsDistanceNext += globalPatternsLength;
		}
	}

	/// <summary>
	/// For difficulty 0 to 3, patterns are gathered in rings of growing difficulty gap until the
	/// level's minimum is met or the gap reaches 9. Example at difficulty 2, needing 10: gap 0 adds
	/// level-2 patterns, and if fewer than 10, gap 1 adds levels 1 and 3. At -1, only exact matches
	/// count. If nothing is gathered, the method returns null.
	/// </summary>
	Road.RoadObjectPatternInfo GetRandomGoodPattern(List<Road.RoadObjectPatternInfo> patterns)
	{
		List<int> goodIds = new List<int>();
		
		if (difficulty >= 0)
		{
			int d = 0;

			do
			{
				for (int i = 0; i < patterns.Count; i++)
				{
					if (Mathf.Abs(patterns[i].difficulty - difficulty) == d)
					{
						goodIds.Add(i);
					}
				}
				
				if (goodIds.Count >= minRandomPatternsPerDifficulty[difficulty])
				{
					break;
				}

				d++;
			} while (d < 10);
		}
		else
		{
			for (int i=0; i<patterns.Count; i++)
			{
				if (patterns[i].difficulty == difficulty)
				{
					goodIds.Add(i);
				}
			}
		}

		if (goodIds.Count == 0)
		{
			return null;
		}

		return patterns[goodIds[Random.Range(0, goodIds.Count)]];
	}

	/// <summary>
	/// Rolls each pattern element and queues the survivors with posZOffset added to z; nothing is
	/// spawned here.
	/// </summary>
	void GeneratePatternObjects(Road.RoadObjectPatternInfo info, float posZOffset)
	{
		int debug = 0;
		RoadObjectPatternElement rope;
		int currentFullRoadBlockId = 0;
		float f;
		float extraBonus = 0f;
		
		float extraBonusDistanceStart = 10000;
		float extraBonusDistanceEnd = !hasExtraChancePowerups ? 22000 : 30000;
		
		// Ramps from 0 at distance 10000 to 1 at 22000, or 30000 with the perk; at 16000 without
		// it: 6000/12000 = 0.5.
		extraBonus = Mathf.Clamp01((distance - extraBonusDistanceStart)/(extraBonusDistanceEnd-extraBonusDistanceStart));

		for (int i=0; i<info.objects.Count; i++)
		{
			rope = info.objects[i];
			
			f = Random.value;
			
			bool isPowerup = (rope.type > RoadObject.eType.MIN_POWERUP && rope.type < RoadObject.eType.MAX_POWERUP);
			
			if (isPowerup)
			{
				// Re-rolled as 35% ammo, 35% fuel, 20% repair kit and 10% nitro. The chance is 0.1
				// to 0.18 times day/10 capped at 1, so day 5 gives 0.05 to 0.09. Both values are
				// written onto the shared element itself.
				if (rope.type == RoadObject.eType.powerup_ammo || rope.type == RoadObject.eType.powerup_nitro || rope.type == RoadObject.eType.powerup_fuel || rope.type == RoadObject.eType.powerup_repairkit)
				{
					float r = Random.value;
					if (r < 0.35f)
					{
						rope.type = RoadObject.eType.powerup_ammo;
					}else
						if (r < 0.70f)
					{
						rope.type = RoadObject.eType.powerup_fuel;
					}else
						if (r < 0.90f)
					{
						rope.type = RoadObject.eType.powerup_repairkit;
					}else
					{
						rope.type = RoadObject.eType.powerup_nitro;
					}
					
					rope.chance = Random.Range(0.1f, 0.18f) * Mathf.Clamp01( ((float)(CGame.Instance.player.Day)) / 10 );
				}

				//Desert
				if (Application.loadedLevel == (int)Game.eLevel.DESERT)
				{
					f -= 0.05f;
				}

				if (Application.loadedLevel == (int)Game.eLevel.WINTER)
				{
					f -= 0.1f;
				}

				//More powerups
				if (hasExtraChancePowerups)
				{
					f -= 0.15f;
				}
				
				//Extra chance for powerups
				f += extraBonus;
			}
			
			//No jumping zombies in the first days
			if (CGame.Instance.player.Day < 4 && rope.type == RoadObject.eType.zombie_jumper)
			{
				// A roll of 999 is never under a chance, so the type stays out until its day.
				f = 999;
			}

			if (CGame.Instance.player.Day < 7 && rope.type == RoadObject.eType.roadblock_explodingcar)
			{
				f = 999;
			}

			if (CGame.Instance.player.Day < 10 && rope.type == RoadObject.eType.zombie_striker)
			{
				f = 999;
			}
			
			// An element spawns only when its roll is below its chance, so lowering f makes it
			// likelier and raising it rarer.
			if (f < rope.chance)
			{
				RoadObject.eType objToGenerateType = rope.type;

				
				// A nonzero group id forms a full roadblock. There is none before distance 2000,
				// only the first picked group per pattern counts, and a new group starts only
				// after nextRoadBlockTime. Each accepted member pushes that time 10 to 30 s ahead.
				if (rope.fullRoadBlockIdForThisObject > 0)
				{
					if (distance < 2000)
					{
						continue;
					}

					if (currentFullRoadBlockId != 0 && rope.fullRoadBlockIdForThisObject != currentFullRoadBlockId)
					{
						continue;
					}

					if (currentFullRoadBlockId == 0 && Time.time < nextRoadBlockTime)
					{
						continue;
					}

					nextRoadBlockTime = Time.time + Random.Range(10f, 30f);
					currentFullRoadBlockId = rope.fullRoadBlockIdForThisObject;
				}

				List<RoadObjectPatternElement> listToGenerate = new List<RoadObjectPatternElement>();

				switch (objToGenerateType)
				{
					case RoadObject.eType.powerup_coin_pattern_line:
					case RoadObject.eType.powerup_coin_pattern_left:
					case RoadObject.eType.powerup_coin_pattern_right:
					case RoadObject.eType.powerup_coin_pattern_double:
						objToGenerateType = RoadObject.eType.powerup_coin;

						// Active children become coins, each retyped on the element itself.
						for (int j=0; j<rope.transform.childCount; j++)
						{
							RoadObjectPatternElement rope_line = rope.transform.GetChild(j).GetComponent<RoadObjectPatternElement>();
							rope_line.type = objToGenerateType;

							if (rope_line.gameObject.activeInHierarchy) {
								listToGenerate.Add(rope_line);
							}
						}
						break;

					default:
						listToGenerate.Add(rope);
						break;
				}
				
				int n = listToGenerate.Count;
				
				Transform tr;
				Vector3 position;
				Quaternion rotation = Quaternion.identity;

				for (int j=0; j<n; j++)
				{
					debug++;

					tr = listToGenerate[j].transform;

					// The spawn height comes from a downward ray from 15 units up, 100 long, on
					// layer 9; if it hits nothing, the height is 0.
					Ray r = new Ray(tr.position + Vector3.up * 15, Vector3.down);
					RaycastHit rhit;

					if (Physics.Raycast(r, out rhit, 100, (1 << 9))) {

						position = new Vector3(tr.position.x, rhit.point.y, tr.position.z + posZOffset);

					}else{

						position = new Vector3(tr.position.x, 0, tr.position.z + posZOffset);

					}

					// Loose objects face forward or back at random, turned up to 50 degrees;
					// roadblock members and jumpers keep identity.
					if (listToGenerate[j].fullRoadBlockIdForThisObject == 0)
					{
						float turnLeftRight = Random.value > 0.5f ? 0 : 180;
						
						if (listToGenerate[j].type != RoadObject.eType.zombie_jumper)
						{
							rotation = Quaternion.Euler(0, turnLeftRight + Random.Range(-50f, 50f), 0);
						}
					}

					AddRoadObjectToGenerateLater(listToGenerate[j].type, position, rotation);
				}
			}
		}
	}

	public void OnGameOver(Vehicle.eVehicleID vID, Vector3 p, Quaternion r)
	{
	}

	/// <summary>
	/// Every active non-powerup less than 100 units ahead, or anywhere behind, goes back to the
	/// pool.
	/// </summary>
	public void OnRevive()
	{
		foreach (RoadObject ro in roadObjectList)
		{
			var isPowerup = (ro.type > RoadObject.eType.MIN_POWERUP && ro.type < RoadObject.eType.MAX_POWERUP);
			if (ro.isActive && !isPowerup)
			{
				if (ro.transform.position.z - distance < 100)
				{
					ro.Deactivate();
				}
			}
		}
	}

	void AddRoadObjectToGenerateLater(RoadObject.eType typeToLoad, Vector3 pos, Quaternion rot)
	{
		RoadObjectToGenerate rog = new RoadObjectToGenerate ();
		rog.type = typeToLoad;
		rog.pos = pos;
		rog.rot = rot;
		
		roadObjectsToGenerate.Add(rog);
	}
	
	/// <summary>
	/// Returns a random inactive instance, activated. With none free, the pool grows by a copy of
	/// the type's first instance, or by a fresh load from the pool item's paths if it has none. The
	/// new instance is registered wherever Awake registers. The pending-spawn loop then places the
	/// instance and calls LateActivate.
	/// </summary>
	RoadObject GenerateRoadObject(RoadObject.eType typeToLoad)
	{
		List<int> freeObjectsId = new List<int>();
		List<RoadObject> roList;
		
		if (roadObjectByType.ContainsKey(typeToLoad))
		{
			roList = roadObjectByType[typeToLoad];

			for (int i = 0; i < roList.Count; i++)
			{
				if (!roList[i].isActive)
				{
					freeObjectsId.Add(i);
				}
			}
		}
		else
		{
			roList = new List<RoadObject>();
		}

		if (freeObjectsId.Count == 0)
		{
			bool isInPool = roadObjectByType.ContainsKey(typeToLoad);
			ObjectPoolItem opi = objectPoolItems.Find(i => i.type == typeToLoad);
			
			
			RoadObject nro;
			Transform t;

			if (isInPool)
			{
				nro = (Instantiate(roadObjectByType[typeToLoad][0]) as RoadObject);
				t = nro.transform;
			}
			else
			{
				t = Instantiate(Resources.Load<Transform>(opi.paths[Random.Range(0, opi.paths.Count)])) as Transform;
				nro = t.GetComponent<RoadObject>();
			}

			t.parent = poolObject;

			if (roadObjectByType.ContainsKey(typeToLoad))
			{
				roadObjectByType[opi.type].Add(nro);
			}
			else
			{
				roadObjectByType.Add(opi.type, new List<RoadObject>() { nro });
			}

			roadObjectList.Add(nro);

			if (nro.type > RoadObject.eType.MIN_ZOMBIE && nro.type < RoadObject.eType.MAX_ZOMBIE)
			{
				zombieList.Add(nro);
			}

			if (nro.type > RoadObject.eType.MIN_EXPLOSIVE && nro.type < RoadObject.eType.MAX_EXPLOSIVE)
			{
				explosiveList.Add(nro);
			}

			nro.Activate();

			return nro;

		}

		RoadObject freeObject = roList[freeObjectsId[Random.Range(0, freeObjectsId.Count)]];

		freeObject.Activate();

		return freeObject;
	}

	/// <summary>
	/// The centre is raised 1.5 units, and force falls off with squared distance: at radius 10, an
	/// object 5 away gets (1 - 25/100) × intensity = 0.75 × intensity. Rigidbodies are woken, given
	/// gravity, thrown outward lifted by 0.5 and spun about that direction.
	/// </summary>
	public void OnExplosion(Vector3 pos, float radius, float intensity)
	{
		float rSqr = radius*radius;
		
		pos.y += 1.5f;
		
		float sqrMagnitude;
		float force;
		
		for (int i=0; i<roadObjectList.Count; i++)
		{
			RoadObject ro = roadObjectList[i];
			
			if (ro.isActive)
			{
				Vector3 v = (ro.transform.position - pos);

				sqrMagnitude = v.sqrMagnitude;
				
				v.Normalize();
				
				if (sqrMagnitude < rSqr)
				{
					force = (1 - sqrMagnitude/rSqr)*intensity;

					ro.OnExploded(force, pos);
					
					if (ro.rigidbody != null)
					{
						ro.rigidbody.WakeUp();
						ro.rigidbody.useGravity = true;
						ro.rigidbody.AddForce( 50000 * force * new Vector3(v.x, v.y + 0.5f, v.z).normalized);
						ro.rigidbody.AddTorque( 1200000 * force * v);
					}
				}
			}
		}
	}
}
