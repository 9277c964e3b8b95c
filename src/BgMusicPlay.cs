/*
 * Sets the volume of the AudioSource on the object named sound: zero at once when the bgMusic
 * preference is N, otherwise full after a half-second delay.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 启动后播放背景音乐
/// </summary>
public class BgMusicPlay : MonoBehaviour {

	AudioSource music;

	public AudioClip music_2;

	// Use this for initialization
	void Start () {
		music = GameObject.Find("sound").GetComponent<AudioSource>();
		string strBgMusic = PlayerPrefs.GetString ("bgMusic");
		if (strBgMusic == "N") {
			music.volume = 0;
		} else {
			StartCoroutine (load ());
		}
	}
	IEnumerator load(){
		yield return new  WaitForSeconds(0.5f);
		music.volume = 1;
	}
}
