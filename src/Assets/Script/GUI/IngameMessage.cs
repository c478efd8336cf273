using UnityEngine;

// A message shown on the HUD during a run
public class IngameMessage
{
	public string text;
	public Color color;

	public IngameMessage(string text, Color color)
	{
		this.text = text;
		this.color = color;
	}
}
