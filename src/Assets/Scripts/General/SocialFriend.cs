using UnityEngine;

// A player known to the social service (a friend, or "Me")
public class SocialFriend
{
	public string name;
	public string id;
	public Texture2D photo;

	public SocialFriend(string name, string id, Texture2D photo)
	{
		this.name = name;
		this.id = id;
		this.photo = photo;
	}
}
