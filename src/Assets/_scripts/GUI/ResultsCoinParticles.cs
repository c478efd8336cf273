/*
 * Animates a fixed pool of coin sprites flying from a start point to an end point. Start hides the
 * pool and pairs each coin with its UIButton for tinting. Activate sets the timing from the coin
 * amount. Update then launches a free coin at randomised intervals until the duration ends and
 * moves every live coin along a curve.
 */
using UnityEngine;

public class ResultsCoinParticles : MonoBehaviour 
{
	public Transform[] coins;
	
	private float nextTime;
	private bool isActive;
	private bool isEndSoundPlayed;
	
	private Vector3 startPoint;
	private Vector3 endPoint;

	private float elapsed;
	private float duration;
	private float frequency;

	private class Coin
	{
		public Vector3 T1;
		public Vector3 V1;
		public Vector3 T2;
		public Vector3 V2;
		public float t;
		
		public UIButton button;
		public Color color = Color.white;
	}
	
	private Coin[] coinPath;
	
	void Start () 
	{
		foreach (Transform c in coins)
			c.gameObject.SetActive(false);
		
		coinPath = new Coin[coins.Length];
		for (int i = 0; i < coinPath.Length; i++)
		{
			coinPath[i] = new Coin();
			coinPath[i].button = coins[i].gameObject.GetComponent<UIButton>();	
		}
	}
	
	public float Activate(int coinAmount, Vector3 sp, Vector3 ep)
	{
		// For 3000 coins, this gives a duration of 2 s and a base rate of 60. Below 500 coins, the
		// rate stays at the floor of 10.
		duration = 1.0f + coinAmount / 3000f;
		frequency = Mathf.Max(10f, coinAmount / 50f);
		
		startPoint = sp;
		endPoint = ep;
		
		isActive = true;
		isEndSoundPlayed = false;
		elapsed = 0;

		return duration;
	}
	
	void Update () 
	{
		if (!isActive)
			return;

		elapsed += Time.deltaTime;
		
		if (Time.time > nextTime && elapsed < duration)
		{
			// The interval is 0.5 divided by the rate jittered by ±25%. If no coin is free,
			// nothing launches, but the timer still advances.
			nextTime = Time.time + 0.5f / Random.Range(frequency * 0.75f, frequency * 1.25f);
			
			for (int i = 0; i < coins.Length; i++)
			{
				if (!coins[i].gameObject.activeSelf)
				{
					coins[i].gameObject.SetActive(true);

					coinPath[i].T1 = startPoint + new Vector3(Random.Range(-50f, 50f), Random.Range(-20f, 20f), 0);
					coinPath[i].T2 = endPoint + new Vector3(Random.Range(-20f, 20f), Random.Range(-10f, 10f), 0); 
					
					coinPath[i].V1 = Vector3.right * Random.Range(50f, 300f);
					coinPath[i].V2 = Vector3.up * Random.Range(50f, 500f); 
						
					coinPath[i].t = 0;
					break;
				}
			}
		} else
		if (Time.time > nextTime && elapsed >= duration && !isEndSoundPlayed)
		{
			isEndSoundPlayed = true;
		}
			
		for (int i = 0; i < coins.Length; i++)
		{
			if (coins[i].gameObject.activeSelf)
			{
				Coin c = coinPath[i];
				
				// t grows by 2 per second, so each flight lasts 0.5 s, and alpha reaches full at t
				// = 0.5.
				c.t += Time.deltaTime * 2.0f;
				coinPath[i].color.a = coinPath[i].t * 2;
				coinPath[i].button.Color = coinPath[i].color;
				
				if (c.t >= 1)
				{
					coins[i].gameObject.SetActive(false);	
				} else
				{
					coins[i].position = Util.Hermite(c.T1, c.V1, c.T2, c.V2, c.t);
				}
			}
		}
	}
}
