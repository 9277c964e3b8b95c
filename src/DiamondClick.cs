/*
 * On click, reads the product list from the Android in-app purchase manager singleton. If the list
 * holds any products, it shows gobjShow, moves gobjHide to y 3000 and writes each known diamond
 * SKU's price into its label.
 */
using UnityEngine;

public class DiamondClick : MonoBehaviour {
	public GameObject gobjShow;
	public GameObject gobjHide;
	public UILabel[] labels;
	
	void OnClick () {
		Debug.Log("DiamondClick ");
		
		AndroidInventory inventory = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory;
		
		if(inventory.products.Count >= 1) {
			gobjShow.transform.position = new Vector3(0f, 0f, 0f);
			gobjHide.transform.position = new Vector3(0f, 3000f, 0f);
			
				foreach(GoogleProductTemplate product in inventory.products) {
					Debug.Log("bulletSearch== " + product.price + " " + product.SKU + " " + product.priceCurrencyCode);
					// Five SKUs map to labels 0 to 4, so labels needs five entries; unknown SKUs
					// are skipped, and an empty list leaves both objects where they were.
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
