/*
 * Energy refill popup that offers one free refill and then paid refills bought with in-game cash.
 * Init sets the labels and pointer handlers, dims the screen and starts the show animation on
 * CGame's coroutine runner. That animation waits one frame before it wires the OK-button list and
 * the back button, so those inputs only work after it runs. Update redraws the recharge countdown
 * every frame. Pointer input and OK-button input both lead to OnFreeCoin, OnBuyCoin or OnClose,
 * and each of these closes the popup through the popup layer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SmileLib;
using SmileLib.JsonDynamic;


public class EnergieBuyGUI : GUIPopup
{
	public PackedSprite ps_bgr;
	
	public UIButton btn_free;
	public UIButton btn_buy_coin;
	public UIButton btn_cancel;
	
	public SpriteText lbl_text;
	public SpriteText lbl_time;
	public SpriteText lbl_free;
	public SpriteText lbl_coin_value;
	
	#region Init
	
	public void Init()
	{
		InitLabels();
		InitButtons();
		
		BlackGUIBehind();
		CGame.Instance.StartCoroutine(PlayShowAnim());
	}
	#endregion
	
	#region Update
	private void Update()
	{
		// Below max energy the countdown is shown, truncated to whole seconds by the int cast. At
		// max energy the full text is shown instead.
		if( CGame.Instance.player.GetEnergy() != CGame.Instance.player.GetMaxEnergy() )
		     lbl_time.SetText(string.Format(Localization.Localize( "ENERGIEBUY_nextlife"), Util.GetFormattedTime(((int)CGame.Instance.player.GetRechargeCountdown()))));
		else
			lbl_time.SetText(Localization.Localize( "ENERGIEBUY_full"));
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
		btn_cancel.spriteText.SetText(Localization.Localize( "BUTTON_cancel"));
		lbl_coin_value.SetText(Smile.FONT_COLOR_RESULTS_YELLOW + string.Empty + Util.FormatCash(Player.GetRefillCoinValue()));
		lbl_free.SetText(Localization.Localize( "ENERGIEBUY_free").ToUpper());
		
		// The free-refill flag decides which buttons are active. Once it is used, only cancel and
		// buy show, under a size-40 title. Before that, only the free button shows, under a
		// size-35 title.
		if( CGame.Instance.player.IsFreeEnergieRefillUsed )
		{
			lbl_text.SetCharacterSize(40);
			lbl_text.SetText(Localization.Localize( "ENERGIEBUY_title").ToUpper());
		
			btn_cancel.gameObject.SetActive(true);
			btn_buy_coin.gameObject.SetActive(true);
			btn_free.gameObject.SetActive(false);
		}
		else
		{
			lbl_text.SetCharacterSize(35);
			lbl_text.SetText(Localization.Localize( "ENERGIEBUY_title_free").ToUpper());
		
			btn_cancel.gameObject.SetActive(false);
			btn_buy_coin.gameObject.SetActive(false);
			btn_free.gameObject.SetActive(true);
		}
	}
	#endregion
	
	#region Init Buttons
	private void InitButtons()
	{
		btn_free.SetInputDelegate(OnBtn_Free_Input);
		btn_buy_coin.SetInputDelegate(OnBtn_BuyCoin_Input);
		btn_cancel.SetInputDelegate(OnBtn_Close_Input);
	}
	#endregion

	#region Init OK Buttons
	private void InitOkButtons()
	{
		btn_free.OnPressInput = OnFreeCoin;
		btn_buy_coin.OnPressInput = OnBuyCoin;     
		btn_cancel.OnPressInput = OnClose;
		
		List<UIButton> list = new List<UIButton>
		{
			btn_free,
			btn_buy_coin,
			btn_cancel
		};
		
		// A negative _selectedOkButton means no selection was kept, so the first button in the
		// list, the free one, starts highlighted.
		InitOkButtons(list, (_selectedOkButton >= 0) ? _selectedOkButton : 0);
	}
	#endregion
	
	#region On Buttons
	private void OnBtn_BuyCoin_Input(ref POINTER_INFO ptr)
	{
		switch(ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.RELEASE:
		case POINTER_INFO.INPUT_EVENT.TAP:
			// Release and tap both reach this point. A button whose release is disabled is
			// ignored.
			if(!((UIButton)ptr.targetObj).IsReleaseEnabled)
				return;
			OnBuyCoin();
			break;
		}
	}
	
	private void OnBuyCoin()
	{
		SoundManager.Instance.PlayMenuButtonSound();
		
		// check if enough coin
		if(CGame.Instance.player.Cash >= Player.GetRefillCoinValue())
		{
			// For example, with 100 cash and a refill value of 30, cash drops to 70 before energy
			// is refilled. With 20 cash, the not-enough-money popup opens and nothing else
			// changes.
			CGame.Instance.player.Cash -= Player.GetRefillCoinValue();
			CGame.Instance.player.FullRechargeEnergy();
			CGame.popupLayer.CloseEnergieBuyGUI();
		}
		else
			CGame.popupLayer.ShowNotEnoughMoneyGUI();
	}
	
	private void OnBtn_Free_Input(ref POINTER_INFO ptr)
	{
		switch(ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.RELEASE:
		case POINTER_INFO.INPUT_EVENT.TAP:
			if(!((UIButton)ptr.targetObj).IsReleaseEnabled)
				return;
			OnFreeCoin();
			break;
		}
	}
	
	private void OnFreeCoin()
	{
		// The flag is set before recharging, so the free refill is granted at most once, whichever
		// input path calls this.
		if( !CGame.Instance.player.IsFreeEnergieRefillUsed )
		{
			SoundManager.Instance.PlayMenuButtonSound();
			CGame.Instance.player.IsFreeEnergieRefillUsed = true;
			CGame.Instance.player.FullRechargeEnergy();
			CGame.popupLayer.CloseEnergieBuyGUI();
		}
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
		CGame.popupLayer.CloseEnergieBuyGUI();
	}
	#endregion
}
