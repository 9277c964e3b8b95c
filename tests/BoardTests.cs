/*
 * Tests the Play board through the fixture. Each test builds a stage with Board, repaints the 96
 * blocks with Paint so the groups are known, then taps cells and runs frames. Together they cover
 * the select-then-pop tap, points per group size, the sparks, column closing with stage end, and
 * stage two's stones and notice.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The board.
public class BoardTests : Fixture
{
	// Colours 2 and 3 in a checkerboard have no group; column 0 holds what the test paints.
	static int Checker(int col, int row) { return 2 + (col + row) % 2; }

	[Fact]
	public void TapSelectsTheGroupThenPopsItAndTheBlocksAboveFall()
	{
		var main = Board();
		Assert.Equal(96, Engine.All<Block>().Length);
		Assert.DoesNotContain(Engine.All<Block>(), b => b.colorType == ColorType.COLOR_STONE);
		Assert.False(main.gameInfo.activeSelf);
		// Rows 0 to 2 of column 0 share colour 1 and the checker starts above them. Popping those
		// three drops the block at (0, 3) to the bottom, gives 30 points and leaves 93 blocks.
		Paint((c, r) => c == 0 && r < 3 ? 1 : Checker(c, r));
		var above = BlockAt(0, 3);
		Tap(0, 1);
		Assert.Equal(3, Engine.All<Block>().Count(b => b.state == Block.StateType.STATE_SELECTED));
		Assert.All(Enumerable.Range(0, 3), r => Assert.Equal(Block.StateType.STATE_SELECTED, BlockAt(0, r).state));
		Tap(0, 1);
		Engine.Run(1.5f);
		Assert.Equal(93, Engine.All<Block>().Length);
		Assert.Equal("30", main.ianScore.text);
		Assert.Equal(30, PlayerPrefs.GetInt("score"));
		Assert.Equal((0, 0), Cell(above));
	}

	[Fact]
	public void SingleBlockDoesNotPop()
	{
		var main = Board();
		// The pair in column 7 keeps a move on the board, so the lone tap on (4, 4) is all that is
		// tested and the stage stays at 1.
		Paint((c, r) => c == 7 && r < 2 ? 1 : Checker(c, r));
		Tap(4, 4);
		Tap(4, 4);
		Assert.Equal(96, Engine.All<Block>().Length);
		Assert.DoesNotContain(Engine.All<Block>(), b => b.colorType == ColorType.COLOR_STONE);
		Assert.False(main.gameInfo.activeSelf);
		Assert.Equal("0", main.ianScore.text);
		Assert.Equal(1, PlayerPrefs.GetInt("stage"));
	}

	/// <summary>
	/// Groups of 2, 6 and 9 give 20, 30 and 90 points. The total is read right after the second
	/// tap, with no frames run for the fall.
	/// </summary>
	[Theory]
	[InlineData(2, 20)]
	[InlineData(6, 30)]
	[InlineData(9, 90)]
	public void PointsPerBlockFollowTheGroupSize(int size, int score)
	{
		var main = Board();
		Paint((c, r) => c == 0 && r < size ? 1 : Checker(c, r));
		Tap(0, 0);
		Tap(0, 0);
		Assert.Equal(score + "", main.ianScore.text);
	}

	[Fact]
	public void PopsReachAllThreeSparks()
	{
		var main = Board();
		// Even columns hold pairs of rows in colours 1 and 4, and odd columns the checker. Tapping
		// row 0 pops the bottom pair, and five pops in each even column make 20 pairs at 20
		// points, 400.
		Paint((c, r) => c % 2 == 1 ? Checker(c, r) : r / 2 % 2 == 0 ? 1 : 4);
		var seen = new HashSet<GameObject>();
		for (var pop = 0; pop < 20; pop++)
		{
			Tap(pop / 5 * 2, 0);
			Tap(pop / 5 * 2, 0);
			seen.UnionWith(new[] { main.Spark1, main.Spark2, main.Spark3 }.Where(s => s.activeSelf));
			Engine.Run(0.35f);
		}
		Assert.Equal(3, seen.Count);
		Assert.False(main.Spark1.activeSelf || main.Spark2.activeSelf || main.Spark3.activeSelf);
		Assert.Equal("400", main.ianScore.text);
	}

	[Theory]
	[InlineData(0, "gameoverDialog")]
	[InlineData(1000, "playEndDialog")]
	public void EmptyColumnClosesAndNoMovesLeftEndsTheStage(int earlier, string dialog)
	{
		PlayerPrefs.SetInt("play_score", earlier);
		var main = Board();
		// Column 0 holds all 12 of its blocks in colour 1. Popping it empties the column and
		// column 1 closes in, and the 84 checker blocks left have no group, so the stage ends with
		// 240 points added.
		Paint((c, r) => c == 0 ? 1 : Checker(c, r));
		var right = BlockAt(1, 5);
		Tap(0, 0);
		Tap(0, 0);
		Engine.Run(1.5f);
		Assert.Equal((0, 5), Cell(right));
		Assert.Equal(84, Engine.All<Block>().Length);
		Assert.Equal(earlier + 240 + "", main.ianScore.text);
		Assert.Equal(2, PlayerPrefs.GetInt("stage"));
		Assert.Equal(1100, PlayerPrefs.GetInt("target"));
		Assert.True(Shown(dialog));
		Assert.True(SynoLixBillingManager.payIsShow);
	}

	[Fact]
	public void StageTwoBringsStonesThatNeverPopAndItsNoticeOnce()
	{
		var main = Board(2);
		Assert.InRange(Engine.All<Block>().Count(b => b.colorType == ColorType.COLOR_STONE), 1, 4);
		Assert.True(main.gameInfo.activeSelf);
		// Stones sit at (0, 0) and (0, 1). A tap while the notice shows selects nothing; once the
		// notice is hidden a stone is selected alone, yet the second tap removes no block.
		Paint((c, r) => c == 0 && r < 2 ? ColorType.COLOR_STONE : Checker(c, r) + (c == 7 && r < 2 ? 9 : 0));
		Tap(0, 0);
		Assert.Equal(Block.StateType.STATE_NORMAL, BlockAt(0, 0).state);
		main.hideGameInfoDialog();
		Assert.False(main.gameInfo.activeSelf);
		Tap(0, 0);
		Assert.Equal(1, Engine.All<Block>().Count(b => b.state == Block.StateType.STATE_SELECTED));
		Tap(0, 0);
		Assert.Equal(96, Engine.All<Block>().Length);
		Engine.Reset();
		PlayerPrefs.SetInt("showStage2Info", 999);
		Assert.False(Board(2).gameInfo.activeSelf);
	}
}
