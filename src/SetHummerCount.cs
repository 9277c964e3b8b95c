/*
 * On start, stores 5 as the hammer count, replacing any saved value, and shows it in the label.
 */
using UnityEngine;

public class SetHummerCount : MonoBehaviour {
	public UILabel hummerLb;
	// Use this for initialization
	void Start () {
		//下面这行用于指定黑洞锤的个数
		PlayerPrefs.SetInt("Hummer", 5);
        int hummer = PlayerPrefs.GetInt("Hummer", 0);
        hummerLb.text = hummer + "";
	}
}
