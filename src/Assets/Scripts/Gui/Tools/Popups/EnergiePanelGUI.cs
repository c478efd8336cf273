/*
 * HUD panel that shows current energy and the time to the next recharge, and plays a sparkle
 * animation every five seconds. Refresh hides the whole panel for players who own the premium
 * purchase. Init wires the upgrade button and calls Refresh, and Update polls the player every
 * frame. The upgrade button either opens the upgrade popup or sets GarageGUI.carKey for two
 * seconds.
 */
using UnityEngine;
using System.Collections;
using SmileLib.JsonDynamic;


public class EnergiePanelGUI : MonoBehaviour
{
	public UIButton btn_upgrade;
    public SpriteText lbl_energie_val;
    public SpriteText lbl_energie_next;
    public PackedSprite ps_csillanas;

	private float time_csillanas;
	
	#region		Init
	/// <summary>
	/// Starts at -1 so the first Update always writes the energy label. After that, the label is
	/// only rewritten when the energy value changes.
	/// </summary>
	int energyVal = -1;
	
	
	public void Init(bool needUpgradeButton)
	{
		
		InitLabels();
		InitButtons();
		
		Refresh();
		
	}
	
	#endregion
	
	#region		Unity
	void Update ()
	{
        if( energyVal != CGame.Instance.player.GetEnergy())
        {
            lbl_energie_val.Text = string.Empty + CGame.Instance.player.GetEnergy();
            energyVal = CGame.Instance.player.GetEnergy();
        }

        if( energyVal == CGame.Instance.player.GetMaxEnergy())
        {
            lbl_energie_next.SetText(string.Empty + Localization.Localize("ENERGIEPANEL_full"));
        }
        else
        {
            lbl_energie_next.Text = string.Empty + Util.GetFormattedTime( (int)CGame.Instance.player.GetRechargeCountdown() );
        }

		// Frame time accumulates here; once it reaches 5 seconds the timer resets and the sparkle
		// plays. At 60 fps that is about every 300 frames.
		if ( time_csillanas >= 5)
		{
			time_csillanas = 0;
			ps_csillanas.PlayAnim("csillanas");
		}
		else
			time_csillanas += UnityEngine.Time.deltaTime;
		
	}
	
	#endregion
	
	#region		Init Labels
	private void InitLabels()
	{
	}
	#endregion
	
	#region		Init Buttons
	private void InitButtons()
	{
		btn_upgrade.SetInputDelegate(OnBtn_Upgrade_Input);
		btn_upgrade.OnPressInput = OnUpgrade;
	}
	#endregion
	
	public void Refresh()
	{
		this.gameObject.SetActive(!CGame.Instance.player.Has_IAP_GoPremium );
	}
	
	#region		On Buttons
	private void OnBtn_Upgrade_Input(ref POINTER_INFO ptr)
	{
		switch(ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.RELEASE:
		case POINTER_INFO.INPUT_EVENT.TAP:
			if(!((UIButton)ptr.targetObj).IsReleaseEnabled)
				return;
			OnUpgrade();
			break;
		}
	}
	
	private void OnUpgrade()
	{
		SoundManager.Instance.PlayMenuButtonSound();
		
		// The else belongs to the inner if. Without the multiplier purchase, a max energy other
		// than 15 opens the upgrade popup, and a max of 15 sets the car key flag. With the
		// purchase, only the sound plays.
		if (!CGame.Instance.player.Has_IAP_EnergyMultiplier)
            if (Player.MAX_ENERGY != 15)
			    CGame.popupLayer.ShowEnergieUpgradeGUI();
            else
            {
                GarageGUI.carKey = true;
                // The coroutine is started by its name as a string, so renaming CarKey stops the
                // flag from ever being cleared.
                StartCoroutine("CarKey");
            }
	}

    IEnumerator CarKey()
    {
        yield return new WaitForSeconds(2.0f);     

       GarageGUI.carKey = false;
    }//--IEnumerator CarKey
	#endregion
}
