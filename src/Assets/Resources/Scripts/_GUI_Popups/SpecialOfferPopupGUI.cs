/*
 * Shows a special-offer popup for one vehicle or weapon, with a turning 3D model of it, and buys
 * it when the player accepts. Init is the entry point and sets the order: it stores the ids and
 * buy type, spawns the model, wires the buttons, fills the labels from the spawned vehicle, and
 * starts the show coroutine. Either button, or the back action, ends in OnBuyNow or OnCancel. Both
 * play the button sound and set Player_Bz back to true, which Init cleared.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class SpecialOfferPopupGUI : GUIPopup
{
	public PackedSprite ps_bgr;
	
	public UIButton btn_buynow;
    public UIButton btn_cancel;
	
	public SpriteText lbl_title;
	public SpriteText lbl_text;

    public GameObject go_3Dparent;

    public SpriteText lbl_value;
    public SpriteText lbl_original_title;
    public SpriteText lbl_original_value;
    public SpriteText lbl_buy_now_title;

	//------------------------------------------------------------------------------------------

    private Vehicle.eVehicleID _vehicleId = Vehicle.eVehicleID.None;
    private Weapon.eWeaponID  _weaponId = Weapon.eWeaponID.None;
	
    private Vehicle vehicle;
    private Weapon weapon;

    /// <summary>
    /// Chooses which price InitLabels shows and is passed on to Player.BuyVehicle.
    /// </summary>
    private Player.eBuyType _buyType;

	//------------------------------------------------------------------------------------------
  
    public void Init(Vehicle.eVehicleID vId, Weapon.eWeaponID wId, Player.eBuyType buyType)
    {
        _vehicleId = vId;
        _weaponId = wId;

        _buyType = buyType;

        // The model must be spawned before InitLabels runs, because InitLabels only writes the
        // vehicle text when the vehicle field is set.
        if(vId != Vehicle.eVehicleID.None)
        {
            InitVehicle();
        }
        else if(wId != Weapon.eWeaponID.None)
        {
            InitWeapon();
        }
        
        InitButtons();
        InitLabels();
        BlackGUIBehind();
        
        // The coroutine runs on the game object rather than on this popup.
        CGame.Instance.StartCoroutine(PlayShowAnim());
        
        SoundManager.Instance.playShowMetalPopupSound();
        CGame.Instance.player.Player_Bz = false;
    }

    //------------------------------------------------------------------------------------------

    void LateUpdate()
    {
        // Turns the shown model 15 degrees per second about its Y axis, scaled by frame time.
        if(vehicle != null)
        {
            vehicle.transform.Rotate(0f, Time.deltaTime * 15f, 0f);
        }
        if(weapon != null)
        {
            weapon.transform.Rotate(0f, Time.deltaTime * 15f, 0f);
        }
    }
	
	IEnumerator PlayShowAnim()
	{
		ps_bgr.animation.Play("Remeges");
		
		InitOkButtons();
		// The back action behaves exactly like pressing Cancel.
		InitBackButton(()=>
		{
        	OnCancel();
        });
		
		// All button wiring above runs inside the StartCoroutine call, before this single yield.
		yield return 0;
	}

    private void InitButtons()
    {
        btn_buynow.SetInputDelegate(OnBtn_BuyNow_Input);
        btn_cancel.SetInputDelegate(OnBtn_Cancel_Input);
    }

    private void InitLabels()
    {
        lbl_buy_now_title.SetText(Localization.Localize("BUTTON_buy_now"));
        btn_cancel.spriteText.SetText(Localization.Localize("BUTTON_cancel"));
        lbl_title.SetText(Localization.Localize("SPECIALOFFER_title"));
        lbl_original_title.SetText(Localization.Localize("SPECIALOFFER_original_title"));
        if (vehicle != null)
        {
            // The localized text's {0} is wrapped in the yellow colour tag and then reset to
            // white, so only the vehicle name is highlighted. The whole string is then
            // upper-cased.
            lbl_text.SetText(string.Format(Localization.Localize("SPECIALOFFER_vehicle_text").Replace("{0}", Smile.FONT_COLOR_RESULTS_YELLOW + "{0}[#FFFFFF]"), vehicle.vParams.Name).ToUpper());

            // Unlock-and-buy doubles the base price. With a price of 1000, the original shows 2000
            // and the offer shows 2000 × SPECIAL_OFFER_VALUE, with the fraction dropped by the int
            // cast.
            if (_buyType == Player.eBuyType.special_offer_unlock_and_buy)
            {
                lbl_value.SetText(Smile.FONT_COLOR_RESULTS_YELLOW + Util.FormatCash((int)(Vehicle.vehicleParams[_vehicleId].price * 2 * Player.SPECIAL_OFFER_VALUE)));
                lbl_original_value.SetText(Smile.FONT_COLOR_RESULTS_YELLOW + Util.FormatCash(Vehicle.vehicleParams[_vehicleId].price * 2));
            }
            else if (_buyType == Player.eBuyType.special_offer_buy)
            {
                // Plain buy uses the base price. With 1000, the original shows 1000 and the offer
                // shows 1000 × SPECIAL_OFFER_VALUE, truncated.
                lbl_value.SetText(Smile.FONT_COLOR_RESULTS_YELLOW + Util.FormatCash((int)(Vehicle.vehicleParams[_vehicleId].price * Player.SPECIAL_OFFER_VALUE)));
                lbl_original_value.SetText(Smile.FONT_COLOR_RESULTS_YELLOW + Util.FormatCash(Vehicle.vehicleParams[_vehicleId].price));
            }
        }
        else if (weapon != null)
        {
	    }
    }

    private void InitVehicle()
    { 
		vehicle = Instantiate(CGame.Instance.GetVehiclePrefab(_vehicleId)) as Vehicle;
		
        // Kinematic, so physics does not move the display model. The GUI layer is applied to every
        // child so the popup's camera draws the whole model.
        vehicle.rigidbody.isKinematic = true;
		Util.SetLayerRecursive(vehicle.transform, LayerMask.NameToLayer("EZGUI Layer"));
		vehicle.transform.parent = go_3Dparent.transform;
		vehicle.transform.localScale = new Vector3(65f, 65f, 65f);
		// The world rotation is set after parenting, so it does not depend on the parent's
		// rotation. The local position is assigned last, after InitInGarage.
		vehicle.transform.eulerAngles = new Vector3(0f, -90f, 15f);
        vehicle.InitInGarage();
		vehicle.transform.localPosition = new Vector3(0f, 35f, -200);
	}
	
	private void InitWeapon()
    {
		weapon = Instantiate(CGame.Instance.GetWeaponPrefab(_weaponId)) as Weapon;
		Util.SetLayerRecursive(weapon.transform, LayerMask.NameToLayer("EZGUI Layer"));
		weapon.transform.parent = go_3Dparent.transform;
		// The weapon uses its own offset and a larger scale than the vehicle, and is initialised
		// with 0.
		weapon.transform.localPosition = new Vector3(-150f, -30f, -200);
		weapon.transform.localScale = new Vector3(150f, 150f, 150f);
		weapon.transform.eulerAngles = new Vector3(0f, -90f, 15f);
        weapon.Init(0);
	}
	
	private void InitOkButtons()
	{
		// OnPressInput and the ok-button list serve selection through the GUIPopup base class. The
		// list order fixes the indices: 0 is buy now and 1 is cancel.
		btn_buynow.OnPressInput = OnBuyNow;
        btn_cancel.OnPressInput = OnCancel;
		
        List<UIButton> okButtons = new List<UIButton>();
        okButtons.Add(btn_buynow);
        okButtons.Add(btn_cancel);


        // A negative _selectedOkButton means nothing is selected yet, so the buy-now button is
        // selected by default.
        InitOkButtons(okButtons, _selectedOkButton >= 0 ? _selectedOkButton : 0);
	}
	
    void OnBtn_BuyNow_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
          case POINTER_INFO.INPUT_EVENT.TAP:
          case POINTER_INFO.INPUT_EVENT.RELEASE:
            // Both tap and release trigger the action, but only while the button allows release
            // input.
            if (!((UIButton)ptr.targetObj).IsReleaseEnabled) return;

            OnBuyNow();
            break;
        }
    }

    void OnBuyNow()
    {
        SoundManager.Instance.PlayMenuButtonSound();

        // The vehicle branch is tried first. The weapon branch runs only when there is no vehicle
        // id or the vehicle is already owned. If nothing is bought, the popup stays open.
        if (_vehicleId != Vehicle.eVehicleID.None && !CGame.Instance.player.HasVehicle(_vehicleId))
		{
            // A false result is treated as too little money, so the not-enough-money popup opens
            // over this one.
            if (CGame.Instance.player.BuyVehicle(_vehicleId, _buyType))
            {
                // A bought vehicle becomes the selected vehicle before the popup closes.
                CGame.Instance.player.SelectedVehicleID = _vehicleId;
                CGame.popupLayer.CloseSpecialOfferPopupGUI();
            }
            else
            {
                CGame.popupLayer.ShowNotEnoughMoneyGUI();
            }
		}
        else if (_weaponId != Weapon.eWeaponID.None && !CGame.Instance.player.HasWeapon(_weaponId))
        {
            if (CGame.Instance.player.BuyWeapon(_weaponId))
            {
                CGame.popupLayer.CloseSpecialOfferPopupGUI();
            }
            else
            {
                CGame.popupLayer.ShowNotEnoughMoneyGUI();
            }
        }

        // Set even when the purchase fails and the popup stays open.
        CGame.Instance.player.Player_Bz = true;
    }

    void OnBtn_Cancel_Input(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
          case POINTER_INFO.INPUT_EVENT.TAP:
          case POINTER_INFO.INPUT_EVENT.RELEASE:
            if (!((UIButton)ptr.targetObj).IsReleaseEnabled) return;

            OnCancel();
            break;
        }
    }
   
    void OnCancel()
	{
		SoundManager.Instance.PlayMenuButtonSound();
		
        CGame.popupLayer.CloseSpecialOfferPopupGUI();

        CGame.Instance.player.Player_Bz = true;
    }
}
