// Stand-in for Unity's WWW and WWWForm (UnityEngine): a real HTTP GET or form POST on a background
// task. The setting GAME_SERVER (such as http://127.0.0.1:5081) replaces the scheme and host of
// every request, so that the servers the code names are reached on this machine.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly string url;
		volatile bool done;
		string failure, body;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			Task.Run(async () =>
			{
				try
				{
					var server = Environment.GetEnvironmentVariable("GAME_SERVER");
					var uri = new Uri(url);
					if (!string.IsNullOrEmpty(server)) uri = new Uri(new Uri(server), uri.PathAndQuery);
					var response = form == null ? await http.GetAsync(uri) : await http.PostAsync(uri, new FormUrlEncodedContent(form.fields));
					body = await response.Content.ReadAsStringAsync();
					if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
				catch (Exception ex) { failure = ex.Message; }
				done = true;
			});
		}

		public bool isDone { get { return done; } }
		public string error { get { return failure; } }
		public string text { get { return body ?? ""; } }
		public Texture texture { get { return new Texture { name = url }; } }
		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}
}
