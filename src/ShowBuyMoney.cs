/*
 * On click, adds one to counter and loads the MainStart scene.
 */
using UnityEngine;

public class ShowBuyMoney : MonoBehaviour {
	private int counter = 0;
	
	void OnClick () {
		counter ++;

        Application.LoadLevel("MainStart");

	}
}
