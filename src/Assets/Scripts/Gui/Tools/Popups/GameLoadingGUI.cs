/*
 * Loading screen that shows a random hint, covers the screen with a sprite and fades the loading
 * sprite in. The Init coroutine finishes only after the fade completes, so callers that yield on
 * it wait for the whole fade.
 */
using UnityEngine;
using System.Collections;
using SmileLib;
using SmileLib.JsonDynamic;

public class GameLoadingGUI : MonoBehaviour
{
	public GameObject go_left_comps;
	public GameObject go_right_comps;
	public GameObject go_top_comps;
	public GameObject go_bottom_comps;
	
	public PackedSprite ps_bgr;
	
	public SpriteText lbl_hint;
	
	public PackedSprite ps_loading;
	public PackedSprite ps_koszPrefab;
	
	float elapsedTimer = 0;

	public IEnumerator Init()
	{
		InitLabels();
		InitKosz();
		PositionThis();
		
		// play show anim
		yield return CGame.Instance.StartCoroutine(PlayShowAnim());
	}
	
	private IEnumerator PlayShowAnim()
	{
		while(true)
		{
			// Alpha grows by 4 per second of frame time, so the fade takes about 0.25 seconds. For
			// example, 0.05 s steps add 0.2 each and reach 1 after five steps. elapsedTimer is
			// never reset, so running the fade again on the same object starts fully opaque.
			if(elapsedTimer >= 1.0f)
			{
				elapsedTimer = 1.0f;
				ps_loading.SetColor(new Color(1,1,1,elapsedTimer));
				break;
			}
			
			elapsedTimer += Time.deltaTime * 4.0f;
			elapsedTimer = Mathf.Min(1.0f,elapsedTimer);
			ps_loading.SetColor(new Color(1,1,1,elapsedTimer));
			
			yield return new WaitForSeconds(0.01f);
		}
	}
	
	private void InitLabels()
	{
		if(lbl_hint != null)
			lbl_hint.SetText(Smile.FONT_COLOR_RESULTS_YELLOW + string.Empty + HintSystem.GetRandomHintString());
	}
	
	private void InitKosz()
	{
		// The copy sits at z -2 in front of this object and is 2 units larger than the screen in
		// each direction.
		PackedSprite kosz = (PackedSprite)Instantiate(ps_koszPrefab);
		kosz.transform.parent = transform;
		kosz.transform.localPosition = new Vector3(0, 0, -2);
		kosz.SetSize(GfxSettings.Instance().GetScreenWidth() + 2, GfxSettings.Instance().GetScreenHeight() + 2);
	}
	
	private void PositionThis()
	{
	}
}
