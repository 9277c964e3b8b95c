/*
 * On start, copies the store price of each known diamond SKU from the Android in-app purchase
 * inventory into its label, as DiamondClick does but without moving any objects.
 */
using UnityEngine;

public class SetIAPMoney : MonoBehaviour {
	public UILabel[] labels;
	// Use this for initialization
	void Start () {
		Debug.Log("DiamondClick ");
		
		AndroidInventory inventory = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory;
		
		if(inventory.products.Count >= 1) {
			// SKUs diamond_1 through diamond_60 fill labels 0 to 4; an empty inventory leaves the
			// labels unchanged.
			foreach(GoogleProductTemplate product in inventory.products) {
				Debug.Log("bulletSearch== " + product.price + " " + product.SKU + " " + product.priceCurrencyCode);
				if("diamond_1" == product.SKU) {
					labels[0].text = product.price;
				} else if("diamond_6" == product.SKU) {
					labels[1].text = product.price;
				} else if("diamond_15" == product.SKU) {
					labels[2].text = product.price;
				} else if("diamond_30" == product.SKU) {
					labels[3].text = product.price;
				} else if("diamond_60" == product.SKU) {
					labels[4].text = product.price;
				}
			}
		}
	}
}
