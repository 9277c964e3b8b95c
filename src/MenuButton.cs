/*
 * Shows the end dialog, sets payIsShow to block board taps, and clears hammer mode.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour {
	
	public GameObject EndDialog;
	
	public void EndDialogClick(){
		SynoLixBillingManager.payIsShow = true;
		EndDialog.transform.position = new Vector3(0, 0, 0);
		HummerClick.isClick = false;
	}
	
	
}
