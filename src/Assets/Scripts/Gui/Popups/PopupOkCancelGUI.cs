/*
 * Shows a confirmation popup with an uppercased message and OK and Cancel buttons. OK runs the
 * stored callback and then closes the popup, while Cancel and the back button only close it. Init
 * must be called first, because it stores the text and callback and starts the show coroutine,
 * which wires the buttons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupOkCancelGUI : GUIPopup
{
	public PackedSprite ps_bgr;
	public UIButton btn_ok;
	public UIButton btn_cancel;
	public SpriteText lbl_text;

	private string _text;
	private Action _onClick;
	
	public void Init(string text, Action onClick)
	{
		// text must not be null, since ToUpper is called on it.
		_text = text.ToUpper();
		_onClick = onClick;
		
		InitButtons();
		InitLabels();
		
		BlackGUIBehind();
		CGame.Instance.StartCoroutine(PlayShowAnim());
		
		SoundManager.Instance.playShowMetalPopupSound();
	}
	
	private System.Collections.IEnumerator PlayShowAnim()
	{
		ps_bgr.animation.Play("Remeges");
		
		// Each button gets two paths: the tap/release input delegate set in InitButtons, and the
		// OnPressInput set here.
		InitOkButtons();
		InitBackButton(OnCancel);
		
		yield return null;
	}
	
	private void InitButtons()
	{
		btn_ok.SetInputDelegate(OnBtn_Ok_Input);
		btn_cancel.SetInputDelegate(OnBtn_Cancel_Input);
	}
	
	private void InitLabels()
	{
		btn_ok.spriteText.SetText(Localization.Localize("BUTTON_ok"));
		btn_cancel.spriteText.SetText(Localization.Localize("BUTTON_cancel"));
		
		lbl_text.SetText("" + _text);
	}
	
	private void InitOkButtons()
	{
		btn_ok.OnPressInput = OnOk;
		btn_cancel.OnPressInput = OnCancel;
		
		List<UIButton> _btns = new List<UIButton>() { btn_ok, btn_cancel };
		
		// A negative _selectedOkButton falls back to index 0, the OK button.
		InitOkButtons(_btns, _selectedOkButton >= 0 ? _selectedOkButton : 0);
	}
	
	private void OnBtn_Ok_Input(ref POINTER_INFO ptr)
	{
		switch(ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.RELEASE :
		case POINTER_INFO.INPUT_EVENT.TAP :
			if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
				return;
			OnOk();
			break;
		}
	}
	
	void OnOk()
	{
		// The callback runs before the close, so it still sees the popup open.
		if (_onClick != null) _onClick();
		CGame.popupLayer.ClosePopupOkCancelGUI();
	}
	
	private void OnBtn_Cancel_Input(ref POINTER_INFO ptr)
	{
		switch(ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.RELEASE :
		case POINTER_INFO.INPUT_EVENT.TAP :
			if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
				return;
			// Only Cancel plays the button sound here; the OK path plays none.
			SoundManager.Instance.PlayMenuButtonSound();
			OnCancel();
			break;
	    }
	}
	
	void OnCancel()
	{
		CGame.popupLayer.ClosePopupOkCancelGUI();
	}
}
