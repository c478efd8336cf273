/*
 * Shows the five-day daily reward ladder, highlights the current day and pays out its cash with a
 * coin animation. Init fills the day labels from the static per-day lookup and routes the claim
 * button and all five day buttons to one handler. It also builds a coin particle effect and a
 * cash-info panel, and wires OK-button navigation and the back key directly, with no show
 * animation. Player_Bz is cleared while the popup is open and set again only at the end of
 * OnGetIt, after the payout, the analytics event and the close.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DailyBonusGUI : GUIPopup
{
	public UIButton btn_getIt;
	public SpriteText DailyRewards;
	
	public SpriteText lbl_value_1;
	public SpriteText lbl_value_2;
	public SpriteText lbl_value_3;
	public SpriteText lbl_value_4;
	public SpriteText lbl_value_5;

	public UIButton ps_day1_selected;
	public UIButton ps_day2_selected;
	public UIButton ps_day3_selected;
	public UIButton ps_day4_selected;
	public UIButton ps_day5_selected;
	
	
	/// <summary>
	/// Supplies the highlighted day through ID and the amount paid through RewardCash.
	/// </summary>
	private DailyBonus _dailyBonus;
	private bool _isCollected;
	
	public ResultsCoinParticles	p_coinParticlesScript;
	private ResultsCoinParticles coinParticlesScript;
	
	
	public UserCashInfoGUI userCashInfoGUIPrefab;
	private UserCashInfoGUI userCashInfoGUI;

	
#region public

	public void Init(DailyBonus db)
	{
		_dailyBonus = db;
		
		InitLabels();
		InitButtons();
		InitCoinParticles();
		InitUserCashInfoGUI();
		
		BlackGUIBehind();
		PositionThis();
		
		InitOkButtons();
		InitBackButton(()=>{
			CGame.Instance.StartCoroutine(OnGetIt());
		});
		
		
		// Stays false until OnGetIt finishes; that guarded coroutine is the only place in this
		// class that sets it back to true.
		CGame.Instance.player.Player_Bz = false;
	}
		
#endregion

#region private

	private void InitLabels()
	{
		lbl_value_1.SetText(Util.FormatCash(DailyBonus.GetDailyBonusByDay(1).RewardCash).ToString());
		lbl_value_2.SetText(Util.FormatCash(DailyBonus.GetDailyBonusByDay(2).RewardCash).ToString());
		lbl_value_3.SetText(Util.FormatCash(DailyBonus.GetDailyBonusByDay(3).RewardCash).ToString());
		lbl_value_4.SetText(Util.FormatCash(DailyBonus.GetDailyBonusByDay(4).RewardCash).ToString());
		lbl_value_5.SetText(Util.FormatCash(DailyBonus.GetDailyBonusByDay(5).RewardCash).ToString());

		// Only the button whose number equals the bonus ID is shown, so an ID outside 1–5 shows no
		// highlight.
		ps_day1_selected.gameObject.SetActive(_dailyBonus.ID == 1);
		ps_day2_selected.gameObject.SetActive(_dailyBonus.ID == 2);	
		ps_day3_selected.gameObject.SetActive(_dailyBonus.ID == 3);	
		ps_day4_selected.gameObject.SetActive(_dailyBonus.ID == 4);	
		ps_day5_selected.gameObject.SetActive(_dailyBonus.ID == 5);	
		
		btn_getIt.spriteText.SetText(Localization.Localize("BUTTON_claim_reward"));
	}

	private void InitButtons()
	{
		btn_getIt.SetInputDelegate(OnBtn_GetIt_Input);
		// The day buttons share the claim handler, so tapping the visible highlighted day collects
		// just like the claim button.
		ps_day1_selected.SetInputDelegate(OnBtn_GetIt_Input);
		ps_day2_selected.SetInputDelegate(OnBtn_GetIt_Input);
		ps_day3_selected.SetInputDelegate(OnBtn_GetIt_Input);
		ps_day4_selected.SetInputDelegate(OnBtn_GetIt_Input);
		ps_day5_selected.SetInputDelegate(OnBtn_GetIt_Input);
	}
	
	
	private void InitOkButtons()
	{
		btn_getIt.OnPressInput = delegate() {
			CGame.Instance.StartCoroutine(OnGetIt());
		};		
		
		var list = new List<UIButton>{btn_getIt, (userCashInfoGUI != null) ? userCashInfoGUI.btn_iap : null};
		InitOkButtons(list, (_selectedOkButton >= 0) ? _selectedOkButton : 0);
	}
	
	private void InitCoinParticles()
	{
		coinParticlesScript = Instantiate(p_coinParticlesScript) as ResultsCoinParticles;
		coinParticlesScript.transform.parent = transform;
		coinParticlesScript.transform.localPosition = new Vector3(0, 0, -1);
	}
	
	/// <summary>
	/// Maps the bonus ID to its value label, which is where the coin flight starts; IDs outside 1–5
	/// give null.
	/// </summary>
	private SpriteText GetDayLabel()
	{
		switch(_dailyBonus.ID){
			case 1:return lbl_value_1;
			case 2:return lbl_value_2;
			case 3:return lbl_value_3;
			case 4:return lbl_value_4;
			case 5:return lbl_value_5;
		}
		
		return null;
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
		
		userCashInfoGUI.transform.localPosition = new Vector3(width - 180, height - 50, -1);
	}
	
	private void OnBtn_GetIt_Input(ref POINTER_INFO ptr)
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
		
		// Uses the game-wide cash panel rather than this popup's own; when it is null, no
		// particles or coin sound start and the wait falls back to the 0.5 s floor.
		UserCashInfoGUI ucig = CGame.Instance.GetUserCashInfoGUI();
		float waitForCoins = 0f;

		if (ucig != null) {
			Vector3 startPos = (GetDayLabel().transform.position + Vector3.back * 5 + Vector3.right * 50 + new Vector3(0,0,-1700));
			Vector3 endPos = (ucig.btn_cash_icon.transform.position + Vector3.back * 5 + new Vector3(0,0,-1700));
			waitForCoins = coinParticlesScript.Activate(_dailyBonus.RewardCash, startPos, endPos);
			SoundManager.Instance.PlaySound(SoundManager.eSounds.Ingame_Coin_Spin_Up, true);
		}
		
		// Converts the particle duration to an absolute deadline; with no particles it is now plus
		// 0.5 s.
		waitForCoins += Time.time + 0.5f;
		
		List<int> cashList = Util.CreateIntList(_dailyBonus.RewardCash);
		int lastCash = 0;
		// Adds cash in steps equal to the difference between running totals, one every 0.05 s, so
		// the total added equals the list's last entry.
		foreach (int i in cashList)
		{
			CGame.Instance.player.Cash += i - lastCash;
			lastCash = i;
			yield return new WaitForSeconds(0.05f);
		}
		
		yield return new WaitForSeconds(Mathf.Max(waitForCoins - Time.time, 0.5f));
		
		SoundManager.Instance.stopSound(SoundManager.eSounds.Ingame_Coin_Spin_Up);
		
		// Sends the claimed day number as the value parameter.
		PluginManager.analytics.TrackEvent(eEvent.CollectDailyBonus,  new System.Collections.Generic.Dictionary<string, string> {{"value", _dailyBonus.ID.ToString()}}, false);
		
		CGame.popupLayer.CloseDailyBonusGUI();	
		CGame.Instance.player.Player_Bz = true;
	}
	
	
#endregion
}
