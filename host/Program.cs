// The start: the engine's part in one console program. It fills the scene table, loads scene 0,
// runs frames at Application.targetFrameRate and takes one command a line on standard input.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

public class Host {
	readonly bool realTime;
	readonly Stopwatch clock = Stopwatch.StartNew();
	double next;

	/// <summary>Starts the game from scene 0. Without realTime, frames run at once while no WWW is in flight.</summary>
	public Host(bool realTime) {
		this.realTime = realTime;
		Scenes.Register();
		Engine.Reset();
		Engine.Load(0);
	}

	public static void Main(string[] args) {
		if (args.Length > 0 && args[0] == "--highscore-server") {
			System.IO.File.WriteAllText(args[1], new Stubs.HighscoreServer().Port.ToString());
			Thread.Sleep(Timeout.Infinite);
		}
		if (args.Length > 0 && args[0] == "--level-design-example") {
			foreach (string particle in Example.Run()) Console.WriteLine(particle);
			return;
		}
		var host = new Host(true);
		string line;
		while ((line = Console.ReadLine()) != null) host.Command(line);
	}

	public void Command(string line) {
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
		switch (w[0]) {
			case "wait": Wait(F(1)); break;
			case "click": Click(w[1]); break;
			case "touch": Touch(F(1), F(2)); break;
			case "release": Release(); break;
			case "key": Key(w[1]); break;
			case "screen": Console.Write(Screen()); break;
			default: Console.WriteLine("unknown command: " + line); break;
		}
	}

	public void Wait(float seconds) {
		for (int i = 0; i < (int)Math.Round(seconds * Application.targetFrameRate); i++) Frame();
	}

	void Frame() {
		double now = clock.Elapsed.TotalSeconds;
		next = (realTime ? Math.Max(next, now) : now) + 1.0 / Application.targetFrameRate;
		Engine.Frame();
		if (realTime || Engine.networkBusy) {
			double left = next - clock.Elapsed.TotalSeconds;
			if (left > 0) Thread.Sleep(TimeSpan.FromSeconds(left));
		}
	}

	/// <summary>Taps the active object: the finger goes down on it for one frame, then lifts.</summary>
	public bool Click(string name) {
		GameObject target = Engine.Active().Where(g => g.name == name)
			.OrderBy(g => OnScreen(g.transform.position) ? 0 : 1).FirstOrDefault();
		if (target == null) { Console.WriteLine("no active object " + name); return false; }
		Input.Touch(Camera.main.WorldToScreenPoint(target.transform.position));
		Engine.MouseDown(target);
		Frame();
		Input.Release();
		return true;
	}

	static bool OnScreen(Vector3 p) => Math.Abs(p.x) <= 2.9f && Math.Abs(p.y) <= 5.1f;

	public void Touch(float x, float y) => Input.Touch(Camera.main.WorldToScreenPoint(new Vector3(x, y)));
	public void Release() => Input.Release();

	public void Key(string key) {
		Input.Press(Enum.Parse<KeyCode>(key, true));
		Frame();
	}

	/// <summary>One line for each active text and each enabled sprite: path, world x,y, colour and text.</summary>
	public static string Screen() {
		var s = new StringBuilder();
		foreach (GameObject g in Engine.Active()) {
			Vector3 p = g.transform.position;
			string at = Path(g.transform) + string.Format(CultureInfo.InvariantCulture, " {0:F2},{1:F2} ", p.x, p.y);
			TextMesh t = g.GetComponent<TextMesh>();
			if (t != null && g.GetComponent<Renderer>().enabled) s.AppendLine(at + t.color + " \"" + t.text?.Replace("\n", "\\n") + "\"");
			UnityEngine.UI.Text ui = g.GetComponent<UnityEngine.UI.Text>();
			if (ui != null && ui.enabled) s.AppendLine(at + ui.color + " \"" + ui.text + "\"");
			SpriteRenderer sr = g.GetComponent<SpriteRenderer>();
			if (sr != null && sr.enabled) s.AppendLine(at + sr.color + " sprite");
		}
		return s.ToString();
	}

	static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
}
