/*
 * Base for trigger-driven effects; Play and Reset do nothing until a subclass overrides them.
 */
using UnityEngine;

public class RoadTriggerObject : MonoBehaviour 
{
	public virtual void Play()
	{

	}

	public virtual void Reset()
	{

	}
}
