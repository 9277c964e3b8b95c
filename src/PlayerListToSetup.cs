/*
 * Clicking the object this is attached to loads the Setup scene.
 */
using UnityEngine;

public class PlayerListToSetup : MonoBehaviour {

	void OnClick () {
		Application.LoadLevel ("Setup");	
	}
}
