// Stand-in for the Facebook plug-in (SPFacebook): not rebuilt. Login signs in the account that the
// host or a test set (with none, nobody is logged in) and issues an access token; each answer
// arrives on the next frame. The game server stand-in looks tokens up here, as a server asks
// Facebook.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum FacebookProfileImageSize { square, large }

public class FBResult
{
	public string Error;
}

public class FacebookUserInfo
{
	public string id, name, email;
	internal List<FacebookUserInfo> friends = new List<FacebookUserInfo>();

	public string GetProfileUrl(FacebookProfileImageSize size) { return "https://graph.facebook.com/" + id + "/picture?type=" + size; }

	// Nothing is drawn here, so no picture is loaded.
	public void LoadProfileImage(FacebookProfileImageSize size) { }
}

public class SPFacebook
{
	public static SPFacebook instance { get; private set; } = new SPFacebook();
	internal static FacebookUserInfo account;
	internal static readonly Dictionary<string, FacebookUserInfo> tokens = new Dictionary<string, FacebookUserInfo>();

	public event Action OnInitCompleteAction;
	public event Action<FBResult> OnAuthCompleteAction, OnUserDataRequestCompleteAction, OnFriendsDataRequestCompleteAction;
	public bool IsInited { get; private set; }
	public bool IsLoggedIn { get { return AccessToken != null; } }
	public string UserId { get; private set; }
	public string AccessToken { get; private set; }
	public FacebookUserInfo userInfo { get; private set; }
	public List<FacebookUserInfo> friendsList { get; private set; } = new List<FacebookUserInfo>();

	internal static void Reset()
	{
		instance = new SPFacebook();
		account = null;
		tokens.Clear();
	}

	public void Init()
	{
		Engine.Next(() =>
		{
			IsInited = true;
			OnInitCompleteAction?.Invoke();
		});
	}

	public void Login(string scopes)
	{
		Engine.Next(() =>
		{
			if (account != null)
			{
				UserId = account.id;
				AccessToken = Guid.NewGuid().ToString("N");
				tokens[AccessToken] = account;
			}
			OnAuthCompleteAction?.Invoke(new FBResult { Error = IsLoggedIn ? null : "Not logged in." });
		});
	}

	public void LoadUserData()
	{
		Engine.Next(() =>
		{
			userInfo = IsLoggedIn ? tokens[AccessToken] : null;
			OnUserDataRequestCompleteAction?.Invoke(new FBResult { Error = IsLoggedIn ? null : "Not logged in." });
		});
	}

	public void LoadFrientdsInfo(int limit)
	{
		Engine.Next(() =>
		{
			if (IsLoggedIn) friendsList = tokens[AccessToken].friends.Take(limit).ToList();
			OnFriendsDataRequestCompleteAction?.Invoke(new FBResult { Error = IsLoggedIn ? null : "Not logged in." });
		});
	}

	public void Logout()
	{
		AccessToken = null;
		UserId = null;
	}

	public void PostWithAuthCheck(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string actionName, string actionLink, string reference)
	{
		Debug.Log("Facebook post " + (IsLoggedIn ? "sent: " : "refused, not logged in: ") + linkName + " " + link);
	}
}
