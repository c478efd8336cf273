using System;
using UnityEngine;

// The game controller: its buttons, its connection and the steering
public class UController : MonoBehaviour
{
	/// <summary>
	/// Order matters: buttonKeys maps each value by its index, so add or reorder entries in both
	/// together.
	/// </summary>
	public enum eControlButton
	{
		OK,
		BACK,
		PAUSE,
		LEFT,
		RIGHT,
		L1,
		L2,
		R1,
		R2
	}

	// the joystick button of each eControlButton, in its order
	static KeyCode[] buttonKeys = new KeyCode[] {
		KeyCode.JoystickButton0, KeyCode.JoystickButton1, KeyCode.JoystickButton9,
		KeyCode.JoystickButton13, KeyCode.JoystickButton14,
		KeyCode.JoystickButton4, KeyCode.JoystickButton6, KeyCode.JoystickButton5, KeyCode.JoystickButton7
	};

	public static float TILT_SENSITIVITY = 2f;

	/// <summary>
	/// Set in Awake, so it is null before any UController wakes, and the last one to wake wins.
	/// </summary>
	public static UController Instance;

	public static Action<eControlButton> OnButtonPressed;
	public static Action<bool> OnControllerConnected;

	private bool isControllerConnected;
	public bool IsControllerConnected { get { return isControllerConnected; } }

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		bool connected = Array.Exists(Input.GetJoystickNames(), n => !string.IsNullOrEmpty(n));	// an unplugged controller leaves an empty name
		// The event fires only on a change. The field starts false, so a controller present at
		// start reports true on the first Update.
		if (connected != isControllerConnected)
		{
			isControllerConnected = connected;
			if (OnControllerConnected != null) OnControllerConnected(connected);
		}

		for (int i = 0; i < buttonKeys.Length; i++)
		{
			// the device's back key comes as Escape
			if ((Input.GetKeyDown(buttonKeys[i]) || (i == (int)eControlButton.BACK && Input.GetKeyDown(KeyCode.Escape))) && OnButtonPressed != null)
			{
				// JoystickButton1 and Escape in the same frame fire BACK only once, since they
				// share one check.
				OnButtonPressed((eControlButton)i);
			}
		}
	}

	// Steering in [-1, 1]: arrow keys or the controller's left/right, and by the player's control mode
	// the screen's left/right half held (push) or the device tilted (tilt)
	public float GetControl()
	{
		float steer = 0;
		if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.JoystickButton13)) steer -= 1;
		if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.JoystickButton14)) steer += 1;

		// Needs CGame.Instance.player to exist.
		if (CGame.Instance.player.Control == GfxSettings.eControl.tilt)
		{
			// With sensitivity 2, a tilt of 0.5 gives full steer. A left key held with a tilt of
			// 0.25 gives -1 + 0.5 = -0.5.
			steer += Input.acceleration.x * TILT_SENSITIVITY;
		}
		else if (Input.GetMouseButton(0))
		{
			// A touch adds ±1 on top of the keys. The same side as a held key sums to 2 and is
			// clamped to 1, while the opposite side cancels to 0.
			steer += Input.mousePosition.x < Screen.width / 2f ? -1 : 1;
		}
		return Mathf.Clamp(steer, -1f, 1f);
	}
}
