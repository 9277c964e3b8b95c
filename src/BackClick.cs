using UnityEngine;

public class BackClick : MonoBehaviour {
	void OnClick() {
		// Looks up PlayBGSet on this same object, not on MusicController.
		PlayBGSet script = GetComponent<PlayBGSet>();
		script.setNotPlayBG();
		Application.LoadLevel("PlayerList");
	}
}
