/*
 * Shows a yes/no quit confirmation popup. Init sets the input delegates and localized labels, dims
 * the GUI behind, starts the show coroutine on CGame.Instance and plays the popup sound. The
 * coroutine plays the background animation, then assigns the press handlers and passes OnCancel to
 * InitBackButton. Confirming plays the button sound, closes the popup and calls exit on the
 * current Android activity. Cancelling only plays the sound and closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class QuitPopupGUI : GUIPopup
{
    public PackedSprite ps_bgr;
    public UIButton btn_ok;
    public UIButton btn_cancel;
    public SpriteText lbl_text;
    
    public QuitPopupGUI () {}
    
    public void Init()
    {
        InitButtons();
        InitLabels();
        BlackGUIBehind();
        // Unity runs a started coroutine up to its first yield at once, so the animation and
        // button handlers are set during Init.
        CGame.Instance.StartCoroutine(PlayShowAnim());
        SoundManager.Instance.playShowMetalPopupSound();
    }
    
    /// <summary> Play animation show </summary>
    private IEnumerator PlayShowAnim()
    {
        ps_bgr.animation.Play("Remeges");
        InitOkButtons();
        InitBackButton(OnCancel);
        yield return 0;
    }
    private void InitButtons() 
    {
        btn_ok.SetInputDelegate(OnBtn_Ok_Input);        
        btn_cancel.SetInputDelegate(OnBtn_Cancel_Input);        
    }
    
    private void InitLabels()
    {
        btn_ok.spriteText.SetText(Localization.Localize("BUTTON_yes"));
        btn_cancel.spriteText.SetText(Localization.Localize("BUTTON_no"));
        lbl_text.SetText(Localization.Localize("QUITPOPUP_title").ToUpper());
    }
    
    
    private void InitOkButtons()
    {
        btn_ok.OnPressInput = OnOK;
        btn_cancel.OnPressInput = OnCancel;
        List<UIButton> okButtons = new List<UIButton> { btn_ok, btn_cancel };
        
        // A negative _selectedOkButton falls back to index 0, so -1 selects btn_ok.
        InitOkButtons(okButtons, _selectedOkButton >= 0 ? _selectedOkButton : 0); 
    }
    
    /// <summary> Ok button processing </summary>
    private void OnBtn_Ok_Input (ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {            
        case POINTER_INFO.INPUT_EVENT.RELEASE: 
        case POINTER_INFO.INPUT_EVENT.TAP:
            // A tap or release on a button whose release is disabled is ignored.
            if ((ptr.targetObj as UIButton).IsReleaseEnabled == false)
            {
                return;
            }
            OnOK();            
            break;
        }
    }
    
    private void OnOK()
    {
        SoundManager.Instance.PlayMenuButtonSound();
        CGame.popupLayer.CloseQuitPopupGUI();                
        
        // Reaches the Android activity through UnityPlayer's static currentActivity field and
        // invokes its Java exit method.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); 
        jo.Call("exit");    

    }
    
    /// <summary> Cancel button processing </summary>
    private void OnBtn_Cancel_Input (ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {            
        case POINTER_INFO.INPUT_EVENT.RELEASE: 
        case POINTER_INFO.INPUT_EVENT.TAP:
            // Same release-enabled gate as the ok handler.
            if ((ptr.targetObj as UIButton).IsReleaseEnabled == false)
            {
                return;
            }
            OnCancel();            
            break;
        }
    }
    
    private void OnCancel()
    {
        SoundManager.Instance.PlayMenuButtonSound();
        // Unlike OnOK, this only closes the popup and the game keeps running.
        CGame.popupLayer.CloseQuitPopupGUI();
    }
    
}
