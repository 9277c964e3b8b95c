/*
 * Two handlers each bring one purchase panel to the origin and move both shortage dialogs away,
 * the diamond one to y 8888 and the hammer one to y 9999. show uses the diamond scroll view and
 * showHummerORDimmDialog the hammer dialog.
 */
using UnityEngine;

public class ShowBuyDimDilaog : MonoBehaviour {
	public GameObject buyDimmScrollView;
	public GameObject DimmNoEnouthDialog;
	public GameObject hummerEnouthDialog;
	public GameObject buyHummDialog;
	
	public void show() {
		buyDimmScrollView.transform.position = new Vector3(0f, 0f, 0f);
		DimmNoEnouthDialog.transform.position = new Vector3(0f, 8888f, 0f);
		hummerEnouthDialog.transform.position = new Vector3(0f, 9999f, 0f);
	}
	
	public void showHummerORDimmDialog() {
		buyHummDialog.transform.position = new Vector3(0f, 0f, 0f);
		DimmNoEnouthDialog.transform.position = new Vector3(0f, 8888f, 0f);
		hummerEnouthDialog.transform.position = new Vector3(0f, 9999f, 0f);
	}
}
