/*
 * Covers PlayerList components that work from PlayerPrefs and scene objects alone: hearts and
 * their refill clock, first-start grants, names, heart and hammer purchases paid in diamonds, the
 * play button, dialogs and scene-loading buttons. Tests share state through PlayerPrefs keys such
 * as HEART, Diamond, Hummer and playteime, and through static flags on Main, HummerClick and the
 * billing managers. Each test therefore sets the keys and flags it needs before acting. Dialogs
 * are checked with Shown, and with At for dialogs that a call must leave where they are.
 */
using System;
using UnityEngine;
using Xunit;

// The jobs of PlayerList that need no server.
public class PlayerListTests : Fixture
{
	[Fact]
	public void HeartsStartAtFiveAndRefillOnePerFiveMinutes()
	{
		PlayerPrefs.SetString("gamelang", "EN");
		var hearts = Add<HeartCalculate>();
		Frames();
		// With no HEART stored, the first frames set it to 5 and draw every heart full.
		Assert.Equal(5, PlayerPrefs.GetInt("HEART"));
		Assert.All(hearts.heartList, h => Assert.Equal("EN/rank_heart", h.mainTexture.name));
		PlayerPrefs.SetInt("HEART", 2);
		// playteime holds the refill clock's start as DateTime text; 100 seconds back with 2
		// hearts leaves the third heart empty and about 300 - 100 = 200 seconds to the next heart,
		// checked as a range because real time passes.
		PlayerPrefs.SetString("playteime", DateTime.UtcNow.AddSeconds(-100) + "");
		Frames();
		Assert.Equal("EN/rank_heart", hearts.heartList[1].mainTexture.name);
		Assert.Equal("EN/rank_lessheart", hearts.heartList[2].mainTexture.name);
		Assert.InRange(int.Parse(hearts.secondLabel.text), 198, 200);
		// Eleven minutes back is two whole five-minute periods, so 2 hearts become 4.
		PlayerPrefs.SetString("playteime", DateTime.UtcNow.AddMinutes(-11) + "");
		Frames();
		Assert.Equal(4, PlayerPrefs.GetInt("HEART"));
		// Thirty minutes would add six hearts, but the count stops at 5.
		PlayerPrefs.SetString("playteime", DateTime.UtcNow.AddMinutes(-30) + "");
		Frames();
		Assert.Equal(5, PlayerPrefs.GetInt("HEART"));
		// A second HeartCalculate started with HEART stored as 0 keeps 0, so a stored zero is not
		// replaced by the first-start 5.
		PlayerPrefs.SetInt("HEART", 0);
		Add<HeartCalculate>("again");
		Frames();
		Assert.Equal(0, PlayerPrefs.GetInt("HEART"));
	}

	[Fact]
	public void FirstStartGrantsDiamondsAndHammersOnceAndShowsTheName()
	{
		// First start shows 5 diamonds and 5 hammers; a second component with Diamond already
		// stored as 2 shows 2, so the grant is made once.
		var show = Add<DiamondAndHummerShow>();
		Frames();
		Assert.Equal("5", show.DiamondLb.text);
		Assert.Equal("5", show.HummerLb.text);
		PlayerPrefs.SetInt("Diamond", 2);
		Add<DiamondAndHummerShow>("again");
		Frames();
		Assert.Equal("2", show.DiamondLb.text);
		PlayerPrefs.SetString("gamename", "Ann");
		PlayerPrefs.SetString("fbgamename", "Bob");
		// With state fb the name shown comes from fbgamename; with state normal it comes from
		// gamename.
		PlayerPrefs.SetString("state", "fb");
		var name = Add<PlayerNameSet>();
		Frames();
		Assert.Equal("Bob", name.nameLb.text);
		PlayerPrefs.SetString("state", "normal");
		Add<PlayerNameSet>("normal");
		Frames();
		Assert.Equal("Ann", name.nameLb.text);
		PlayerPrefs.SetString("gamelang", "EN");
		var lang = Add<PlayerListLang>();
		Frames();
		Assert.Equal("EN/login_problems_word_3", lang.connectFail.mainTexture.name);
		Assert.Equal("EN/shop_title_", lang.hummScrollTitle.mainTexture.name);
		Assert.Equal("EN/warning_word", lang.warring.mainTexture.name);
	}

	/// <summary>
	/// Builds a fresh label holding a price, since the buy handlers take the chosen price from a
	/// UILabel's text.
	/// </summary>
	static UILabel Price(string text)
	{
		var label = Add<UILabel>("price");
		label.text = text;
		return label;
	}

