/*
 * Sells hammers for diamonds: buyHummer reads both balances from PlayerPrefs, maps the price label
 * to a hammer amount, then either shows the not-enough dialog or saves the new balances and
 * updates the labels.
 */
using UnityEngine;

public class HummerShow : MonoBehaviour {
	public UILabel diamondLB;
	public UILabel hummerLB;
	public GameObject buyHummerDialog;
	public GameObject hummerNoEnouthDialog;
	public GameObject friendScrollview;
	
	public void buyHummer(UILabel count){
		Debug .Log("showHummerInfo=="+count .text);
		int hummerCount = PlayerPrefs.GetInt ("Hummer", 0);
		int diamondCount = PlayerPrefs.GetInt ("Diamond", 0);
		// Convert.ToInt32 throws FormatException if the label text is not an integer.
		int diamondNeed = System.Convert.ToInt32 (count.text);
		int getHummerNum = 0;
		// Prices map 3 to 3, 6 to 7, 9 to 15, 12 to 22 and 15 to 30; any other price leaves
		// getHummerNum at 0.
		if (diamondNeed == 3) {
			getHummerNum = 3;
		}else if (diamondNeed == 6){
			getHummerNum = 7;
		}else if (diamondNeed == 9){
			getHummerNum = 15;	
		}else if (diamondNeed == 12){
			getHummerNum = 22;	
		}else if (diamondNeed == 15){
			getHummerNum = 30;	
		}
		if (diamondNeed > diamondCount) {
			hummerNoEnouthDialog.transform.position=new Vector3(0,0,0);
			Debug .Log(">> showHummerInfo=="+count .text);
		} else {
			Debug .Log("<< showHummerInfo=="+count .text);
			PlayerPrefs.SetInt("Hummer",getHummerNum+hummerCount);
			PlayerPrefs.SetInt("Diamond",diamondCount-diamondNeed);
			diamondLB.text=diamondCount-diamondNeed+"";
			hummerLB.text=getHummerNum+hummerCount+"";
			friendScrollview.SetActive(true);
		}

		// Both branches end by moving the buy dialog off screen.
		buyHummerDialog.transform.position=new Vector3(0,-5000,0);
	}
	
}
