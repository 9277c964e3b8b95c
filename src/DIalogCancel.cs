/*
 * On click, moves all four assigned objects to (0, 9999, 0), away from the origin where these
 * scripts place shown panels, then activates friendShow.
 */
using UnityEngine;

public class DIalogCancel : MonoBehaviour {
	public GameObject gobj1;
	public GameObject gobj3;
	public GameObject gobj2;
	public GameObject gobj4;
	
	public GameObject friendShow;

	
	void OnClick () {
		gobj1.transform.position = new Vector3(0f, 9999f, 0f);
		gobj2.transform.position = new Vector3(0f, 9999f, 0f);
		gobj3.transform.position = new Vector3(0f, 9999f, 0f);
		gobj4.transform.position = new Vector3(0f, 9999f, 0f);
		friendShow.SetActive(true);
	}
}
