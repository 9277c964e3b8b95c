// Pieces of the scenes that the host builds and that the tests build the same way.
using System;
using UnityEngine;

static class Scenes
{
	// Main on "Controller" with an AudioSource, its fields wired, the stage notice hidden and the
	// six block prefabs: colours 0 to 4 in GetRandomBlock's order, 5 the stone.
	internal static Main Board()
	{
		var controller = new GameObject("Controller");
		controller.AddComponent<AudioSource>();
		var main = Engine.Wire(controller.AddComponent<Main>());
		main.gameInfo.SetActive(false);
		var blocks = new[] { main.block_blue, main.block_green, main.block_purple, main.block_red, main.block_yellow, main.block_stone };
		for (var i = 0; i < blocks.Length; i++)
		{
			blocks[i].colorType = i;
			blocks[i].gameObject.AddComponent<SpriteRenderer>();
			Engine.Prefab(blocks[i].gameObject);
		}
		return main;
	}

	// Makes the object the rank row prefab, with the children that the rankings look up.
	internal static GameObject RankRow(GameObject row)
	{
		foreach (var part in new[] { "NameBG", "Score", "RankId", "RankList", "HeadBG" })
		{
			var child = new GameObject(part);
			child.transform.parent = row.transform;
			child.AddComponent(part == "RankList" || part == "HeadBG" ? typeof(UITexture) : typeof(UILabel));
		}
		return Engine.Prefab(row);
	}

	// The board cell a block is drawn on, as startNew places it: column 0 to 7, row 0 at the bottom.
	internal static (int col, int row) Cell(Block b)
	{
		var p = b.transform.position;
		return ((int)Math.Round(p.x / Main.BLOCK_SIZE) + 4, (int)Math.Round((p.y + 70) / Main.BLOCK_SIZE) + 6);
	}

	// A touch at the centre of that cell on the screen: began on one frame, ended on the next.
	internal static void Tap(float col, float row)
	{
		var size = Main.BLOCK_SIZE;
		Input.Tap(new Vector2(size * col - 3.5f * size + Screen.width / 2, size * row - 5.5f * size - 70 + Screen.height / 2));
	}
}
