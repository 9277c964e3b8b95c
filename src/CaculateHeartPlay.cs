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
	/// Adds one heart per elapsed unit of the stored time, capping at 5. The value is in minutes
	/// because it is total seconds divided by 60. The timestamp is reset only when at least one
	/// unit has passed, and any parse failure leaves the hearts unchanged.
	/// </summary>
	private void setkHeartTime(){
		
		int currentHeart = PlayerPrefs.GetInt("HEART",5);//lower than 5 
 		try {
			
	        TimeSpan ts =	DateTime.UtcNow - System.Convert.ToDateTime(PlayerPrefs.GetString("playteime"));

			   if(currentHeart<5){  
				 
			       double hours = System.Convert.ToInt32(Math.Ceiling (ts.TotalSeconds))/60 ;
				 
				   if(hours >=1){
 					  
					    if(PlayerPrefs.GetInt("HEART") >= 6){
						   Debug.Log("hearts xx== "+ currentHeart+"   h== "+ hours);
					    }else{
 						    // If the refill would reach 6 or more, hearts are set to 5 instead.
 						    if((currentHeart+hours) >=6){
							   PlayerPrefs.SetInt("HEART",5);		
						   }else{
							   PlayerPrefs.SetInt("HEART", PlayerPrefs.GetInt("HEART")+(int)hours);
						  }
 		
						  Debug.Log("hearts oo== "+ (currentHeart+hours) +" h== "+ hours );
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
