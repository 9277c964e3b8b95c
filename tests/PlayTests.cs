/*
 * Checks the play scene's components: each test stores PlayerPrefs values first, adds components,
 * runs frames or engine time, then asserts textures, audio state, stored counts or sprites.
 */
using UnityEngine;
using Xunit;

// The play screen's dressing.
public class PlayTests : Fixture
{
	[Fact]
	public void EnglishTexturesMusicAndHammerCount()
	{
		// The language is stored before any component is added, so the textures asserted below are
		// the English ones.
		PlayerPrefs.SetString("gamelang", "EN");
		var lang = Add<PlayLangeSet>();
		var source = new GameObject("sound").AddComponent<AudioSource>();
		var music = Add<PlayBGSet>("MusicController");
		var count = Add<SetHummerCount>();
		// Play is called here, yet after the first frames the source is stopped with PlayBGSet's
		// clip, and it plays again only after half a second of engine time.
		source.Play();
		Frames();
		Assert.Equal("EN/game_screen_finsh_en", lang.GameOverButton.mainTexture.name);
		Assert.Equal("EN/login_problems_word_3", lang.connectFail.mainTexture.name);
		Assert.Equal("EN/dm_en_3", lang.infoDialog.mainTexture.name);
		Assert.Equal("EN/warning_word", lang.worntEnd.mainTexture.name);
		Assert.Same(music.playBG, source.clip);
		Assert.False(source.isPlaying);
		Engine.Run(0.5f);
		Assert.True(source.isPlaying);
		Assert.Equal(1, source.volume);
		// With no stored count the hammer total starts at 5, and the label shows the same number.
		Assert.Equal(5, PlayerPrefs.GetInt("Hummer"));
		Assert.Equal("5", count.hummerLb.text);
	}

	[Fact]
	public void MutedMusicStaysSilent()
	{
		// With music stored as N the source is silenced (volume 0) and still not playing after a
		// second.
		PlayerPrefs.SetString("bgMusic", "N");
		var source = new GameObject("sound").AddComponent<AudioSource>();
		Add<PlayBGSet>("MusicController");
		Engine.Run(1);
		Assert.Equal(0, source.volume);
		Assert.False(source.isPlaying);
	}

	[Fact]
	public void ClickSoundOnlyWhenSoundIsY()
	{
		var button = Add<PlayerClickButtonSound>().gameObject;
		// With no sound value stored, a click logs no PlaySound; only the value Y turns the click
		// sound on.
		Assert.DoesNotContain("PlaySound", Log(() => button.SendMessage("OnClick")));
		PlayerPrefs.SetString("sound", "Y");
		Assert.Contains("PlaySound ac", Log(() => button.SendMessage("OnClick")));
	}

	[Fact]
	public void BlockShowsTheSpriteOfItsState()
	{
		var block = Add<Block>();
		var render = block.gameObject.AddComponent<SpriteRenderer>();
		Frames();
		Assert.Same(block.normalSprite, render.sprite);
		// Changing state swaps the sprite at once, with no frame run in between.
		block.state = Block.StateType.STATE_SELECTED;
		Assert.Same(block.selectedSprite, render.sprite);
		block.state = Block.StateType.STATE_DEL;
		Assert.Same(block.delSprite, render.sprite);
	}
}