	/// <summary>
	/// Every row starts from 10 diamonds and 1 heart: price 6 leaves 4 diamonds and 8 hearts, while
	/// price 12 is more than 10, so both counts stay and DimaonEnouthDialog is shown.
	/// </summary>
	[Theory]
	[InlineData("6", 4, 8)]
	[InlineData("4", 6, 1)]
	[InlineData("12", 10, 1)]
	public void HeartsCostDiamondsByTheTable(string price, int diamonds, int hearts)
	{
		// BuyHeart and DiamondAndHummerShow each have a showHeartInfo handler, and both run
		// through the same rows.
		foreach (Action<UILabel> buy in new Action<UILabel>[] { Add<BuyHeart>().showHeartInfo, Add<DiamondAndHummerShow>().showHeartInfo })
		{
			PlayerPrefs.SetInt("Diamond", 10);
			PlayerPrefs.SetInt("HEART", 1);
			// The dialog is put back at 9999 before each buy, so the Shown check reflects only
			// this call.
			Engine.Named("DimaonEnouthDialog").transform.position = new Vector3(0, 9999, 0);
			buy(Price(price));
			Assert.Equal(diamonds, PlayerPrefs.GetInt("Diamond"));
			Assert.Equal(hearts, PlayerPrefs.GetInt("HEART"));
			Assert.Equal(price == "12", Shown("DimaonEnouthDialog"));
			Assert.Equal(new Vector3(0, 9999, 0), At("buyHeartDialog"));
		}
	}

	/// <summary>
	/// Every row starts from 15 diamonds and 1 hammer: price 15 spends all 15 and gives 31 hammers,
	/// while price 16 is more than 15, so nothing changes and hummerNoEnouthDialog is shown.
	/// </summary>
	[Theory]
	[InlineData("15", 0, 31)]
	[InlineData("5", 10, 1)]
	[InlineData("16", 15, 1)]
	public void HammersCostDiamondsByTheTable(string price, int diamonds, int hammers)
	{
		var buyer = Add<BuyHummer>();
		var shower = Add<HummerShow>();
		// Set true here so the test can show that the buys clear it.
		Main.isUsingHummer = true;
		foreach (Action<UILabel> buy in new Action<UILabel>[] { buyer.buyHummer, shower.buyHummer })
		{
			PlayerPrefs.SetInt("Diamond", 15);
			PlayerPrefs.SetInt("Hummer", 1);
			Engine.Named("hummerNoEnouthDialog").transform.position = new Vector3(0, 9999, 0);
			buy(Price(price));
			Assert.Equal(diamonds, PlayerPrefs.GetInt("Diamond"));
			Assert.Equal(hammers, PlayerPrefs.GetInt("Hummer"));
			Assert.Equal(price == "16", Shown("hummerNoEnouthDialog"));
			Assert.Equal(new Vector3(0, -5000, 0), At("buyHummerDialog"));
		}
		Assert.False(Main.isUsingHummer);
		// After the rejected price 16 the labels stay empty; otherwise they show the new hammer
		// and diamond counts.
		Assert.Equal(price == "16" ? "" : hammers + "", buyer.hummerLB.text);
		Assert.Equal(price == "16" ? "" : diamonds + "", shower.diamondLB.text);
	}

	[Fact]
	public void PlaySpendsAHeartAndStartsTheRefillClockOnlyFromFull()
	{
		var play = Add<ToPlay>();
		Frames();
		// The first frames store a target of 500.
		Assert.Equal(500, PlayerPrefs.GetInt("target"));
		// From 5 hearts, playing spends one, loads Play and writes playteime; from 4 the stored
		// playteime is kept, so the refill clock starts only when leaving a full count.
		PlayerPrefs.SetInt("HEART", 5);
		play.toPlay();
		Assert.Equal(4, PlayerPrefs.GetInt("HEART"));
		Assert.Equal("Play", Application.loadedLevelName);
		Assert.NotEqual("", PlayerPrefs.GetString("playteime"));
		PlayerPrefs.SetString("playteime", "then");
		play.toPlay();
		Assert.Equal(3, PlayerPrefs.GetInt("HEART"));
		Assert.Equal("then", PlayerPrefs.GetString("playteime"));
		PlayerPrefs.SetInt("HEART", 0);
		// Cleared so the zero-heart case can show that no scene was loaded.
		Application.loadedLevelName = null;
		play.toPlay();
		Assert.Null(Application.loadedLevelName);
		// With no hearts, gobj is shown, hdieFrend is hidden and the info texture becomes
		// heartNotEnouth.
		Assert.True(Shown("gobj"));
		Assert.False(play.hdieFrend.activeSelf);
		Assert.Same(play.heartNotEnouth, play.info.mainTexture);
		// CaculateHeartPlay loads Play, and its endGame goes back to PlayerList.
		var game = Add<CaculateHeartPlay>();
		game.toPlay();
		Assert.Equal("Play", Application.loadedLevelName);
		game.endGame();
		Assert.Equal("PlayerList", Application.loadedLevelName);
	}

