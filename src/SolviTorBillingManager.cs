/*
 * Sells diamond packs through the Android in-app purchase manager and credits them to the
 * PlayerPrefs "Diamond" count. init registers the five diamond SKUs and handlers once; billing
 * setup then triggers product retrieval, which consumes one leftover owned pack. A purchase is
 * consumed at once, and only the consume event adds diamonds, raises the success flags and posts
 * the purchase JSON to the server. Update redraws the balance and shows the success dialog while
 * paySuccess is set, until payDilaog clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System;
using UnionAssets.FLE;

public class SolviTorBillingManager : MonoBehaviour {

	public const string COINS_ITEM = "small_coins_bag";
	public const string COINS_BOOST = "coins_bonus";

	public const string Diamond_1 = "diamond_1";

	public const string Diamond_6 = "diamond_6";

	public const string Diamond_15 = "diamond_15";

	public const string Diamond_30 = "diamond_30";

	public const string Diamond_60 = "diamond_60";
	/// <summary>
	/// Static, so the guard survives scene reloads and the handlers are not registered twice.
	/// </summary>
	static bool ListnersAdded = false;
	public UILabel diamonLabel;
	public GameObject successDialog;
	public GameObject diadminDialog;
	public GameObject friendScrollview;
	/// <summary>
	/// Set by the consume handler and read every frame by Update; only Start and payDilaog clear
	/// it.
	/// </summary>
	public static bool paySuccess;

		
	/// <summary>
	/// Assigned in Awake; the static consume handler posts receipts through it.
	/// </summary>
	public static SolviTorBillingManager instance;
	
	void Start () {
		paySuccess = false;
	}

	void Awake(){
		instance = this;
		init();
	}
	void Update(){
		try{
			// The try keeps a failure here, such as an unassigned label, from skipping the
			// paySuccess check below.
			diamonLabel.text = PlayerPrefs.GetInt("Diamond",0)+"";
		
		}catch(System.Exception ex){
			Debug.Log("Exception== "+ex.ToString());
		}
		if(paySuccess){
			// Runs every frame while the flag is set, so the dialog stays in place until
			// payDilaog.
			showDialog();
		}
	}
	static bool _isInited = false;
	
	public static void init() {
		// Only the first call registers; _isInited is set later by OnRetrieveProductsFinised, not
		// here.
		if(ListnersAdded) {
			return;
		}
		
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct(Diamond_1);
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct(Diamond_6);
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct(Diamond_15);

		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct(Diamond_30);
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct(Diamond_60);

		//Listen events
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addEventListener("on_product_purchased", OnProductPurchased1);
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addEventListener("on_product_consumed", OnProductConsumed1);
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addEventListener("on_billing_setup_finished", OnBillingConnected1);
		// loadStore starts the connection whose setup event reaches OnBillingConnected1.
		SA_Singleton<AndroidInAppPurchaseManager>.instance.loadStore();

		ListnersAdded = true;
	}
	public static void purchase(string SKU) {
		SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase(SKU);;
	}

	public static void consume(string SKU) {
		SA_Singleton<AndroidInAppPurchaseManager>.instance.consume(SKU);;
	}
	
	public static bool isInited {
		get {
			return _isInited;
		}
	}

	/// <summary>
	/// The label text picks the pack: "1", "6", "15", "30" or "60". Any other text starts no
	/// purchase.
	/// </summary>
	public void ScrollViewBuy(UILabel label){
		string count = label.text;
		Debug.Log("count= = "+count);
		if(count=="1"){
			SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase(Diamond_1);;
		}else if(count=="6"){
			SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase(Diamond_6);;
		}else if(count=="15"){
			SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase(Diamond_15);;
		}else if(count=="30"){
			SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase(Diamond_30);;
		}else if(count=="60"){
			SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase(Diamond_60);;
		}
		
	}
	
	/// <summary>
	/// Each successful purchase of a diamond SKU is consumed right away, and the diamonds are
	/// credited only when the consume event arrives. Other SKUs are not consumed here.
	/// </summary>
	private static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase) {
		switch(purchase.SKU) {
			
		case Diamond_1:
			consume(Diamond_1);
			break;


		case Diamond_6:
			consume(Diamond_6);
			break;


		case Diamond_15:
			consume(Diamond_15);
			break;


		case Diamond_30:
			consume(Diamond_30);
			break;


		case Diamond_60:
			consume(Diamond_60);
			break;
			
		}
	}

	/// <summary>
	/// The amount added equals the number in the SKU, so consuming "diamond_15" raises a balance of
	/// 4 to 19. Each diamond SKU also raises this class's and SynoLixBillingManager's success flags
	/// and sends the original purchase JSON on.
	/// </summary>
	private static void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase) {
		int diamond = PlayerPrefs.GetInt("Diamond",0);
		switch(purchase.SKU) {
		case Diamond_1:
			UnityEngine.Debug.Log("OnProcessingConsumeProduct Diamond_1 =="+purchase.originalJson+"    "+purchase.state);
			PlayerPrefs.SetInt("Diamond",diamond+1);
			paySuccess = true;
			SynoLixBillingManager.payIsShow = true;
			SynoLixBillingManager.paySuccess = true;
			instance.sentGoogle(purchase.originalJson);
			break;
		case Diamond_6:
			UnityEngine.Debug.Log("OnProcessingConsumeProduct Diamond_6 =="+purchase.originalJson);
			PlayerPrefs.SetInt("Diamond",diamond+6);
			paySuccess = true;
			SynoLixBillingManager.payIsShow = true;
			SynoLixBillingManager.paySuccess = true;
			instance.sentGoogle(purchase.originalJson);
			break;
		case Diamond_15:
			UnityEngine.Debug.Log("Diamond_15 =="+purchase.originalJson);
			PlayerPrefs.SetInt("Diamond",diamond+15);
			paySuccess = true;
			SynoLixBillingManager.payIsShow = true;
			SynoLixBillingManager.paySuccess = true;
			instance.sentGoogle(purchase.originalJson);
			break;
		case Diamond_30:
			UnityEngine.Debug.Log("Diamond_30 =="+purchase.originalJson);
			PlayerPrefs.SetInt("Diamond",diamond+30);
			paySuccess = true;
			SynoLixBillingManager.payIsShow = true;
			SynoLixBillingManager.paySuccess = true;
			instance.sentGoogle(purchase.originalJson);
			break;
		case Diamond_60:
			UnityEngine.Debug.Log("Diamond_60 =="+purchase.originalJson);
			PlayerPrefs.SetInt("Diamond",diamond+60);
			paySuccess = true;
			SynoLixBillingManager.payIsShow = true;
			SynoLixBillingManager.paySuccess = true;
			instance.sentGoogle(purchase.originalJson);
			break;
		}
		
		
	}

	/// <summary>
	/// If starting the upload coroutine throws NullReferenceException, the same JSON is passed to
	/// SynoLixBillingManager.instance.sentGoogle.
	/// </summary>
	private void sentGoogle(string orgJson){
		Debug.Log("SolviTorBillingManager sentGoogle start");
		try{
			StartCoroutine(IPostData(orgJson+""));
		}catch(NullReferenceException ex){
			Debug.Log("SolviTorBillingManager sentGoogle NullReferenceException");
			SynoLixBillingManager.instance.sentGoogle(orgJson);
		}

		Debug.Log("SolviTorBillingManager sentGoogle end");
	}

	
	/// <summary>
	/// The token follows the login state: "fbtoken" when the saved state is "fb", otherwise
	/// "token". A failed post is only logged and not retried.
	/// </summary>
	IEnumerator IPostData(string orgJson) {
		Debug.Log("SolviTorBillingManager IPostData start");
		WWWForm form = new WWWForm();
		if(PlayerPrefs.GetString("state")!="fb"){
			form.AddField("token",PlayerPrefs.GetString("token"));
		}else{
			form.AddField("token",PlayerPrefs.GetString("fbtoken"));
		}
		form.AddField("device_id",PlayerPrefs.GetString("device_id"));
		form.AddField ("storestring",orgJson);
		WWW postRequest = new WWW("https://game-server.example/user/store", form );
		yield return postRequest;
		if (postRequest.error != null) {
			Debug.Log("SolviTorBillingManager IPostData error "+postRequest.error);
			yield return null;
		}else{
			Debug.Log("SolviTorBillingManager IPostData OK ");
		}
	}


	/// <summary>
	/// Shows the success dialog by moving it to the origin and moves the other dialog to y 9999.
	/// The click flags of Main and HummerClick are cleared at the same time.
	/// </summary>
	private void showDialog(){
		Main.isClick = false;
		SynoLixBillingManager.payIsShow = true;
		SynoLixBillingManager.paySuccess = true;
		HummerClick.isClick = false;
		Main.isUsingHummer = false;
		successDialog.transform.position = new Vector3(0,0,0);
		diadminDialog.transform.position = new Vector3(0,9999,0);
		friendScrollview.SetActive(false);
	}
	
	
	/// <summary>
	/// A failed purchase result is only logged.
	/// </summary>
	private static void OnProductPurchased1(CEvent e) {
		BillingResult result = e.data as BillingResult;
		if(result.isSuccess) {
			OnProcessingPurchasedProduct(result.purchase);
		} else {
			
		}		
		UnityEngine.Debug.Log("2Purchased Responce: " + result.response.ToString() + " " + result.message);
	}
	private static void OnProductConsumed1(CEvent e) {
		BillingResult result = e.data as BillingResult;
		if(result.isSuccess) {
			OnProcessingConsumeProduct(result.purchase);
		} else {
			
		}	
		UnityEngine.Debug.Log("4Cousume Responce: " + result.response.ToString() + " " + result.message);
	}
	
	/// <summary>
	/// The handler removes itself so setup is handled once, and only a successful setup asks for
	/// product details.
	/// </summary>
	private static void OnBillingConnected1(CEvent e) {
		BillingResult result = e.data as BillingResult;
		SA_Singleton<AndroidInAppPurchaseManager>.instance.removeEventListener("on_billing_setup_finished", OnBillingConnected1);
		if(result.isSuccess) {
			SA_Singleton<AndroidInAppPurchaseManager>.instance.addEventListener("on_retrieve_produc_finished", OnRetrieveProductsFinised);
			SA_Singleton<AndroidInAppPurchaseManager>.instance.retrieveProducDetails();
		}
		UnityEngine.Debug.Log("6Connection Responce: " + result.response.ToString() + " " + result.message);
	}
	
	/// <summary>
	/// Only the first owned pack, checked in the order 1, 6, 15, 30, 60, is consumed here. Its
	/// diamonds then arrive through the usual consume event.
	/// </summary>
	private static void OnRetrieveProductsFinised(CEvent e) {
		BillingResult result = e.data as BillingResult;
		SA_Singleton<AndroidInAppPurchaseManager>.instance.removeEventListener("on_retrieve_produc_finished", OnRetrieveProductsFinised);
		if(result.isSuccess) {	
			_isInited = true;
			if(isInited) { 
				if(SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased
				   (SolviTorBillingManager.Diamond_1)){
					consume(SolviTorBillingManager.Diamond_1);
					UnityEngine.Debug.Log("isInited SolviTorBillingManager.consume (Diamond_1)");
				}else if(SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(SolviTorBillingManager.Diamond_6)){
					consume(SolviTorBillingManager.Diamond_6);
					UnityEngine.Debug.Log("isInited SolviTorBillingManager.consume (Diamond_6)");
				}else if(SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(SolviTorBillingManager.Diamond_15)){
					consume(SolviTorBillingManager.Diamond_15);
					UnityEngine.Debug.Log("isInited SolviTorBillingManager.consume (Diamond_15)");
				}else if(SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(SolviTorBillingManager.Diamond_30)){
					consume(SolviTorBillingManager.Diamond_30);
					UnityEngine.Debug.Log("isInited SolviTorBillingManager.consume (Diamond_30)");
				}else if(SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased
				         (SolviTorBillingManager.Diamond_60)){
					consume(SolviTorBillingManager.Diamond_60);
					UnityEngine.Debug.Log("isInited SolviTorBillingManager.consume (Diamond_60)");
				}
			}
			
			
		}
	}

	/// <summary>
	/// Closes the success dialog. Clearing paySuccess stops Update from showing it again, the
	/// dialog moves to y 9000 and the friend list is shown again.
	/// </summary>
	public void payDilaog(){
		Main.isClick = false;
		SynoLixBillingManager.payIsShow = false;
		SynoLixBillingManager.paySuccess = false;
		paySuccess = false;
		HummerClick.isClick = false;
		Main.isUsingHummer = false;
		successDialog.transform.position = new Vector3(0,9000,0);
		diadminDialog.transform.position = new Vector3(0,9999,0);
		friendScrollview.SetActive(true);
	}
}
