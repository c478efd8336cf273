/*
 * Shows a popup telling the player they lack money, with an OK button that closes it and a second
 * button that closes it and opens the IAP screen. Init hooks up input handlers and localized
 * labels, dims the GUI behind, clears the player's Player_Bz flag and starts a coroutine for the
 * show animation. Closing through OK or back resets Time.timeScale to 1 and sets Player_Bz back to
 * true; the IAP path does neither.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NotEnoughMoneyGUI : GUIPopup
{
    public PackedSprite ps_bgr;

	public UIButton btn_ok;
    public UIButton btn_iap;
    public SpriteText lbl_text;

    public void Init(){
        InitButtons();
        InitLabels();
        BlackGUIBehind();
        CGame.Instance.StartCoroutine(PlayShowAnim());
        CGame.Instance.player.Player_Bz=false;
    }

    IEnumerator PlayShowAnim() {
        // Sound, animation and button navigation wait until the end of the current frame.
        yield return new WaitForEndOfFrame();
        
        SoundManager.Instance.playShowMetalPopupSound();
        
        if(ps_bgr != null) {
            ps_bgr.animation.Play("Remeges");
        }
        InitOkButtons();
        InitBackButton(OnBack);
        
        yield return 0;
    }
	
	void InitButtons() {
		btn_ok.SetInputDelegate(OnBtn_Ok_Input);
        btn_iap.SetInputDelegate(OnBtn_IAP_Input);
	}
	
    void InitLabels(){
        btn_ok.spriteText.SetText( Localization.Localize("BUTTON_ok")  );
        btn_iap.spriteText.SetText( Localization.Localize("BUTTON_get_more") );
        lbl_text.SetText( Localization.Localize("NOTENOUGHMONEY_title").ToUpper() );
    }

	void InitOkButtons() {
		btn_ok.OnPressInput = OnBack;
        btn_iap.OnPressInput = OnIAP;
		
		List<UIButton> okButtonItems = new List<UIButton>(){
			btn_ok,btn_iap
		};
		
		// A negative _selectedOkButton falls back to index 1, so -1 preselects btn_iap.
		InitOkButtons( okButtonItems, _selectedOkButton>=0 ? _selectedOkButton : 1);
	}
	
	void OnBtn_Ok_Input (ref POINTER_INFO ptr)
	{
		switch ( ptr.evt )
		{
		case POINTER_INFO.INPUT_EVENT.RELEASE:
		case POINTER_INFO.INPUT_EVENT.TAP:
            // A release or tap is ignored while the button has release disabled, so there is no
            // sound and no close.
            if( !((UIButton)ptr.targetObj).IsReleaseEnabled)return;
			SoundManager.Instance.PlayMenuButtonSound();
			OnBack();
			break;
		}
	}

    void OnBack(){      
		CGame.popupLayer.CloseNotEnoughMoneyGUI();
        // Time.timeScale is set to 1 whatever its earlier value was.
        Time.timeScale=1;
        
        CGame.Instance.player.Player_Bz=true;
    }
    
    void OnBtn_IAP_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
        case POINTER_INFO.INPUT_EVENT.RELEASE:
        case POINTER_INFO.INPUT_EVENT.TAP:
            if( !((UIButton)ptr.targetObj).IsReleaseEnabled)return;
            OnIAP();
            break;
        }
    }
    
    void OnIAP(){
        SoundManager.Instance.PlayMenuButtonSound();

		// The popup is closed before the IAP screen is shown.
		CGame.popupLayer.CloseNotEnoughMoneyGUI();
        CGame.popupLayer.ShowIAPScreenGUI();
    }
    
}
