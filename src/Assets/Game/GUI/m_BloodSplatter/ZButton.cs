/*
 * Gives a UIButton pressed feedback and an optional counter badge. Awake attaches an extra input
 * delegate to the UIButton on the same object. Press and move turn the label red at 95% scale,
 * while release, tap and leaving the button restore white at full size. Once the badge exists, it
 * scales along with the label.
 */
using UnityEngine;

public class ZButton : MonoBehaviour {

	public bool					needValue;

	private UIButton 			btn;
	private SpriteText 			lbl_text;
	private NotificationGUI		notificationGUI;

	private void Awake(){
				
		btn = GetComponent<UIButton>();
		btn.AddInputDelegate(OnBtn_Input);
		lbl_text = btn.spriteText;	
	}

	public void SetNotification(int count){
		// Creates the badge on first use only, parented 10 units in from the button's top-right
		// corner at local z -1; later calls just update the count.
		if(notificationGUI == null){
			notificationGUI = Instantiate(Storage.Instance.p_NotificationGUI) as NotificationGUI;
			notificationGUI.transform.parent = transform;
			notificationGUI.transform.localPosition = new Vector3((GetComponent<UIButton>().width/2f) - 10f,(GetComponent<UIButton>().height/2f) - 10f,-1);
		}
		notificationGUI.SetCounter(count);
	}

	public void SetActiveButton(bool active){		
		if(lbl_text != null){
			if(active){
				lbl_text.Color = new Color(1,0,0);
				lbl_text.transform.localScale = new Vector3(0.95f,0.95f,0.95f);
				if(notificationGUI != null) notificationGUI.transform.localScale = new Vector3(0.95f,0.95f,0.95f);
			}else{
				lbl_text.Color = new Color(1,1,1);
				lbl_text.transform.localScale = new Vector3(1,1,1);
				if(notificationGUI != null) notificationGUI.transform.localScale = new Vector3(1,1,1);
			}
		}
	}
						
	// -----------------------------------
	//           BUTTON INPUTS
	// -----------------------------------
	private void OnBtn_Input(ref POINTER_INFO ptr)
	{
		switch (ptr.evt) {			
			case POINTER_INFO.INPUT_EVENT.PRESS:	
			case POINTER_INFO.INPUT_EVENT.MOVE:
				SetActiveButton(true);
				break;
			case POINTER_INFO.INPUT_EVENT.RELEASE:
			case POINTER_INFO.INPUT_EVENT.TAP:		
			case POINTER_INFO.INPUT_EVENT.MOVE_OFF:
			case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
				SetActiveButton(false);
				break;
		}
	} // OnBtn_Input
}
