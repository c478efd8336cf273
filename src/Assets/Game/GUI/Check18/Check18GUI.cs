/*
 * Shows a yes/no popup whose answer sets the player's blood setting and records that the question
 * has been answered. Init wires raw input handlers and localized labels and dims the screen
 * behind. It then starts PlayShowAnim, which plays the background animation and registers both
 * buttons for OK-button navigation, with the back key acting as no. Either answer sets
 * Is18Checked, so both paths mark the check as done; only IsBloodEnabled differs before the popup
 * layer closes the window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class Check18GUI : GUIPopup
{
	public PackedSprite ps_bgr;
	public UIButton btn_ok;
	public UIButton btn_cancel;
	public SpriteText lbl_text;
	public SpriteText lbl_text2;

#region public

	public void Init()
	{				
		InitButtons();
		InitLabels();
		BlackGUIBehind();
		
		CGame.Instance.StartCoroutine(PlayShowAnim());		
		SoundManager.Instance.playShowMetalPopupSound ();
	}

	IEnumerator PlayShowAnim()
	{
		// Everything before the yield runs at once inside StartCoroutine, so the buttons and back
		// handler are live as soon as Init returns; the single yield only ends the coroutine a
		// frame later.
		ps_bgr.animation.Play("Remeges");
		InitOkButtons();
		InitBackButton(OnCancel);
		
		yield return 0;
	}

#endregion

#region private

	private void InitButtons()
	{
		btn_ok.SetInputDelegate(OnBtn_Ok_Input);
		btn_cancel.SetInputDelegate(OnBtn_Cancel_Input);
	}
	
	private void InitLabels()
	{
		lbl_text.SetText(Localization.Localize("CHECK18_title").ToUpper());
		lbl_text2.SetText(Localization.Localize("CHECK18_desc"));
		btn_ok.spriteText.SetText(Localization.Localize("BUTTON_yes"));
		btn_cancel.spriteText.SetText(Localization.Localize("BUTTON_no"));
	}
	
	
	private void InitOkButtons()
	{
		btn_ok.OnPressInput = OnOk;
		btn_cancel.OnPressInput = OnCancel;
		
		var list = new List<UIButton>{btn_ok, btn_cancel};
		InitOkButtons(list, (_selectedOkButton >= 0) ? _selectedOkButton : 0);
	}
	
	
	private void OnBtn_Ok_Input(ref POINTER_INFO ptr)
	{
		switch(ptr.evt)
		{			
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
			{				
				if ( !((UIButton)ptr.targetObj).IsReleaseEnabled )
					return;
				
				OnOk();				
			}
			break;
		}
	}
	
	private void OnOk()
	{
        CGame.Instance.player.IsBloodEnabled = true;
		CGame.Instance.player.Is18Checked = true;
		SoundManager.Instance.PlayMenuButtonSound();
		CGame.popupLayer.CloseCheck18GUI();		
	}
	
	private void OnBtn_Cancel_Input(ref POINTER_INFO ptr)
	{
		switch(ptr.evt)
		{			
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
			{				
				if ( !((UIButton)ptr.targetObj).IsReleaseEnabled )
					return;
				
				OnCancel();				
			}
			break;
		}
	}
	
	private void OnCancel()
	{		
		SoundManager.Instance.PlayMenuButtonSound();
        CGame.Instance.player.IsBloodEnabled = false;
		CGame.Instance.player.Is18Checked = true;
		CGame.popupLayer.CloseCheck18GUI();		
	}
	
	
#endregion
}
