// The start: a console host that does the engine's part. It starts the game server stand-in, lists
// the five diamond packs in the store stand-in (which stays unpaid), signs the machine's user in
// to the Facebook stand-in, builds each scene that LoadLevel names from the scripts that belong to
// it, runs frames and reads typed commands, one a line, until the end of its input.
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;

static class Host
{
	static void Main()
	{
		using (GameServer.Start())
		{
			foreach (var (pack, price) in new[] { (1, "0.99"), (6, "4.99"), (15, "9.99"), (30, "18.99"), (60, "34.99") })
				AndroidInAppPurchaseManager.listing.Add(new GoogleProductTemplate { SKU = "diamond_" + pack, price = "US$" + price, priceCurrencyCode = "USD" });
			SPFacebook.account = new FacebookUserInfo { id = "1", name = Environment.UserName, email = Environment.UserName + "@localhost" };
			// The native side answers whether a newer version exists, "Y" or "N", when CHECK_VER says.
			if (Environment.GetEnvironmentVariable("CHECK_VER") != null) AndroidJavaObject.answers["CheckVer"] = Environment.GetEnvironmentVariable("CHECK_VER");
			Engine.Loader = Build;
			Application.LoadLevel("MainStart");
			Settle();
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0) continue;
				try { Command(words); }
				catch (Exception ex) { Console.WriteLine("? " + ex.Message); }
				Settle();
			}
		}
	}

	static void Command(string[] w)
	{
		switch (w[0])
		{
			case "click": GameObject.Find(w[1]).SendMessage("OnClick"); break;
			case "send": GameObject.Find(w[1]).SendMessage(w[2].Split(' ')[0], w[2].Contains(' ') ? Engine.Named(w[2].Split(' ')[1]).GetComponent<UILabel>() : null); break;
			case "type": Engine.Named(w[1]).GetComponent<UILabel>().text = w.Length > 2 ? w[2] : ""; break;
			case "tap":
				Scenes.Tap(float.Parse(w[1]), float.Parse(w[2]));
				break;
			case "key" when w[1] == "escape": Input.Press(KeyCode.Escape); break;
			case "wait": Engine.Run(float.Parse(w[1])); break;
			case "show": Show(); break;
			default: Console.WriteLine("? click OBJECT | send OBJECT METHOD [LABELOBJECT] | type OBJECT TEXT | tap COL ROW | key escape | wait SECONDS | show"); break;
		}
	}

	// Runs the frames that a step needs: two seconds of play, then until no reply has been awaited
	// for ten frames.
	static void Settle()
	{
		Engine.Run(2.2f);
		var clock = Stopwatch.StartNew();
		for (var quiet = 0; quiet < 10 && clock.ElapsedMilliseconds < 10000; quiet = Engine.Waiting ? 0 : quiet + 1)
		{
			Engine.Frame();
			if (Engine.Waiting) Thread.Sleep(5);
		}
	}

	static void Scripts(params Type[] scripts)
	{
		foreach (var script in scripts) Engine.Wire(new GameObject(script.Name).AddComponent(script));
	}

	// The labels that buttons hand to their calls, parked off screen: price3 for a price of 3, and so on.
	static void Labels(string prefix, params int[] values)
	{
		foreach (var value in values)
		{
			var label = new GameObject(prefix + value).AddComponent<UILabel>();
			label.text = value + "";
			label.transform.position = new Vector3(0, 9999, 0);
		}
	}

	static void Build(string scene)
	{
		Console.WriteLine("== " + scene);
		if (scene == "MainStart")
		{
			var sound = new GameObject("sound") { tag = "sound" };
			sound.AddComponent<AudioSource>();
			sound.AddComponent<MyUnitySingleton>();
			Engine.Wire(sound.AddComponent<BgMusicPlay>());
			Scripts(typeof(StartLang), typeof(Login), typeof(FBClick), typeof(ShowNameDialog), typeof(NameSent), typeof(NameDialogHide),
				typeof(GetVer), typeof(UpdateApp), typeof(AndrodBack));
		}
		else if (scene == "PlayerList")
		{
			Scripts(typeof(HeartCalculate), typeof(DiamondAndHummerShow), typeof(PlayerNameSet), typeof(PlayerListLang), typeof(MusicControll),
				typeof(ToPlay), typeof(BuyHeart), typeof(HummerShow), typeof(SynoLixBillingManager), typeof(SolviTorBillingManager),
				typeof(DiamondClick), typeof(SetIAPMoney), typeof(GetAllRank), typeof(GetFBRank), typeof(CancelAllDialog), typeof(DIalogCancel),
				typeof(CertClick), typeof(ShowBuyDimDilaog), typeof(ShowBuyHearScrollView), typeof(BuyDimaidClick), typeof(PlayerListToSetup),
				typeof(ToStart), typeof(ShowBuyMoney), typeof(PlayerClickButtonSound));
			Engine.Named("RootGrid").AddComponent<UIGrid>();
			Scenes.RankRow(Engine.Named("ItemPref"));
			new GameObject("dialog") { tag = "dialog" }.transform.position = new Vector3(0, 9999, 0);
			Labels("price", 3, 6, 9, 12, 15);
			Labels("pack", 1, 6, 15, 30, 60);
		}
		else if (scene == "Play")
		{
			Scenes.Board();
			Engine.Wire(new GameObject("MusicController").AddComponent<PlayBGSet>());
			Scripts(typeof(HummerClick), typeof(PlayLangeSet), typeof(MenuButton), typeof(BackButtonClick), typeof(BackClick), typeof(ToPlayerListButton),
				typeof(CaculateHeartPlay), typeof(BuyHummer), typeof(ShowBuyHummScrollView), typeof(CancelAllDialog), typeof(SynoLixBillingManager));
			Engine.Named("EndDialog").tag = "dialog";
			Labels("price", 3, 6, 9, 12, 15);
		}
	}

	static bool Scripted(GameObject o) { return o.components.Any(c => c.GetType().Assembly == typeof(global::Main).Assembly); }

	// What the screen shows: the scene, the dialogs at the origin, labels, textures, rankings and the board.
	static void Show()
	{
		var shown = Engine.objects.Where(o => o.activeInHierarchy).ToList();
		Console.WriteLine("scene: " + Application.loadedLevelName);
		Console.WriteLine("at the origin: " + string.Join(", ", shown.Where(o => !Scripted(o) && o.transform.position.Equals(new Vector3(0, 0, 0))).Select(o => o.name)));
		Console.WriteLine("labels: " + string.Join(", ", shown.Where(o => o.transform.parent is null).SelectMany(o => o.components.OfType<UILabel>())
			.Where(l => l.text != "").Select(l => l.gameObject.name + "=" + l.text)));
		Console.WriteLine("art: " + string.Join(", ", shown.SelectMany(o => o.components).Select(c =>
			c is UITexture t && t.mainTexture is not null && t.transform.parent is null ? t.gameObject.name + "=" + t.mainTexture.name
			: c is UIButton b && b.normalSprite != null ? c.gameObject.name + "=" + b.normalSprite : null).Where(s => s != null)));
		foreach (var grid in shown.SelectMany(o => o.components.OfType<UIGrid>()))
			foreach (Transform row in grid.transform)
				Console.WriteLine("  " + string.Join(" ", new[] { "RankId", "NameBG", "Score" }.Select(p => row.FindChild(p).GetComponent<UILabel>().text)));
		var cells = new System.Collections.Generic.Dictionary<(int, int), Block>();
		foreach (var b in Engine.All<Block>())
			cells[Scenes.Cell(b)] = b;
		if (cells.Count == 0) return;
		Console.WriteLine("board (row 11 at the top; * selected, x marked by the hammer):");
		for (var row = 11; row >= 0; row--)
			Console.WriteLine(string.Concat(Enumerable.Range(0, 8).Select(col => !cells.TryGetValue((col, row), out var b) ? " . "
				: " " + b.colorType + (b.state == Block.StateType.STATE_SELECTED ? "*" : b.state == Block.StateType.STATE_DEL ? "x" : " "))));
	}
}
