/*
 * Shows a popup that asks the player to like the game on Facebook for a server-defined coin
 * reward. Init wires the pointer delegates, fills the labels, darkens the screen and starts a
 * coroutine. That coroutine plays the background animation and registers the OK buttons and the
 * back button. The later button and back both close through OnOk. The like button closes only when
 * the device has a network connection, and first marks the player as liked.
 */
using UnityEngine;
using System.Collections.Generic;

public class OfferFacebookLikeGUI : GUIPopup 
{
	public PackedSprite ps_bgr;
	public UIButton btn_ok;
	public UIButton btn_like_it;
	public SpriteText lbl_title;
	public SpriteText lbl_text;
	public SpriteText lbl_coinsreward;
	public SpriteText lbl_like_coin;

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
		InitBackButton(OnOk);
		yield return 0;
	}

	void InitButtons()
	{
		btn_ok.SetInputDelegate(OnBtn_Ok_Input);
		btn_like_it.SetInputDelegate(OnBtn_LikeIt_Input);
	}
	
	void InitLabels()
	{
		btn_ok.spriteText.SetText(Localization.Localize("BUTTON_later"));
		lbl_title.SetText(Localization.Localize("OFFERFACEBOOK_title").ToUpper());
		lbl_text.SetText(Localization.Localize("OFFERFACEBOOK_text").ToUpper());
		// Both reward labels show the same amount, ServerData.Reward_FacebookLike, formatted as
		// cash.
		lbl_coinsreward.SetText(Smile.FONT_COLOR_RESULTS_YELLOW + "" + Util.FormatCash(ServerData.Reward_FacebookLike));
		lbl_like_coin.SetText(Smile.FONT_COLOR_RESULTS_YELLOW + "" + Util.FormatCash(ServerData.Reward_FacebookLike));
	}
	
	void InitOkButtons() {
		btn_ok.OnPressInput = OnOk;
		btn_like_it.OnPressInput = OnLikeIt;
		List<UIButton> okButtons = new List<UIButton> { btn_ok, btn_like_it };
		// Without a stored selection, the focus defaults to the like button (index 1), not later.
		InitOkButtons(okButtons, _selectedOkButton >= 0 ? _selectedOkButton : 1);
	}

	void OnBtn_Ok_Input(ref POINTER_INFO ptr)
	{
		switch (ptr.evt) {
		case POINTER_INFO.INPUT_EVENT.TAP:
		case POINTER_INFO.INPUT_EVENT.RELEASE:
			if (!(ptr.targetObj as UIButton).IsReleaseEnabled) return;
			// The sound is played here because OnOk plays none, so closing with the back button is
			// silent.
			SoundManager.Instance.PlayMenuButtonSound();
			OnOk();
			break;
		}
	}
			                        
	void OnOk()
	{
		CGame.popupLayer.CloseOfferFacebookLikeGUI();
	}
	
	void OnBtn_LikeIt_Input(ref POINTER_INFO ptr)
	{
		switch (ptr.evt) {
		case POINTER_INFO.INPUT_EVENT.TAP:
		case POINTER_INFO.INPUT_EVENT.RELEASE:
			if (!(ptr.targetObj as UIButton).IsReleaseEnabled) return;
			OnLikeIt();
			break;
		}
	}

	void OnLikeIt()
	{
		SoundManager.Instance.PlayMenuButtonSound();
		
		// Without a connection, the popup stays open and only an info popup is shown.
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			CGame.popupLayer.ShowInfoPopupGUI(Localization.Localize("POPUP_no_internet"));

		} else {
			
			// The preference and the flag are written only once. A player already marked as liked
			// just closes the popup.
			if(!CGame.Instance.player.IsFacebookLiked)
			{
				PlayerPrefs.SetInt("FB_LIKED", 2);
				CGame.Instance.player.IsFacebookLiked = true;
			}

			CGame.popupLayer.CloseOfferFacebookLikeGUI();
		}
	}
}
