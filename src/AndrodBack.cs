/*
 * Kills the app's own process when Escape, Android's back button, is pressed.
 */
using UnityEngine;
using System.Diagnostics;

public class AndrodBack : MonoBehaviour {

	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			//菜单节目,关闭按钮
			Process.GetCurrentProcess().Kill();
		}
	}

}
