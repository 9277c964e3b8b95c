/*
 * Buys hearts with diamonds, both stored in PlayerPrefs. showHeartInfo takes the price from the
 * tapped label. With too few diamonds it shows the not-enough dialog. Otherwise it deducts the
 * price, adds hearts and opens the friend dialog. Either way the buy dialog is moved away from the
 * origin.
 */
using UnityEngine;

public class BuyHeart : MonoBehaviour {
 
	public GameObject DimaonEnouthDialog;
	public GameObject buyHeartDialog;
	public GameObject friendDialog;
	
	void Start() {
		
		
		
	}
 
	public void  showHeartInfo(UILabel count){
			
		
		 Debug.Log("showHeartInfo=="+ count.text);	
		 int currentDimaon = PlayerPrefs.GetInt("Diamond",0);	
		 int currentHeart  = PlayerPrefs.GetInt("HEART",0) ;	
		 int spend = System.Convert.ToInt32 (count.text);	
		
		if(  spend >currentDimaon){
			DimaonEnouthDialog.transform.position=new Vector3(0, 0, 0);
			Debug.Log("Diadmon no enouth ");	
			//hide buy Dialog 
			buyHeartDialog.transform.position=new Vector3(0, 9999, 0);
		} else{
			
			// Price-to-heart table: 3 gives 3, 6 gives 7, 9 gives 15, 12 gives 22 and 15 gives 30.
			// Any other price adds no hearts but is still deducted.
			int setHeart = 0;	
			  if( spend == 3){
					setHeart = 3;	
			  }else if(spend == 6){
					setHeart = 7;	
			  }else if(spend == 9){
					setHeart = 15;	
			  }else if(spend == 12){
					setHeart = 22;	
			  }else if(spend == 15){
					setHeart = 30;	
			  }
			
			PlayerPrefs.SetInt("Diamond" , currentDimaon - spend);	
			PlayerPrefs.SetInt("HEART" , currentHeart + setHeart);	

		 	Debug.Log("setHeart== "+setHeart+" willBuyDiamon== "+spend +" total heart== "+PlayerPrefs.GetInt("HEART"));
			
			//hide buy Dialog 
			buyHeartDialog.transform.position=new Vector3(0, 9999, 0);
			friendDialog.SetActive(true);
		}
	}
}
