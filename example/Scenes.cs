// Pieces of the scenes that the host builds and that the tests build the same way.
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
}
