/*
 * Level-up popup that shows the level about to be reached and its coin reward, then pays the
 * reward out with a coin animation. Init takes the reward for Level + 1, fills the labels, and
 * creates a cash panel and a coin particle effect as children. A claim press (tap, press input or
 * back) starts OnGetIt once; it adds the coins to the player's cash in steps while particles fly
 * from the coin label toward the cash icon, then closes the popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelUpGUI : GUIPopup
{
	public UIButton btn_ok;
	public SpriteText lbl_title;
	public SpriteText lbl_level;
	public SpriteText lbl_coins;

	public UserCashInfoGUI userCashInfoGUIPrefab;
	private UserCashInfoGUI userCashInfoGUI;
	public ResultsCoinParticles p_coinParticlesScript;
	private ResultsCoinParticles coinParticlesScript;

	public bool isCoinParticle = false;
	private bool isCollected = false;
	private int _rewardCoins;

	// shown before the caller raises the level: the reward is for the level reached now
	public void Init()
	{
		int newLevel = CGame.Instance.player.Level + 1;
		_rewardCoins = Player.GetRewardCoinOnLevel(newLevel);

		lbl_title.SetText(Localization.Localize("LEVELUP_title").ToUpper());
		lbl_level.SetText(string.Format(Localization.Localize("STARTGAMEMODE_userlevel"), newLevel).ToUpper());
		lbl_coins.SetText(Smile.FONT_COLOR_RESULTS_YELLOW + Util.FormatCash(_rewardCoins));
		btn_ok.spriteText.SetText(Localization.Localize("BUTTON_claim_reward"));
		btn_ok.SetInputDelegate(OnBtn_Ok_Input);

		userCashInfoGUI = Instantiate(userCashInfoGUIPrefab) as UserCashInfoGUI;
		userCashInfoGUI.transform.parent = transform;
		userCashInfoGUI.transform.localPosition = new Vector3(450, 320, -1);
		userCashInfoGUI.Init();

		coinParticlesScript = Instantiate(p_coinParticlesScript) as ResultsCoinParticles;
		coinParticlesScript.transform.parent = transform;
		coinParticlesScript.transform.localPosition = new Vector3(0, 0, -1);

		BlackGUIBehind();

		btn_ok.OnPressInput = OnOk;
		InitOkButtons(new List<UIButton>{btn_ok, userCashInfoGUI.btn_iap}, 0);
		InitBackButton(OnOk);

		SoundManager.Instance.playShowMetalPopupSound();
	}

	public UserCashInfoGUI GetUserCashInfoGUI()
	{
		return userCashInfoGUI;
	}

	public void RefreshUserCashInfoGUI()
	{
		if (userCashInfoGUI != null) userCashInfoGUI.Refresh();
	}

	private void OnBtn_Ok_Input(ref POINTER_INFO ptr)
	{
		if (IsTap(ref ptr)) OnOk();
	}

	private void OnOk()
	{
		// isCollected makes every press after the first do nothing, and the coroutine runs on
		// CGame, so it is not tied to this popup.
		if (!isCollected)
			CGame.Instance.StartCoroutine(OnGetIt());
	}

	IEnumerator OnGetIt()
	{
		isCollected = true;
		isCoinParticle = true;
		SoundManager.Instance.PlayMenuButtonSound();

		Vector3 startPos = lbl_coins.transform.position + Vector3.back * 5;
		Vector3 endPos = userCashInfoGUI.btn_cash_icon.transform.position + Vector3.back * 5;
		// The end time is now, plus half a second, plus the value Activate returns for these coins
		// and positions.
		float waitForCoins = Time.time + 0.5f + coinParticlesScript.Activate(_rewardCoins, startPos, endPos);
		SoundManager.Instance.PlaySound(SoundManager.eSounds.Ingame_Coin_Spin_Up, true);

		int lastCash = 0;
		// Cash rises along the counter's running totals: a 1000 reward gives 20 totals of 50, 100
		// and so on up to 1000, one every 0.05 s, and lastCash turns each total into the increment
		// added.
		foreach (int i in Util.CreateIntList(_rewardCoins))
		{
			CGame.Instance.player.Cash += i - lastCash;
			lastCash = i;
			yield return new WaitForSeconds(0.05f);
		}

		// Waits for what is left of the particle time, but always at least 0.5 s more.
		yield return new WaitForSeconds(Mathf.Max(waitForCoins - Time.time, 0.5f));

		SoundManager.Instance.stopSound(SoundManager.eSounds.Ingame_Coin_Spin_Up);
		isCoinParticle = false;

		CGame.popupLayer.CloseLevelUpGUI();
	}
}
