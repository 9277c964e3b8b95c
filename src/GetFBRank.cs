/*
 * Builds the Facebook friends leaderboard by merging the server's friend scores with friend names,
 * ids and picture URLs stored through PlayerPrefsX, and places the player's own row by score.
 * Start prefetches and stores the response under "fbrank" when the saved state is "fb", and
 * getFBRank later shows either that stored text or a fresh fetch. IGetName retries and falls back
 * to the stored text. showAllRank rebuilds the grid and starts one picture download per row, and
 * isFBshow blocks reloading until GetAllRank clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GetFBRank : MonoBehaviour {
	public GameObject FBRankButton;
	public GameObject RootGrid;
	public GameObject ItemPref;
	public UIScrollView scrollView;
	public Texture[] headList;
	public GameObject accountErrorDialog;
	public GameObject  friendScrollView;
	public static bool isFBshow = false;
	
	int count;
	
	/// <summary>
	/// Downloads one picture into the given texture; on error the texture keeps what it already
	/// showed.
	/// </summary>
	IEnumerator LoadHeadImage(string url,UITexture txt) {
		WWW     www = new WWW(url);
		yield return www;
		
		if (www.error != null)
		{
			yield return null;
		}else{
			txt.mainTexture = www.texture;
		}
	}

	void Start () {
		isFBshow = false;
		// Without the "fb" state the button is hidden and nothing is fetched; with it the "GO"
		// request only fills the stored response.
		if(PlayerPrefs.GetString("state")!="fb"){
			FBRankButton.SetActive(false );
		}else{
			UnityEngine.Debug.Log("GetFBRank GO");
			StartCoroutine( IGetName("GO"));
		}
	}
	/// <summary>
	/// Clearing GetAllRank.AllRankShow lets the global list reload when the player switches back. A
	/// "getfbscore" of "Y" forces a fetch; otherwise a non-empty stored response is shown.
	/// </summary>
	public void getFBRank(){
		if(!isFBshow){
			string getfbscore = PlayerPrefs.GetString("getfbscore","N");
			GetAllRank.AllRankShow = false;
			if(getfbscore =="Y"){
				UnityEngine.Debug.Log("GetfbRank online score == Y");
				StartCoroutine( IGetName(""));
			}else{
				if(PlayerPrefs.GetString("fbrank","").Length>=1){
					UnityEngine.Debug.Log("GetfbRank offline");
					
					showAllRank(PlayerPrefs.GetString("fbrank",""));
				}else{
					UnityEngine.Debug.Log("GetfbRank online");
					StartCoroutine( IGetName(""));
				}
			}
		}
	}
	
	IEnumerator IGetName(string go) {
		Debug.Log("nothing token "+(PlayerPrefs.GetString("token").Length>0?"set":"empty"));
		Debug.Log("nothing device_id "+PlayerPrefs.GetString("device_id"));

		WWW postRequest = new WWW("https://game-server.example/facebook/score?device_id="+
		              PlayerPrefs.GetString("device_id")+"&token="+PlayerPrefs.GetString("fbtoken")+
		              "&access_token="+SPFacebook.instance.AccessToken);
		Debug.Log("GetFBRank https://game-server.example/facebook/score?device_id="+
		          PlayerPrefs.GetString("device_id"));
		yield return postRequest;
		if (postRequest.error != null) {
			Debug.Log(" error " + postRequest.error); // 请求失败
			// This counts like the global list: errors at count 0 to 3 retry in the same mode, so
			// five failed requests lead to the stored fallback.
			if(count<=3){
				StartCoroutine( IGetName(go));
			}else{
				if(PlayerPrefs.GetString("fbrank","").Length>=1){
					UnityEngine.Debug.Log("GetfbRank offline");
					
					showAllRank(PlayerPrefs.GetString("fbrank",""));
				}
			}
			
			count++;
			yield return null;
		} else {
			// The response is stored before the mode check, so even the prefetch from Start lets
			// the next getFBRank show it offline.
			PlayerPrefs.SetString("fbrank",postRequest.text);
			if(go != "GO"){
				showAllRank(postRequest.text);
			}else{
				Debug.Log("GetFBRank GO FINISH");
			}
			
			
		}
	}
	private void showAllRank(string res ){
		List<FBItem> myFriendss = new List<FBItem>();
		Debug.Log("GetfbRank del");
		foreach (Transform child in RootGrid.transform) {
				Destroy(child.gameObject);
		}
		Debug.Log("GetfbRank del finish");
		
		string[] separator = { "/*****/" };
		string[] parts = res.Split(separator, System.StringSplitOptions.None);
		Debug.Log("showAllRank OK " + parts[1]);
		SimpleJSON.JSONNode jsonNode = SimpleJSON.JSONNode.Parse(parts[1]);
		Debug.Log("IPostData " + jsonNode.ToString());
		string data = jsonNode["data"];
		string error = jsonNode["error"];
		Debug.Log("data= "+data+" error== "+error);

		// These arrays are matched by index. A server fbid found at index j in idss takes its
		// picture from urls[j], and also its name from names[j] when the server name is empty.
		string[] names = PlayerPrefsX.GetStringArray("fbname");
		string[] idss = PlayerPrefsX.GetStringArray("fbid");
		string[] urls = PlayerPrefsX.GetStringArray("fburl");
		int meScore =PlayerPrefs.GetInt("fbscore", 0);
		int numCount = jsonNode["data"].Count+1;
		bool meListed = false;
		if(error == "0"){
			for(var i =0;i<jsonNode["data"].Count;i++ ){
				string fbid = jsonNode["data"][i]["fbid"];
				string rank = jsonNode["data"][i]["rank"];
				string score = jsonNode["data"][i]["score"];
				string gamename = (string) jsonNode["data"][i]["name"]+"" ;
				string url = "";
				for (int j=0;j<idss.Length;j++){
					if(fbid == idss[j]){
						Debug.Log("fbid == idss[j]");
						if(gamename.Length<=0){
							gamename = names[j];
							Debug.Log("gamename=  names[j] <= 0"+gamename);
						}
						url =  urls[j];
						
						Debug.Log("url== names[j]"+ fbid +" j== "+j);
					}

				}
				// The player's row goes just before the first friend, in server order, whose score
				// is at most the stored "fbscore". For 120 and friend scores 200, 150, 100 the
				// order is 200, 150, player, 100. Each score must parse as an int, or int.Parse
				// throws.
				if(!meListed){
					int friendScore = int.Parse(score);
					if(friendScore<=meScore){
						myFriendss.Add(new FBItem(SPFacebook.instance.UserId,
					                      PlayerPrefs.GetString("fbgamename",""),
					                       (numCount+1)+"",meScore+"",
					                      SPFacebook.instance.userInfo.GetProfileUrl(FacebookProfileImageSize.square)));
						meListed = true;
					}
				}
				
				myFriendss.Add(new FBItem(fbid,gamename,(numCount+1)+"",score,url));
				Debug.Log("fbid== "+fbid +"rank== "+rank+" score== "+score+" gamename== "+gamename+" url== "+url);
			}
			// If no friend scored at or below the player, the player's row goes last.
			if(!meListed){
				myFriendss.Add(new FBItem(SPFacebook.instance.UserId,
				                      PlayerPrefs.GetString("fbgamename",""),
				                       (numCount+1)+"",meScore+"",
				                      SPFacebook.instance.userInfo.GetProfileUrl(FacebookProfileImageSize.square)));
			}
			Debug.Log("showAllRank fb == "+myFriendss.Count);
			
			for(var i =0;i<myFriendss.Count;i++ ){
				GameObject items = NGUITools.AddChild(RootGrid, ItemPref);	
				UILabel names1 = items.transform.FindChild("NameBG").GetComponent<UILabel>();
				names1.text = myFriendss[i].name;
				string scores1 = myFriendss[i].score;
				UILabel sccore = items.transform.FindChild("Score").GetComponent<UILabel>();
				if(scores1 !="0"){
					sccore.text = scores1+"";
				}else{
					sccore.text = "0";
				}
				
				UILabel ranks = items.transform.FindChild("RankId").GetComponent<UILabel>();
				// The shown rank is the position in the merged list, not the server rank; in the
				// example above the player shows 3 and the friend with 100 shows 4.
				ranks.text = ""+(i+1);
				
				UITexture ranklist = items.transform.FindChild("RankList").GetComponent<UITexture>();
				UITexture HeadBG = items.transform.FindChild("HeadBG").GetComponent<UITexture>();

				// Each picture loads in its own coroutine and appears when its download finishes.
				StartCoroutine( LoadHeadImage(myFriendss[i].imgUrl,HeadBG) );			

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
			
			PlayerPrefs.SetString("fbrank",res);
			// Setting isFBshow makes getFBRank ignore further calls until GetAllRank.getAllRank
			// clears it.
			isFBshow = true;
		}else{
			// On a non-zero error the flag stays clear, so the next getFBRank tries again.
			isFBshow = false;
			friendScrollView.SetActive(false);
			accountErrorDialog.transform.localPosition = new Vector3(0, 0, 0);
		}
		

	}
	
	
}
