/*
 * Message popup with a single OK button; a tap, the OK press input and the back button all close
 * it through OnOk, which plays the click sound first.
 */
using System.Collections.Generic;
using UnityEngine;

public class InfoPopupGUI : GUIPopup
{
	public UIButton btn_ok;
	public SpriteText lbl_text;

	public void Init(string text)
	{
		btn_ok.SetInputDelegate(OnBtn_Ok_Input);
		btn_ok.spriteText.SetText(Localization.Localize("BUTTON_ok"));
		lbl_text.SetText(text);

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
		CGame.popupLayer.CloseInfoPopupGUI();
	}
}
