/*
 * One entry in the map-selection list for the map named by MapId. Init looks up the Map, fills the
 * name and unlock-price labels and wires the background button. A press buys or selects the map:
 * an unlocked map becomes the player's map, and a coroutine closes the map popup, waits for the
 * loading screen and changes the scene.
 */
using UnityEngine;
using System.Collections;

public class MapItemGUI : MonoBehaviour {

	public Map.eMapId MapId;
	public SpriteText lbl_name;
	public UIButton btn_bgr;
    public GameObject go_tutorial;
	public SpriteText lbl_unlock_value;
	public PackedSprite ps_unlock_icon;
	public PackedSprite ps_value;

	private Map map;

	public void Init() {
		map = Map.GetMap(MapId);
		InitLabels();
		InitButtons();
	}

	private void InitButtons() {
		btn_bgr.SetInputDelegate(OnBtn_Bgr_Input);
		btn_bgr.OnPressInput = OnBgr;
	}

	private void InitLabels() {
		lbl_name.SetText(Smile.FONT_COLOR_RESULTS_YELLOW + map.Name);
		// The price row is shown only for a locked map with a positive UnlockCash; it is hidden
		// for free locked maps and for unlocked maps.
		if(!map.IsUnlocked && map.UnlockCash>0) {
			lbl_unlock_value.gameObject.SetActive(true);
			lbl_unlock_value.SetText(Smile.FONT_COLOR_RESULTS_YELLOW+ OPTR_ClrTag.None + Util.FormatCash(map.UnlockCash));
			ps_unlock_icon.gameObject.SetActive(true);
			ps_value.gameObject.SetActive(true);
		}
		else {
			lbl_unlock_value.gameObject.SetActive(false);
			ps_unlock_icon.gameObject.SetActive(false);
			ps_value.gameObject.SetActive(false);
		}
	}

    public GameObject GetTutorialGameObject() {
        return go_tutorial;
    }


	public void Refresh() {
		InitLabels();
	}

	private void OnBtn_Bgr_Input(ref POINTER_INFO ptr) {
		switch (ptr.evt) {
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
				OnBgr();
				break;
		}
	}

	private void OnBgr() {
		SoundManager.Instance.PlayMenuButtonSound();
		// A locked map that costs 0 is bought first so it can be played with the same press; a
		// priced locked map only gets BuyMap, and play starts on a later press once it is
		// unlocked.
		if(!map.IsUnlocked && map.UnlockCash==0) {
			map.BuyMap();
		}

		if(map.IsUnlocked) {
			CGame.Instance.player.MapId = MapId;
			// Hosted on CGame because OnPlay closes the map popup that this item belongs to.
			CGame.Instance.StartCoroutine(OnPlay());
		}
		else map.BuyMap();
	}

	private IEnumerator OnPlay() {
        TutorialSystem.Complete(Tutorial.eID.select_desert);

		CGame.popupLayer.CloseMapGUI();
		yield return CGame.Instance.StartCoroutine(CGame.menuLayer.ShowGameLoadingGUI());
		CGame.Instance.ChangeScene(CGame.Instance.player.MapId);
	}
}
