/*
 * Checks the name typed into the name dialog and submits it as the game name, choosing the
 * Facebook token or the device token by the state key. A rejected name loops tw1, and WaitAndPrint
 * stops it after 1.5 seconds. An accepted name is saved under fbgamename or gamename, then posted
 * to the server. On success the PlayerList scene is loaded; failures show the connect-fail dialog
 * in the Facebook flow or load another scene otherwise.
 */
using UnityEngine;
using System.Collections;

public class NameSent : MonoBehaviour {
    public UILabel nameLb;    
    public TweenPosition tw1;
    public GameObject connectFailDialog, nameDialog;
	void Awake () {
        // The tween stays off until a rejected name turns it on.
        tw1.enabled = false;
	}    

    public void NameNeter()
    {
        var name = nameLb.text;
        bool hasSymbol = false;
        // Accepted lengths are 2 to 16 characters: A is rejected, Al passes, and a 17-character
        // name is rejected.
        if (name.Length <= 1 || name.Length >= 17)
        {
            tw1.enabled = true;
            tw1.style = UITweener.Style.Loop;
            StartCoroutine(WaitAndPrint(1.5f));
            return;
        }
        // Stops at the first listed symbol; letters, digits, spaces and any character outside this
        // list, including non-ASCII, pass.
        for(int g=0;g<name.Length;g++)
        {
            Debug.Log ("name== "  + name[g] + "  " +
                (name[g] == '\\' || name[g] == '/' || name[g] == '!' || name[g] == '@' ||
              name[g] == '#' || name[g] == '$' || name[g] == '%' || name[g] == '^' ||
              name[g] == '&' || name[g] == '*' || name[g] == '(' || name[g] == ')' ||
              name[g] == '_' || name[g] == '+' || name[g] == '-' || name[g] == '=' ||
              name[g] == '[' || name[g] == ']' || name[g] == '{' || name[g] == '}' ||
              name[g] == '|' || name[g] == '.' || name[g] == '+' || name[g] == '-' ||
              name[g] == '*' || name[g] == '<' || name[g] == '>' || name[g] == '?' ||
              name[g] == '`' || name[g] == '~' || name[g] == '\'' || name[g] == '\"'));
            if (name[g] == '\\' || name[g] == '/' || name[g] == '!' || name[g] == '@' ||
                name[g] == '#' || name[g] == '$' || name[g] == '%' || name[g] == '^' ||
                name[g] == '&' || name[g] == '*' || name[g] == '(' || name[g] == ')' ||
                name[g] == '_' || name[g] == '+' || name[g] == '-' || name[g] == '=' ||
                name[g] == '[' || name[g] == ']' || name[g] == '{' || name[g] == '}' ||
                name[g] == '|' || name[g] == '.' || name[g] == '+' || name[g] == '-' ||
                name[g] == '*' || name[g] == '<' || name[g] == '>' || name[g] == '?' ||
                name[g] == '`' || name[g] == '~' || name[g] == '\'' || name[g] == '\"')
            {
                hasSymbol = true;
                break;
            }
        } 
        if(hasSymbol)
        {
            tw1.enabled = true;
            tw1.style = UITweener.Style.Loop;
            StartCoroutine(WaitAndPrint(1.5f));
            return;
        }
        // The name is saved locally before the request, so it is kept even if the server later
        // rejects it.
        if (PlayerPrefs.GetString("state") == "fb")
        {
            PlayerPrefs.SetString("fbgamename", name);
        }else{
        PlayerPrefs.SetString("gamename", name);
        }
        Debug.Log("OK");
        StartCoroutine(IPostData(name));
    }


    IEnumerator IPostData(string name)
    {
        
        WWWForm form = new WWWForm();
        var token = string.Empty;
        // In the Facebook flow the name dialog is parked and the fbtoken from FBClick is sent;
        // otherwise the token from Login's fast login is sent.
        if (PlayerPrefs.GetString("state") == "fb")
        {
            nameDialog.transform.position = new Vector3(0, 9999, 0);
            token = PlayerPrefs.GetString("fbtoken");
            Debug.Log("fbtoken length IPostData== " + PlayerPrefs.GetString("fbtoken").Length);
        }
        else
        {
            token = PlayerPrefs.GetString("token");
            Debug.Log("token length IPostData== " + PlayerPrefs.GetString("token").Length);
        }
        form.AddField("gamename", name);
        form.AddField("device_id", PlayerPrefs.GetString("device_id"));
        form.AddField("token", token);
        WWW postRequest = new WWW("https://game-server.example/user/gamename", form);
        yield return postRequest;
        if (postRequest.error != null)
        {
            
            Debug.Log(" ++ " + postRequest.error);
            // On a network error the normal path still goes on to PlayerList, while the Facebook
            // path shows the connect-fail dialog.
            if (PlayerPrefs.GetString("state") == "fb")
            {
                connectFailDialog.transform.position = new Vector3(0, 0, 0);
            }
            else
            {
                Application.LoadLevel("PlayerList");
            }
            yield return null;
        }
        else
        {
            // As in Login, the JSON is the segment after the first marker in the reply.
            var parts = postRequest.text.Split(new string[] { "/*****/" }, System.StringSplitOptions.None);
            Debug.Log(" OK " + parts[1]);
            var N = SimpleJSON.JSONNode.Parse(parts[1]);
            Debug.Log("IPostData " + N.ToString());
            string error = N["error"];
            // Error "0" saves the name again under the flow's key and loads PlayerList.
            if (error == "0" )
            {
                
                if (PlayerPrefs.GetString("state") == "fb")
                {
                    PlayerPrefs.SetString("fbgamename", name);
                    Debug.Log("fbgamename " + PlayerPrefs.GetString("fbgamename"));
                }
                else
                {
                    PlayerPrefs.SetString("gamename", name);
                    Debug.Log("gamename " + PlayerPrefs.GetString("gamename"));
                }               
                Application.LoadLevel("PlayerList");
            }
            else
            {
                Debug.Log("connect fail ");                
                // A server-side rejection in the Facebook flow shows the fail dialog and parks the
                // name dialog; the normal flow returns to MainStart.
                if (PlayerPrefs.GetString("state") == "fb")
                {
                    connectFailDialog.transform.position = new Vector3(0, 0, 0);
                    nameDialog.transform.position = new Vector3(0, 9999, 0);
                }
                else
                {
                    Application.LoadLevel("MainStart");
                }
            }
        }
    }


    IEnumerator WaitAndPrint(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        print("WaitAndPrint " + Time.time);
        // The null check covers a tween destroyed during the wait. Disabling it and resetting the
        // style to Once stops the loop started by NameNeter.
        if (tw1 != null)
        {
            tw1.enabled = false;
            tw1.style = UITweener.Style.Once;
        }
    }
}
