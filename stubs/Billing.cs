// Stand-in for the Android in-app billing plug-in (the store): not rebuilt. Its answers arrive on
// the next frame, as the store's do. Product details are the products that the host lists. A
// purchase answers unpaid; only a test's own call turns it to paid, and then the product is owned
// until consumed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnionAssets.FLE;
using UnityEngine;

namespace UnionAssets.FLE
{
	public class CEvent
	{
		public object data;
	}
}

public class SA_Singleton<T> where T : new()
{
	static T made;

	// Made once and kept across scene loads.
	public static T instance
	{
		get
		{
			if (made == null) made = new T();
			return made;
		}
	}

	internal static void Reset() { made = default(T); }
}

public class GoogleProductTemplate
{
	public string SKU, price, priceCurrencyCode;
}

public enum GooglePurchaseState { PURCHASED, CANCELED, REFUNDED }

public class GooglePurchaseTemplate
{
	public string SKU, originalJson;
	public GooglePurchaseState state;
}

public class BillingResult
{
	public int response;
	public string message;
	public GooglePurchaseTemplate purchase;
	public bool isSuccess { get { return response == 0; } }
}

public class AndroidInventory
{
	public List<GoogleProductTemplate> products = new List<GoogleProductTemplate>();
	internal readonly List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate>();
	public bool IsProductPurchased(string SKU) { return purchases.Any(p => p.SKU == SKU); }
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	internal static readonly List<GoogleProductTemplate> listing = new List<GoogleProductTemplate>();
	internal bool paid;
	readonly List<string> skus = new List<string>();
	readonly Dictionary<string, List<Action<CEvent>>> listeners = new Dictionary<string, List<Action<CEvent>>>();
	public AndroidInventory inventory = new AndroidInventory();

	public void addProduct(string SKU) { skus.Add(SKU); }

	public void addEventListener(string eventName, Action<CEvent> handler)
	{
		if (!listeners.ContainsKey(eventName)) listeners[eventName] = new List<Action<CEvent>>();
		listeners[eventName].Add(handler);
	}

	public void removeEventListener(string eventName, Action<CEvent> handler)
	{
		if (listeners.ContainsKey(eventName)) listeners[eventName].Remove(handler);
	}

	public void loadStore() { Answer("on_billing_setup_finished", 0, "Setup successful.", null); }

	public void retrieveProducDetails()
	{
		inventory.products = listing.Where(p => skus.Contains(p.SKU)).ToList();
		Answer("on_retrieve_produc_finished", 0, "Products retrieved.", null);
	}

	public void purchase(string SKU)
	{
		if (!paid)
		{
			// No purchase dialog appears: an unpaid purchase answers at once with response 1, the
			// code Google Play billing uses for a purchase the user cancelled.
			Answer("on_product_purchased", 1, "Unpaid.", null);
			return;
		}
		var bought = new GooglePurchaseTemplate { SKU = SKU, state = GooglePurchaseState.PURCHASED,
			originalJson = JsonSerializer.Serialize(new { orderId = Guid.NewGuid().ToString(), productId = SKU }) };
		inventory.purchases.Add(bought);
		Answer("on_product_purchased", 0, "Purchased.", bought);
	}

	public void consume(string SKU)
	{
		var owned = inventory.purchases.FirstOrDefault(p => p.SKU == SKU);
		if (owned == null)
		{
			Answer("on_product_consumed", 8, "Item not owned.", null);
			return;
		}
		inventory.purchases.Remove(owned);
		Answer("on_product_consumed", 0, "Consumed.", owned);
	}

	void Answer(string eventName, int response, string message, GooglePurchaseTemplate purchase)
	{
		var e = new CEvent { data = new BillingResult { response = response, message = message, purchase = purchase } };
		Engine.Next(() =>
		{
			if (listeners.ContainsKey(eventName))
				foreach (var handler in listeners[eventName].ToArray()) handler(e);
		});
	}
}
