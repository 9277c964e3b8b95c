/*
 * Shows the saved player name: fbgamename when state is fb, otherwise gamename.
 */
using UnityEngine;

public class PlayerNameSet : MonoBehaviour {
	public UILabel nameLb;
	void Start () {
		string state=PlayerPrefs.GetString("state");
		if (state=="fb") {
			nameLb.text=PlayerPrefs.GetString("fbgamename");
		} else {
			nameLb.text=PlayerPrefs.GetString("gamename");
		}
	}
}
