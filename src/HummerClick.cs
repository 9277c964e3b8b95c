/*
 * Toggles hammer mode from a button, keeping its static isClick and Main.isUsingHummer in step and
 * showing the hammer animation while the mode is on.
 */
using UnityEngine;

public class HummerClick : MonoBehaviour {
	
	public static bool isClick= false;
	public GameObject hummerAnim;
 	
	/// <summary>
	/// Clears hammer mode left on from an earlier Play.
	/// </summary>
	void Start(){
		isClick =false;
		hummerAnim.SetActiveRecursively(false);
		
	}
	
	void OnClick(){
		
		if(isClick){
			hummerAnim.SetActiveRecursively(false);
			isClick = false;
				Main.isUsingHummer = false;
		}else{
			hummerAnim.SetActiveRecursively(true);
			isClick = true;
			Main.isUsingHummer = true;
		}	
		
	}
	
	/// <summary>
	/// Mirrors isClick every frame, so other classes that clear it also hide the animation.
	/// </summary>
	void Update () {	
		if(isClick){
			hummerAnim.SetActiveRecursively(true);
		}else{
			hummerAnim.SetActiveRecursively(false);
		}
	}
}
