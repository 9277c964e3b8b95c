/*
 * On Awake, builds a Java helper around the current Unity activity and calls its showAlert; each
 * frame then polls its static CheckVer and, the first time it returns Y, moves verDialog to the
 * world origin.
 */
using UnityEngine;

public class GetVer : MonoBehaviour {

	AndroidJavaObject activity,javaClass;

	AndroidJavaClass player;

	bool isShow;

	string ver = "N";

	public GameObject verDialog;

	void Awake(){
		AndroidJavaClass pl = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		activity = pl.GetStatic<AndroidJavaObject>("currentActivity");
		javaClass=new AndroidJavaObject("com.example.selnovan.SelnoVanActivity",activity);
		javaClass.Call("showAlert","Unity","msg","com.evrero.star");
	}

	// Update is called once per frame
	void Update () {

		ver=javaClass.CallStatic<string>("CheckVer");

		if(ver=="N"&&!isShow)
		{
			Debug.Log("ver== "+ver);
		}

		if(ver=="Y"&&!isShow)
		{
			isShow=true;
			verDialog.transform.position =new Vector3(0,0,0);
		}
	
	}
}
