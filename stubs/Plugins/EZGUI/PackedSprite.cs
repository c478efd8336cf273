// Stand-in for EZGUI's PackedSprite (a sprite with frame animations): keeps its colour, size and current animation.
using UnityEngine;

public class PackedSprite : MonoBehaviour
{
	public Color color = Color.white;
	public float width;
	public float height;
	public string curAnim;

	public void PlayAnim(string name)
	{
		curAnim = name;
	}

	public void SetColor(Color c)
	{
		color = c;
	}

	public void SetSize(float w, float h)
	{
		width = w;
		height = h;
	}
}
