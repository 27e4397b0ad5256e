// Stands in for the game server and the data (CDN) server: the routes of DorteTor/Service over plain JSON, on 127.0.0.1.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace GameServer
{
	/// <summary>
	/// Answers every POST route with code 1000 (the game's success code, WaitForResponse.IsSuccess)
	/// and the top-level fields of PlayerState.json, overridden by its "routes" section for that
	/// route; the string values "$NICKNAME", "$NOW" and "$MIDNIGHT" become the account's nickname, the
	/// server time and the next midnight. Accounts (id -> nickname), their tutorial steps (id ->
	/// current_step, the step after the last step_idx sent to /tutorialstepup), their tiers (id -> the
	/// player's tier, one up on each /tierup) and the contents tutorials they have seen (id -> the
	/// contents_types sent to /contentstutoriastate, which answers that type seen; /lobby's list marks
	/// them seen) are kept in the data folder; /shop/v2/buy sends to the store (payment_flag 1) only a
	/// product whose ProductList row has an InappId. GET /cdn/new_table/NAME serves the table files,
	/// GET /cdn/new_table/list.txt lists them, "name TAB bytes" a line; GET
	/// /new_morelist/.../morelist.json the "more games" list and any other path under it an image.
	/// </summary>
	public sealed class Server : IDisposable
	{
		const int Fine = 1000;
		const int NoAccount = 1101;
		const int Unauthorized = 401;
		const string Token = "fft";
		const string Cdn = "/cdn/new_table/";
		const string MoreGames = "/new_morelist/";
		// One transparent pixel: every image of the "more games" page.
		static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

		readonly HttpListener _listener = new HttpListener();
		readonly string _tablesFolder;
		readonly string _accountsFile;
		readonly string _tutorialFile;
		readonly string _tierFile;
		readonly string _contentsFile;
		readonly JsonObject _state;
		readonly Dictionary<string, string> _accounts;
		readonly Dictionary<string, int> _tutorial;
		readonly Dictionary<string, int> _tier;
		readonly Dictionary<string, HashSet<int>> _contents;
		readonly Dictionary<string, string> _tokens = new Dictionary<string, string>();

		/// <summary>The routes posted to, in order.</summary>
		public ConcurrentQueue<string> Routes { get; } = new ConcurrentQueue<string>();
		public int Port { get; }
		public string Url { get { return "http://127.0.0.1:" + Port; } }

		/// <param name="port">0 picks a free port.</param>
		/// <param name="dataFolder">where the accounts file is kept.</param>
		/// <param name="tablesFolder">src/Resources/new_table.</param>
		public Server(int port, string dataFolder, string tablesFolder)
		{
			if (port == 0)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			Port = port;
			_tablesFolder = tablesFolder;
			Directory.CreateDirectory(dataFolder);
			_accountsFile = Path.Combine(dataFolder, "server_accounts.json");
			_accounts = File.Exists(_accountsFile)
				? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(_accountsFile))
				: new Dictionary<string, string>();
			_tutorialFile = Path.Combine(dataFolder, "server_tutorial.json");
			_tutorial = Load<Dictionary<string, int>>(_tutorialFile);
			_tierFile = Path.Combine(dataFolder, "server_tier.json");
			_tier = Load<Dictionary<string, int>>(_tierFile);
			_contentsFile = Path.Combine(dataFolder, "server_contents_tutorial.json");
			_contents = Load<Dictionary<string, HashSet<int>>>(_contentsFile);
			using (var s = Assembly.GetExecutingAssembly().GetManifestResourceStream("PlayerState.json"))
				_state = (JsonObject)JsonNode.Parse(s);

			_listener.Prefixes.Add(Url + "/");
			_listener.Start();
			Task.Run(Listen);
		}

		async Task Listen()
		{
			while (_listener.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = await _listener.GetContextAsync(); }
				catch (Exception) { return; }
				try { Handle(ctx); }
				catch (Exception e) { Console.Error.WriteLine("GameServer: " + e.Message); ctx.Response.StatusCode = 500; }
				ctx.Response.Close();
			}
		}

		void Handle(HttpListenerContext ctx)
		{
			string path = ctx.Request.Url.AbsolutePath;
			byte[] body;
			if (ctx.Request.HttpMethod == "GET" && path.StartsWith(Cdn))
			{
				string file = Path.Combine(_tablesFolder, Path.GetFileName(path.Substring(Cdn.Length)));
				if (path == Cdn + "list.txt")
					body = Encoding.UTF8.GetBytes(string.Join("\n", Tables().Select(f => Path.GetFileName(f) + "\t" + new FileInfo(f).Length)));
				else if (File.Exists(file))
					body = File.ReadAllBytes(file);
				else
				{
					ctx.Response.StatusCode = 404;
					return;
				}
				ctx.Response.ContentType = "text/plain; charset=utf-8";
			}
			else if (ctx.Request.HttpMethod == "GET" && path.StartsWith(MoreGames))
				body = path.EndsWith(".json") ? Encoding.UTF8.GetBytes(MoreGamesList()) : Png;
			else if (ctx.Request.HttpMethod == "POST")
			{
				Routes.Enqueue(path);
				string text = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
				var request = string.IsNullOrWhiteSpace(text) ? new JsonObject() : (JsonObject)JsonNode.Parse(text);
				string token = null;
				body = Encoding.UTF8.GetBytes(Answer(path, request, ctx.Request.Headers[Token], ref token));
				if (token != null)
					ctx.Response.AddHeader(Token, token);
				ctx.Response.ContentType = "application/json";
			}
			else
			{
				ctx.Response.StatusCode = 404;
				return;
			}
			ctx.Response.ContentLength64 = body.Length;
			ctx.Response.OutputStream.Write(body, 0, body.Length);
		}

		string Answer(string route, JsonObject request, string token, ref string newToken)
		{
			string id;
			switch (route)
			{
				case "/ci":
					var ci = Reply(route);
					ci["gs_host"] = "http://127.0.0.1";
					ci["gs_port"] = Port;
					ci["gd_cdn_url"] = Url + "/cdn";
					// The data version, on which the game fetches the tables again: the newest table file's time.
					ci["gd_ver_code"] = (int)(Tables().Max(File.GetLastWriteTimeUtc).Ticks / TimeSpan.TicksPerSecond % int.MaxValue);
					return Fill(ci, null);
				case "/gameRun":
					id = (string)request["id"];
					if (id == null || !_accounts.ContainsKey(id))
						return Code(NoAccount);
					break;
				case "/cheat/gameRun":
					id = _accounts.FirstOrDefault(a => a.Value == (string)request["nickname"]).Key;
					if (id == null)
						return Code(NoAccount);
					break;
				case "/user/at/reg":
					id = (string)request["id"];
					_accounts[id] = (string)request["nickname"];
					Save();
					break;
				default:
					if (token == null || !_tokens.TryGetValue(token, out id))
						return Code(Unauthorized);
					if (route == "/user/nick/chng")
					{
						_accounts[id] = (string)request["nickname"];
						Save();
					}
					if (route == "/tutorialstepup")
					{
						_tutorial[id] = (int)request["step_idx"] + 1;
						File.WriteAllText(_tutorialFile, JsonSerializer.Serialize(_tutorial));
					}
					if (route == "/tierup")
					{
						_tier[id] = Tier(id) + 1;
						File.WriteAllText(_tierFile, JsonSerializer.Serialize(_tier));
					}
					var reply = Reply(route, id);
					if (route == "/contentstutoriastate")
					{
						int type = (int)request["contents_type"];
						if (!_contents.ContainsKey(id))
							_contents[id] = new HashSet<int>();
						_contents[id].Add(type);
						File.WriteAllText(_contentsFile, JsonSerializer.Serialize(_contents));
						reply["contentstutorial"] = new JsonObject { ["contents_type"] = type, ["contents_state"] = true };
					}
					if (route == "/shop/v2/buy")
						reply["payment_flag"] = IsStoreProduct((int)request["shop_product_idx"]) ? 1 : 0;
					return Fill(reply, _accounts[id]);
			}
			newToken = Guid.NewGuid().ToString("N");
			_tokens[newToken] = id;
			return Fill(Reply(route, id), _accounts[id]);
		}

		// Whether the product's ProductList row names an in-app (store) product.
		bool IsStoreProduct(int product)
		{
			string[] header = null;
			foreach (string line in File.ReadLines(Path.Combine(_tablesFolder, "ProductList.txt")))
			{
				string[] cells = line.Split('\t');
				if (header == null)
					header = cells;
				else if (cells[0] == product.ToString())
					return cells[Array.IndexOf(header, "InappId")] != "0";
			}
			return false;
		}

		// The "more games" list (MoreManager): its six page images and twelve games, every image here.
		string MoreGamesList()
		{
			string images = Url + MoreGames + "arcade/";
			var list = new JsonObject { ["DENY_APPID"] = "", ["RATE"] = 10 };
			foreach (string key in new[] { "BG_IMG_URL_COL", "GOTIT_IMG_URL", "ICONBACK_IMG_URL", "MORE_IMG_URL", "START_IMG_URL", "X_IMG_URL" })
				list[key] = images + key.ToLowerInvariant();
			var games = new JsonArray();
			for (int i = 1; i <= 12; i++)
				games.Add(new JsonObject { ["AOS_PACKAGE"] = "example.game" + i, ["AOS_ALLOW_CONTRY_CODE"] = "", ["AOS_DENY_CONTRY_CODE"] = "", ["IMG_URL"] = images + "game" + i });
			list["PACKAGE"] = games;
			return list.ToJsonString();
		}

		IEnumerable<string> Tables()
		{
			return Directory.GetFiles(_tablesFolder, "*.txt").Where(f => Path.GetFileName(f) != "list.txt").OrderBy(f => f, StringComparer.Ordinal);
		}

		JsonObject Reply(string route, string id = null)
		{
			var reply = new JsonObject { ["code"] = Fine };
			foreach (var field in _state)
				if (field.Key != "routes")
					reply[field.Key] = field.Value?.DeepClone();
			if (_state["routes"]?[route] is JsonObject own)
				foreach (var field in own)
					reply[field.Key] = field.Value?.DeepClone();
			if (id != null && _tutorial.TryGetValue(id, out int step) && reply["tutorial"] is JsonObject tutorial)
				tutorial["current_step"] = step;
			if (id != null && reply["player"] is JsonObject player)
				player["tier"] = Tier(id);
			if (id != null && _contents.TryGetValue(id, out var seen) && reply["contentstutorial"] is JsonArray contents)
				foreach (var content in contents)
					if (seen.Contains((int)content["contents_type"]))
						content["contents_state"] = true;
			return reply;
		}

		// The account's tier: the kept one, else the record's.
		int Tier(string id)
		{
			return _tier.TryGetValue(id, out int tier) ? tier : (int)_state["player"]["tier"];
		}

		static T Load<T>(string file) where T : new()
		{
			return File.Exists(file) ? JsonSerializer.Deserialize<T>(File.ReadAllText(file)) : new T();
		}

		static string Fill(JsonObject reply, string nickname)
		{
			return reply.ToJsonString()
				.Replace("\"$NOW\"", JsonSerializer.Serialize(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")))
				.Replace("\"$MIDNIGHT\"", JsonSerializer.Serialize(DateTime.Today.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss")))
				.Replace("\"$NICKNAME\"", JsonSerializer.Serialize(nickname ?? string.Empty));
		}

		static string Code(int code)
		{
			return new JsonObject { ["code"] = code }.ToJsonString();
		}

		void Save()
		{
			File.WriteAllText(_accountsFile, JsonSerializer.Serialize(_accounts));
		}

		public void Dispose()
		{
			_listener.Close();
		}
	}
}
