// A stand-in for the game's rankings server (http://rankings.example/rankings/rest/ in
// ModelData.BASE_URL), which can't be had here; it keeps players and games in memory.
// Answers are JSON computed only from what the game sent (no canned data, no seed players).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;

public class RankingsServer : IDisposable
{
	public const int TOP = 3, PAGE_SIZE = 5;
	const string PREFIX = "/rankings/rest/";
	static readonly CultureInfo IC = CultureInfo.InvariantCulture;
	static readonly string[] TEAMS = { "Real Madrid", "FC Barcelona Regal", "Caja Laboral", "Valencia Basket",
		"Iberostar Canarias", "Lagun Aro GBC", "Banca Cívica", "Gescrap Bizkaia", "CAI Zaragoza", "Unicaja",
		"Assignia Manresa", "FIATC Mutua Joventut", "Mad-Croc Fuenlabrada", "Gran Canaria 2014", "Blusens Monbus",
		"UCAM Murcia", "Asefa Estudiantes", "Blancos de Rueda Valladolid" };

	class Game { public DateTime At; public int T2, S2, T3, S3; public bool Marker; public double Lat, Lon; }
	class Player { public string Id, Nick; public int Team; public DateTime Created; public List<Game> Games = new List<Game>(); }
	class Row { public string Name, Id; public int Pos, Score, Team; public bool Rookie; }
	class Fail : Exception { public int Code; public Fail(int code, string msg) : base(msg) { Code = code; } }

	readonly object gate = new object();
	readonly List<Player> players = new List<Player>(); // in creation order
	HttpListener listener;
	Thread thread;

	public string Url { get; private set; }

