/*
 * On click, plays clip ac through NGUITools, but only when the stored "sound" setting is exactly
 * "Y".
 */
using UnityEngine;

public class PlayerClickButtonSound : MonoBehaviour {
	public AudioClip ac;
	string sound = "Y";
	void OnClick () {
		sound = PlayerPrefs.GetString("sound");
		if(sound == "Y") {
			NGUITools.PlaySound(ac, 1f, 1f);
		}
	}
}
