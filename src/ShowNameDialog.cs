/*
 * Handles the normal-login button: it sets the state key to normal, then either opens the name
 * dialog or starts a relogin request and loads the PlayerList scene, depending on the saved game
 * name and username.
 */
using UnityEngine;
using System.Collections;

public class ShowNameDialog : MonoBehaviour {
    public GameObject nameDialog;
    public UILabel nameLb;
    void OnClick()
    {
        var gamename = PlayerPrefs.GetString("gamename", string.Empty);
        var username = PlayerPrefs.GetString("username", string.Empty);
        PlayerPrefs.SetString("state", "normal");
        Debug.Log("ShowNameDialog gamename== " + gamename + " username== " + username);
        // The dialog opens when the game name equals the username, is at most one character long,
        // or the username is empty. Username u12 with game name u12 opens it; game name Bob goes
        // on to PlayerList.
        if (gamename == username || gamename.Length <= 1 || username.Length <= 0)
        {
            nameLb.text = gamename;
            nameDialog.transform.position = new Vector3(0, 0, 0);
        }
        else
        {
            if (gamename == "x" || (gamename.Length <= 1 && username.Length >= 4))
            {
                nameLb.text = username;
                nameDialog.transform.position = new Vector3(0, 0, 0);
            }
            else
            {
                var token = PlayerPrefs.GetString("token");
                Debug.Log("ShowNameDialog token length== " + token.Length);
                StartCoroutine(IReLogin(token));
                Application.LoadLevel("PlayerList");
            }
           
           
        }
    }


    IEnumerator IReLogin(string token)
    {
        Debug.Log("ShowNameDialog IReLogin");
        WWWForm form = new WWWForm();
        form.AddField("token", token);
        form.AddField("device_id", PlayerPrefs.GetString("device_id"));
        // Sends the saved token and device_id; the result is only logged.
        WWW postRequest = new WWW("https://game-server.example/user/relogin", form);
        yield return postRequest;
        if (postRequest.error != null)
        {
            Debug.Log("ShowNameDialog error " + postRequest.error);

            yield return null;
        }
        else
        {
            Debug.Log("ShowNameDialog relogin ok");
        }
    }
}
