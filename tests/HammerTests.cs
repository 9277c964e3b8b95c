/*
 * Tests the hammer. With hammers in stock, HummerClick toggles hammer mode, and a tap then marks
 * and removes a single block even on a board of one colour; with none, the not-enough dialog
 * appears.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The hammer.
public class HammerTests : Fixture
{
	[Fact]
	public void HammerMarksOneBlockAndRemovesItAloneForOneHammer()
	{
		var main = Board();
		PlayerPrefs.SetInt("Hummer", 5);
		Paint((c, r) => 1);
		// The flag is set before the component starts, so the check below shows that starting
		// clears it.
		HummerClick.isClick = true;
		var hammer = Add<HummerClick>();
		Frames();
		Assert.False(HummerClick.isClick);
		Assert.False(main.hummerAnim.activeSelf);
		hammer.gameObject.SendMessage("OnClick");
		Frames();
		Assert.True(Main.isUsingHummer);
		Assert.True(main.hummerAnim.activeSelf);
		var above = BlockAt(3, 5);
		Tap(3, 4);
		Assert.Equal(Block.StateType.STATE_DEL, BlockAt(3, 4).state);
		Assert.Equal(1, Engine.All<Block>().Count(b => b.state != Block.StateType.STATE_NORMAL));
		// The removed block costs one hammer and gives 10 points, and the block above drops into
		// its cell.
		Tap(3, 4);
		Engine.Run(1.5f);
		Assert.Equal(95, Engine.All<Block>().Length);
		Assert.Equal((3, 4), Cell(above));
		Assert.Equal("10", main.ianScore.text);
		Assert.Equal(4, PlayerPrefs.GetInt("Hummer"));
		Assert.Equal("4", main.hummerLb.text);
		hammer.gameObject.SendMessage("OnClick");
		Frames();
		Assert.False(Main.isUsingHummer);
		Assert.False(main.hummerAnim.activeSelf);
	}

	[Fact]
	public void NoHammersShowsTheNotEnoughDialog()
	{
		var main = Board();
		main.setNoHummer();
		Assert.True(Shown("hummerNoEnuothDialog"));
		Assert.False(Main.isUsingHummer);
		Assert.True(SynoLixBillingManager.payIsShow);
		Engine.Named("hummerNoEnuothDialog").transform.position = new Vector3(0, 9999, 0);
		SynoLixBillingManager.payIsShow = false;
		Main.isUsingHummer = true;
		// With no Hummer count saved, a tap in hammer mode shows the dialog again, leaves hammer
		// mode and removes nothing.
		Tap(2, 2);
		Assert.True(Shown("hummerNoEnuothDialog"));
		Assert.False(Main.isUsingHummer);
		Assert.Equal(96, Engine.All<Block>().Length);
	}
}
