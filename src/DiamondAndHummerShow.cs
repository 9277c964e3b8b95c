/*
 * Keeps diamond, hammer and heart counts in PlayerPrefs under "Diamond", "Hummer" and "HEART".
 * Start sets diamonds and hammers to 5 on the first run and shows both counts. showHeartInfo takes
 * the label holding a diamond price and hides the heart purchase dialog. It then either shows the
 * shortfall dialog or spends the diamonds on hearts, and in both cases activates the friend scroll
 * view.
 */
using UnityEngine;

public class DiamondAndHummerShow : MonoBehaviour {
	public UILabel DiamondLb;
	public UILabel HummerLb;
	public GameObject DimaonEnouthDialog;
	public GameObject buyHeartDialog;
	public UITexture heartLabel1;
	public UITexture heartLabel2;
	public UITexture heartLabel3;
	public UITexture heartLabel4;
	public UITexture heartLabel5;
	
	public UILabel dimaondLb;
	public Texture okHeart;
	public Texture noHeart;
	
	public GameObject hummerNoEnouthDialog;
	public GameObject friendScrollview;
	
	// Use this for initialization
	void Start () {
		// The "first" key is a run-once flag: while it is missing the default "first" comes back,
		// and after the counts are set it becomes "OK", so later starts keep the stored counts.
		string first = PlayerPrefs.GetString("first", "first");
		if(first == "first") {
			PlayerPrefs.SetInt("Diamond", 5);
			PlayerPrefs.SetInt("Hummer", 5);
			PlayerPrefs.SetString("first", "OK");
		}
		
		int diamond = PlayerPrefs.GetInt("Diamond", 0);
		int hummer = PlayerPrefs.GetInt("Hummer", 0);
		DiamondLb.text = diamond + "";
		HummerLb.text = hummer + "";

	}
	
	public void showHeartInfo(UILabel count) {
		Debug.Log("showHeartInfo==" + count.text);
		int diamond = PlayerPrefs.GetInt("Diamond", 0);
		int heart = PlayerPrefs.GetInt("HEART", 0);

		// The price comes from the label text, and text that is not an integer makes
		// Convert.ToInt32 throw before anything is moved or saved.
		int cost = System.Convert.ToInt32(count.text);

		buyHeartDialog.transform.position = new Vector3(0f, 9999f, 0f);
		
		if(cost > diamond) {
			DimaonEnouthDialog.transform.position = new Vector3(0f, 0f, 0f);
			Debug.Log("Diadmon no enouth ");
		} else {
			int heartCount = 0;
			// Only prices 3, 6, 9, 12 and 15 give hearts (3, 7, 15, 22 and 30 in turn); any other
			// price still deducts diamonds but adds none.
			if(cost == 3) {
				heartCount = 3;
			} else if(cost == 6) {
				heartCount = 7;
			} else if(cost == 9) {
				heartCount = 15;
			} else if(cost == 12) {
				heartCount = 22;
			} else if(cost == 15) {
				heartCount = 30;
			}
			
			// Icons are only ever switched to okHeart here, never back; for example, 1 stored
			// heart plus a price of 3 gives 4 hearts and fills the first four icons.
			if((heart + heartCount) >= 1) {
				heartLabel1.mainTexture = okHeart;
			}
			if((heart + heartCount) >= 2) {
				heartLabel2.mainTexture = okHeart;
			}
			if((heart + heartCount) >= 3) {
				heartLabel3.mainTexture = okHeart;
			}
			if((heart + heartCount) >= 4) {
				heartLabel4.mainTexture = okHeart;
			}
			if((heart + heartCount) >= 5) {
				heartLabel5.mainTexture = okHeart;
			}
						
			PlayerPrefs.SetInt("Diamond", diamond - cost);
			dimaondLb.text = (diamond - cost) + "";
			PlayerPrefs.SetInt("HEART", heart + heartCount);

			Debug.Log("setDiadmon== " + heartCount + " buyCount== " + cost);
		}
		
		friendScrollview.SetActive(true);
	}
}
