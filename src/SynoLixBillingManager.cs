/*
 * Starts diamond purchases, shows a success dialog and posts purchase data to a billing server.
 * ScrollViewBuy turns a label's text into a product id for AndroidInAppPurchaseManager. Update
 * polls the static paySuccess flag each frame, and showDialog shows the success dialog until
 * payDilaog clears the flag. sentGoogle runs a coroutine that posts the player's token, device id
 * and the given JSON as a form.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SynoLixBillingManager: MonoBehaviour
{
	static bool ListnersAdded = false;

	public const string COINS_ITEM = "small_coins_bag";
	public const string COINS_BOOST = "coins_bonus";
	public const string Diamond_1 = "diamond_1";
	public const string Diamond_6 = "diamond_6";
	public const string Diamond_15 = "diamond_15";
	public const string Diamond_30 = "diamond_30";
	public const string Diamond_60 = "diamond_60";

	public GameObject successDialog;
	public GameObject diadminDialog;

	public static bool paySuccess;
    public static bool payIsShow;

    /// <summary>
    /// Set in Awake, so the last-awakened component wins.
    /// </summary>
    public static SynoLixBillingManager instance;

    private static bool _isInited = false;

    void Awake()
    {
        instance = this;
    }
    void Update()
    {
        if (paySuccess)
        {
            showDialog();
        }
    }
    void Start()
    {
        // Statics outlive scene reloads, so both flags are reset here.
        payIsShow = false;
        paySuccess = false;
    }
    /// <summary>
    /// Only exact matches start a purchase: text "6" buys Diamond_6, while "5" or " 6" buys
    /// nothing.
    /// </summary>
    public void ScrollViewBuy(UILabel label)
    {
        string count = label.text;
        Debug.Log("count= = " + count);

        if (count == "1")
        {
            AndroidInAppPurchaseManager.instance.purchase(Diamond_1);
        }
        else if (count == "6")
        {
            AndroidInAppPurchaseManager.instance.purchase(Diamond_6);
        }
        else if (count == "15")
        {
            AndroidInAppPurchaseManager.instance.purchase(Diamond_15);
        }
        else if (count == "30")
        {
            AndroidInAppPurchaseManager.instance.purchase(Diamond_30);
        }
        else if (count == "60")
        {
            AndroidInAppPurchaseManager.instance.purchase(Diamond_60);
        }

    }

    private void showDialog()
    {
         Debug.Log("playez showDialog");
         Main.isClick = false;
         payIsShow = true;
         // Keeping paySuccess true makes Update call this every frame until payDilaog clears it.
         paySuccess = true;
         HummerClick.isClick = false;
         Main.isUsingHummer = false;
         SolviTorBillingManager.paySuccess = false;
        // Dialogs are shown or hidden by position rather than by activation: the origin shows one,
        // and y 9000 or 9999 hides it.
        successDialog.transform.position = new Vector3(0, 0, 0);
        diadminDialog.transform.position = new Vector3(0, 9999f, 0);
        
    }

    public void payDilaog()
    {
        paySuccess = false;

        successDialog.transform.position = new Vector3(0, 9000, 0);
        diadminDialog.transform.position = new Vector3(0, 9999f, 0);

    }


    public void sentGoogle(string orgJson)
    { 
        Debug.Log("sentGoogle start");
        StartCoroutine(IPostData(orgJson + string.Empty));
        Debug.Log("sentGoogle end");
    }



    IEnumerator IPostData(string orgJson)
    {
        Debug.Log("IPostData start");
        WWWForm form = new WWWForm();
        // A "state" of "fb" sends fbtoken; any other value, including unset, sends token.
        if (PlayerPrefs.GetString("state") != "fb")
        {
            form.AddField("token", PlayerPrefs.GetString("token"));
        }
        else
        {
            form.AddField("token", PlayerPrefs.GetString("fbtoken"));
        }
        form.AddField("device_id", PlayerPrefs.GetString("device_id"));
        form.AddField("storestring", orgJson);

        WWW postRequest = new WWW("https://billing-server.example/user/store", form);
        yield return postRequest;

        // On error this logs, waits one frame and ends, with no retry.
        if (postRequest.error != null)
        {
            Debug.Log(" error " + postRequest.error);
            yield return null;
        }
        else
        {
            Debug.Log(" OK ");
        }
        
        Debug.Log("IPostData end");
    }

    
}
