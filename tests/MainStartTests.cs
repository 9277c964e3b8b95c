/*
 * Tests the start-screen scripts that run without the game server: StartLang's one-time language
 * choice and English art, NameDialogHide, the version check through GetVer and UpdateApp, and the
 * music that MyUnitySingleton, BgMusicPlay and MusicControll keep across scenes.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

// The jobs of MainStart that need no server.
public class MainStartTests : Fixture
{
	[Fact]
	public void FirstRunPicksTheLanguageOnceAndEnglishArt()
	{
		var start = Add<StartLang>();
		// The fixture sets the invariant culture, whose two-letter name is iv rather than zh, so
		// the language is EN.
		Frames();
		Assert.Equal("EN", PlayerPrefs.GetString("gamelang"));
		Assert.Equal("EN/sing_in_facebook _3", start.facebookLogin.normalSprite);
		Assert.Equal("EN/sing_in_play_2", start.normalLogin.normalSprite);
		Assert.Equal("EN/game_screen_cong_word 1", start.connectFail.mainTexture.name);
		Assert.Equal("EN/enter_your_name_notice_2", start.nameInfo.mainTexture.name);
		Assert.Equal("EN/logo_en", start.logo.mainTexture.name);
		Assert.Equal("EN/update_en", start.verInfo.mainTexture.name);
		Assert.Equal("EN/warning_word", start.verInfoTitle.mainTexture.name);
		CultureInfo.CurrentCulture = new CultureInfo("zh-TW");
		// A later StartLang under a Chinese culture keeps the saved EN.
		Add<StartLang>("again");
		Frames();
		Assert.Equal("EN", PlayerPrefs.GetString("gamelang"));
	}

	[Fact]
	public void ChineseSystemGivesTWAndKeepsTheSceneArt()
	{
		CultureInfo.CurrentCulture = new CultureInfo("zh-TW");
		var start = Add<StartLang>();
		Frames();
		Assert.Equal("TW", PlayerPrefs.GetString("gamelang"));
		// Under TW no art is swapped, so the fields keep what the scene gave them, which here is
		// nothing.
		Assert.Null(start.facebookLogin.normalSprite);
		Assert.Null(start.logo.mainTexture);
	}

	[Fact]
	public void NameDialogHideParksTheDialog()
	{
		var hide = Add<NameDialogHide>();
		hide.nameDialog.transform.position = new Vector3(0, 0, 0);
		hide.gameObject.SendMessage("OnClick");
		Assert.Equal(new Vector3(0, -9999, 0), At("nameDialog"));
	}

	[Fact]
	public void NewVersionShowsTheDialogOnceAndUpdateOpensTheStore()
	{
		AndroidJavaObject.answers["CheckVer"] = "N";
		Add<GetVer>();
		Frames(2);
		Assert.False(Shown("verDialog"));
		AndroidJavaObject.answers["CheckVer"] = "Y";
		// The dialog shows on the frame after CheckVer answers Y, and once moved away it is not
		// brought back.
		Frames();
		Assert.True(Shown("verDialog"));
		Engine.Named("verDialog").transform.position = new Vector3(0, 9999, 0);
		Frames();
		Assert.False(Shown("verDialog"));
		var update = Add<UpdateApp>();
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=YOUR_APP_ID", Log(() => update.gameObject.SendMessage("OnClick")));
	}

	[Fact]
	public void MusicFollowsBgMusicAndTheFirstSingletonSurvivesLoads()
	{
		var sound = new GameObject("sound") { tag = "sound" };
		var source = sound.AddComponent<AudioSource>();
		source.volume = 0;
		sound.AddComponent<MyUnitySingleton>();
		Engine.Wire(sound.AddComponent<BgMusicPlay>());
		// The volume is still 0 after 0.3 seconds and is 1 after 0.6.
		Engine.Run(0.3f);
		Assert.Equal(0, source.volume);
		Engine.Run(0.3f);
		Assert.Equal(1, source.volume);
		Application.LoadLevel("PlayerList");
		Frames();
		Assert.Same(sound, GameObject.Find("sound"));
		var copy = new GameObject("sound");
		copy.AddComponent<MyUnitySingleton>();
		Frames();
		// The second singleton is destroyed on the next frame, and a destroyed object compares
		// equal to null.
		Assert.True(copy == null);
		PlayerPrefs.SetString("bgMusic", "N");
		Add<MusicControll>();
		// With bgMusic set to N, MusicControll brings the volume to 0 within a second.
		Engine.Run(1);
		Assert.Equal(0, source.volume);
	}
}
