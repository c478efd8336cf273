using UnityEngine;

public class SetQuality
{
	// Applies the player's graphics quality to what is on screen: the lens dirt shows from high up
	public static void Set()
	{
		bool lensDirt = CGame.Instance.player.Quality >= GfxSettings.eQualityDetail.high;
		foreach (FakeLensDirt dirt in Object.FindObjectsOfType<FakeLensDirt>())
		{
			dirt.renderer.enabled = lensDirt;
		}
	}
}
