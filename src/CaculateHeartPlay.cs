using UnityEngine;
using System;
public class CaculateHeartPlay : MonoBehaviour {
	
	public GameObject playEndDialog;
	public GameObject heartEnothDialog;
	
	
	
	void Start() {
		
	}
	public void toPlay(){
 		Application.LoadLevel("Play");
		
	}
	
	void Update() {
		
	}
	
	/// <summary>
	/// Adds one heart per minute since the stored time, capping at 5. The timestamp is reset only
	/// when at least one minute has passed, and any parse failure leaves the hearts unchanged.
	/// </summary>
	private void setkHeartTime(){
		
		int currentHeart = PlayerPrefs.GetInt("HEART",5);//lower than 5 
 		try {
			
	        TimeSpan ts =	DateTime.UtcNow - System.Convert.ToDateTime(PlayerPrefs.GetString("playteime"));

			   if(currentHeart<5){  
				 
			       double minutes = System.Convert.ToInt32(Math.Ceiling (ts.TotalSeconds))/60 ;
				 
				   if(minutes >=1){
 					  
					    if(PlayerPrefs.GetInt("HEART") >= 6){
						   Debug.Log("hearts xx== "+ currentHeart+"   h== "+ minutes);
					    }else{
 						    // If the refill would reach 6 or more, hearts are set to 5 instead.
 						    if((currentHeart+minutes) >=6){
							   PlayerPrefs.SetInt("HEART",5);		
						   }else{
							   PlayerPrefs.SetInt("HEART", PlayerPrefs.GetInt("HEART")+(int)minutes);
						  }
 		
						  Debug.Log("hearts oo== "+ (currentHeart+minutes) +" h== "+ minutes );
					   }
			
						PlayerPrefs.SetString("playteime", DateTime.UtcNow+"");//紀錄開始遊戲的時間	 
			        }	
			
			}
		}
		catch (System.Exception ex){
  		      ex.ToString();
		}

	}
	 
	public void  endGame(){
		
 		Application.LoadLevel("PlayerList");
 
	}
}
