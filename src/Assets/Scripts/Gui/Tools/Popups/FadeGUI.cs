/*
 * Coroutines that play the fade-in or fade-out animation, wait 0.25 seconds, then close the fade
 * screen through the menu layer.
 */
using UnityEngine;
using System.Collections;

public class FadeGUI : MonoBehaviour
{
	public Animation Anim;
	
	public IEnumerator Show()
	{
		Anim.Play("FadeGUIShow");
		yield return new WaitForSeconds(0.25f);
		CGame.menuLayer.CloseFadeGUI();
	}
	
	public IEnumerator Hide()
	{
		Anim.Play("FadeGUIHide");
		yield return new WaitForSeconds(0.25f);
		CGame.menuLayer.CloseFadeGUI();
	}
}
