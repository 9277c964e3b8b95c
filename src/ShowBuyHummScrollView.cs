/*
 * Sets the static flags SynoLixBillingManager.payIsShow and HummerClick.isClick, then swaps the
 * hammer shortage dialog for the hammer purchase scroll view.
 */
using UnityEngine;

public class ShowBuyHummScrollView : MonoBehaviour {
	public GameObject buyHummScrollView;
	public GameObject hummNoEnouthDialog;
	
	public void show() {
		SynoLixBillingManager.payIsShow = true;
		HummerClick.isClick = false;
		buyHummScrollView.transform.position = new Vector3(0f, 0f, 0f);
		hummNoEnouthDialog.transform.position = new Vector3(0f, 8888f, 0f);
	}
}
