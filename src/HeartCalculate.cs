/*
 * Keeps up to five hearts in PlayerPrefs "HEART" and adds one for each five minutes since the time
 * saved in "playteime". It redraws the heart icons and the seconds countdown every frame.
 */
using UnityEngine;
using System;

public class HeartCalculate : MonoBehaviour {

	public UITexture[] heartList;
	Texture HeartOKTexture;
	Texture HeartNOTexture;
	public UILabel secondLabel;
	// Use this for initialization
	void Start () {
		 int firstStart = PlayerPrefs.GetInt("firstStart");
		
		 int hearts = PlayerPrefs.GetInt("HEART", 0);
		// Zero hearts with a zero firstStart marker counts as a first launch: it grants five
		// hearts and sets the marker so this grant is not repeated.
		if(hearts == 0&&firstStart==0){
			PlayerPrefs.SetInt("HEART", 5);
			PlayerPrefs.SetInt("firstStart",8);
		}
		HeartOKTexture = (Texture)Resources.Load(Localization1.getLocalizedString("rank_heart"),typeof(Texture));
		HeartNOTexture = (Texture)Resources.Load(Localization1.getLocalizedString("rank_lessheart"),typeof(Texture));
	}
	
	// Update is called once per frame
	void Update () {
	setkHeartTime();
	}

	private void setkHeartTime(){
		int onHeart = PlayerPrefs.GetInt("HEART", 5);
		int heartsMax = heartList.Length;
		
		for(int i =0;i<heartsMax;i++){
			// Icon i is full when i is below the stock, so 3 hearts fill icons 0 to 2.
			if(onHeart<=i){
				heartList[i].mainTexture = HeartNOTexture;
				
			}else{
				heartList[i].mainTexture = HeartOKTexture;
				
			}
		}
		// A missing or unparsable "playteime" throws FormatException, which is swallowed, so the
		// countdown and refill pause.
		try{
			TimeSpan t = (DateTime.UtcNow - Convert.ToDateTime(PlayerPrefs.GetString("playteime")));
			if(onHeart<5){
				secondLabel.text = (300-Convert.ToInt32(Math.Ceiling(t.TotalSeconds)))+"";
				int totalMins = Convert.ToInt32(Math.Ceiling(t.TotalSeconds))/60;
				
				// For example, 2 hearts and 660 seconds give 11 minutes and 2 new hearts, for 4 in
				// all. The result is capped at 5, and resetting the time drops the leftover
				// minute.
				if(totalMins >= 5){
//					1分钟=60秒 5分钟=300秒
					int timeHeart = totalMins/5;
					
					if(PlayerPrefs.GetInt("HEART")>=6){
						Debug.Log("hearts nothing== "+onHeart+"   h== "+totalMins);
					}else{
						if(onHeart+timeHeart>=6){
							PlayerPrefs.SetInt("HEART", 5);
						}else{
							PlayerPrefs.SetInt("HEART", PlayerPrefs.GetInt("HEART")+timeHeart);
						}
						Debug.Log("hearts oo== "+(onHeart+totalMins)+" timeHeart== "+timeHeart+"  hearts== "+onHeart);
					}
					PlayerPrefs.SetString("playteime", DateTime.UtcNow+"");


				}
			}else{
				secondLabel.text = "0";
			}

		}catch(FormatException f){
			f.ToString();
		}
	}
}
