/*
 * Holds one leaderboard row as strings: a friend id, display name, rank, score and head image URL.
 */
using UnityEngine;
		
public class FBItem {
	public string fbid;
	public string name;
	public string rank;
	public string score;
	public string imgUrl;

	public FBItem(string fbid,string name,string rank,string score,string imgUrl){
		this.fbid = fbid;
		this.name = name;
		this.rank = rank;
		this.score = score;
		this.imgUrl = imgUrl;
		
		
	}
}
