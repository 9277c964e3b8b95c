/*
 * Buys hammers with diamonds stored in PlayerPrefs, using the same price table as hearts, and
 * updates the hammer label on success. Whether or not the purchase succeeds, buyHummer ends hammer
 * mode, clears payIsShow so board taps resume, and moves the buy dialog away.
 */
using UnityEngine;

public class BuyHummer : MonoBehaviour {
	
	public UILabel hummerLB;
	

 	public GameObject hummerNoEnouthDialog;
	public GameObject buyHummerDialog;
	
	public void  buyHummer(UILabel count){
		
		 Debug.Log("showHummerInfo=="+ count.text);			
 		 int currentHummer  = PlayerPrefs.GetInt("Hummer",0) ;
		 int currentDiamond = PlayerPrefs.GetInt("Diamond", 0);
		 int diamondSpend	= System.Convert.ToInt32 (count.text);
		
		  // Example: price 9 with 20 diamonds leaves 11 diamonds and adds 15 hammers; an unlisted
		  // price adds none.
		  int setHummer = 0;
		  if( diamondSpend == 3){
				setHummer = 3;
		  }else if(diamondSpend == 6){
				setHummer = 7;
		  }else if(diamondSpend == 9){
				setHummer = 15;
		  }else if(diamondSpend == 12){
				setHummer = 22;
		  }else if(diamondSpend == 15){
				setHummer = 30;
		  }
		
		
		if( diamondSpend > currentDiamond){									
 			hummerNoEnouthDialog.transform.position =new Vector3(0, 0, 0);	
			Debug.Log(">> showHummerInfo=="+ count.text);			
		}else{
			
			Debug.Log("<< showHummerInfo=="+ count.text);			
			PlayerPrefs.SetInt("Hummer", setHummer + currentHummer);		
			PlayerPrefs.SetInt("Diamond", currentDiamond - diamondSpend);
			
 			hummerLB.text = ( setHummer + currentHummer)+"";
		}
		
		
		
		Main.isUsingHummer = false;
		SynoLixBillingManager.payIsShow = false;
		HummerClick.isClick = false;
		
		
  		
		buyHummerDialog.transform.position = new Vector3(0, -5000, 0);
		
	}
}
