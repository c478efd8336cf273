/*
 * Shows a reward message with a coin amount and, once dismissed, flies coins into the cash display
 * while adding them to the player's cash. Init stores the text and amount, builds a cash-info
 * panel and a coin particle effect as children, and moves the panel near the top-right corner. The
 * show coroutine then wires the OK button and the back key. Every dismissal path starts OnGetIt,
 * whose guard makes the payout run once before it stops the coin sound and closes the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CoinRewardGUI : GUIPopup
{
	public PackedSprite ps_bgr;
	public UIButton btn_ok;
	public SpriteText lbl_text;
	public SpriteText lbl_coins;
		
	public UserCashInfoGUI userCashInfoGUIPrefab;
	private UserCashInfoGUI userCashInfoGUI;
	public ResultsCoinParticles	p_coinParticlesScript;
	private ResultsCoinParticles coinParticlesScript;
	
	private string _text;
	private int _rewardCoins;
	/// <summary>
	/// Set on the first OnGetIt run; later taps, releases or back presses return at once and cannot
	/// pay twice.
	/// </summary>
	private bool _isCollected;


#region public

	public void Init( string text, int coins )
	{
		_text = text;
		_rewardCoins = coins;
		
		InitButtons();
		InitLabels();
		InitUserCashInfoGUI();
		InitCoinParticles();
		
		BlackGUIBehind();
		
		// Must follow InitUserCashInfoGUI, which creates the panel this moves; the fixed position
		// set there is replaced here.
		PositionThis();
		
		CGame.Instance.StartCoroutine(PlayShowAnim());		
		SoundManager.Instance.playShowMetalPopupSound ();
	}

	IEnumerator PlayShowAnim()
	{
		ps_bgr.animation.Play("Remeges");
		InitOkButtons();
		InitBackButton(() => {
			CGame.Instance.StartCoroutine(OnGetIt());
		});
		
		yield return 0;
	}

#endregion

#region private

	private void InitButtons()
	{
		btn_ok.SetInputDelegate(OnBtn_Ok_Input);
	}
	
	private void InitLabels()
	{
		lbl_text.SetText(_text);
		lbl_coins.SetText(Smile.FONT_COLOR_RESULTS_YELLOW + Util.FormatCash(_rewardCoins));
		btn_ok.spriteText.SetText(Localization.Localize("BUTTON_ok"));
	}
	
	
	
	private void InitOkButtons()
	{
		btn_ok.OnPressInput = delegate() {
			CGame.Instance.StartCoroutine(OnGetIt());
		};
		
		var list = new List<UIButton>{btn_ok, (userCashInfoGUI != null) ? userCashInfoGUI.btn_iap : null};
		InitOkButtons(list, (_selectedOkButton >= 0) ? _selectedOkButton : 0);
	}
	
	private void InitCoinParticles()
	{
		coinParticlesScript = Instantiate(p_coinParticlesScript) as ResultsCoinParticles;
		coinParticlesScript.transform.parent = transform;
		coinParticlesScript.transform.localPosition = new Vector3(0, 0, -1);
	}
	
	
	private void InitUserCashInfoGUI()
	{
		userCashInfoGUI = Instantiate(userCashInfoGUIPrefab) as UserCashInfoGUI;
		userCashInfoGUI.transform.parent = transform;
		userCashInfoGUI.transform.localPosition = new Vector3(450, 320, -1);
		userCashInfoGUI.Init();
	}	
	
	public void RefreshUserCashInfoGUI()
	{
		if (userCashInfoGUI != null) userCashInfoGUI.Refresh();
	}
	
	public UserCashInfoGUI GetUserCashInfoGUI()
	{
		return userCashInfoGUI;
	}
	
	private void PositionThis()
	{
		float width = GfxSettings.Instance().GetScreenWidth() / 2f;
		float height = GfxSettings.Instance().GetScreenHeight() / 2f;
		
		// Half-screen offsets put the panel near the top-right: on a 1280x720 screen it lands at
		// (460, 310).
		userCashInfoGUI.transform.localPosition = new Vector3(width - 180, height - 50, -1);
	}
	
	private void OnBtn_Ok_Input(ref POINTER_INFO ptr)
	{
		switch(ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE:
			{
				if ( !((UIButton)ptr.targetObj).IsReleaseEnabled )
					return;

				CGame.Instance.StartCoroutine(OnGetIt());
			}
			break;
		}
	}
	
	IEnumerator OnGetIt()
	{
		if (_isCollected) yield break;
		_isCollected = true;

		SoundManager.Instance.PlayMenuButtonSound();	
		
		Vector3 startPos = (lbl_coins.transform.position + Vector3.back * 5 + Vector3.right * 50 + new Vector3(0,0,-1700));
		Vector3 endPos = (userCashInfoGUI.btn_cash_icon.transform.position + Vector3.back * 5);
		float waitForCoins = coinParticlesScript.Activate(_rewardCoins, startPos, endPos);
		
		SoundManager.Instance.PlaySound(SoundManager.eSounds.Ingame_Coin_Spin_Up, true);
		
		// Turns the particle duration into an absolute deadline with 0.5 s extra; Activate
		// returning 2 at time 10 gives 12.5.
		waitForCoins += Time.time + 0.5f;
		
		List<int> cashList = Util.CreateIntList(_rewardCoins);
		int lastCash = 0;
		// Entries are treated as running totals and only the difference is added; for [10, 25, 40]
		// cash rises by 10, 15 and 15, one step every 0.05 s.
		foreach (int i in cashList)
		{
			CGame.Instance.player.Cash += i - lastCash;
			lastCash = i;
			yield return new WaitForSeconds(0.05f);
		}
		
		// Waits out whatever remains until the deadline, but never less than 0.5 s.
		yield return new WaitForSeconds(Mathf.Max(waitForCoins - Time.time, 0.5f));
		
		SoundManager.Instance.stopSound(SoundManager.eSounds.Ingame_Coin_Spin_Up);
		
		CGame.popupLayer.CloseCoinRewardGUI();	
	}
	
	
#endregion
}
