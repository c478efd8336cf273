/*
 * Shows a popup offering the double-cash in-app purchase. Init wires the pointer delegates, fills
 * the localized labels and price, and darkens the screen behind. It then starts a coroutine that
 * plays the background animation and registers both buttons for OK selection and back navigation.
 * Buy and cancel both play the menu sound. Cancel closes the popup through the popup layer, while
 * buy starts the purchase only when the store returns the product.
 */
using UnityEngine;
using System.Collections.Generic;

public class OfferDoubleCashGUI : GUIPopup {
	public PackedSprite ps_bgr;
	public UIButton btn_buynow;
	public UIButton btn_cancel;
	public SpriteText lbl_title;
	public SpriteText lbl_text;
	public SpriteText lbl_buy_now_title;
	public SpriteText lbl_value;
	
	public void Init()
	{
		InitButtons();
		InitLabels();
		BlackGUIBehind();
		CGame.Instance.StartCoroutine(PlayShowAnim());
		SoundManager.Instance.playShowMetalPopupSound();
	}
	
	System.Collections.IEnumerator PlayShowAnim()
	{
		ps_bgr.animation.Play("Remeges");
		InitOkButtons();
		InitBackButton(OnCancel);
		yield return 0;
	}
	
	void InitButtons()
	{
		btn_buynow.SetInputDelegate(OnBtn_BuyNow_Input);
		btn_cancel.SetInputDelegate(OnBtn_Cancel_Input);
	}
	
	void InitLabels()
	{
		lbl_buy_now_title.SetText(Localization.Localize("BUTTON_buy_now"));
		btn_cancel.spriteText.SetText(Localization.Localize("BUTTON_later"));
		lbl_title.SetText(Localization.Localize("OFFERDOUBLECASH_title").ToUpper());
		lbl_text.SetText(Localization.Localize("OFFERDOUBLECASH_desc").ToUpper());
		
		
		// The price stays null when the store has no product for the pack, for example when it
		// could not be loaded.
		string price = null;
		if(PluginManager.iap.GetIAPProduct(eIAP.pack_double_cash) != null)
		{
			price =  PluginManager.iap.GetIAPProduct(eIAP.pack_double_cash).formattedPrice;
		}
		
		if(price == null)
		{
			// The smaller size keeps the two-line fallback text from overflowing the value label.
			lbl_value.SetCharacterSize(28);
		}
		
		lbl_value.SetText( Smile.FONT_COLOR_RESULTS_YELLOW + (price == null ? "NO\nCONNECTION" : price));
		
		
		
	}
	
	void InitOkButtons() {
		btn_buynow.OnPressInput = OnBuyNow;
		btn_cancel.OnPressInput = OnCancel;
		List<UIButton> okButtons = new List<UIButton> { btn_buynow, btn_cancel };
		// A negative stored selection means none was kept, so the focus starts on buy now (index
		// 0).
		InitOkButtons(okButtons, _selectedOkButton >= 0 ? _selectedOkButton : 0);
	}
	
	void OnBtn_BuyNow_Input(ref POINTER_INFO ptr)
	{
		switch (ptr.evt) {
		case POINTER_INFO.INPUT_EVENT.TAP:
		case POINTER_INFO.INPUT_EVENT.RELEASE:
			// Taps and releases on a button whose release is disabled are ignored.
			if (!(ptr.targetObj as UIButton).IsReleaseEnabled) return;
			OnBuyNow();
			break;
		}
	}

	void OnBuyNow()
	{
		SoundManager.Instance.PlayMenuButtonSound();
		if(PluginManager.iap.GetIAPProduct(eIAP.pack_double_cash) != null)
		{
			PluginManager.iap.PurchaseProduct(eIAP.pack_double_cash);
			// The popup closes right after the purchase request, without waiting for its result.
			CGame.popupLayer.CloseOfferDoubleCashGUI();
		} else {
			CGame.popupLayer.ShowInfoPopupGUI(Localization.Localize("POPUP_no_internet"));	
		}
	}
	
	void OnBtn_Cancel_Input(ref POINTER_INFO ptr)
	{
		switch (ptr.evt) {
		case POINTER_INFO.INPUT_EVENT.TAP:
		case POINTER_INFO.INPUT_EVENT.RELEASE:
			if (!(ptr.targetObj as UIButton).IsReleaseEnabled) return;
			OnCancel();
			break;
		}
	}
	
	void OnCancel()
	{
		SoundManager.Instance.PlayMenuButtonSound();
		CGame.popupLayer.CloseOfferDoubleCashGUI();
	}
}
