// Stand-in for EZGUI's UIProgressBar: a fill value in 0..1.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	float value;

	public float Value
	{
		get { return value; }
		set { this.value = Mathf.Clamp01(value); }
	}
}
