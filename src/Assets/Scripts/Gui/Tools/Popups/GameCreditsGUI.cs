/*
 * Credits popup that builds a scroll list of titles and names and scrolls it automatically,
 * wrapping back to the top at the end. Init builds the labels, buttons and list, places the back
 * button, dims the screen, and wires both OK and back navigation to OnBack. LateUpdate controls
 * the scroll position. While the mouse or touch is held the list moves freely, and on release the
 * auto-scroll carries on from where the player left it.
 */
using UnityEngine;
using System.Collections.Generic;
using SmileLib;
using SmileLib.JsonDynamic;


public class GameCreditsGUI : GUIPopup
{
	
	public UIButton btn_back;
	
	public UIScrollList gamecredits_scr_list;
	
	public GameCreditsTitle p_GameCreditsTitle;
	public GameCreditsName p_GameCreditsName;
	public GameObject p_GameCreditsStartEmpty;
	public GameObject p_GameCreditsEmpty;
	
	/// <summary>
	/// Normalized scroll target that LateUpdate advances toward 1.
	/// </summary>
	float gamecredits_scr_list_actualpos = 0;
	float speed = 100;
	
	
	#region Init Popup
	public void Init()
	{
		InitLabels();
		InitButtons();
		InitScrollList();
		PositionThis();
		
		BlackGUIBehind();
		InitOkButtons();
		InitBackButton(OnBack);
	}
	#endregion
	
	void LateUpdate()
	{
		if(Input.GetMouseButtonUp(0))
		{
			gamecredits_scr_list_actualpos = gamecredits_scr_list.ScrollPosition;
		}
		
		if(!Input.GetMouseButton(0))
		{
			gamecredits_scr_list.ScrollListTo(gamecredits_scr_list_actualpos);
			// Speed is in content units per second, divided by the content extent to give a
			// normalized step. For example, 0.02 s × 100 / 2000 = 0.001 per frame, so a 2000-unit
			// list takes 20 seconds to scroll through.
			gamecredits_scr_list_actualpos += UnityEngine.Time.deltaTime * speed / (gamecredits_scr_list.ContentExtents);
			// At the end, the target resets to 0, and the list jumps back to the top on the next
			// frame.
			if( gamecredits_scr_list.ScrollPosition >= 1.0f )
			{
				gamecredits_scr_list_actualpos = 0;
			}
		}
	}
	
	#region Init Labels
	private void InitLabels()
	{
		btn_back.spriteText.SetText(Localization.Localize( "BUTTON_ok"));
	}
	#endregion
	
	#region Init Buttons
	private void InitButtons()
	{
		btn_back.SetInputDelegate(OnBtn_Back_Input);
	}
	#endregion
	
	#region Init OK Buttons
	private void InitOkButtons()
	{
		btn_back.OnPressInput = OnBack;
		
		List<UIButton> list = new List<UIButton>
		{
			btn_back
		};
		
		InitOkButtons(list, (_selectedOkButton >= 0) ? _selectedOkButton : 0);
	}
	#endregion
	
	#region Init Scroll List
	private void InitScrollList()
	{
		if(gamecredits_scr_list != null)
			gamecredits_scr_list.ClearList(true);
		
		List<GameCredits> list = GameCredits.GetGameCredits();
		
		// The list is laid out as a leading spacer, then for each non-null entry its title, its
		// names and a spacer, then a trailing spacer. A null credits list leaves the cleared list
		// empty.
		if(list != null)
		{
			GameObject goempty = (GameObject)Instantiate(p_GameCreditsStartEmpty);
			gamecredits_scr_list.AddItem(goempty.GetComponent<UIListItemContainer>());
			
			foreach(GameCredits mydata in list)
			{
				if(mydata != null)
				{
					GameCreditsTitle gctitle = (GameCreditsTitle)Instantiate(p_GameCreditsTitle);
					gctitle.Init(mydata.Title);
					gamecredits_scr_list.AddItem(gctitle.GetComponent<UIListItemContainer>());
					
					if(mydata.Names != null)
					{
						foreach(string name in mydata.Names)
						{
							GameCreditsName gcname = (GameCreditsName)Instantiate(p_GameCreditsName);
							gcname.Init(name);
							gamecredits_scr_list.AddItem(gcname.GetComponent<UIListItemContainer>());
						}
					}
					
					GameObject goempty2 = (GameObject)Instantiate(p_GameCreditsEmpty);
					gamecredits_scr_list.AddItem(goempty2.GetComponent<UIListItemContainer>());
				}
			}
			
			GameObject goempty3 = (GameObject)Instantiate(p_GameCreditsStartEmpty);
			gamecredits_scr_list.AddItem(goempty3.GetComponent<UIListItemContainer>());
		}
	}
	#endregion
	
	private void PositionThis()
	{
		// Half the screen size. On a 1280×720 screen the back button lands at (490, -290, -5).
		float w = GfxSettings.Instance().GetScreenWidth () / 2.0f;
		float h = GfxSettings.Instance().GetScreenHeight() / 2.0f;
		
		btn_back.transform.localPosition = new Vector3(w - 150.0f, -h + 70, -5.0f);
	}
	#region On Buttons
	private void OnBtn_Back_Input(ref POINTER_INFO ptr)
	{
		switch(ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.RELEASE:
		case POINTER_INFO.INPUT_EVENT.TAP:
			if(!((UIButton)ptr.targetObj).IsReleaseEnabled)
				return;
			OnBack();
			break;
		}
	}
	
	private void OnBack()
	{
		SoundManager.Instance.PlayMenuButtonSound();
		CGame.popupLayer.CloseGameCreditsGUI();
	}
	#endregion
}
