/*
 * Switches the AudioSource on the object named sound to the playBG clip. Unless bgMusic is N, it
 * restarts that clip at full volume after half a second. setNotPlayBG swaps to music_2 and plays
 * it.
 */
using UnityEngine;
using System.Collections;

public class PlayBGSet : MonoBehaviour {
	private AudioSource music;
	public AudioClip music_2;
	public AudioClip playBG;
	// Use this for initialization
	void Start () {
		music = GameObject.Find("sound").GetComponent<AudioSource>() ;
		string isMusic = PlayerPrefs.GetString("bgMusic");
		music.clip = playBG;
		if(isMusic == "N" ){
			music.volume =0f;
		}else{
			StartCoroutine (load()) ; 
		}
	}
	
	
 
	
	IEnumerator load() { 
		
       	music.Stop();
	
         
		yield return new WaitForSeconds(0.5f);
	 	music.volume =1f;
   
		music.Play();
		

	}
	
	public void setNotPlayBG(){
		Debug.Log("setNotPlayBG end");	
		music.Stop();
		music.clip = music_2;
		music.Play();
	}
}
