using UnityEngine;

public class ToStart : MonoBehaviour {

	/// <summary>
	/// Click and the Escape key both lead to MainStart.
	/// </summary>
	void OnClick () {
	 Application.LoadLevel("MainStart");	

	}
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.LoadLevel("MainStart");	
		}
				
	}
}
