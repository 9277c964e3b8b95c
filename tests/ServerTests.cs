/*
 * Runs the components that call the game server against a server started by GameServer.Start,
 * whose records (joined players, request paths, receipts) the tests read back. A test adds a
 * component, then waits with Until for the reply to show up in PlayerPrefs, a loaded scene, a
 * dialog or the server's records. Server.Join creates accounts whose tokens are stored under token
 * before the component is added. One test clears GAME_SERVER after the server stops, to check what
 * the name screen does when no reply can come.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The jobs that talk to the game server: each test starts the server stand-in.
public class ServerTests : Fixture
{
	[Fact]
	public void GuestSignInSavesTheTokenThenFetchesTheGameName()
	{
		using (GameServer.Start())
		{
			// The first Login signs in as a guest: it stores a token longer than 10, a device_id
			// ending in [[ANDROID]] and a username, but no gamename yet.
			var login = Add<Login>();
			Until(() => PlayerPrefs.GetString("token").Length > 10);
			Assert.EndsWith("[[ANDROID]]", PlayerPrefs.GetString("device_id"));
			var username = PlayerPrefs.GetString("username");
			Assert.NotEqual("", username);
			Assert.Equal("", PlayerPrefs.GetString("gamename"));
			// A second Login with the token already stored fetches the gamename, which equals the
			// username, and the first Login's loadDialog ends hidden.
			Add<Login>("again");
			Until(() => PlayerPrefs.GetString("gamename") == username);
			Assert.False(login.loadDialog.activeSelf);
		}
	}

	[Fact]
	public void PlayWithoutFacebookAsksForANameOrLogsInAgain()
	{
		using (var server = GameServer.Start())
		{
			PlayerPrefs.SetString("token", server.Join("device", null).token);
			PlayerPrefs.SetString("username", "guest1");
			PlayerPrefs.SetString("gamename", "guest1");
			var show = Add<ShowNameDialog>();
			// While gamename equals username, the click sets state normal and opens nameDialog
			// filled with that name; once gamename differs, the click loads PlayerList and sends
			// user/relogin.
			show.gameObject.SendMessage("OnClick");
			Assert.Equal("normal", PlayerPrefs.GetString("state"));
			Assert.True(Shown("nameDialog"));
			Assert.Equal("guest1", show.nameLb.text);
			PlayerPrefs.SetString("gamename", "Kim");
			show.gameObject.SendMessage("OnClick");
			Assert.Equal("PlayerList", Application.loadedLevelName);
			Until(() => server.requests.Contains("user/relogin"));
		}
	}

	/// <summary>
	/// Adds a NameSent, lets its start-up frames run, types the name and submits it, then returns
	/// the component for tween checks.
	/// </summary>
	NameSent Name(string name)
	{
		var sent = Add<NameSent>();
		Frames();
		sent.nameLb.text = name;
		sent.NameNeter();
		return sent;
	}

	[Fact]
	public void AGoodNameIsSavedSentAndPlayerListLoaded()
	{
		using (var server = GameServer.Start())
		{
			var me = server.Join("device", null);
			PlayerPrefs.SetString("token", me.token);
			// A good name is saved locally at once, then sent; the server record gets it and
			// PlayerList loads once the reply arrives.
			Name("Kim 2");
			Assert.Equal("Kim 2", PlayerPrefs.GetString("gamename"));
			Until(() => Application.loadedLevelName == "PlayerList");
			Assert.Equal("Kim 2", me.gamename);
		}
	}

	/// <summary>
	/// Each name is rejected: one letter, seventeen characters, a symbol. The tween loops to shake,
	/// and after 1.6 seconds it stops and returns to Once, with nothing saved.
	/// </summary>
	[Theory]
	[InlineData("K")]
	[InlineData("Seventeen letters")]
	[InlineData("Kim!")]
	public void ABadNameShakesAndSavesNothing(string name)
	{
		var sent = Name(name);
		Assert.True(sent.tw1.enabled);
		Assert.Equal(UITweener.Style.Loop, sent.tw1.style);
		Assert.Equal("", PlayerPrefs.GetString("gamename"));
		Engine.Run(1.6f);
		Assert.False(sent.tw1.enabled);
		Assert.Equal(UITweener.Style.Once, sent.tw1.style);
	}

	[Fact]
	public void NameServerErrorsFollowTheState()
	{
		using (GameServer.Start())
		{
			// A bad token in normal state sends the player back to MainStart; in fb state it shows
			// connectFailDialog, stores fbgamename and leaves nameDialog at 9999.
			PlayerPrefs.SetString("token", "not a token");
			Name("Kim");
			Until(() => Application.loadedLevelName == "MainStart");
			PlayerPrefs.SetString("state", "fb");
			Name("Kim");
			Until(() => Shown("connectFailDialog"));
			Assert.Equal("Kim", PlayerPrefs.GetString("fbgamename"));
			Assert.Equal(new Vector3(0, 9999, 0), At("nameDialog"));
		}
		// With the server stopped and GAME_SERVER cleared, fb state still shows connectFailDialog,
		// but normal state loads PlayerList.
		Environment.SetEnvironmentVariable("GAME_SERVER", null);
		Engine.Named("connectFailDialog").transform.position = new Vector3(0, 9999, 0);
		Name("Kim");
		Until(() => Shown("connectFailDialog"));
		PlayerPrefs.SetString("state", "normal");
		Application.loadedLevelName = null;
		Name("Kim");
		Until(() => Application.loadedLevelName == "PlayerList");
	}

	[Fact]
	public void WorldRankingShowsTheServersScoresAndTheCacheOffline()
	{
		using (var server = GameServer.Start())
		{
			PlayerPrefs.SetString("token", server.Join("device", null).token);
			// Four scored players plus the caller, guest1 with 0, give five rows in descending
			// score order.
			foreach (var (name, score) in new[] { ("Amy", 300), ("Bob", 200), ("Cy", 100), ("Dee", 50) })
			{
				var p = server.Join(name, null);
				p.gamename = name;
				p.score = score;
			}
			var rank = Add<GetAllRank>();
			rank.ItemPref = Scenes.RankRow(new GameObject("row"));
			rank.RootGrid.AddComponent<UIGrid>();
			// Waits for five rows and for no pending engine work, then runs one more frame before
			// reading the rows.
			Until(() => Rows(rank.RootGrid, "NameBG").Length == 5 && !Engine.Waiting);
			Frames();
			Assert.Equal(new[] { "Amy", "Bob", "Cy", "Dee", "guest1" }, Rows(rank.RootGrid, "NameBG"));
			Assert.Equal(new[] { "300", "200", "100", "50", "0" }, Rows(rank.RootGrid, "Score"));
			Assert.Equal(new[] { "1", "2", "3", "4", "5" }, Rows(rank.RootGrid, "RankId"));
			var rows = rank.RootGrid.transform.Cast<Transform>().ToArray();
			// Ranks 1 to 3 each get their own medal texture, and the later ranks share rank_medal.
			Assert.Equal(new[] { "rank_medal_a", "rank_medal_c", "rank_medal_d", "rank_medal", "rank_medal" },
				rows.Select(r => r.FindChild("RankList").GetComponent<UITexture>().mainTexture.name));
			Assert.Equal(new Vector3(0, -400, 0), rows[4].localPosition);
			// The reply is cached under allrank; later, with getallscore set to Y and no server, a
			// new GetAllRank builds the same five rows from that cache.
			Assert.NotEqual("", PlayerPrefs.GetString("allrank"));
		}
		PlayerPrefs.SetString("getallscore", "Y");
		var offline = Add<GetAllRank>("offline");
		offline.ItemPref = Scenes.RankRow(new GameObject("row"));
		offline.RootGrid = new GameObject("offlineGrid");
		offline.RootGrid.AddComponent<UIGrid>();
		Until(() => Rows(offline.RootGrid, "NameBG").Length == 5);
	}

	[Fact]
	public void AnErrorReplyShowsTheAccountErrorDialog()
	{
		using (GameServer.Start())
		{
			PlayerPrefs.SetString("token", "not a token");
			var rank = Add<GetAllRank>();
			// An error reply shows accountErrorDialog and hides friendScrollView.
			Until(() => Shown("accountErrorDialog"));
			Assert.False(rank.friendScrollView.activeSelf);
		}
	}

	[Fact]
	public void TheBestScoreReachesTheServerWhenTheStageEnds()
	{
		using (var server = GameServer.Start())
		{
			var me = server.Join("device", null);
			PlayerPrefs.SetString("token", me.token);
			Board();
			// Column 0 is all 1, and the other columns alternate 2 and 3 by (c + r) % 2; two taps
			// on cell (0, 0) end the stage, and the server gets a score of 240.
			Paint((c, r) => c == 0 ? 1 : 2 + (c + r) % 2);
			Tap(0, 0);
			Tap(0, 0);
			Until(() => me.score == 240);
		}
	}
}
