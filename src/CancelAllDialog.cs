/*
 * Closes every purchase and notice dialog at once and resets the shared payment and hammer flags,
 * so Main's touch handling is no longer blocked by payIsShow and hammer mode is off. Dialogs are
 * hidden by moving them to y 8888, the back-game dialog to y 7777, and finally whichever object
 * carries the dialog tag.
 */
using UnityEngine;

public class CancelAllDialog : MonoBehaviour {

	public GameObject hummerNoEnouthDialog;
	public GameObject heartNoEnouthDialog;
	public GameObject dimmNoEnouthDialog;
	public GameObject payOkDilaog;
	public GameObject connectFailDialog;
	
	public GameObject buyDimmScrollDialog;
	public GameObject buyHummScrollDialog;
	public GameObject buyHeartScrollDialog ;
	public GameObject backGameDialog;
	
	
	public void hideAllDialog(){	
		
		SynoLixBillingManager.paySuccess = false;	
		SolviTorBillingManager.paySuccess = false;	
		
		
 		Debug.Log("hideAllDialog");	
		
		SynoLixBillingManager.payIsShow = false; 
		
		
		HummerClick.isClick = false;
		Main.isUsingHummer = false;		
		hummerNoEnouthDialog.transform.position=	new Vector3(0, 8888, 0);	
		heartNoEnouthDialog.transform.position=		new Vector3(0, 8888, 0);	
		dimmNoEnouthDialog.transform.position=		new Vector3(0, 8888, 0);	
		payOkDilaog.transform.position=				new Vector3(0, 8888, 0);	
		connectFailDialog.transform.position=		new Vector3(0, 8888, 0);	
		
		buyDimmScrollDialog.transform.position = 	new Vector3(0, 8888, 0);	
		buyHummScrollDialog.transform.position = 	new Vector3(0, 8888, 0);	
		buyHeartScrollDialog.transform.position = 	new Vector3(0, 8888, 0);	
		
		backGameDialog.transform.position=			new Vector3(0, 7777, 0);	
		
		// An object tagged dialog must exist here, since the result is used without a null check.
		GameObject dialog = GameObject.FindWithTag("dialog");		
		dialog.transform.position=					new Vector3(0, 8888, 0);	
 		Debug.Log("hideAllDialog a name== "+ dialog.name);				
	}	
}
