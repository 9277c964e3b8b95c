/*
 * Bootstraps the device login when this scene starts. Billing is initialised in Awake and the
 * state key is cleared. Start then either registers the device through a fast-login request or,
 * with a saved token, asks the server for its game name. Both coroutines hide the loading dialog
 * when the response arrives and write their results to PlayerPrefs keys (device_id, token,
 * username, gamename) that ShowNameDialog, NameSent and FBClick read later. Server replies are
 * split on a marker string, and the JSON is taken from the segment after the first marker.
 */
using UnityEngine;
using System.Collections;
public class Login : MonoBehaviour {
    public GameObject loadDialog;

    void Awake()
    {
        SolviTorBillingManager.init();
    }

    void Start () {
        // Clearing state means no flow is selected until ShowNameDialog or FBClick sets normal or
        // fb.
        PlayerPrefs.SetString("state", string.Empty);
        loadDialog.SetActive(false);
        // A saved token of 10 characters or fewer counts as absent and triggers a new fast login;
        // a longer one fetches the game name instead.
        if (PlayerPrefs.GetString("token", string.Empty).Length <= 10)
        {
                Debug.Log("go");
                loadDialog.SetActive(true);
                StartCoroutine(IPostData("go"));
            
        }
        else
        {
            loadDialog.SetActive(false);
            Debug.Log("nothing token length " + PlayerPrefs.GetString("token").Length);
            Debug.Log("nothing device_id " + PlayerPrefs.GetString("device_id"));
            StartCoroutine(IGetName("go"));
        }
    }

  
    IEnumerator IPostData(string go)
    {
        
        WWWForm form = new WWWForm();
        // The device ID joins the model with spaces removed, a unique ID and a platform suffix; a
        // model named A B 7 gives AB7-<id>[[ANDROID]].
        string game_device_model = SystemInfo.deviceModel;
        game_device_model = game_device_model.Replace(" ", string.Empty);
        string device_id = SystemInfo.deviceUniqueIdentifier;
        if (string.IsNullOrEmpty(game_device_model))
        {
            // An empty model is replaced by NULL plus the hex of Time.time in microseconds; at 0.5
            // seconds this gives NULL7A120.
            game_device_model = "NULL" + string.Format("{0:X}", System.Convert.ToInt32(Time.time * 1000000));

        }        
        if (string.IsNullOrEmpty(device_id))
        {
            // Falls back to GetUniqueID when the platform reports an empty identifier.
            device_id = GetUniqueID();
        }
        PlayerPrefs.SetString("device_id", game_device_model + "-" + device_id + "[[ANDROID]]");        

        // Saved before the request, so the device ID is stored even if the request fails.
        PlayerPrefs.Save();
        form.AddField("device_id", PlayerPrefs.GetString("device_id"));
        form.AddField("namespace", "monster");
        WWW postRequest = new WWW("https://game-server.example/user/fastlogin", form);
        yield return postRequest;
        loadDialog.SetActive(false);
        if (postRequest.error != null)
        {
            Debug.Log(" error " + postRequest.error);
            yield return null;
        }
        else
        {
            // The reply is split on the marker, and parts[1], the segment after the first marker,
            // is parsed as JSON.
            var parts = postRequest.text.Split(new string[] { "/*****/" }, System.StringSplitOptions.None);
            Debug.Log(" OK " + parts[1]);
            var N = SimpleJSON.JSONNode.Parse(parts[1]);
            Debug.Log("IPostData " + N.ToString());
            string token = N["token"];
            string error = N["error"];
            string username = N["username"];
            // Success needs error "0" and a non-empty token. Only then are token and username
            // saved, which makes the next start take the IGetName branch if the token is longer
            // than 10 characters.
            if (error == "0" && token.Length >= 1)
            {
                PlayerPrefs.SetString("token", token);
                PlayerPrefs.SetString("username", username);
                Debug.Log("username " + PlayerPrefs.GetString("username"));
                Debug.Log("gamename " + PlayerPrefs.GetString("gamename"));
                Debug.Log("token length " + PlayerPrefs.GetString("token").Length);
                Debug.Log("token length== " + token.Length + " -- " + error + "     " + username + "  ");
                Debug.Log("token length " + PlayerPrefs.GetString("token").Length);
                Debug.Log("device_id " + PlayerPrefs.GetString("device_id"));
            }
            else
            {
                Debug.Log("connect fail ");
            }
        }
    }


    IEnumerator IGetName(string go)
    {
        
        // Device ID and token are URL-escaped because they travel in the query string, and the
        // device ID contains brackets.
        WWW postRequest = new WWW("https://game-server.example/user/gamename?device_id=" + WWW.EscapeURL(PlayerPrefs.GetString("device_id")) + "&token=" + WWW.EscapeURL(PlayerPrefs.GetString("token")));        
        yield return postRequest;
        loadDialog.SetActive(false);
        if (postRequest.error != null)
        {
            Debug.Log(" error " + postRequest.error);

            yield return null;
        }
        else
        {
            var parts = postRequest.text.Split(new string[] { "/*****/" }, System.StringSplitOptions.None);
            Debug.Log("IGetName OK " + parts[1]);
            var N = SimpleJSON.JSONNode.Parse(parts[1]);
            Debug.Log("IGetName " + N.ToString());
            string error = N["error"];
            string gamename = N["gamename"];
            // On error "0" the returned game name replaces the saved one; any other value leaves
            // it unchanged.
            if (error == "0")
            {
                Debug.Log("IGetName error == " + error + "gamename== " + gamename);
                PlayerPrefs.SetString("gamename", gamename);
            }
            else
            {
                Debug.Log("IGetName connect fail ");
            }
        }
    }

    /// <summary>
    /// Builds a fallback device ID from language, time and a random number.
    /// </summary>   
    public static string GetUniqueID()
    {
        System.Random r = new System.Random();
        System.DateTime unixRef = new System.DateTime(1970, 1, 1, 0, 0, 0);

        double unixTimestamp = ( System.DateTime.UtcNow - unixRef).TotalSeconds;

        // Builds four hyphen-separated parts: system language, Unix seconds in hex, Time.time in
        // microseconds in hex, and a random value below 1,000,000,000 in hex. Time.time 0.5 gives
        // 7A120 for the third part.
        string uID = Application.systemLanguage + "-" + string.Format("{0:X}", System.Convert.ToInt32(unixTimestamp)) + "-" +
            string.Format("{0:X}", System.Convert.ToInt32(Time.time * 1000000)) + "-" + string.Format("{0:X}", r.Next(1000000000));
        return uID;
    }     
}
