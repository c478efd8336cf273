/*
 * Shows fading screen splats from a fixed pool of transforms, chosen in Init between the blood set
 * and the flower set. Each slot has a parallel Splatter record holding its state. Update slides
 * active slots downward and, after their fade time, lowers alpha until the slot is hidden and
 * freed. ShowBlood acts only when the Blood Enabled preference is 1 and fills slots through
 * ShowSplatter, which randomizes alpha, fade time, speed, tint, position, rotation and scale.
 */
using UnityEngine;

public class BloodSplatter : MonoBehaviour
{
	private class Splatter
	{
		public bool			active;
		public float		alpha;
		public float		tFade;
		public float		speed;
		
		public Splatter()
		{
			active = false;
		}
	}
	
	
	
	/// <summary>
	/// Points at the most recently awakened instance.
	/// </summary>
	public static BloodSplatter instance;
	public Transform[] 	bloods;
	public Transform[] 	flowers;
	
	private Transform[] splat;
	private Splatter[] 	logics;
	public bool isFlower;
	void Awake()
	{
		instance = this;
		Init();
	}
	
	public void Init()
	{
		if (isFlower)
		{
			splat = flowers;
		}
		else
		{
			splat = bloods;
		}
		// logics[i] describes splat[i]; Init must run again if isFlower changes, so that both
		// arrays keep the same length.
		logics = new Splatter[splat.Length];
		for (int i=0; i<splat.Length; i++)
		{
			logics[i] = new Splatter();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Moving the Blood
		for (int i=0; i<splat.Length; i++)
		{
			if (logics[i].active)
			{
				splat[i].position += Vector3.down * Time.deltaTime * logics[i].speed;

				if (Time.time > logics[i].tFade)
				{
					// Alpha falls by 0.2 per second, so a splat at alpha 1 takes 5 s to vanish
					// once tFade has passed.
					logics[i].alpha = Mathf.Max(logics[i].alpha - Time.deltaTime * 0.2f, 0.0f);
					Color col = splat[i].renderer.material.GetColor("_Color");
					splat[i].renderer.material.SetColor("_Color", new Color(col.r, col.g, col.b, logics[i].alpha));
					if (logics[i].alpha == 0)
					{
						logics[i].active = false;
						splat[i].renderer.enabled = false;
					}
				}
			}
				
		}
	}
	
	public void ShowBlood(float intensity)
	{
	    if (PlayerPrefs.GetInt("Blood Enabled") != 1)
	      return;
		// Clamped to [0.2, 2]; for example, 5 becomes 2.
		intensity = Mathf.Max(0.2f, Mathf.Min(intensity, 2.0f));
		
		// First count the thickness of all existing blood (actually not existing ones)
		float	count = 0.0f;
		for (int i=0; i<splat.Length; i++)
		{
			if (!logics[i].active)
				count += intensity;
		}
		
		// count starts as intensity times the number of free slots; with intensity 0.5 and three
		// free slots, count 1.5 allows three passes, each showing one splat.
		while (count >= intensity)
		{
			// Make a list contain the ranking of all existing blood
			// Sort the list
			float	min = 0.0f;
			bool	added;
			System.Collections.Generic.List<float>	times = new System.Collections.Generic.List<float>();
			int		minSelect = 0;
			for (int i=0; i<splat.Length; i++)
			{
				if (logics[i].active)
				{
					added = false;
					for (int k=0; k<times.Count; k++)
					{
						if (logics[i].tFade < times[k])
						{
							min = times[k];
							times.Insert(k, logics[i].tFade);
							added = true;
							break;
						}
					}
					if (!added)
					{
						times.Add(logics[i].tFade);
					}
				}
			}
			
			for (int i=0; i<splat.Length; i++)
			{
				if (logics[i].active && logics[i].tFade <= min)
				{
					logics[i].active = false;
					break;
				}
			}
			
			// Show one with the smallest tFade
			int j=0;
			for (j=0;j<splat.Length; j++)
			{
				if (!logics[j].active)
					break;
			}
			
			ShowSplatter(j, intensity);
			count -= intensity;
		}
	}
	
	private void ShowSplatter(int i, float intensity)
	{
		logics[i].active = true;
		logics[i].alpha = Random.Range (0.5f, intensity * 2.0f);
		logics[i].tFade = Time.time + Random.Range(0.3f, 2.5f);
		logics[i].speed = Random.Range (5f, 20f);
		float random = Random.Range(0.3f, 0.7f);
		Color blood = new Color(random + Random.Range(0.0f, 0.15f), random, random, logics[i].alpha);
		
		splat[i].renderer.enabled = true;
		splat[i].position = new Vector3(Random.Range(-Screen.width/2.2f, Screen.width/2.2f), Random.Range(-Screen.height/2.2f, Screen.height/2.2f), 0);
		
		
		splat[i].rotation = Quaternion.Euler(0, 0, Random.Range(0f, 360f));
		splat[i].localScale = new Vector3(Random.Range(1f, 1.5f), Random.Range(1f, 1.5f), 1);
		
		splat[i].renderer.material.SetColor("_Color", blood);
	}
}
