/*
 * Shows the global leaderboard in an NGUI grid, taken either from the response stored in
 * PlayerPrefs under "allrank" or from a fresh server request. getAllRank picks the source,
 * IGetName fetches with retries, and showAllRank rebuilds the rows and stores each successful
 * response. The static AllRankShow flag and GetFBRank.isFBshow are cleared crosswise, so switching
 * to the other list lets it reload.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GetAllRank : MonoBehaviour {
	public GameObject RootGrid;
	public GameObject ItemPref;
	public UIScrollView scrollView;
	public Texture[] headList;
	public GameObject accountErrorDialog;
	public GameObject friendScrollView;
	public static bool AllRankShow = false;
	/// <summary>
	/// Failed-request counter shared by every IGetName call on this object; it is never reset here.
	/// </summary>
	int count;
	// Use this for initialization
	void Start () {
		// The static flag outlives the scene, so it is reset here to keep getAllRank from
		// returning early. A request is then started whichever source getAllRank used.
		AllRankShow = false;
		getAllRank();
		StartCoroutine( IGetName(""));
	}
	
	
	
	/// <summary>
	/// Loads at most once per showing, because AllRankShow stays true until Start or
	/// GetFBRank.getFBRank clears it. A "getallscore" of "Y" forces a server fetch; otherwise a
	/// non-empty stored response is shown without any network request.
	/// </summary>
	public void getAllRank(){
		
		GetFBRank.isFBshow = false;
		if(AllRankShow){
			return;
		}
		AllRankShow = true;
		
		string getallscore = PlayerPrefs.GetString("getallscore","N");
		if(getallscore =="Y"){
			UnityEngine.Debug.Log("GetAllRank online score == Y");
			StartCoroutine( IGetName(""));
		}else{
			if(PlayerPrefs.GetString("allrank","").Length>=1){
				UnityEngine.Debug.Log("GetAllRank offline");
				showAllRank(PlayerPrefs.GetString("allrank",""));
			}else{
				UnityEngine.Debug.Log("GetAllRank online");
				StartCoroutine( IGetName(""));
			}
		}
	}
	IEnumerator IGetName(string go) {
		Debug.Log("nothing token "+(PlayerPrefs.GetString("token").Length>0?"set":"empty"));
		Debug.Log("nothing device_id "+PlayerPrefs.GetString("device_id"));

		WWW postRequest = new WWW("https://game-server.example/rank?device_id="+
		              PlayerPrefs.GetString("device_id")+"&token="+PlayerPrefs.GetString("token"));
		Debug.Log("https://game-server.example/rank?device_id="+
		          PlayerPrefs.GetString("device_id"));
		yield return postRequest;
		if (postRequest.error != null) {
			Debug.Log(" error " + postRequest.error); // 请求失败
			// count is incremented after the retry starts but before its request returns, so
			// errors at count 0 to 3 retry. After five failed requests the stored list is shown,
			// and later failures skip retrying.
			if(count<=3){
				StartCoroutine( IGetName(""));
			}else{
				if(PlayerPrefs.GetString("allrank","").Length>=1){
					UnityEngine.Debug.Log("GetAllRank offline");
					showAllRank(PlayerPrefs.GetString("allrank",""));
				}

			}
			
			count++;
			yield return null;
		} else {
			showAllRank(postRequest.text);
			
			
		}
	}
	
	
	

	private void showAllRank(string res ){
		Debug.Log("showAllRank del");
		foreach (Transform child in RootGrid.transform) {
			Destroy(child.gameObject);
		}
		Debug.Log("showAllRank del finish");
		// Only the text after the first separator is parsed as JSON, so a response without the
		// separator fails at parts[1].
		string[] separator = { "/*****/" };
		string[] parts = res.Split(separator, System.StringSplitOptions.None);
		Debug.Log(" OK " + parts[1]);
		
		SimpleJSON.JSONNode jsonNode = SimpleJSON.JSONNode.Parse(parts[1]);
		Debug.Log("IPostData " + jsonNode.ToString());
		string data = jsonNode["data"];
		string error = jsonNode["error"];
		Debug.Log("data= "+data+" error== "+error);
		// A JSON "error" of "0" means success. Any other value hides the friend list and shows the
		// account error dialog by moving it to the origin.
		if(error == "0"){
			for(var i =0;i<jsonNode["data"].Count;i++ ){
				string rank = jsonNode["data"][i]["rank"];
				string score = jsonNode["data"][i]["score"];
				string gamename = jsonNode["data"][i]["gamename"];
				Debug.Log("rank== "+rank+" score== "+score+" gamename== "+gamename);
				GameObject items = NGUITools.AddChild(RootGrid, ItemPref);	
				UILabel names = items.transform.FindChild("NameBG").GetComponent<UILabel>();
				names.text = gamename;
				UILabel scores = items.transform.FindChild("Score").GetComponent<UILabel>();
				if(score !="0"){
					scores.text = score+"";
				}else{
					scores.text = "0";
				}
				
				UILabel ranks = items.transform.FindChild("RankId").GetComponent<UILabel>();
				ranks.text = ""+rank;
				
				UITexture ranklist = items.transform.FindChild("RankList").GetComponent<UITexture>();
				UITexture HeadBG = items.transform.FindChild("HeadBG").GetComponent<UITexture>();
				// Head backgrounds cycle through the first five textures, so headList needs five
				// entries once five rows exist; for i = 7 the row gets headList[2].
				HeadBG.mainTexture = headList[i%5];
				if(i ==0){
					Texture head = (Texture)Resources.Load("rank_medal_a",typeof(Texture));
					ranklist.mainTexture = head;
				}else if(i ==1){
					Texture head = (Texture)Resources.Load("rank_medal_c",typeof(Texture));
					ranklist.mainTexture = head;
				}else if(i ==2){
					Texture head = (Texture)Resources.Load("rank_medal_d",typeof(Texture));
					ranklist.mainTexture = head;
				}else{
					Texture head = (Texture)Resources.Load("rank_medal",typeof(Texture));
					ranklist.mainTexture = head;
				}
				items.transform.localPosition = new Vector3(0, 0, 0);
				items.transform.localScale = new Vector3(1, 1, 1);
				RootGrid.GetComponent<UIGrid>().repositionNow = true;
				RootGrid.GetComponent<UIGrid>().Reposition();
				scrollView.ResetPosition();
				
			}
			// Only a successful response is stored, and clearing the flag lets the next getAllRank
			// show it offline.
			PlayerPrefs.SetString("allrank",res);
			PlayerPrefs.SetString("getallscore","N");
		}else{
			friendScrollView.SetActive(false);
			accountErrorDialog.transform.localPosition = new Vector3(0, 0, 0);
		}
		
		
	}
	
	
}
