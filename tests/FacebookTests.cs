/*
 * Drives Facebook sign-in through FBClick and the friends ranking through GetFBRank, with
 * SPFacebook.account as the signed-in user and a local GameServer answering the requests. Sign-in
 * is checked for the prefs it saves, the name dialog for new players, the PlayerList scene for
 * players with a game name, and the connect-fail dialog when a step fails.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Facebook sign-in and the friends ranking, on the Facebook stand-in.
public class FacebookTests : Fixture
{
	/// <summary>
	/// A user with two friends, 200 (Ned) and 300 (Ola), whose ids and names sign-in saves into the
	/// fbid and fbname arrays.
	/// </summary>
	static FacebookUserInfo Account(string id, string name)
	{
		var account = new FacebookUserInfo { id = id, name = name, email = name + "@example.com" };
		account.friends.Add(new FacebookUserInfo { id = "200", name = "Ned" });
		account.friends.Add(new FacebookUserInfo { id = "300", name = "Ola" });
		return account;
	}

	[Fact]
	public void SignInSavesTheUserAndFriendsThenAsksForANameOrLoadsPlayerList()
	{
		using (var server = GameServer.Start())
		{
			SPFacebook.account = Account("100", "Mia");
			var fb = Add<FBClick>();
			Frames();
			// A click one frame after the component is added does nothing; after one more frame
			// the click signs in.
			fb.gameObject.SendMessage("OnClick");
			Assert.Equal("", PlayerPrefs.GetString("state"));
			Assert.False(Shown("loadingDialog"));
			Frames();
			fb.gameObject.SendMessage("OnClick");
			Assert.True(Shown("loadingDialog"));
			Assert.Equal("fb", PlayerPrefs.GetString("state"));
			Until(() => Shown("nameDialog"));
			Assert.Equal(new[] { "Mia", "100", "Mia@example.com", "Mia", "https://graph.facebook.com/100/picture?type=large" },
				new[] { "fborgname", "u_id", "email", "name", "UserUrl" }.Select(k => PlayerPrefs.GetString(k)));
			Assert.Equal(new[] { "Ned", "Ola" }, PlayerPrefsX.GetStringArray("fbname"));
			Assert.Equal(new[] { "200", "300" }, PlayerPrefsX.GetStringArray("fbid"));
			Assert.Equal("https://graph.facebook.com/300/picture?type=large", PlayerPrefsX.GetStringArray("fburl")[1]);
			Assert.Equal(server.players.Single(p => p.fbid == "100").token, PlayerPrefs.GetString("fbtoken"));
			Assert.Equal(PlayerPrefs.GetString("fbusername"), PlayerPrefs.GetString("fbgamename"));
			Assert.Equal("Mia", fb.nameLb.text);
			Assert.Contains("Facebook post sent", Log(() => fb.gameObject.SendMessage("PostWithAuthCheck")));

			fb.gameObject.SendMessage("LogOut");
			SPFacebook.account = Account("400", "Max");
			// The name dialog was shown above, so it is moved away; the check below then sees that
			// after connectDialogHide the new sign-in does not show it again.
			fb.nameDialog.transform.position = new Vector3(0, 9999, 0);
			fb.gameObject.SendMessage("OnClick");
			fb.connectDialogHide();
			Until(() => server.requests.Count(r => r == "facebook/login") == 2 && !Engine.Waiting);
			Frames(2);
			Assert.Equal("Max", PlayerPrefs.GetString("fborgname"));
			Assert.False(Shown("nameDialog"));

			// Once the server holds a game name for the player, signing in skips the name dialog
			// and loads PlayerList.
			server.players.Single(p => p.fbid == "400").gamename = "Maxi";
			fb.gameObject.SendMessage("OnClick");
			Until(() => Application.loadedLevelName == "PlayerList");
			Assert.Equal("Maxi", PlayerPrefs.GetString("fbgamename"));
		}
	}

	[Fact]
	public void FailuresShowTheConnectFailDialog()
	{
		var fb = Add<FBClick>();
		Frames(2);
		// With no account set, the click shows the connect-fail dialog after one frame and parks
		// the loading dialog.
		fb.gameObject.SendMessage("OnClick");
		Frames();
		Assert.True(Shown("connectFailDialog"));
		Assert.Equal(new Vector3(0, 9999, 0), At("loadingDialog"));
		fb.reConnect();
		Assert.Equal(new Vector3(0, 9999, 0), At("connectFailDialog"));
		Assert.Equal(new Vector3(0, 999, 0), At("loadingDialog"));
		Assert.False(fb.loadingDialog.activeSelf);
		// Without GAME_SERVER the request goes to the address the code names, and the test waits
		// for that attempt to end in the connect-fail dialog.
		Environment.SetEnvironmentVariable("GAME_SERVER", null);
		SPFacebook.account = Account("100", "Mia");
		fb.gameObject.SendMessage("OnClick");
		Until(() => Shown("connectFailDialog"));
	}

	[Fact]
	public void FriendsRankingPlacesThePlayerByScoreOrLastWithNamesFromTheSavedArrays()
	{
		using (var server = GameServer.Start())
		{
			SPFacebook.account = Account("100", "Mia");
			SPFacebook.instance.Login("");
			SPFacebook.instance.LoadUserData();
			Frames();
			// Friend 200's game name equals its username and its row shows the saved friend name
			// Ned; friend 300's game name Olala is shown as it stands.
			server.players.Add(new GameServer.Player { fbid = "200", username = "fb2", gamename = "fb2", score = 300 });
			server.players.Add(new GameServer.Player { fbid = "300", username = "fb3", gamename = "Olala", score = 100 });
			PlayerPrefs.SetString("fbtoken", server.Join("device", "100").token);
			PlayerPrefs.SetString("state", "fb");
			PlayerPrefs.SetInt("fbscore", 200);
			PlayerPrefs.SetString("fbgamename", "Mia");
			PlayerPrefsX.SetStringArray("fbname", new[] { "Ned", "Ola" });
			PlayerPrefsX.SetStringArray("fbid", new[] { "200", "300" });
			PlayerPrefsX.SetStringArray("fburl", new[] { "u200", "u300" });
			var rank = Add<GetFBRank>();
			rank.ItemPref = Scenes.RankRow(new GameObject("row"));
			rank.RootGrid.AddComponent<UIGrid>();
			// Fetching saves the ranking in fbrank but builds no rows. getFBRank builds them
			// sorted by score, with the player's fbscore of 200 placed between 300 and 100.
			Until(() => PlayerPrefs.GetString("fbrank") != "");
			Assert.Empty(Rows(rank.RootGrid, "NameBG"));
			rank.getFBRank();
			Assert.Equal(new[] { "Ned", "Mia", "Olala" }, Rows(rank.RootGrid, "NameBG"));
			Assert.Equal(new[] { "300", "200", "100" }, Rows(rank.RootGrid, "Score"));
			Assert.Equal(new[] { "1", "2", "3" }, Rows(rank.RootGrid, "RankId"));
			Assert.True(GetFBRank.isFBshow);

			PlayerPrefs.SetInt("fbscore", 50);
			// With fbscore at 50 the player falls to last, and after the frame only three rows
			// remain.
			GetFBRank.isFBshow = false;
			rank.getFBRank();
			Frames();
			Assert.Equal(new[] { "Ned", "Olala", "Mia" }, Rows(rank.RootGrid, "NameBG"));
			Assert.Equal(new[] { "300", "100", "50" }, Rows(rank.RootGrid, "Score"));
		}
		// Outside a Facebook sign-in the ranking button is hidden.
		PlayerPrefs.SetString("state", "normal");
		var other = Add<GetFBRank>("other");
		Frames();
		Assert.False(other.FBRankButton.activeSelf);
	}
}
