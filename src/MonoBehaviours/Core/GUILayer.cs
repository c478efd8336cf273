/*
 * Lets a game controller move a highlight through a screen's buttons and press them, alongside
 * touch or mouse input. InitOkButtons builds the ring of selectable buttons from a full list and
 * keeps the stored selection when it can. UpdateOkButtonSelection marks one button active and
 * hangs the shared controller cursor from it. Controller events from UController move the index,
 * fire OK, back or pause actions, or rebuild the ring on connect and disconnect. Every started
 * layer joins a static list so that a destroyed layer can let the remaining ones re-place the
 * cursor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.ootii.Messages;


public class GUILayer: MonoBehaviour 
{

	protected Action _onBackButton;

	protected Action _onPauseButton;

	protected List<UIButton> _okButtons = new List<UIButton>();

	protected List<UIButton> _allButtons = new List<UIButton>();

	/// <summary>
	/// Shared by every instance: filled in Start, emptied in OnDestroy, and walked after a destroy
	/// to refresh the others.
	/// </summary>
	public static List<GUILayer> layers = new List<GUILayer>();

	/// <summary>
	/// Index into _okButtons, not _allButtons; -1 or an out-of-range value leaves no button active.
	/// </summary>
	protected int _selectedOkButton = -1;

	protected void InitOkButtons(List<UIButton> buttons,int selectedIndex)
	{
		// Parks the shared cursor far off-screen under Storage until a button is chosen for it.
		Storage.Instance.go_controller_cursor.transform.parent = Storage.Instance.transform;
		Storage.Instance.go_controller_cursor.transform.position = new Vector3(0f,10000f,0f);
		_allButtons = buttons;
		// Taken before the list is cleared so the same button can keep its highlight after a
		// rebuild.
		UIButton selected = (_selectedOkButton >= 0 && _selectedOkButton < _okButtons.Count) ? _okButtons[_selectedOkButton] : null;
		_okButtons.Clear();
		foreach(UIButton button in buttons)
		{
			AddOkButton(button);
		}
		int kept = _okButtons.IndexOf(selected);	// the same button, when still in the ring
		_selectedOkButton = kept >= 0 ? kept : selectedIndex;
		UpdateOkButtonSelection();
	}

	protected void UpdateOkButtonSelection()
	{
		// The early return also leaves the cursor where it was.
		if(UController.Instance == null || !UController.Instance.IsControllerConnected)
		{
			return;
		}

		// Only the top popup acts, or every layer when no popup is open.
		if((CGame.popupLayer.HasPopup() && this is GUIPopup && (this as GUIPopup).IsTopPopup()) || !CGame.popupLayer.HasPopup())
		{
			if(_okButtons != null)
			{	
				ReInitByController();
				// A button may have been hidden or disabled since it was added, so the ring is
				// filtered again on every refresh.
				_okButtons.RemoveAll(btn => !IsShown(btn) || btn.controlState == UIButton.CONTROL_STATE.DISABLED);
				for(int i = 0 ; i < _okButtons.Count; i++)
				{
					_okButtons[i].SetControlState(i == _selectedOkButton ? UIButton.CONTROL_STATE.ACTIVE :  UIButton.CONTROL_STATE.NORMAL );
					//if it's a ZButton
					if(_okButtons[i].GetComponent<ZButton>() != null)
					{
						_okButtons[i].GetComponent<ZButton>().SetActiveButton(i == _selectedOkButton);
					}


					if(i == _selectedOkButton)
					{
						Vector3 offset = Vector3.zero;
						Vector3 rotation = Vector3.zero;
						// Only the y sign matters: a button at y <= 0 gets the cursor 50 above it,
						// turned 180 degrees, and a button above gets it 50 below. At y == 0 the
						// first branch wins.
						if(_okButtons[i].transform.position.x <= 0f && _okButtons[i].transform.position.y <= 0f)
						{
							offset = new Vector3(0f,50f,-50f);
							rotation = new Vector3(0f,0f,180f);
						}
						else if(_okButtons[i].transform.position.x <= 0f && _okButtons[i].transform.position.y >= 0f)
						{
							offset = new Vector3(0f,-50f,-50f);
							rotation = Vector3.zero;
						}
						else if(_okButtons[i].transform.position.x >= 0f && _okButtons[i].transform.position.y <= 0f)
						{
							offset = new Vector3(0f,50f,-50f);
							rotation = new Vector3(0f,0f,180f);
						}
						else if(_okButtons[i].transform.position.x >= 0f && _okButtons[i].transform.position.y >= 0f)
						{
							offset = new Vector3(0f,-50f,-50f);
							rotation = Vector3.zero;
						}

						// While a tutorial covers this GUI, the cursor is parked off-screen
						// instead.
						if(!TutorialSystem.HasActiveTutorialOnGUI(this))
						{
							Storage.Instance.go_controller_cursor.transform.parent = _okButtons[i].transform;
							Storage.Instance.go_controller_cursor.transform.localPosition = offset;
							Storage.Instance.go_controller_cursor.transform.localRotation = Quaternion.Euler(rotation);
						}
						else
						{
							Storage.Instance.go_controller_cursor.transform.parent = Storage.Instance.transform;
							Storage.Instance.go_controller_cursor.transform.position = new Vector3(0f,10000f,0f);	
						}
					}
				}
			}
		}


	}

	private void OnControllerConnected(bool connected)
	{
		if(connected)
		{
			// Rebuilds from the full list, so buttons dropped while hidden or disabled can return.
			InitOkButtons(_allButtons,_selectedOkButton);
		}
		else
		{
			Storage.Instance.go_controller_cursor.transform.parent = Storage.Instance.transform;
			Storage.Instance.go_controller_cursor.transform.position = new Vector3(0f,10000f,0f);	
			_okButtons.Clear();
			// Runs after the clear so the refresh sees an empty ring and activates no button.
			UpdateOkButtonSelection();
		}
	}

	protected void InitBackButton(Action click)
	{
		// A null action keeps the earlier handler.
		if(click != null)
		{
			_onBackButton = click;
		}
	}

	protected void InitPauseButton(Action click)
	{
		if(click != null)
		{
			_onPauseButton = click;
		}
	}

	protected virtual void ReInitByController(){}

	protected void Awake()
	{
		// Removing first keeps a second Awake from adding a second subscription.
		UController.OnControllerConnected-=OnControllerConnected;
		UController.OnControllerConnected+=OnControllerConnected;
	}

	protected void Start () 
	{
		if(!layers.Contains(this)) {
			layers.Add(this);
		}
		UController.OnButtonPressed -= OnControlButtonPressed;
		UController.OnButtonPressed += OnControlButtonPressed;
	}

	protected virtual void OnDestroy()
	{
		if(layers.Contains(this)) {
			layers.Remove(this);
		}

		UController.OnButtonPressed -= OnControlButtonPressed;
		UController.OnControllerConnected-=OnControllerConnected;
		
		if(Storage.Instance != null && Storage.Instance.go_controller_cursor != null)
		{
			Storage.Instance.go_controller_cursor.transform.parent = Storage.Instance.transform;
			Storage.Instance.go_controller_cursor.transform.position = new Vector3(0f,10000f,0f);	
		}

		// Lets a remaining layer take the cursor back after this one parked it.
		foreach (GUILayer item in layers) {
			item.UpdateOkButtonSelection();
		}
	}

	// Shown with this GUI: the button and its parents are active, but for this GUI itself, which may wait hidden to be shown
	private bool IsShown(UIButton button)
	{
		// Stops at this layer's own transform, which may be inactive. A button outside this layer
		// is walked up to the scene root.
		for(Transform t = button.transform; t != null && t != transform; t = t.parent)
		{
			if(!t.gameObject.activeSelf)
			{
				return false;
			}
		}
		return true;
	}

	protected void AddOkButton(UIButton button)
	{
		// Hidden or disabled buttons never enter the ring, but they stay in _allButtons.
		if(button != null && IsShown(button) && button.controlState != UIButton.CONTROL_STATE.DISABLED)
		{
			_okButtons.Add(button);

		}
	}



	protected void OnControlButtonPressed(UController.eControlButton buttonType)
	{
		if((CGame.popupLayer.HasPopup() && this is GUIPopup && (this as GUIPopup).IsTopPopup()) || !CGame.popupLayer.HasPopup())
		{

			switch(buttonType)
			{
				case UController.eControlButton.BACK:
				{
					if(_onBackButton != null)
					{
						_onBackButton();
					}
					break;
				}
				case UController.eControlButton.PAUSE:
				{
					if(_onPauseButton != null)
					{
						_onPauseButton();
					}
					break;
				}
				case UController.eControlButton.OK:
				{
					if(UController.Instance == null || !UController.Instance.IsControllerConnected)
					{
						return;
					}
					// Guards against an index left stale by a filter that shrank the ring.
					if(_okButtons != null && _okButtons.Count > _selectedOkButton && _selectedOkButton >= 0 && _okButtons[_selectedOkButton].OnPressInput != null)
					{
						_okButtons[_selectedOkButton].OnPressInput();
					}
					break;
				}
				case UController.eControlButton.LEFT:
				case UController.eControlButton.L1:
				case UController.eControlButton.L2:
				{	

					// A tutorial on this GUI freezes the selection.
					if(UController.Instance == null || !UController.Instance.IsControllerConnected || TutorialSystem.HasActiveTutorialOnGUI(this))
					{
						return;
					}

					_selectedOkButton--;
					// Wraps to the last button: with three buttons, 0 becomes 2. With none, it
					// becomes -1.
					if(_selectedOkButton < 0)
					{
						_selectedOkButton = _okButtons.Count-1;
					}
					UpdateOkButtonSelection();


					break;
				}

				case UController.eControlButton.RIGHT:
				case UController.eControlButton.R1:
				case UController.eControlButton.R2:
				{

					if(UController.Instance == null || !UController.Instance.IsControllerConnected || TutorialSystem.HasActiveTutorialOnGUI(this))
					{
						return;
					}

					_selectedOkButton++;
					// Wraps to the first button: with three buttons, 2 becomes 0.
					if(_selectedOkButton >= _okButtons.Count)
					{
						_selectedOkButton = 0;
					}
					UpdateOkButtonSelection();
					break;
				}
			}
		}
	}
}
