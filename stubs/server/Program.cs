// Stands in for the game's web server (scores, ranks, codes and level uploads), kept in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

class Entry {
	public string user, score, truck;
	public float time;
}

static class Program {
	static Dictionary<string, List<Entry>> scores = new Dictionary<string, List<Entry>>();
	static Dictionary<string, string> levels = new Dictionary<string, string>();

	static void Main() {
		string host = Environment.GetEnvironmentVariable("TRUCK_SERVER");
		if(string.IsNullOrEmpty(host)) host = "127.0.0.1:8085";
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://" + host + "/");
		listener.Start();
		Console.WriteLine("listening on http://" + host + "/");
		while(true) {
			HttpListenerContext ctx = listener.GetContext();
			try {
				Handle(ctx);
			} catch(Exception e) {
				Console.WriteLine("error: " + e.Message);
				try { ctx.Response.StatusCode = 500; ctx.Response.Close(); } catch {}
			}
		}
	}

	static Dictionary<string, string> ReadForm(HttpListenerRequest req) {
		Dictionary<string, string> f = new Dictionary<string, string>();
		string body;
		using(StreamReader r = new StreamReader(req.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
		foreach(string pair in body.Split('&')) {
			if(pair.Length == 0) continue;
			int eq = pair.IndexOf('=');
			string k = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
			f[k] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
		}
		return f;
	}

	static string Get(Dictionary<string, string> f, string key) {
		string v;
		return f.TryGetValue(key, out v) ? v : null;
	}

	static List<Entry> Level(string level) {
		List<Entry> list;
		if(!scores.TryGetValue(level ?? "", out list)) scores[level ?? ""] = list = new List<Entry>();
		return list;
	}

	static void Handle(HttpListenerContext ctx) {
		string path = ctx.Request.Url.AbsolutePath;
		string name = path.Substring(path.LastIndexOf('/') + 1);
		Dictionary<string, string> f = ctx.Request.HttpMethod == "POST" ? ReadForm(ctx.Request) : new Dictionary<string, string>();
		Console.WriteLine(path + " " + string.Join("&", f.Select(p => p.Key + "=" + p.Value.Replace("\n", "\\n"))));
		string answer = null;
		if(ctx.Request.HttpMethod == "POST") answer = Answer(name, f);
		if(answer == null) {
			ctx.Response.StatusCode = 404;
			answer = "not found";
		}
		byte[] bytes = Encoding.UTF8.GetBytes(answer);
		ctx.Response.ContentType = "text/plain; charset=utf-8";
		ctx.Response.ContentLength64 = bytes.Length;
		ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
		ctx.Response.Close();
	}

	static string Answer(string name, Dictionary<string, string> f) {
		switch(name) {
		case "submitscores.php": {
			string user = Get(f, "UserName") ?? "", score = Get(f, "Score") ?? "";
			float time;
			if(!float.TryParse(score, NumberStyles.Float, CultureInfo.InvariantCulture, out time)) return "bad score";
			List<Entry> list = Level(Get(f, "Level"));
			Entry e = list.FirstOrDefault(x => x.user == user);
			if(e == null) list.Add(e = new Entry { user = user, time = float.MaxValue });
			if(time >= e.time) return "kept";
			e.time = time; e.score = score; e.truck = Get(f, "Truck") ?? "";
			list.Sort((a, b) => a.time.CompareTo(b.time));
			return "saved";
		}
		case "GetRank.php": {
			string user = Get(f, "UserName");
			int i = Level(Get(f, "Level")).FindIndex(x => x.user == user);
			return i < 0 ? "" : (i + 1).ToString();
		}
		case "retrievescores.php": {
			List<Entry> list = Level(Get(f, "level"));
			if(Get(f, "action") != "GetAll") list = list.Where(x => x.user == Get(f, "user")).ToList();
			string fetch = Get(f, "fetch_action");
			return string.Join(",", list.Select(x => fetch == "Scores" ? x.score : fetch == "Trucks" ? x.truck : x.user));
		}
		case "Codes.php": {
			string file = Environment.GetEnvironmentVariable("TRUCK_CODES");
			if(string.IsNullOrEmpty(file) || !File.Exists(file)) return "";
			return string.Join(",", File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0));
		}
		case "UploadLevel.php":
			levels[(Get(f, "UserName") ?? "") + "/" + (Get(f, "LevelName") ?? "")] = Get(f, "LevelInfo") ?? "";
			return "uploaded";
		}
		return null;
	}
}
