/*
 * Forwards a close request to the IPopupAni component on its parent object.
 */
using UnityEngine;

public class ClosePopup : MonoBehaviour {

    public void DestroyPopup()
    {
        transform.parent.gameObject.GetComponent<IPopupAni>().ClosePopup();
    }
}
