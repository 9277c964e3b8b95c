/*
 * On click, places gobj at the world origin and deactivates hdieFrend.
 */
using UnityEngine;

public class CertClick : MonoBehaviour {
	public GameObject gobj;
	public GameObject hdieFrend;

	
	void OnClick () {
		gobj.transform.position = new Vector3(0f, 0f, 0f);
		hdieFrend.SetActive(false);
	}
}
