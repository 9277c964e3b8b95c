/*
 * Checks the diamond store against AndroidInAppPurchaseManager, whose listing, paid flag and
 * inventory the tests set or read. Login must be added so its start-up runs the billing init
 * before prices are shown or purchases made. Frames then let the listing and purchase replies
 * arrive. A pack is named by a label's text, which maps to the product diamond_ plus that text.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The diamond store, on the store stand-in, after Login.Awake has run the billing init.
public class StoreTests : Fixture
{
	/// <summary>
	/// The text is the pack's diamond count; selling pack 6 sends a receipt naming diamond_6.
	/// </summary>
	static UILabel Pack(string text)
	{
		var label = Add<UILabel>("pack");
		label.text = text;
		return label;
	}

	[Fact]
	public void StorePricesComeFromTheListedProducts()
	{
		AndroidInAppPurchaseManager.listing.AddRange(new[] { 1, 6, 15, 30, 60 }
			.Select(n => new GoogleProductTemplate { SKU = "diamond_" + n, price = "$" + n, priceCurrencyCode = "USD" }));
		Add<Login>();
		var click = Add<DiamondClick>();
		Frames();
		// A click before the listing has arrived shows nothing and leaves the labels empty; two
		// frames later it shows gobjShow, moves gobjHide to 3000 and fills the prices in listing
		// order.
		click.gameObject.SendMessage("OnClick");
		Assert.False(Shown("gobjShow"));
		Assert.Equal("", click.labels[0].text);
		Frames(2);
		click.gameObject.SendMessage("OnClick");
		Assert.True(Shown("gobjShow"));
		Assert.Equal(new Vector3(0, 3000, 0), At("gobjHide"));
		Assert.Equal(new[] { "$1", "$6", "$15", "$30", "$60" }, click.labels.Select(l => l.text));
		foreach (var label in click.labels) label.text = "";
		// SetIAPMoney refills the cleared labels from the same listing.
		Add<SetIAPMoney>();
		Frames();
		Assert.Equal(new[] { "$1", "$6", "$15", "$30", "$60" }, click.labels.Select(l => l.text));
	}

	[Fact]
	public void BuyingAsksTheStoreAndOnlyAPaidPackAddsDiamonds()
	{
		using (var server = GameServer.Start())
		{
			PlayerPrefs.SetString("token", server.Join("device", null).token);
			Add<Login>();
			var solvi = Add<SolviTorBillingManager>();
			var syno = Add<SynoLixBillingManager>();
			Frames(3);
			PlayerPrefs.SetInt("Diamond", 5);
			// Packs 6 and 60 each start a purchase, while 7 and x start none; without paid no
			// diamonds are added, so the total stays 5.
			Assert.Contains("Purchased Responce: 1", Log(() => { solvi.ScrollViewBuy(Pack("6")); Frames(); }));
			Assert.Contains("Purchased Responce: 1", Log(() => { syno.ScrollViewBuy(Pack("60")); Frames(); }));
			Assert.DoesNotContain("Purchased", Log(() => { solvi.ScrollViewBuy(Pack("7")); syno.ScrollViewBuy(Pack("x")); Frames(); }));
			Assert.Equal(5, PlayerPrefs.GetInt("Diamond"));
			// With paid set, pack 6 turns 5 diamonds into 11, shows successDialog, consumes the
			// product and sends the server one receipt naming it.
			AndroidInAppPurchaseManager.instance.paid = true;
			solvi.ScrollViewBuy(Pack("6"));
			Frames(3);
			Assert.Equal(11, PlayerPrefs.GetInt("Diamond"));
			Assert.Equal("11", solvi.diamonLabel.text);
			Assert.True(Shown("successDialog"));
			Assert.False(AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased("diamond_6"));
			Until(() => server.receipts.Count == 1);
			Assert.Contains("diamond_6", server.receipts.Single());
			// payDilaog moves successDialog to 9000 and shows friendScrollview again.
			solvi.payDilaog();
			Frames();
			Assert.Equal(new Vector3(0, 9000, 0), At("successDialog"));
			Assert.True(solvi.friendScrollview.activeSelf);
		}
	}

	[Fact]
	public void APurchaseStillOwnedAtStartUpIsConsumed()
	{
		// A diamond_15 still owned at start-up is consumed once the components start, and its 15
		// diamonds are credited.
		var store = AndroidInAppPurchaseManager.instance;
		store.paid = true;
		store.purchase("diamond_15");
		Add<SolviTorBillingManager>();
		Add<Login>();
		Frames(5);
		Assert.Equal(15, PlayerPrefs.GetInt("Diamond"));
		Assert.False(store.inventory.IsProductPurchased("diamond_15"));
	}
}
