/*
 * Stores one road bend vector and sends it to every shader as the global _QOffset value each time
 * Direction is assigned.
 */
using UnityEngine;

public class RoadControll : MonoBehaviour {

	public static RoadControll Instance;

	Vector4 dir;
	public Vector4 Direction
	{
		set{
			dir = value;
			SetDirection(dir);
		}
		get{
			return dir;
		}
	}

	int propId;

	void Awake()
	{
		Instance = this;
		propId = Shader.PropertyToID("_QOffset");
		Direction = new Vector4(-4, 0, 0, 0);
	}

	void SetDirection(Vector4 dir)
	{
		Shader.SetGlobalVector(propId, dir);
	}
}
