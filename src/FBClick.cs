/*
 * Runs the Facebook sign-in flow behind a button. A click initialises SPFacebook if needed;
 * otherwise it logs in or reuses a prior login, loads the user's profile, then the friend list,
 * and finally posts the access token to the game server through the FBLogin coroutine. Each step
 * starts from the previous step's completion callback, so the order is OnAuth, OnUserDataLoaded,
 * OnFriendsDataLoaded, FBLogin. Results are written to PlayerPrefs for other scenes, and the
 * static IsAuntificated flag records login across instances. The loading and connect-fail dialogs
 * are shown by moving them to the origin and parked by moving them to y 9999.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FBClick : MonoBehaviour {

    /// <summary>
    /// Set by a click. A successful server login goes on to showFbNameDialog only while this is
    /// true, and connectDialogHide clears it.
    /// </summary>
    bool fbIsClick  = false;
    public UILabel nameLb; 
    public GameObject nameDialog, loadingDialog, connectFailDialog;
    /// <summary>
    /// Set once the game server answers FBLogin without a network error, whatever the error field
    /// in the reply says.
    /// </summary>
    public bool fbIsLogin = false;
	void Start () {
        fbIsClick = false;
        // Handlers are attached before Init is called so the completion events raised by that Init
        // reach OnInit and OnAuth.
        SPFacebook.instance.OnInitCompleteAction += OnInit;             
        SPFacebook.instance.OnAuthCompleteAction += OnAuth;
        Debug.Log("SPFacebook.instance.Init");
        SPFacebook.instance.Init();
        Debug.Log("SPFacebook.instance.Init ed");
	}
    /// <summary>
    /// Removes the handlers added in Start so the plugin instance stops calling into this component
    /// once it is destroyed.
    /// </summary>
    void OnDestroy() {
        SPFacebook.instance.OnInitCompleteAction -= OnInit;
        SPFacebook.instance.OnAuthCompleteAction -= OnAuth;
    }
    /// <summary>
    /// Static, so the value is shared by every FBClick and kept between scenes. OnInit and OnAuth
    /// set it, LogOut clears it, and Connect uses it to skip the Login call.
    /// </summary>
    static bool IsAuntificated = false;
    void OnClick()
    {
        fbIsClick = true;
        Debug.Log("FB click  IsAuntificated " + IsAuntificated);
        // If the plugin is not initialised yet, the click only retries Init and returns. OnInit
        // just records login status, so connecting happens on a later click.
        if (!SPFacebook.instance.IsInited)
        {
            SPFacebook.instance.Init();
            return;
        }
        else
        {
            Connect();
        }
    }


    private void Connect()
    {
        loadingDialog.transform.position = new Vector3(0, 0, 0);
        loadingDialog.SetActive(true);
        fbIsClick = true;
        // Marks the Facebook flow; FBLogin, showFbNameDialog and NameSent branch on this key.
        PlayerPrefs.SetString("state", "fb");
        if (IsAuntificated)
        {
            Debug.Log("IsAuntificated... LoadUserData");
            LoadUserData();
        }
        else
        {
            // Requests these permissions; the outcome arrives in OnAuth, which continues with
            // LoadUserData when the user is logged in.
            SPFacebook.instance.Login("email,publish_actions,user_friends,public_profile");
            Debug.Log("check Log in...");
        }
    }

    void LoadFriends()
    {
        // Subscribes just before the request, and OnFriendsDataLoaded unsubscribes itself, so each
        // request gets one callback.
        SPFacebook.instance.OnFriendsDataRequestCompleteAction += OnFriendsDataLoaded;
        int limit = 50;
        SPFacebook.instance.LoadFrientdsInfo(limit);
        Debug.Log("Loading friends..");
    }

    void OnFriendsDataLoaded(FBResult res) {
        SPFacebook.instance.OnFriendsDataRequestCompleteAction -= OnFriendsDataLoaded;
        
        if (res.Error == null) {
            Debug.Log("SPFacebook.instance.friendsList ==" + SPFacebook.instance.friendsList.Count);
            int index = 0;
            if (SPFacebook.instance.friendsList.Count >=1)
            {
                // Three parallel arrays share one index, so entry i of fbname, fbid and fburl
                // describes the same friend; with three friends the index runs 0, 1, 2.
                string[] names = new string[SPFacebook.instance.friendsList.Count];
                string[] ids = new string[SPFacebook.instance.friendsList.Count];
                string[] urls = new string[SPFacebook.instance.friendsList.Count];
                foreach (FacebookUserInfo data in SPFacebook.instance.friendsList)
                {
                    // Appending string.Empty turns a null field into an empty string before it is
                    // stored.
                    names[index] = data.name + string.Empty;
                    ids[index] = data.id + string.Empty;
                    urls[index] = data.GetProfileUrl(FacebookProfileImageSize.large) + string.Empty;
                    Debug.Log("names[g] ==" + names[index] + " idss[g]== " + ids[index] + " urls[g]== " + urls[index] + " count== " + names.Length);
                    
                    index += 1;
                }


                // Arrays are saved only when at least one friend came back; with zero friends,
                // earlier saved arrays are left as they were.
                PlayerPrefsX.SetStringArray("fbname", names);
                PlayerPrefsX.SetStringArray("fbid", ids);
                PlayerPrefsX.SetStringArray("fburl", urls);
                Debug.Log("IsFrindsInfoLoaded true..");
                loadingDialog.transform.position = new Vector3(0, 9999, 0);
                loadingDialog.SetActive(true);
                connectFailDialog.transform.position = new Vector3(0, 9999, 0);                
                PlayerPrefs.SetString("state", "fb");
                Debug.Log("fb friend ok~~== ");
            }
            // Runs for any successful friends request, including an empty list, so the server
            // login does not depend on having friends.
            StartCoroutine(FBLogin(string.Empty));
        }
        else {
            // On a failed request the loading dialog is parked and the connect-fail dialog is
            // moved to the origin; the flow stops here.
            loadingDialog.transform.position = new Vector3(0, 9999, 0);
            loadingDialog.SetActive(true);
            connectFailDialog.transform.position = new Vector3(0, 0, 0);
            Debug.Log("Opps, friends data load failed, something was wrong");
        }
    }

    void LoadUserData() {             
        SPFacebook.instance.OnUserDataRequestCompleteAction +=  OnUserDataLoaded;                                                      
        SPFacebook.instance.LoadUserData();
    }   


    void OnUserDataLoaded(FBResult result) {
        SPFacebook.instance.OnUserDataRequestCompleteAction -= OnUserDataLoaded;
        if(result.Error == null) {
            // Starts loading the square profile image; the code here does not wait for it before
            // moving on.
            SPFacebook.instance.userInfo.LoadProfileImage (FacebookProfileImageSize.square);
            Debug.Log("OnUserDataLoaded  " + SPFacebook.instance.userInfo.email + "  " + SPFacebook.instance.userInfo.id + "  " + SPFacebook.instance.userInfo.name);
            Debug.Log("OnUserDataLoaded AccessToken  " + (string.IsNullOrEmpty(SPFacebook.instance.AccessToken) ? "none" : "received"));
            
            // The profile name is stored under both fborgname and name; u_id, email and UserUrl
            // are kept for other scenes.
            PlayerPrefs.SetString("fborgname", SPFacebook.instance.userInfo.name );
            PlayerPrefs.SetString("u_id", SPFacebook.instance.userInfo.id );
            PlayerPrefs.SetString("email", SPFacebook.instance.userInfo.email );
            PlayerPrefs.SetString("name", SPFacebook.instance.userInfo.name );
            PlayerPrefs.SetString("UserUrl", SPFacebook.instance.userInfo.GetProfileUrl(FacebookProfileImageSize.large));
            Debug.Log ("OnUserDataLoaded== " + SPFacebook.instance.userInfo.id + " mail==" + SPFacebook.instance.userInfo.email + " . name ==" + SPFacebook.instance.userInfo.name);
            Debug.Log ("OnUserDataLoaded== " + SPFacebook.instance.userInfo.GetProfileUrl(FacebookProfileImageSize.square));
            // Chains the next step: friends are loaded only after user data succeeded.
            LoadFriends();
        } else {
            loadingDialog.transform.position = new Vector3(0, 9999, 0);
            loadingDialog.SetActive(true);
            connectFailDialog.transform.position = new Vector3(0, 0, 0);
            Debug.Log("Opps, user data load failed, something was wrong");
        }

    }

   void PostWithAuthCheck() {
        SPFacebook.instance.PostWithAuthCheck(string.Empty, "http://web.airdroid.com/", "The Larch",  "I thought up a witty tagline about larches", "There are a lot of larch trees around here, aren't there?", "http://ec1img.pchome.com.tw/pic/v1/data/item/201411/D/G/B/W/A/B/DGBWAB-A9005ONUZ000_54699af26d8c2.png", string.Empty,  string.Empty,  string.Empty);
    }

    void OnInit() {
        // A session that is already logged in at init marks the user authenticated, so Connect
        // goes straight to LoadUserData.
        if(SPFacebook.instance.IsLoggedIn) {
            IsAuntificated = true;
        }
        else { Debug.Log("user Login -> fale init ok"); }
    }

	void OnAuth(FBResult result) {
        // Any exception thrown while handling the result, including from LoadUserData, is caught
        // and shown as a connect failure, with the loading dialog deactivated.
        try
        {
            
            if (SPFacebook.instance.IsLoggedIn)
            {
                IsAuntificated = true;
                LoadUserData();
                Debug.Log("user Login -> true");
            }
            else
            {
                loadingDialog.transform.position = new Vector3(0, 9999, 0);
                loadingDialog.SetActive(true);
                connectFailDialog.transform.position = new Vector3(0, 0, 0);
                Debug.Log("Failed to log in");
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log("OnAuth System.Exception ex " + ex.ToString());
            loadingDialog.transform.position = new Vector3(0, 9999, 0);
            loadingDialog.SetActive(false);
            connectFailDialog.transform.position = new Vector3(0, 0, 0);
        }
	
	}


    void LogOut() {
        // Clearing the static flag makes the next Connect call Login again.
        IsAuntificated = false;
        SPFacebook.instance.Logout();
    }

    void showFbNameDialog() {
        var gamename = PlayerPrefs.GetString("fbgamename", string.Empty);
        var username = PlayerPrefs.GetString("fbusername", string.Empty);
        PlayerPrefs.SetString("state", "fb");
        Debug.Log("showFbNameDialog fbgamename== " + gamename + "  fbusername== " + username);
        // The name dialog opens when the server's username and game name match or no game name is
        // set. For example, username u12 with game name u12 opens it prefilled with the Facebook
        // name, while game name Bob loads PlayerList.
        if (username == gamename || gamename.Length <= 0)
        {
            nameLb.text = SPFacebook.instance.userInfo.name; ;
            // Moves the loading dialog to y 555 and the name dialog to the origin.
            loadingDialog.transform.position = new Vector3(0, 555, 0);
            nameDialog.transform.position = new Vector3(0, 0, 0);
        }
        else
        {
            Debug.Log("showFbNameDialog GO== ");
            Application.LoadLevel("PlayerList");
        }
    }






    IEnumerator FBLogin(string name)
    {
        WWWForm form = new WWWForm();
        // Sends the device_id saved by Login, the current Facebook access token and a fixed
        // namespace.
        form.AddField("device_id", PlayerPrefs.GetString("device_id"));
        form.AddField("access_token", SPFacebook.instance.AccessToken );
        form.AddField("namespace", "monster");
        WWW postRequest = new WWW("https://game-server.example/facebook/login", form);
        yield return postRequest;
        // A network error parks the loading dialog and shows the connect-fail dialog; the
        // coroutine then ends after one more frame.
        if (postRequest.error != null)
        {
            Debug.Log(" ++ " + postRequest.error);
            loadingDialog.transform.position = new Vector3(0, 9999, 0);
            connectFailDialog.transform.position = new Vector3(0, 0, 0);
            yield return null;
        }
        else
        {
            fbIsLogin = true;
            Debug.Log("FBLogin OK " + postRequest.text);
            // Unlike the other server calls, the whole response text is parsed as JSON here, with
            // no marker split.
            var N = SimpleJSON.JSONNode.Parse(postRequest.text);
            Debug.Log("IPostData " + N.ToString());
            string error = N["error"];
            // Error "0" is success: the server token, username and game name go to fb-prefixed
            // keys that showFbNameDialog and NameSent read.
            if (error == "0"  )
            {
                string fbtoken = N["token"];
                string username = N["username"];
                string gamename = N["gamename"];
                Debug.Log("fbtoken FBLogin== " + (string.IsNullOrEmpty(fbtoken) ? "none" : "received"));
                Debug.Log("username== " + username);
                Debug.Log("gamename== " + gamename);
                PlayerPrefs.SetString("fbtoken", fbtoken);
                PlayerPrefs.SetString("fbgamename", gamename);
                PlayerPrefs.SetString("fbusername", username);
                if (fbIsClick)
                {
                    showFbNameDialog();
                }
            }
            else
            {
                Debug.Log("connect fail ");
                // When state is still fb the fail dialog is shown; if another flow changed state,
                // the MainStart scene is loaded instead.
                if (PlayerPrefs.GetString("state") == "fb")
                {
                    connectFailDialog.transform.position = new Vector3(0, 0, 0);
                }
                else
                {
                    Application.LoadLevel("MainStart");
                }
            }
        }
    }


    public void reConnect()
    {
        // Parks the fail dialog at y 9999 and deactivates the loading dialog, undoing what a
        // failure path set up.
        loadingDialog.transform.position = new Vector3(0, 999, 0);
        loadingDialog.SetActive(false);
        connectFailDialog.transform.position = new Vector3(0, 9999, 0);
    }

    /// <summary>
    /// Parks both dialogs and clears fbIsClick, so an FBLogin that finishes later stores its result
    /// without opening the name dialog.
    /// </summary>
    public void connectDialogHide()
    {
        loadingDialog.transform.position = new Vector3(0, 9999, 0);
        loadingDialog.SetActive(true);
        connectFailDialog.transform.position = new Vector3(0, 9999, 0);
        fbIsClick = false;
    }
}
