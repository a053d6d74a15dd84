// Stand-in for the game's rank server: answers services/ScoreHandler.ashx on a loopback port, for requests
// sent to it through the http_proxy setting. It keeps each user's best score a level and answers that
// user's rank there: 1 + the users with a higher score, or 0 when the user has none.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class RankServer
{
	private Dictionary<string, Dictionary<string, int>> bestScores = new Dictionary<string, Dictionary<string, int>>();
	private HttpListener listener = new HttpListener();
	public int Port { get; private set; }

	/// <summary>Starts on the given port, or on a free one for 0.</summary>
	public static RankServer Start(int port = 0)
	{
		if (port == 0)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		RankServer server = new RankServer { Port = port };
		server.listener.Prefixes.Add("http://*:" + port + "/");
		server.listener.Start();
		new Thread(server.Serve) { IsBackground = true }.Start();
		return server;
	}

	private void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context = listener.GetContext();
			string answer = Answer(context.Request);
			context.Response.StatusCode = answer == null ? 400 : 200;
			byte[] body = Encoding.UTF8.GetBytes(answer ?? "Bad request");
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	private string Answer(HttpListenerRequest request)
	{
		string action = request.QueryString["Action"], user = request.QueryString["UserID"], level = request.QueryString["LevelName"];
		if (!request.Url.AbsolutePath.EndsWith("/ScoreHandler.ashx") || string.IsNullOrEmpty(user) || level == null) return null;
		lock (bestScores)
		{
			Dictionary<string, int> scores;
			if (!bestScores.TryGetValue(level, out scores)) bestScores[level] = scores = new Dictionary<string, int>();
			int score;
			if (action == "AddScore")
			{
				if (!int.TryParse(request.QueryString["Score"], out score)) return null;
				int best;
				if (!scores.TryGetValue(user, out best) || score > best) scores[user] = score;
			}
			else if (action != "GetScore") return null;
			if (!scores.TryGetValue(user, out score)) return "0";
			int rank = 1;
			foreach (int other in scores.Values)
				if (other > score) rank++;
			return rank.ToString();
		}
	}
}
