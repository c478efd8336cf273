/*
 * Drives an exploding car. Activate picks a spin rate and resets the state, and Deactivate resets
 * it and turns gravity off. In state 0, Update waits until the player's vehicle is within 120
 * units. It then shows a ground explosion, enables collider and gravity, and throws the car with
 * random force and torque before moving to state 2, where nothing more happens.
 */
using UnityEngine;

public class RoadObject_ExplCar
{
	RoadObject roadObject;
	Transform carObject;
	int jumper_state;
	Vector3 jumper_jumpFrom, jumper_jumpTo, jumper_VelFrom, jumper_VelTo;
	float jumper_jump_t;

	float angularVel;
	
	public RoadObject_ExplCar(RoadObject ro)
	{
		roadObject = ro;
		carObject = roadObject.transform.GetChild(0).transform;
	}

	public void Activate()
	{
		angularVel = Random.Range(200f, 450f);

		jumper_state = 0;
		jumper_jump_t = 0;
	}

	public void Deactivate()
	{
		jumper_state = 0;
		jumper_jump_t = 0;
        roadObject.rigidbody.useGravity = false;
	}

	public void Update()
	{		
		if (Gamelogic.GameMode() == null)
		{
			return;
		}

		switch (jumper_state)
		{
			case 0:

                if (Vector3.Distance(roadObject.transform.position, Gamelogic.GameMode().vehicle.Position) < 120)
                {
                    ParticleManager.Instance.MakeParticle(ParticleManager.eParticleType.fxGroundExplosion, roadObject.transform.position, 1f);
                    roadObject.collider.enabled = true;
                    roadObject.rigidbody.useGravity = true;
					if (Random.value < 0.7f)
					{
						// Scaling by mass makes the launch speed independent of it; 70% of throws
						// use the milder set, the rest push harder along negative z.
						roadObject.rigidbody.AddForce(new Vector3(Random.Range(-200f, 200f), Random.Range(600f, 1100f), Random.Range(-750f, -1700f)) * roadObject.rigidbody.mass);
					}else{
						roadObject.rigidbody.AddForce(new Vector3(Random.Range(-200f, 200f), Random.Range(800f, 1200f), Random.Range(-2500f, -3500f)) * roadObject.rigidbody.mass);

					}
					
					roadObject.rigidbody.AddTorque(new Vector3(Random.Range(-300f, 300f), Random.Range(-400f, 400f), Random.Range(200f, 500f)) * roadObject.rigidbody.mass);
                    jumper_state = 2;
				}

				break;

			case 1:

                // State 1 advances t at 0.75 per second, so its arc lasts about 1.33 s, spinning
                // the child model by angularVel degrees per second and shaking the camera at the
                // end.
                jumper_jump_t += Time.deltaTime * 0.750f;

                carObject.localEulerAngles += new Vector3(0f, 0f, angularVel * Time.deltaTime);

                roadObject.transform.position = Util.Hermite(jumper_jumpFrom, jumper_VelFrom, jumper_jumpTo, jumper_VelTo, jumper_jump_t);

				if (jumper_jump_t >= 1)
				{
					jumper_state = 2;

					CameraLogic.Instance.ShakeImpulse(0.01f);
				}

				break;


		}

	}
}
