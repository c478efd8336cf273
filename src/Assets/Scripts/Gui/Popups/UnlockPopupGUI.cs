/*
 * Popup announcing an unlock, with the given title and the unlocked item's name in yellow, closed
 * by OK or back.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnlockPopupGUI : GUIPopup
{
	public UIButton btn_ok;
	public SpriteText lbl_title;
	public SpriteText lbl_name;

	public void Init(string text, Vehicle.eVehicleID vId, Weapon.eWeaponID wId, PerkItem.eID pId)
	{
		string name = string.Empty;
		// The first id that is not None names the item, checked in the order vehicle, weapon,
		// perk; with all three None the name stays empty.
		if (vId != Vehicle.eVehicleID.None)
			name = Vehicle.vehicleParams[vId].Name;
		else if (wId != Weapon.eWeaponID.None)
			name = Weapon.weaponParams[wId].Name;
		else if (pId != PerkItem.eID.none)
			name = PerkItem.GetPerkItem(pId).Name;

		lbl_title.SetText(text.ToUpper());
		lbl_name.SetText(Smile.FONT_COLOR_RESULTS_YELLOW + name);
		btn_ok.spriteText.SetText(Localization.Localize("BUTTON_ok"));
		btn_ok.SetInputDelegate(OnBtn_Ok_Input);

		BlackGUIBehind();

		btn_ok.OnPressInput = OnOk;
		InitOkButtons(new List<UIButton>{btn_ok}, 0);
		InitBackButton(OnOk);

		SoundManager.Instance.playShowMetalPopupSound();
	}

	private void OnBtn_Ok_Input(ref POINTER_INFO ptr)
	{
		if (IsTap(ref ptr)) OnOk();
	}

	private void OnOk()
	{
		SoundManager.Instance.PlayMenuButtonSound();
		CGame.popupLayer.CloseUnlockPopupGUI();
	}
}
