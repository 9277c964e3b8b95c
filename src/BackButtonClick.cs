/*
 * Each Escape press calls setNotPlayBG on the MusicController's PlayBGSet, then loads the
 * PlayerList scene.
 */
using UnityEngine;

public class BackButtonClick : MonoBehaviour {
	void Update () {
		// GetKeyDown is true only in the frame the key goes down, so holding Escape doesn't repeat
		// this.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			GameObject MusicController = GameObject.Find ("MusicController");
			PlayBGSet script = MusicController.GetComponent<PlayBGSet>();
			script.setNotPlayBG();
			Application.LoadLevel ("PlayerList");
		}
	}
}
