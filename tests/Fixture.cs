using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the app afresh: an empty scene and services, and the scripts' statics as at
// start-up.
public abstract class Fixture
{
	static readonly (FieldInfo, object)[] startUp = typeof(Main).Assembly.GetTypes()
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToArray();

	protected Fixture()
	{
		Engine.Reset();
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		foreach (var (field, value) in startUp) field.SetValue(null, value);
	}

	protected static T Add<T>(string name = null) where T : Component
	{
		return Engine.Wire(new GameObject(name ?? typeof(T).Name).AddComponent<T>());
	}

	protected static T Find<T>(string name) where T : Component { return Engine.Named(name).GetComponent<T>(); }
	protected static Vector3 At(string name) { return Engine.Named(name).transform.position; }
	protected static bool Shown(string name) { return At(name).Equals(new Vector3(0, 0, 0)); }
	protected static void Frames(int count = 1) { for (var i = 0; i < count; i++) Engine.Frame(); }

	// Runs frames until the condition holds, for server replies that come in real time.
	protected static void Until(Func<bool> condition)
	{
		var clock = Stopwatch.StartNew();
		while (!condition() && clock.ElapsedMilliseconds < 10000)
		{
			Engine.Frame();
			Thread.Sleep(2);
		}
		Assert.True(condition());
	}

	// What the scripts log while the action runs.
	protected static string Log(Action action)
	{
		var old = Console.Out;
		var log = new System.IO.StringWriter();
		Console.SetOut(log);
		try { action(); } finally { Console.SetOut(old); }
		return log.ToString();
	}

	// The Play board as its scene joins it, then the frames that start the board and its blocks.
	protected static Main Board(int stage = 1)
	{
		PlayerPrefs.SetInt("stage", stage);
		PlayerPrefs.SetInt("target", 500);
		var main = Scenes.Board();
		Frames(2);
		return main;
	}

	protected static (int col, int row) Cell(Block b) { return Scenes.Cell(b); }

	protected static Block BlockAt(int col, int row) { return Engine.All<Block>().SingleOrDefault(b => Cell(b) == (col, row)); }

	protected static void Paint(Func<int, int, int> colour)
	{
		foreach (var b in Engine.All<Block>()) b.colorType = colour(Cell(b).col, Cell(b).row);
	}

	// A touch on the cell, and the two frames it takes.
	protected static void Tap(int col, int row)
	{
		Scenes.Tap(col, row);
		Frames(2);
	}

	protected static string[] Rows(GameObject grid, string child)
	{
		return grid.transform.Cast<Transform>()
			.Select(t => t.FindChild(child).GetComponent<UILabel>().text).ToArray();
	}
}
