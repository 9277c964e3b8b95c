/*
 * Finds the AudioSource tagged sound and mutes it when bgMusic is N; otherwise it raises the
 * volume to full after half a second.
 */
using UnityEngine;
using System.Collections;

public class MusicControll : MonoBehaviour {
private AudioSource music;
public AudioClip music_2;
	// Use this for initialization
	void Start () {
		music = GameObject.FindWithTag("sound").GetComponent<AudioSource>();
		string isMusic = PlayerPrefs.GetString("bgMusic");
		if(isMusic == "N" ){
			music.volume =0f;
		}else{
			StartCoroutine ( load()) ; 
		}
			
	}
	IEnumerator load() { 
		
       	yield return new WaitForSeconds(0.5f);
	 	music.volume =1f;
}
}
