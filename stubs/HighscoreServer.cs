// Stand-in for the game's highscore server. It listens on 127.0.0.1 only and is reached as the HTTP
// proxy of the WWW stand-in, so it answers the paths the game calls whatever the host name is.
// Names and scores are kept in memory while it runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs {
	/// <summary>
	/// Accepts each connection on its own background thread, uses only the request line while
	/// skipping the headers, and answers once before closing. Answer runs under a lock on names, so
	/// the stores change one request at a time; each name keeps its best score per suite, and
	/// rankings sort by score, highest first, then by name.
	/// </summary>
	public class HighscoreServer {
		readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		readonly HashSet<string> names = new HashSet<string>();
		readonly Dictionary<string, Dictionary<string, int>> suites = new Dictionary<string, Dictionary<string, int>>();

		public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

		public HighscoreServer() {
			listener.Start();
			new Thread(() => {
				while (true) {
					TcpClient client = listener.AcceptTcpClient();
					new Thread(() => Serve(client)) { IsBackground = true }.Start();
				}
			}) { IsBackground = true }.Start();
		}

		void Serve(TcpClient client) {
			using (client) {
				NetworkStream stream = client.GetStream();
				var reader = new StreamReader(stream, Encoding.ASCII);
				string[] request = (reader.ReadLine() ?? "").Split(' ');
				while (!string.IsNullOrEmpty(reader.ReadLine())) { }
				if (request.Length < 2) return;
				string target = request[1];
				var uri = new Uri(target.StartsWith("/") ? "http://localhost" + target : target);
				var query = uri.Query.TrimStart('?').Split('&').Where(p => p.Contains('='))
					.ToDictionary(p => p.Substring(0, p.IndexOf('=')), p => WebUtility.UrlDecode(p.Substring(p.IndexOf('=') + 1)));
				string body;
				int status = 200;
				lock (names) body = Answer(uri.AbsolutePath, query, ref status);
				byte[] content = Encoding.UTF8.GetBytes(body);
				byte[] head = Encoding.ASCII.GetBytes($"HTTP/1.1 {status} {(status == 200 ? "OK" : "Not Found")}\r\nContent-Type: text/plain\r\nContent-Length: {content.Length}\r\nConnection: close\r\n\r\n");
				stream.Write(head);
				stream.Write(content);
			}
		}

		string Answer(string path, Dictionary<string, string> q, ref int status) {
			string Arg(string key) => q.TryGetValue(key, out string v) ? v : "";
			List<KeyValuePair<string, int>> Ranked(string suite) => (suites.TryGetValue(suite, out var s) ? s : new Dictionary<string, int>())
				.OrderByDescending(p => p.Value).ThenBy(p => p.Key, StringComparer.Ordinal).ToList();
			switch (path) {
				case "/testconnection.php":
					return "connected";
				case "/game/addname.php":
					return names.Add(Arg("name")) ? "1" : "DUPLICATE";
				case "/game/addscore.php":
					if (!suites.TryGetValue(Arg("suite"), out var scores)) suites[Arg("suite")] = scores = new Dictionary<string, int>();
					int score = int.Parse(Arg("score"));
					if (!scores.TryGetValue(Arg("name"), out int best) || score > best) scores[Arg("name")] = score;
					return "";
				case "/game/countrows.php":
					return Ranked(Arg("suite")).Count.ToString();
				case "/game/grabrank.php":
					return (Ranked(Arg("suite")).FindIndex(p => p.Key == Arg("name")) + 1).ToString();
				case "/game/display.php":
					int.TryParse(Arg("offset"), out int offset);
					return string.Concat(Ranked(Arg("suite")).Skip(Math.Max(offset, 0)).Take(10).Select(p => p.Key + "\t" + p.Value + "\n"));
				case "/game/addlevelanalytics.php":
					Console.WriteLine("Highscore server: analytics " + string.Join(" ", q.Where(p => p.Key != "hash").Select(p => p.Key + "=" + p.Value)));
					return "";
				default:
					status = 404;
					return "";
			}
		}
	}
}
