/*
 * Store popup that lists one button per in-app package, each showing the package text and a yellow
 * price, and starts a purchase for the package that is tapped. Init localizes the title and cancel
 * button, adds a cash panel as a child, dims what is behind, builds the package buttons and sets
 * cancel as the back action. InitPackages destroys any earlier buttons before creating new ones,
 * so it can run again after Init to rebuild the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class IAPScreenGUI : GUIPopup
{
	public UIButton btn_close;
	public SpriteText lbl_title;
	public UIButton packageButtonPrefab;

	public UserCashInfoGUI userCashInfoGUIPrefab;
	private UserCashInfoGUI userCashInfoGUI;

	private List<UIButton> _packageButtons = new List<UIButton>();

	public void Init()
	{
		lbl_title.SetText(Localization.Localize("IAP_title").ToUpper());
		btn_close.spriteText.SetText(Localization.Localize("BUTTON_cancel"));
		btn_close.SetInputDelegate(OnBtn_Close_Input);
		btn_close.OnPressInput = OnClose;

		userCashInfoGUI = Instantiate(userCashInfoGUIPrefab) as UserCashInfoGUI;
		userCashInfoGUI.transform.parent = transform;
		userCashInfoGUI.transform.localPosition = new Vector3(450, 320, -1);
		userCashInfoGUI.Init();

		BlackGUIBehind();
		InitPackages();
		InitBackButton(OnClose);

		SoundManager.Instance.playShowMetalPopupSound();
	}

	// one button per package, priced by the store when it lists the product
	public void InitPackages()
	{
		foreach (UIButton b in _packageButtons)
			Destroy(b.gameObject);
		_packageButtons.Clear();

		List<IAPPackage> packages = IAPPackage.Packages;
		for (int i = 0; i < packages.Count; i++)
		{
			IAPPackage p = packages[i];
			IAPProduct product = PluginManager.iap.GetIAPProduct(p.ID);
			// Uses the store's formatted price when the product is known; otherwise it shows a
			// dollar sign and RealValue with two decimals.
			string price = product != null ? product.formattedPrice : "$" + p.RealValue.ToString("0.00");
			// A package's own description is used when set; otherwise the localized IAP_<ID>
			// pattern is filled with the formatted cash reward, e.g. 10000 shown as "10,000".
			string text = p.Description != string.Empty ? p.Description
				: string.Format(Localization.Localize("IAP_" + p.ID), Util.FormatCash(p.CashReward));

			UIButton btn = Instantiate(packageButtonPrefab) as UIButton;
			btn.name = "btn_" + p.ID;
			btn.transform.parent = transform;
			// Buttons stack downward 60 units apart from y 200, so the third package (i = 2) sits
			// at y 80.
			btn.transform.localPosition = new Vector3(0, 200 - i * 60, -1);
			btn.spriteText.SetText(text + "  " + Smile.FONT_COLOR_RESULTS_YELLOW + price);
			btn.SetInputDelegate(OnBtn_Package_Input);
			btn.OnPressInput = () => OnBuy(p);
			_packageButtons.Add(btn);
		}

		// The list handed to InitOkButtons holds the packages first, then cancel, then the cash
		// panel's store button, with 0 as the starting index.
		List<UIButton> okButtons = new List<UIButton>(_packageButtons);
		okButtons.Add(btn_close);
		okButtons.Add(userCashInfoGUI.btn_iap);
		InitOkButtons(okButtons, 0);
	}

	public UserCashInfoGUI GetUserCashInfoGUI()
	{
		return userCashInfoGUI;
	}

	public void RefreshUserCashInfoGUI()
	{
		if (userCashInfoGUI != null) userCashInfoGUI.Refresh();
	}

	private void OnBtn_Package_Input(ref POINTER_INFO ptr)
	{
		// The tapped button's index in _packageButtons picks the package at the same index,
		// because both lists are filled in the same order.
		if (IsTap(ref ptr)) OnBuy(IAPPackage.Packages[_packageButtons.IndexOf((UIButton)ptr.targetObj)]);
	}

	private void OnBuy(IAPPackage p)
	{
		SoundManager.Instance.PlayMenuButtonSound();
		PluginManager.iap.PurchaseProduct(p.ID);
	}

	private void OnBtn_Close_Input(ref POINTER_INFO ptr)
	{
		if (IsTap(ref ptr)) OnClose();
	}

	private void OnClose()
	{
		SoundManager.Instance.PlayMenuButtonSound();
		CGame.popupLayer.CloseIAPScreenGUI();
		CGame.Instance.player.Player_Bz = true;
	}
}
