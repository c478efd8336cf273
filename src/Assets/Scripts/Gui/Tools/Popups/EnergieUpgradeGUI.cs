/*
 * Popup that sells a max-energy upgrade. Init sets the labels and the store price, dims the screen
 * and starts the show animation, which later wires the OK-button list. Init also clears
 * player.Player_Bz, which stays false until the popup closes or a purchase completes. Pressing buy
 * calls the Android activity's FullRechargeEnergy method, and the result returns as a string to
 * msg. Only the success string leads to OnBuy, which either hands the purchase to the IAP plugin
 * or applies the upgrade locally.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SmileLib;
using SmileLib.JsonDynamic;

public class EnergieUpgradeGUI : GUIPopup
{
	public PackedSprite ps_bgr;
	
	public UIButton btn_buy;
	public UIButton btn_cancel;
	
	public SpriteText lbl_text;
	public SpriteText lbl_desc;
    public SpriteText lbl_value;
	
	#region Init
	
	public void Init()
	{
		InitLabels();
		InitButtons();
		
		BlackGUIBehind();
		CGame.Instance.StartCoroutine(PlayShowAnim());
        CGame.Instance.player.Player_Bz = false;
    }
	#endregion
	
	#region Show Anim
	private IEnumerator PlayShowAnim()
	{
		yield return new WaitForEndOfFrame();
		
		ps_bgr.animation.Play( "Remeges");
		SoundManager.Instance.playShowMetalPopupSound();
		
		InitOkButtons();
		InitBackButton(OnClose);
	}
	#endregion
	
	#region Init Labels
	private void InitLabels()
	{
		btn_cancel.spriteText.SetText(Localization.Localize( "BUTTON_later"));
		btn_buy.spriteText.SetText(Localization.Localize( "BUTTON_buy_now"));
		lbl_text.SetText(Localization.Localize( "ENERGIEUPGRADE_title").ToUpper());
		lbl_desc.SetText(Localization.Localize( "ENERGIEUPGRADE_desc").ToUpper());
		
		string price = null;

		// When no store product is found, price stays null.
		if(PluginManager.iap.GetIAPProduct(eIAP.energie_upgrade) != null)
			price = PluginManager.iap.GetIAPProduct(eIAP.energie_upgrade).formattedPrice;
			
		// When the device is offline or no price is known, the no-connection text is shown at the
		// smaller size 28. Otherwise the store's formatted price is shown in yellow.
		if(Application.internetReachability == NetworkReachability.NotReachable || price == null)
        {
			lbl_value.SetCharacterSize(28);
            lbl_value.SetText(Smile.FONT_COLOR_RESULTS_YELLOW + Localization.Localize("GENERAL_no_connection"));
        }
		else if(price != null)
			lbl_value.SetText(Smile.FONT_COLOR_RESULTS_YELLOW + price);
	}
	#endregion
	
	#region Init Buttons
	private void InitButtons()
	{
		btn_buy.SetInputDelegate(OnBtn_Buy_Input);
		btn_cancel.SetInputDelegate(OnBtn_Close_Input);
	}
	#endregion

	#region Init OK Buttons
	private void InitOkButtons()
	{
		btn_buy.OnPressInput = BuyFullRechargeEnergy;
		btn_cancel.OnPressInput = OnClose;
		
		List<UIButton> list = new List<UIButton>
		{
			btn_buy,
			btn_cancel
		};
		
		InitOkButtons(list, (_selectedOkButton >= 0) ? _selectedOkButton : 0);
	}
	#endregion
	
	#region On Buttons
	
	private void OnBtn_Buy_Input(ref POINTER_INFO ptr)
	{
		switch(ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.RELEASE:
		case POINTER_INFO.INPUT_EVENT.TAP:
			if(!((UIButton)ptr.targetObj).IsReleaseEnabled)
				return;           
            
            BuyFullRechargeEnergy();
        
            break;
		}
	}

	// The billing SDK answers with msg("FullRechargeEnergy") once paid
	private void BuyFullRechargeEnergy()
	{
            // Gets the running activity from UnityPlayer's static currentActivity field and calls
            // its Java method by name. This works only on Android.
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); 
            jo.Call("FullRechargeEnergy");
	}
    
    /// <summary>
    /// The argument is "FullRechargeEnergy" on success, "-2" on failure and "-1" on cancel, and any
    /// other string is ignored. Both failure and cancel set Time.timeScale back to 1.
    /// </summary>
    public void msg(string str)
    {
        if(str == "FullRechargeEnergy")
        {
            OnBuy();
            Debug.Log("FullRechargeEnergy_return_success!!!!");
        }
        
        if(str == "-2")
        {
            Time.timeScale = 1.0f;
            Debug.Log("FullRechargeEnergy_return_fail!!!!");
        }

        if(str == "-1")
        {
            Time.timeScale = 1.0f;
            Debug.Log("FullRechargeEnergy_return_cancel!!!!");
        }
    }
	
	private void OnBuy()
	{
		SoundManager.Instance.PlayMenuButtonSound();
		
		if(PluginManager.iap.GetIAPProduct(eIAP.energie_upgrade) != null)
		{
			PluginManager.iap.PurchaseProduct(eIAP.energie_upgrade);
			CGame.popupLayer.CloseEnergieUpgradeGUI();
		}															
		else
		{
			// With no store product, the upgrade is applied directly. The static maximum becomes
			// 15, a PlayerPrefs flag records this, and energy is refilled to the new maximum.
			Player.MAX_ENERGY = 15;
			PlayerPrefs.SetInt("isplayerMax_Energy", 1);
			CGame.Instance.player.FullRechargeEnergy();
			CGame.popupLayer.CloseEnergieUpgradeGUI();
		}
        // This is set after both branches, as in OnClose, so Player_Bz is true again whenever the
        // popup is left by buying or closing.
        CGame.Instance.player.Player_Bz = true;
    }
	
	private void OnBtn_Close_Input(ref POINTER_INFO ptr)
	{
		switch(ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.RELEASE:
		case POINTER_INFO.INPUT_EVENT.TAP:
			if(!((UIButton)ptr.targetObj).IsReleaseEnabled)
				return;
			OnClose();
			break;
		}
	}
	
	void OnClose()
	{
		SoundManager.Instance.PlayMenuButtonSound();
		CGame.popupLayer.CloseEnergieUpgradeGUI();
        CGame.Instance.player.Player_Bz = true;
    }
	#endregion
}
