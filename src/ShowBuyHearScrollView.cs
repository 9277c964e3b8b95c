/*
 * Moves the heart shortage dialog to y 8888 and brings the heart purchase scroll view to the
 * origin.
 */
using UnityEngine;

public class ShowBuyHearScrollView : MonoBehaviour {
	public GameObject heartNoEnouthDialog;
	public GameObject buyHeartScrillView;
	
	public void show() {
		heartNoEnouthDialog.transform.position = new Vector3(0f, 8888f, 0f);
		buyHeartScrillView.transform.position = new Vector3(0f, 0f, 0f);
	}
}
