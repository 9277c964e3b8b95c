/*
 * Logs a fixed message when its public handler is called, and does nothing else.
 */
using UnityEngine;

public class BuyDimaidClick : MonoBehaviour {

	public void dimandClick () {
		Debug.Log("dimandClick");
	}
}
