using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game through host/, from a given save, online against the highscore stand-in or
/// offline (a closed port). Console lines (Debug.Log, print, stand-ins) are kept in Log.
/// </summary>
public sealed class Game : IDisposable {
	public static readonly Stubs.HighscoreServer server = new Stubs.HighscoreServer();
	public readonly Host host;
	readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;
	public readonly string prefsFile = Path.GetTempFileName();

	public Game(string prefs = "", bool online = true) {
		File.WriteAllText(prefsFile, prefs);
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
		Online(online);
		Console.SetOut(log);
		host = new Host(false);
	}

	public static void Online(bool online) =>
		Environment.SetEnvironmentVariable("WWW_PROXY", "http://127.0.0.1:" + (online ? server.Port : 1));

	/// <summary>Asks the highscore stand-in directly, as the game's WWW does.</summary>
	public static string Ask(string path) {
		using var http = new System.Net.Http.HttpClient(new System.Net.Http.HttpClientHandler { Proxy = new System.Net.WebProxy("http://127.0.0.1:" + server.Port) });
		return http.GetStringAsync("http://highscores.example" + path).Result;
	}

	public string Log => log.ToString();
	public string Screen => Host.Screen();
	public string Prefs => File.ReadAllText(prefsFile);
	public void Wait(float seconds) => host.Wait(seconds);
	public void Click(string name, float after = 0.5f) { Assert.True(host.Click(name), name); host.Wait(after); }

	/// <summary>The lines of `screen` under a path, e.g. "MenuMaster/NameMenu".</summary>
	public string[] Shown(string path) => Screen.Split('\n').Where(l => l.StartsWith(path)).ToArray();
	public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

	/// <summary>Holds the finger under the lowest particle, lifting and touching again to switch it green.</summary>
	public void Play(float seconds) {
		LevelMaster lm = Get<LevelMaster>("LevelMaster");
		for (int f = 0; f < seconds * 60; f += 2) {
			Particle next = UnityEngine.Object.FindObjectsOfType<Particle>().Where(p => !p.collected && p.transform.position.y > -3f)
				.OrderBy(p => p.transform.position.y).FirstOrDefault();
			if (next != null && next.transform.position.y < 1f && !next.isNegatron && (next.baseColor + lm.colorIndex) % 2 != 0) {
				host.Release();
				Wait(1f / 60f);
			}
			host.Touch(next != null ? next.transform.position.x : lm.pc.transform.position.x, -3.5f);
			Wait(2f / 60f);
		}
	}

	/// <summary>Starts the scroll with a touch, lets go and waits until the run has ended.</summary>
	public void Die() {
		host.Touch(0f, -3.5f);
		Wait(0.2f);
		host.Release();
		for (int i = 0; i < 60 && Get<LevelMaster>("LevelMaster").pauseMenu.dest.y != 0f; i++) Wait(0.5f);
		Wait(2.5f);
	}

	public void Dispose() => Console.SetOut(console);
}
