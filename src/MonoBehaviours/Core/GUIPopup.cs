using UnityEngine;

public class GUIPopup : GUILayer
{
	private GameObject go_black_behind;

	/// <summary>
	/// Only the top popup sits at PopupLayer.ACTIVE_Z. Approximately allows for float error in the
	/// position.
	/// </summary>
	public bool IsTopPopup()
	{
		return Mathf.Approximately(transform.localPosition.z, PopupLayer.ACTIVE_Z);
	}

	// A tap (or release) on a button that takes it
	protected static bool IsTap(ref POINTER_INFO ptr)
	{
		// Assumes targetObj is a UIButton; any other IUIObject makes the cast throw.
		return (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
			&& ((UIButton)ptr.targetObj).IsReleaseEnabled;
	}

	protected void BlackGUIBehind()
	{
		// The dark backdrop is made once per popup, so later calls do nothing.
		if (go_black_behind != null)
			return;

		go_black_behind = new GameObject("BlackGUIBehind");
		go_black_behind.transform.parent = transform;
		go_black_behind.transform.localPosition = new Vector3(0, 0, 10);
		// a dark screen behind the popup that takes the touches meant for what lies behind it
		go_black_behind.AddComponent<MeshRenderer>().material.color = new Color(0f, 0f, 0f, 0.5f);
		// The collider is sized to the full screen so it catches touches anywhere outside the
		// popup.
		go_black_behind.AddComponent<BoxCollider>().size = new Vector3(GfxSettings.Instance().GetScreenWidth(), GfxSettings.Instance().GetScreenHeight(), 1f);
	}
}
