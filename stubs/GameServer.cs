// Stand-in for the game's server, which is not here and is not rebuilt: an HTTP server on
// 127.0.0.1 at a free port, started in-process by the host and by tests, which points GAME_SERVER
// at it. It answers each path the scripts call in the form its caller parses ("text/*****/" and
// JSON; facebook/login bare JSON) and keeps players, tokens, names, scores and receipts in memory,
// so every reply comes from what was sent to it. An unknown token gets error "1".
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;

public class GameServer : IDisposable
{
	internal class Player
	{
		public string token, device, username, gamename, fbid;
		public int score;
	}

	readonly HttpListener listener = new HttpListener();
	internal readonly List<Player> players = new List<Player>();
	// Read by tests while the server runs.
	internal readonly ConcurrentQueue<string> receipts = new ConcurrentQueue<string>();
	internal readonly ConcurrentQueue<string> requests = new ConcurrentQueue<string>();

	public static GameServer Start() { return new GameServer(); }

	GameServer()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		var url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		listener.Prefixes.Add(url + "/");
		listener.Start();
		Environment.SetEnvironmentVariable("GAME_SERVER", url);
		Task.Run(Serve);
	}

	async Task Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = await listener.GetContextAsync(); }
			catch (Exception) { return; }
			var fields = new NameValueCollection(context.Request.QueryString);
			using (var body = new StreamReader(context.Request.InputStream)) fields.Add(HttpUtility.ParseQueryString(body.ReadToEnd()));
			string reply;
			lock (players) reply = Reply(context.Request.Url.AbsolutePath.Trim('/'), fields);
			var bytes = Encoding.UTF8.GetBytes(reply ?? "Not Found");
			context.Response.StatusCode = reply == null ? 404 : 200;
			context.Response.ContentType = "text/plain; charset=utf-8";
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}

	internal Player Join(string device, string fbid)
	{
		var number = players.Count + 1;
		var player = new Player { token = Guid.NewGuid().ToString("N"), device = device, fbid = fbid, username = (fbid == null ? "guest" : "fb") + number };
		player.gamename = player.username;
		players.Add(player);
		return player;
	}

	string Reply(string path, NameValueCollection field)
	{
		requests.Enqueue(path);
		if (path == "user/fastlogin")
		{
			var guest = players.FirstOrDefault(p => p.device == field["device_id"] && p.fbid == null) ?? Join(field["device_id"], null);
			return Text(new { error = "0", token = guest.token, username = guest.username });
		}
		if (path == "facebook/login")
		{
			if (!SPFacebook.tokens.TryGetValue(field["access_token"] ?? "", out var account)) return JsonSerializer.Serialize(new { error = "1" });
			var fb = players.FirstOrDefault(p => p.fbid == account.id) ?? Join(field["device_id"], account.id);
			return JsonSerializer.Serialize(new { error = "0", token = fb.token, username = fb.username, gamename = fb.gamename });
		}
		var player = players.FirstOrDefault(p => p.token == field["token"]);
		if (player == null) return Text(new { error = "1" });
		switch (path)
		{
			case "user/gamename":
				if (field["gamename"] != null) player.gamename = field["gamename"];
				return Text(new { error = "0", gamename = player.gamename });
			case "user/relogin":
				return Text(new { error = "0" });
			case "user/score":
				player.score = Math.Max(player.score, int.Parse(field["score"]));
				return Text(new { error = "0" });
			case "user/store":
				receipts.Enqueue(field["storestring"]);
				return Text(new { error = "0" });
			case "rank":
				return Text(new { error = "0", data = players.OrderByDescending(p => p.score)
					.Select((p, i) => new { rank = i + 1 + "", score = p.score + "", gamename = p.gamename }) });
			case "facebook/score":
				// The friends whom Facebook lists for the access token, each with a game name only
				// once chosen.
				var friends = SPFacebook.tokens.TryGetValue(field["access_token"] ?? "", out var me) ? me.friends.Select(f => f.id).ToList() : new List<string>();
				return Text(new { error = "0", data = players.Where(p => friends.Contains(p.fbid)).OrderByDescending(p => p.score)
					.Select((p, i) => new { fbid = p.fbid, rank = i + 1 + "", score = p.score + "", name = p.gamename == p.username ? "" : p.gamename }) });
		}
		return null;
	}

	static string Text(object reply) { return "text/*****/" + JsonSerializer.Serialize(reply); }

	// Stops answering; GAME_SERVER still points here, so requests fail as offline.
	public void Dispose() { listener.Close(); }
}