	public void Start()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Url = "http://127.0.0.1:" + port + PREFIX;
		thread = new Thread(Serve) { IsBackground = true, Name = "RankingsServer" };
		thread.Start();
	}

	public void Dispose()
	{
		var l = listener;
		listener = null;
		if (l == null) return;
		try { l.Stop(); l.Close(); } catch (Exception) { }
	}

	void Serve()
	{
		var l = listener;
		while (l != null && l.IsListening)
		{
			HttpListenerContext ctx;
			try { ctx = l.GetContext(); } catch (Exception) { return; }
			string json;
			try
			{
				string body = "";
				if (ctx.Request.HasEntityBody)
					using (var r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
				lock (gate) json = Handle(ctx.Request.Url.AbsolutePath, HttpUtility.ParseQueryString(body));
			}
			catch (Fail f) { json = Msg(f.Code, f.Message).Append('}').ToString(); }
			catch (Exception) { json = Msg(2, "petición incorrecta").Append('}').ToString(); }
			try
			{
				byte[] bytes = new UTF8Encoding(false).GetBytes(json);
				ctx.Response.StatusCode = 200;
				ctx.Response.ContentType = "application/json; charset=utf-8";
				ctx.Response.ContentLength64 = bytes.Length;
				ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
				ctx.Response.Close();
			}
			catch (Exception) { }
		}
	}

	string Handle(string path, NameValueCollection form)
	{
		if (!path.StartsWith(PREFIX, StringComparison.Ordinal)) throw new Fail(404, "ruta desconocida");
		string[] s = path.Substring(PREFIX.Length).TrimEnd('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
		int n = s.Length;
		if (n < 2 || s[0] != "encesta") throw new Fail(404, "ruta desconocida");
		DateTime now = DateTime.UtcNow;
		switch (s[1])
		{
			case "profile":
				if (n == 3) return ProfileAnswer(Find(s[2]), now);
				if (n == 4 && (s[2] == "create" || s[2] == "update"))
				{
					Player p = Find(s[3]);
					string nick = form["nickname"] ?? "";
					int team = ParseTeam(form["teamID"]);
					if (p == null && s[2] == "update") throw new Fail(1, "jugador no registrado");
					if (p == null) players.Add(p = new Player { Id = s[3], Created = now });
					p.Nick = nick;
					p.Team = team;
					return ProfileAnswer(p, now);
				}
				break;
			case "gameFinished":
				if (n == 3)
				{
					Player p = Find(s[2]);
					if (p == null) throw new Fail(1, "jugador no registrado");
					var g = new Game
					{
						At = now, T2 = Int(form["throws2points"]), S2 = Int(form["scored2points"]),
						T3 = Int(form["throws3points"]), S3 = Int(form["scored3points"]),
						Lat = Dbl(form["latitude"]), Lon = Dbl(form["longitude"]),
						Marker = !string.Equals(form["marker"], "false", StringComparison.OrdinalIgnoreCase)
					};
					p.Games.Add(g);
					return Msg(0, "ok").Append('}').ToString();
				}
				break;
			case "rankings":
				if (n == 3 || n == 4) return RankingsAnswer(s[2], 0, n == 4 ? s[3] : null, now);
				break;
			case "rankingsTeam":
				if (n == 4 || n == 5) return RankingsAnswer(s[2], ParseTeam(s[3]), n == 5 ? s[4] : null, now);
				break;
			case "ranking":
				if (n == 5) return PageAnswer(s[2], s[3], 0, s[4], now);
				break;
			case "rankingTeam":
				if (n == 6) return PageAnswer(s[2], s[3], ParseTeam(s[4]), s[5], now);
				break;
		}
		throw new Fail(404, "ruta desconocida");
	}

	Player Find(string id) { return players.FirstOrDefault(p => p.Id == id); }

	static int Int(string v)
	{
		if (v == null) throw new Fail(2, "falta un campo");
		int n = int.Parse(v.Trim(), NumberStyles.Integer, IC);
		if (n < 0) throw new Fail(2, "número no válido");
		return n;
	}

	static double Dbl(string v) { return v == null ? 0 : double.Parse(v.Trim(), NumberStyles.Float, IC); }

	static int ParseTeam(string v)
	{
		int t;
		if (v == null || !int.TryParse(v.Trim(), NumberStyles.Integer, IC, out t) || t < 1 || t > TEAMS.Length)
			throw new Fail(3, "equipo no válido");
		return t;
	}

	static bool IsRookie(Player p, DateTime now) { return now - p.Created < TimeSpan.FromDays(7); }

	static int Days(string filter)
	{
		switch (filter)
		{
			case "day": return 1;
			case "week": return 7;
			case "month": return 30;
			case "year": return 365;
			case "rookie": return 0; // all games
		}
		throw new Fail(4, "filtro no válido");
	}

	// Players with a profile (rookies only for "rookie", only team members when team > 0), ranked.
	List<Row> General(string filter, int team, DateTime now)
	{
		int days = Days(filter);
		var rows = new List<Row>();
		foreach (Player p in players)
		{
			if (team > 0 && p.Team != team) continue;
			if (filter == "rookie" && !IsRookie(p, now)) continue;
			int score = p.Games.Where(g => days == 0 || now - g.At < TimeSpan.FromDays(days)).Sum(g => 2 * g.S2 + 3 * g.S3);
			rows.Add(new Row { Name = p.Nick, Id = p.Id, Score = score, Team = p.Team, Rookie = IsRookie(p, now) });
		}
		return Rank(rows);
	}

	List<Row> Teams(string filter, DateTime now)
	{
		List<Row> all = General(filter, 0, now);
		var rows = new List<Row>();
		for (int t = 1; t <= TEAMS.Length; t++)
			rows.Add(new Row { Name = TEAMS[t - 1], Team = t, Score = all.Where(r => r.Team == t).Sum(r => r.Score) });
		return Rank(rows);
	}

	static List<Row> Rank(List<Row> rows)
	{
		List<Row> sorted = rows.OrderByDescending(r => r.Score).ToList(); // stable: ties keep input order
		for (int i = 0; i < sorted.Count; i++) sorted[i].Pos = i + 1;
		return sorted;
	}

	string RankingsAnswer(string filter, int team, string id, DateTime now)
	{
		List<Row> general = General(filter, team, now);
		var rows = general.Take(TOP).ToList();
		Row own = id == null ? null : general.FirstOrDefault(r => r.Id == id);
		if (own != null && own.Pos > TOP) rows.Add(own);
		StringBuilder sb = Msg(0, "ok").Append(",\"rankings\":[");
		Group(sb, "general", rows);
		if (team == 0) Group(sb.Append(','), "equipos", Teams(filter, now).Take(TOP).ToList());
		return sb.Append("]}").ToString();
	}

	string PageAnswer(string filter, string rankingID, int team, string pageText, DateTime now)
	{
		List<Row> list;
		if (rankingID == "general") list = General(filter, team, now);
		else if (rankingID == "equipos" && team == 0) list = Teams(filter, now);
		else { Days(filter); throw new Fail(5, "ranking desconocido"); }
		int page = Int(pageText);
		if (page < 1) throw new Fail(6, "página no válida");
		long skip = (long)(page - 1) * PAGE_SIZE;
		var rows = skip >= list.Count ? new List<Row>() : list.Skip((int)skip).Take(PAGE_SIZE).ToList();
		StringBuilder sb = Msg(0, "ok").Append(",\"moreResults\":").Append(skip + PAGE_SIZE < list.Count ? "true" : "false");
		Rows(sb.Append(",\"players\":"), rows);
		return sb.Append('}').ToString();
	}

	string ProfileAnswer(Player p, DateTime now)
	{
		StringBuilder sb = Msg(0, "ok").Append(",\"profile\":");
		if (p == null) return sb.Append("null}").ToString();
		int t2 = p.Games.Sum(g => g.T2), s2 = p.Games.Sum(g => g.S2), t3 = p.Games.Sum(g => g.T3), s3 = p.Games.Sum(g => g.S3);
		sb.Append("{\"teamID\":").Append(Str(p.Team.ToString(IC)))
			.Append(",\"throws2points\":").Append(t2).Append(",\"scored2points\":").Append(s2)
			.Append(",\"throws3points\":").Append(t3).Append(",\"scored3points\":").Append(s3)
			.Append(",\"numGames\":").Append(p.Games.Count)
			.Append(",\"numGamesNoMarker\":").Append(p.Games.Count(g => !g.Marker))
			.Append(",\"rate2Scores\":").Append(Rate(s2, t2)).Append(",\"rate3Scores\":").Append(Rate(s3, t3))
			.Append(",\"nickname\":").Append(Str(p.Nick)).Append(",\"facebookID\":").Append(Str(p.Id));
		return sb.Append("}}").ToString();
	}

	// Percent scored with one decimal, always with a decimal point (the client casts it to double).
	static string Rate(int scored, int throws)
	{
		double r = throws == 0 ? 0 : Math.Round(scored * 100.0 / throws, 1, MidpointRounding.AwayFromZero);
		return r.ToString("0.0", IC);
	}

	static void Group(StringBuilder sb, string name, List<Row> rows)
	{
		sb.Append("{\"name\":").Append(Str(name)).Append(",\"rankingID\":").Append(Str(name)).Append(",\"players\":");
		Rows(sb, rows);
		sb.Append('}');
	}

	static void Rows(StringBuilder sb, List<Row> rows)
	{
		sb.Append('[');
		for (int i = 0; i < rows.Count; i++)
		{
			Row r = rows[i];
			if (i > 0) sb.Append(',');
			sb.Append("{\"name\":").Append(Str(r.Name)).Append(",\"facebookID\":").Append(r.Id == null ? "null" : Str(r.Id))
				.Append(",\"rankingPos\":").Append(r.Pos).Append(",\"score\":").Append(r.Score)
				.Append(",\"isRookie\":").Append(r.Rookie ? "true" : "false").Append(",\"teamID\":").Append(r.Team).Append('}');
		}
		sb.Append(']');
	}

	// Opens the answer object with code and message; the caller appends the rest and the closing brace.
	static StringBuilder Msg(int code, string message)
	{
		return new StringBuilder("{\"code\":").Append(code.ToString(IC)).Append(",\"message\":").Append(Str(message));
	}

	static string Str(string v)
	{
		var sb = new StringBuilder("\"");
		foreach (char c in v ?? "")
		{
			if (c == '"' || c == '\\') sb.Append('\\').Append(c);
			else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4", IC));
			else sb.Append(c);
		}
		return sb.Append('"').ToString();
	}
}
