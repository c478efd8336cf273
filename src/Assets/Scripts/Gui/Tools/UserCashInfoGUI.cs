/*
 * Cash panel that shows the player's cash with thousands separators and opens the store popup from
 * its store button or its cash icon.
 */
using UnityEngine;

public class UserCashInfoGUI : MonoBehaviour
{
	public UIButton btn_cash_icon;
	public UIButton btn_iap;
	public SpriteText lbl_cash;

	public void Init()
	{
		btn_iap.SetInputDelegate(OnBtn_IAP_Input);
		btn_cash_icon.SetInputDelegate(OnBtn_IAP_Input);
		btn_iap.OnPressInput = OnIAP;

		Refresh();
	}

	public void Refresh()
	{
		lbl_cash.SetText(Util.FormatCash(CGame.Instance.player.Cash));
	}

	private void OnBtn_IAP_Input(ref POINTER_INFO ptr)
	{
		switch(ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
				// A tap or release on a button whose release is disabled is ignored.
				if (!((UIButton)ptr.targetObj).IsReleaseEnabled)
					return;
				OnIAP();
				break;
		}
	}

	private void OnIAP()
	{
		SoundManager.Instance.PlayMenuButtonSound();
		CGame.popupLayer.ShowIAPScreenGUI();
	}
}
