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

	public string Log => log.ToString();
	public string Screen => Host.Screen();
	public string Prefs => File.ReadAllText(prefsFile);
	public void Wait(float seconds) => host.Wait(seconds);
	public void Click(string name, float after = 0.5f) { Assert.True(host.Click(name), name); host.Wait(after); }

	/// <summary>The lines of `screen` under a path, e.g. "MenuMaster/NameMenu".</summary>
	public string[] Shown(string path) => Screen.Split('\n').Where(l => l.StartsWith(path)).ToArray();
	public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

	public void Dispose() => Console.SetOut(console);
}
