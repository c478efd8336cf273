/*
 * Credits list row that shows a single name in its label.
 */
using UnityEngine;

public class GameCreditsName : MonoBehaviour
{
	public SpriteText lbl_text;
	
	public void Init(string text)
	{
		lbl_text.SetText(text);
	}
}
