/*
 * Moves the assigned name dialog to y -9999 when this object is clicked.
 */
using UnityEngine;

public class NameDialogHide : MonoBehaviour {
 
    public GameObject nameDialog;
    void OnClick()
    {
       

        nameDialog.transform.position = new Vector3(0, -9999, 0);
    }
	
}
