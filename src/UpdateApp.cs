/*
 * Opens the store page URL held in url when this object is clicked.
 */
using UnityEngine;

public class UpdateApp : MonoBehaviour {
    private string url = "https://play.google.com/store/apps/details?id=YOUR_APP_ID";
    void OnClick()
    {
        
        Application.OpenURL(url);
    }
}
