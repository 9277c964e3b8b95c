/*
 * Declares empty Start and Update callbacks, so this component does nothing.
 */
using UnityEngine;

public class TT : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
