/*
 * A click calls setNotPlayBG on PlayBGSet, then loads the PlayerList scene.
 */
using UnityEngine;

public class BackClick : MonoBehaviour {
	void OnClick() {
		// PlayBGSet lives on MusicController.
		PlayBGSet script = GameObject.Find("MusicController").GetComponent<PlayBGSet>();
		script.setNotPlayBG();
		Application.LoadLevel("PlayerList");
	}
}
