/*
 * Shows a reminder popup with a rotating 3D model of either a vehicle or a weapon. Beside the
 * "later" button it offers Buy for a vehicle or Upgrade for a weapon, and fills in the price and
 * texts. Init picks the item, spawns its model under the popup, and fills the labels, in that
 * order, because the labels read the spawned object. The buy or upgrade result decides whether the
 * popup closes or the not-enough-money popup opens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RemindPopupGUI : GUIPopup
{
	public PackedSprite ps_bgr;
	public UIButton btn_ok;
	public UIButton btn_buy;
	public UIButton btn_upgrade;
	
	public SpriteText lbl_upgrade_title;
	public SpriteText lbl_upgrade_price;
	
	public SpriteText lbl_text;
	public SpriteText lbl_text2;
	public SpriteText lbl_text3;
	
	private string					_text;
	private Vehicle.eVehicleID		_vehicleId;
	private Weapon.eWeaponID		_weaponId;
	
	private Vehicle vehicle;
	private Weapon weapon;
	private Weapon.WeaponParams wParams;
	
	public void Init(Vehicle.eVehicleID vId, Weapon.eWeaponID wId)
	{
		_vehicleId = vId;
		_weaponId = wId;
		
		// A vehicle id wins over a weapon id when both are set; if both are None, no model is
		// spawned and neither button is toggled.
		if (vId != Vehicle.eVehicleID.None)
			InitVehicle();
		else if (wId != Weapon.eWeaponID.None)
			InitWeapon();
		
		InitLabels();
		
		btn_ok.SetInputDelegate(OnBtn_OK_Input);
		btn_buy.SetInputDelegate(OnBtn_Buy_Input);
		btn_upgrade.SetInputDelegate(OnBtn_Upgrade_Input);
		
		if (vehicle != null)
		{
			// A vehicle above the player's level costs double, so a price of 1000 shows 2000;
			// OnBuy recomputes the same flag to pick the early buy type.
			bool _isLevelUp = vehicle.vParams.unlockLevel > CGame.Instance.player.Level;
			
			btn_buy.gameObject.SetActive(true);
			btn_upgrade.gameObject.SetActive(false);
			
			lbl_upgrade_price.SetText(Smile.FONT_COLOR_RESULTS_YELLOW + "" + Util.FormatCash(_isLevelUp ? vehicle.vParams.price * 2 : vehicle.vParams.price));
			
			btn_ok.transform.localPosition = new Vector3(-157f, -170f, -2f);
			btn_buy.transform.localPosition = new Vector3(157f, -170f, -2f);
		}
		else if (weapon != null)
		{
			btn_buy.gameObject.SetActive(false);
			btn_upgrade.gameObject.SetActive(true);
			
			// The price is indexed by the player's current upgrade level for this weapon, so level
			// 2 shows magazinePrices[2].
			lbl_upgrade_price.SetText(Smile.FONT_COLOR_RESULTS_YELLOW + "" + Util.FormatCash(wParams.magazinePrices[CGame.Instance.player.GetWeaponUpgrade(wParams.ID)]));
			
			btn_ok.transform.localPosition = new Vector3(-157f, -170f, -2f);
			btn_upgrade.transform.localPosition = new Vector3(157f, -170f, -2f);
		}
		
		BlackGUIBehind();
		CGame.Instance.StartCoroutine(PlayShowAnim());
		
		SoundManager.Instance.playShowMetalPopupSound();
	}
	
	void InitOkButtons()
	{
		btn_ok.OnPressInput = OnOk;
		btn_buy.OnPressInput = OnBuy;
		btn_upgrade.OnPressInput = OnUpgrade;
		
		List<UIButton> _btns = new List<UIButton>() { btn_ok, btn_buy, btn_upgrade };
		
		InitOkButtons( _btns, _selectedOkButton >= 0 ? _selectedOkButton : 0);
	}
	
	void LateUpdate()
	{
		if (vehicle != null)
		{
			// Spins the model 15 degrees per second around its Y axis.
			vehicle.transform.Rotate(0f, Time.deltaTime * 15f, 0f);
		}
		
		if (weapon != null)
		{
			weapon.transform.Rotate(0f, Time.deltaTime * 15f, 0f);
		}
	}
	
	System.Collections.IEnumerator PlayShowAnim()
	{
		ps_bgr.animation.Play("Remeges");

		InitOkButtons();
		// The back button acts like "later" and just closes the popup.
		InitBackButton(OnOk);
		
		yield return null;
	}
	
	void InitLabels()
	{
		lbl_upgrade_title.SetText(Localization.Localize("BUTTON_upgrade"));
		btn_ok.spriteText.SetText(Localization.Localize("BUTTON_later"));
		
		lbl_text.SetText(Localization.Localize("REMIND_title"));
		lbl_text3.SetText("");
		
		if (vehicle != null)
		{
			// The localized {0} is wrapped in a yellow colour tag and a white reset before Format
			// inserts the name, and then the whole string is uppercased.
			lbl_text2.SetText(string.Format(Localization.Localize("REMIND_vehicle_text").Replace("{0}", Smile.FONT_COLOR_RESULTS_YELLOW + "{0}[#FFFFFF]"), vehicle.vParams.Name).ToUpper());
		}
		else if (weapon != null)
		{
			lbl_text2.SetText(string.Format(Localization.Localize("REMIND_weapon_text").Replace("{0}", Smile.FONT_COLOR_RESULTS_YELLOW + "{0}[#FFFFFF]"), weapon.Name).ToUpper());
			
			int _curr = CGame.Instance.player.GetWeaponUpgrade(weapon.ID);
			float ammo = weapon.WParams.magazines[_curr];
			
			// The ammo gain is shown only when a next level exists; with magazines 30 then 40 at
			// level 0 it reads "30 (+10)". At the last level lbl_text3 stays empty.
			if (weapon.WParams.magazines.Length > _curr + 1)
			{
				lbl_text3.SetText("[#FF9600]" + Localization.Localize("WEAPONS_ammo_title") + ": " + ammo + "[#FFFF00] (+" + (weapon.WParams.magazines[_curr + 1] - ammo) + ")");
			}
		}
	}
	
	void InitVehicle()
	{
		vehicle = Instantiate(CGame.Instance.GetVehiclePrefab(_vehicleId)) as Vehicle;
		// The model is moved to the GUI layer and parented to the popup so it renders with the
		// popup and is removed with it.
		Util.SetLayerRecursive(vehicle.transform, LayerMask.NameToLayer("EZGUI Layer"));
		vehicle.transform.parent = transform;
		vehicle.transform.localPosition = new Vector3(0f, -70f, -200f);
		vehicle.transform.localScale = new Vector3(65f, 65f, 65f);
		vehicle.transform.eulerAngles = new Vector3(0f, -90f, 15f);
		
		// A kinematic body keeps physics from moving the display model.
		vehicle.rigidbody.isKinematic = true;
	}
	
	void InitWeapon()
	{
		weapon = Instantiate(CGame.Instance.GetWeaponPrefab(_weaponId)) as Weapon;
		Util.SetLayerRecursive(weapon.transform, LayerMask.NameToLayer("EZGUI Layer"));
		weapon.transform.parent = transform;
		weapon.transform.localPosition = new Vector3(0f, -50f, -200f);
		weapon.transform.localScale = new Vector3(180f, 180f, 180f);
		weapon.transform.eulerAngles = new Vector3(0f, -90f, 15f);
		
		weapon.Init(0);
		
		// wParams is set only for weapons; the upgrade price and OnUpgrade read it.
		wParams = Weapon.weaponParams[_weaponId];
	}
	
	private void OnBtn_OK_Input(ref POINTER_INFO ptr)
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
		SoundManager.Instance.PlayMenuButtonSound();
		CGame.popupLayer.CloseRemindPopupGUI();
	}
	
	private void OnBtn_Buy_Input(ref POINTER_INFO ptr)
	{
		switch(ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.RELEASE :
		case POINTER_INFO.INPUT_EVENT.TAP :
			if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
				return;
			OnBuy();
			break;
		}
	}
	
	void OnBuy()
	{
		SoundManager.Instance.PlayMenuButtonSound();
		
		bool _isLevelUp = vehicle.vParams.unlockLevel > CGame.Instance.player.Level;
		
		// On success the popup closes, the bought vehicle becomes the selected one, and the active
		// game mode, if any, reloads its vehicle.
		if (CGame.Instance.player.BuyVehicle(vehicle.vParams.ID, _isLevelUp ? Player.eBuyType.early : Player.eBuyType.normal))
		{
			CGame.popupLayer.CloseRemindPopupGUI();
			
			CGame.Instance.player.SelectedVehicleID = vehicle.vParams.ID;
			
			if (Gamelogic.GameMode() != null)
				Gamelogic.GameMode().InitVehicle();
		}
		else
		{
			CGame.popupLayer.ShowNotEnoughMoneyGUI();
		}
	}
	
	private void OnBtn_Upgrade_Input(ref POINTER_INFO ptr)
	{
		switch(ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.RELEASE :
		case POINTER_INFO.INPUT_EVENT.TAP :
			if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
				return;
			
			OnUpgrade();
		
			break;
		}
	}
	
	void OnUpgrade()
	{
		SoundManager.Instance.PlayMenuButtonSound();
		
		// UpgradeWeapon's result decides between closing and showing the not-enough-money popup.
		if (CGame.Instance.player.UpgradeWeapon(wParams.ID))
		{
			CGame.popupLayer.CloseRemindPopupGUI();
		}
		else
		{
			CGame.popupLayer.ShowNotEnoughMoneyGUI();
		}
	}
	
	/// <summary>
	/// Plays the hide animation and closes the popup after 0.2 seconds.
	/// </summary>
	IEnumerator OnClose()
	{
		ps_bgr.animation.Play("HideAnimTop");
	
		yield return new WaitForSeconds(0.2f);

		CGame.popupLayer.CloseRemindPopupGUI();
	}
}
