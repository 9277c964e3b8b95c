using UnityEngine;

/// <summary>
/// Only writes a test message to the log at Start.
/// </summary>
public class TestStart : MonoBehaviour {

    public TestStart()
    {
    
    
    }

	// Use this for initialization
	public void Start () {
        Debug.Log("EFEF");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
