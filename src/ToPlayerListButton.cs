/*
 * On click, stops the background music through the PlayBGSet component on the scene object
 * MusicController, then loads PlayerList.
 */
using UnityEngine;

public class ToPlayerListButton : MonoBehaviour {

	void OnClick() {
		//停背景音乐
		GameObject obj = GameObject.Find("MusicController");
		PlayBGSet set = (PlayBGSet)obj.GetComponent(typeof(PlayBGSet));
		set.setNotPlayBG();
		
		Application.LoadLevel("PlayerList");
	}
}
