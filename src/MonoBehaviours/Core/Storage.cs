using UnityEngine;

// Holds the objects and prefabs the GUIs share (on the CGame object)
public class Storage : MonoBehaviour
{
	public static Storage Instance;

	public GameObject go_controller_cursor;

	public NotificationGUI p_NotificationGUI;

	void Awake()
	{
		Instance = this;
	}
}
