/*
 * Keeps the first instance alive across scene loads and destroys any later copy in Awake. The
 * surviving instance is exposed through Instance.
 */
using UnityEngine;

public class MyUnitySingleton : MonoBehaviour {
	

 
	    static MyUnitySingleton instance = null;
	    public static MyUnitySingleton Instance { get { return instance; } }
	 
	 
		void Awake ()
		{
		    if (instance != null && instance != this)
		    {
		     	//如果有兩個或兩個以上的物件 將較晚出現的人物刪除只留下最先出現的	 			
		        Destroy(this.gameObject);
		        return;
		    }
		 
		    instance = this;
		    DontDestroyOnLoad(this.gameObject);
		}

}
