// Stand-in for EZGUI's UIButton (the modified copy used by this game: OnPressInput, IsReleaseEnabled, Color),
// plus Tap(), the host's way to touch a button (not EZGUI API).
using System;
using UnityEngine;

public class UIButton : MonoBehaviour, IUIObject
{
	public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }

	public SpriteText spriteText;
	public float width;
	public float height;
	public Color color = Color.white;

	[NonSerialized] public Action OnPressInput;
	[NonSerialized] EZInputDelegate inputDelegate;
	CONTROL_STATE state;

	public Color Color { set { color = value; } }

	public CONTROL_STATE controlState { get { return state; } }

	public bool IsReleaseEnabled { get { return state != CONTROL_STATE.DISABLED; } }

	public void SetControlState(CONTROL_STATE s)
	{
		state = s;
	}

	public void SetInputDelegate(EZInputDelegate del)
	{
		inputDelegate = del;
	}

	public void AddInputDelegate(EZInputDelegate del)
	{
		inputDelegate += del;
	}

	// Not EZGUI API: what EZGUI's UI manager does for a touch on the button; a disabled or hidden button ignores it.
	public void Tap()
	{
		if (state == CONTROL_STATE.DISABLED || !gameObject.activeInHierarchy || inputDelegate == null)
			return;
		POINTER_INFO ptr = new POINTER_INFO();
		ptr.evt = POINTER_INFO.INPUT_EVENT.TAP;
		ptr.targetObj = this;
		inputDelegate(ref ptr);
	}
}
