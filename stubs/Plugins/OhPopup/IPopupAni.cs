// Stand-in for the OhPopup asset: IPopupAni, the popup animation script a popup carries, and PopupAni, its
// plain form, whose ClosePopup closes the popup at once (destroys the popup object it sits on).
using UnityEngine;

public abstract class IPopupAni : MonoBehaviour
{
	public abstract void ClosePopup();
}

public class PopupAni : IPopupAni
{
	public override void ClosePopup()
	{
		Destroy(gameObject);
	}
}
