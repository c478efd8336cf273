/*
 * Credits list row that shows a section title in its label.
 */
using UnityEngine;

public class GameCreditsTitle : MonoBehaviour
{
	public SpriteText lbl_text;
	
	public void Init(string text)
	{
		lbl_text.SetText(text);
	}
}
