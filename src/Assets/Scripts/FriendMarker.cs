/*
 * Shows a friend's photo as the main texture of the given renderer's material.
 */
using UnityEngine;

public class FriendMarker : MonoBehaviour {

	public Renderer photoRenderer;

	public void DisplayFriend(Texture2D photo) {
		photoRenderer.material.mainTexture = photo;
	}
}
