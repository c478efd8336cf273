/*
 * A pooled road segment. Awake reads each active child under "RoadObjectPatterns" into a pattern
 * entry and caches the child ObjectRandomizers. Activate marks the segment in use and
 * re-randomizes those children. After 0.1 seconds it asks RoadObjectGenerator to place a pattern
 * on this segment. Deactivate parks the segment far away so it can be used again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Road : MonoBehaviour {

	public enum eType {
		urban,
		urban_crater,
		urban_cross,
		bridge,
		tunnel,
		tunnel_long,
		MAX
	}

	public eType type;
	public float length;
	public float width;
	/// <summary>
	/// Relative weight RoadGenerator uses when picking among idle segments of the same type. Equal
	/// values give equal odds.
	/// </summary>
	public float chance = 100;

	[HideInInspector]
	public bool isActive;
	[HideInInspector]
	public int currentPatternId;
	[HideInInspector]
	public List<RoadObjectPatternInfo> patterns = new List<RoadObjectPatternInfo>();

	ObjectRandomizer[] randomizers;

	public class RoadObjectPatternInfo
	{
		public int id;
		public int difficulty;
		public List<RoadObjectPatternElement> objects = new List<RoadObjectPatternElement>();
	}

	void Awake()
	{
		Transform patternsTr = transform.FindChild("RoadObjectPatterns");

		if(patternsTr != null)
		{
			int patternCount = patternsTr.childCount;
			for (int i = 0; i < patternCount; i++) {
				
				RoadObjectPatternInfo info = new RoadObjectPatternInfo();
				
				Transform pattern = patternsTr.GetChild(i);
				// Inactive pattern children are skipped, so an index in patterns can differ from
				// the child index.
				if(!pattern.gameObject.activeSelf)
					continue;
				
				
				info.id = pattern.GetComponent<RoadObjectPattern>().id;
				info.difficulty = pattern.GetComponent<RoadObjectPattern>().difficulty;
				
				int objCount = pattern.childCount;
				for (int j = 0; j < objCount; j++) {
					info.objects.Add(pattern.GetChild(j).GetComponent<RoadObjectPatternElement>());
				}
				
				patterns.Add(info);
			}
		}

		randomizers = gameObject.GetComponentsInChildren<ObjectRandomizer>();
	}
	
	public void Activate()
	{
		isActive = true;
		if(randomizers != null)
		{
			foreach(ObjectRandomizer randomizer in randomizers)
			{
				randomizer.Randomize();
			}
		}

		StartCoroutine(CreatePattern());
				
	}

	IEnumerator CreatePattern()
	{
		yield return new WaitForSeconds(0.1f);
		RoadObjectGenerator.instance.CreateNewPattern(this);
	}
	
	public void Deactivate()
	{
		isActive = false;
		// isActive false makes the segment a candidate for GenerateRoad again. The far position
		// keeps the parked segment out of play.
		transform.position = new Vector3(-10000, -10000, -10000);
	}

}