	[Fact]
	public void DialogsMoveWhatTheyNameAndSetTheirFlags()
	{
		Add<ToPlay>().showBuyDiamondDialog();
		Assert.True(Shown("diamondDialog"));
		Assert.Equal(new Vector3(0, -4000, 0), At("dialogNoEnouthDialog"));
		Assert.False(Engine.Named("hdieFrend").activeSelf);
		var dim = Add<ShowBuyDimDilaog>();
		dim.show();
		Assert.True(Shown("buyDimmScrollView"));
		Assert.Equal(new Vector3(0, 8888, 0), At("DimmNoEnouthDialog"));
		dim.showHummerORDimmDialog();
		Assert.True(Shown("buyHummDialog"));
		Add<ShowBuyHearScrollView>().show();
		Assert.True(Shown("buyHeartScrillView"));
		// isClick is set beforehand so the test can show that ShowBuyHummScrollView clears it and
		// sets payIsShow.
		HummerClick.isClick = true;
		Add<ShowBuyHummScrollView>().show();
		Assert.True(Shown("buyHummScrollView"));
		Assert.True(SynoLixBillingManager.payIsShow);
		Assert.False(HummerClick.isClick);
		Add<CertClick>().gameObject.SendMessage("OnClick");
		Assert.True(Shown("gobj"));
		Add<DIalogCancel>().gameObject.SendMessage("OnClick");
		Assert.Equal(new Vector3(0, 9999, 0), At("gobj4"));
		Assert.True(Engine.Named("friendShow").activeSelf);
		var menu = Add<MenuButton>();
		menu.EndDialog.tag = "dialog";
		// payIsShow is reset so the click is seen to set it again while showing EndDialog.
		SynoLixBillingManager.payIsShow = false;
		menu.EndDialogClick();
		Assert.True(Shown("EndDialog"));
		Assert.True(SynoLixBillingManager.payIsShow);
		// All three flags are set so hideAllDialog is seen to clear each of them while moving the
		// dialogs away.
		Main.isUsingHummer = true;
		SolviTorBillingManager.paySuccess = true;
		Add<CancelAllDialog>().hideAllDialog();
		Assert.Equal(new Vector3(0, 8888, 0), At("EndDialog"));
		Assert.Equal(new Vector3(0, 7777, 0), At("backGameDialog"));
		Assert.Equal(new Vector3(0, 8888, 0), At("buyHummScrollDialog"));
		Assert.False(SynoLixBillingManager.payIsShow || SolviTorBillingManager.paySuccess || Main.isUsingHummer);
		Assert.Contains("dimandClick", Log(() => Add<BuyDimaidClick>().dimandClick()));
	}

	[Fact]
	public void ButtonsLoadTheirScenes()
	{
		Add<PlayerListToSetup>().gameObject.SendMessage("OnClick");
		Assert.Equal("Setup", Application.loadedLevelName);
		Add<ShowBuyMoney>().gameObject.SendMessage("OnClick");
		Assert.Equal("MainStart", Application.loadedLevelName);
		var toStart = Add<ToStart>();
		// Cleared before each check so the assertion sees a load made by this step; an Escape
		// press alone also loads MainStart after a frame.
		Application.loadedLevelName = null;
		toStart.gameObject.SendMessage("OnClick");
		Assert.Equal("MainStart", Application.loadedLevelName);
		Application.loadedLevelName = null;
		Input.Press(KeyCode.Escape);
		Frames();
		Assert.Equal("MainStart", Application.loadedLevelName);
	}

	/// <summary>
	/// After a click and an Escape press, each back button switches the source from playBG to
	/// music_2, keeps it playing and loads PlayerList.
	/// </summary>
	[Theory]
	[InlineData(typeof(BackClick))]
	[InlineData(typeof(ToPlayerListButton))]
	[InlineData(typeof(BackButtonClick))]
	public void BackButtonsSwitchTheMusicThenLoadPlayerList(Type button)
	{
		var source = new GameObject("sound").AddComponent<AudioSource>();
		var music = Add<PlayBGSet>("MusicController");
		Frames();
		Assert.Same(music.playBG, source.clip);
		new GameObject(button.Name).AddComponent(button).gameObject.SendMessage("OnClick");
		Input.Press(KeyCode.Escape);
		Frames();
		Assert.Same(music.music_2, source.clip);
		Assert.True(source.isPlaying);
		Assert.Equal("PlayerList", Application.loadedLevelName);
	}
}
