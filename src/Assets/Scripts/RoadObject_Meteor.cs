/*
 * Drops a meteor onto the spot where it was placed. LateActivate takes the current position as the
 * target, so it must run after placement, and parks the object 250 units further along z, 30 to 70
 * up and up to 20 aside. After a 0.3 to 1.5 s wait, the meteor flies in over one second with its
 * collider off. The collider then returns with a camera shake and a ground explosion.
 */
using UnityEngine;

public class RoadObject_Meteor
{
	RoadObject roadObject;
	int state;
	Vector3 pFrom, pTo, vel;
	float t;
	
	float waitingTime;
	
	public RoadObject_Meteor(RoadObject ro)
	{
		roadObject = ro;
	}
	
	public void LateActivate ()
	{
		ChangeState(1);
	}
	
	public void Deactivate()
	{
		ChangeState(0);
	}
	
	void ChangeState (int st)
	{
		state = st;
		
		switch (state)
		{
		case 1:
			waitingTime = UnityEngine.Random.Range(0.3f, 1.5f);
			t = 0;
			
			pTo = roadObject.transform.position;

			pFrom = pTo + new Vector3(UnityEngine.Random.Range(-20f, 20f), UnityEngine.Random.Range(30f, 70f), 250);

			vel = (pTo - pFrom).normalized * 100;

			roadObject.transform.position = pFrom;

			break;
			
		case 2:
			roadObject._collider.enabled = false;
			t = 0;
			roadObject.transform.rotation = UnityEngine.Random.rotation;

			break;
			
		case 3:			
			roadObject._collider.enabled = true;

			CameraLogic.Instance.ShakeImpulse(0.02f);
			ParticleManager.Instance.MakeParticle(ParticleManager.eParticleType.fxGroundExplosion, roadObject.transform.position, 2f);

			break;
		}
	}
	
	public void Update ()
	{
		if (Gamelogic.GameMode() == null)
		{
			return;
		}

		switch (state)
		{
		case 1:
			
			t += Time.deltaTime;

			if (t > waitingTime)
			{
				ChangeState(2);
			}
			
			break;
			
		case 2:
			
			t += Time.deltaTime;
			
			roadObject.transform.position = Util.Hermite(pFrom, vel, pTo, vel, Mathf.Clamp01(t));
			
			if (t >= 1)
			{
				ChangeState(3);
			}

			break;
		}
	}
}
