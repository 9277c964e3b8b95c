/*
 * Resets stage, score and target on start and spends a heart to enter the Play scene. Dialogs are
 * shown or hidden by moving them on or off screen.
 */
using UnityEngine;
using System;

public class ToPlay : MonoBehaviour {
public GameObject gobj;
	public GameObject hdieFrend;
	public GameObject buyDiamonDialog;
	public int buyDiamondMin;
	public GameObject diamondDialog;
	public GameObject dialogNoEnouthDialog;
	public GameObject hummerNoEnouthDialog;
	public UITexture info;
	public Texture heartNotEnouth;
	void Start () {
		PlayerPrefs.SetInt("stage",1);
		PlayerPrefs.SetInt("play_score",0);
		PlayerPrefs.SetInt("target",500);
	}
	public void toPlay(){
		info.mainTexture=heartNotEnouth;
		int heart=PlayerPrefs.GetInt ("HEART", 0);
		// With 5 hearts, 4 remain and the current UTC time is saved in playteime. With 3 hearts, 2
		// remain and no time is saved. With 0, the heart dialog is shown.
		if (heart >= 1) {
			PlayerPrefs.SetInt("HEART",heart-1);

			if (heart>=5) {
				PlayerPrefs.SetString("playteime",DateTime.UtcNow+"");	
			}
			Application.LoadLevel ("Play");
		} else {
			gobj.transform.position=new Vector3(0,0,0);
			hdieFrend.SetActive(false);
		}
	}
	
	public void showBuyDiamondDialog(){
		buyDiamonDialog.transform.position = new Vector3 (0, -3000, 0);
		hummerNoEnouthDialog.transform.position = new Vector3 (0, -5000, 0);
		dialogNoEnouthDialog.transform.position = new Vector3 (0, -4000, 0);
		diamondDialog.transform.position = new Vector3 (0, 0, 0);
		hdieFrend.SetActive(false);
	}
}
