// Stand-in for the EZGUI UI kit: the pointer event passed to input delegates, the delegate type and the IUIObject interface.
public struct POINTER_INFO
{
	public enum INPUT_EVENT { PRESS, RELEASE, TAP, MOVE, MOVE_OFF, RELEASE_OFF }

	public INPUT_EVENT evt;
	public IUIObject targetObj;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public interface IUIObject
{
	bool IsReleaseEnabled { get; }
}
