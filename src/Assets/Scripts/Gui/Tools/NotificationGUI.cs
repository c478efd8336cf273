/*
 * Shows a count on a badge, hiding it when the count is zero or below.
 */
using UnityEngine;

public class NotificationGUI:MonoBehaviour {
	public SpriteText lbl_text;

	public void SetCounter(int count) {
		lbl_text.Text = string.Empty + count;
		gameObject.SetActive(count > 0);
	}
}
