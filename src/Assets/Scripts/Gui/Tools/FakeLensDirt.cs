/*
 * Stretches this object to the screen size and enables its renderer only at high quality or above.
 */
using UnityEngine;

public class FakeLensDirt : MonoBehaviour
{
	void Start()
	{
		transform.localScale = new Vector3(GfxSettings.Instance().GetScreenWidth(), GfxSettings.Instance().GetScreenHeight(), 1.0f);
		
		if(CGame.Instance.player.Quality >= GfxSettings.eQualityDetail.high)
		{
			renderer.enabled = true;
		}
	}
}
