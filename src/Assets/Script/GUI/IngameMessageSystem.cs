using UnityEngine;
using System.Collections.Generic;

// Shows the HUD's in-game messages one after another on its label, each for a while
public class IngameMessageSystem : MonoBehaviour
{
	public static float SHOW_TIME = 2f;

	public SpriteText lbl_message;

	private Queue<IngameMessage> messages = new Queue<IngameMessage>();
	private float showTime = -1;

	public void Add(IngameMessage message)
	{
		messages.Enqueue(message);
	}

	void Update()
	{
		if (showTime >= 0)
		{
			showTime -= Time.deltaTime;
			if (showTime >= 0) return;
			lbl_message.SetText(string.Empty);
		}

		if (messages.Count > 0)
		{
			IngameMessage message = messages.Dequeue();
			lbl_message.SetText(message.text);
			lbl_message.SetColor(message.color);
			showTime = SHOW_TIME;
		}
	}
}
