/*
 * Swaps an object between its intact render and loose gib pieces. The first Reset records each
 * gib's local pose, so it must come before any gib moves. Every Reset then restores those poses
 * and shows the intact render, and SetHit hides that render and shows the gibs.
 */
using UnityEngine;
using System.Collections.Generic;

public class Slicer : MonoBehaviour 
{
	public GameObject gibs_parent, render_parent;
	public List<GameObject> gibs;

	private List<Vector3> gibPos = new List<Vector3>();
	private List<Quaternion> gibRot = new List<Quaternion>();
	private bool saved;

	public void Reset()
	{
	    if(!saved)
        {
            saved = true;
            SaveGibs();
        }
		SetGibs();

		gibs_parent.gameObject.SetActive(false);
		render_parent.gameObject.SetActive(true);
	}

	void SaveGibs()
	{
		foreach (GameObject go in gibs) 
		{
			if (go == null)
			{
				gibPos.Add(Vector3.zero);	// keeps each pose at its gib's index
				gibRot.Add(Quaternion.identity);
				continue;
			}
			
			gibPos.Add(go.transform.localPosition);
			gibRot.Add(go.transform.localRotation);
		}
	}

	void SetGibs()
	{
		for (int i = 0; i < gibs.Count; i++) 
		{
			if (gibs[i] == null)
				continue;
			gibs[i].transform.localPosition = gibPos[i];
			gibs[i].transform.localRotation = gibRot[i];
		}
	}

	public void SetHit()
	{
		render_parent.gameObject.SetActive(false);
		
		if (gibs_parent != null)
		{
			gibs_parent.gameObject.SetActive(true);
		}
	}
}
