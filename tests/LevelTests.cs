/*
 * Drives one level from the play menu through a scored death, a retry that shows an advert, the
 * debug keys and the return to level select. It checks the text on screen, the saved prefs, the
 * log and the rank server along the way.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests {
	/// <summary>
	/// Takes the first shown line under the path and cuts it at its first double quote, so the
	/// result keeps its quotes, as in "1", and is null when nothing is shown.
	/// </summary>
	static string Text(Game g, string path) => g.Shown(path).Select(l => l.Substring(l.IndexOf('"'))).FirstOrDefault();

	[Fact]
	public void ALevelRunsFromIntroToEndRetryAdvertAndLevelSelect() {
		using var g = new Game("Username=RUNNER\nOffered Tutorial=1\nNext Ad=1\n");
		g.Wait(10);
		g.Click("PlayButton", 2);
		g.Click("GoButton", 1.2f);
		Assert.True(Text(g, "LevelMaster/LevelText/LevelNumText") == "\"1\"", g.Screen);
		g.Wait(5);
		Assert.Equal("\"TOUCH HERE AND HOLD\"", Text(g, "TitleMaster/MessageText"));
		Assert.Contains("next ad:1", Text(g, "FPSDisplay"));
		LevelMaster lm = Game.Get<LevelMaster>("LevelMaster");
		TitleMaster tm = Game.Get<TitleMaster>("TitleMaster");
		// Counts how often the level's color index changes over 100 steps of 0.1 s.
		int switches = 0, last = lm.colorIndex;
		for (int i = 0; i < 100; i++) {
			g.Play(0.1f);
			if (lm.colorIndex != last) { switches++; last = lm.colorIndex; }
		}
		Assert.True(tm.curScore > 5, "score " + tm.curScore);
		Assert.True(switches > 0);
		g.Die();
		int score = tm.curScore;
		Assert.Equal("\"" + score + "\"", Text(g, "TitleMaster/ScoreHolder/ScoreText"));
		Assert.Equal("\"NEW RECORD!\"", Text(g, "TitleMaster/ScoreHolder/BestScoreText"));
		Assert.Contains("LevelScore 0 0=" + score, g.Prefs);
		// Next Ad drops from 1 to 0 at this death, and the retry below then shows an advert.
		Assert.Contains("Next Ad=0", g.Prefs);

		g.Click("RetryButton", 1);
		Assert.Contains("Advertisement shown", g.Log);
		g.Die();
		// The second run has no player's hand and scores by chance; it keeps the first run's best unless it beats it.
		Assert.Equal(tm.curScore > score ? "\"NEW RECORD!\"" : "\"BEST: " + score + "\"", Text(g, "TitleMaster/ScoreHolder/BestScoreText"));
		int before = tm.curScore;
		// Each A press adds exactly 25 points.
		g.host.Key("A");
		Assert.Equal(before + 25, tm.curScore);
		g.host.Key("P");
		g.host.Key("S");
		g.host.Key("W");
		Assert.Contains("CaptureScreenshot", g.Log);
		Assert.Contains("Debug.Break", g.Log);
		g.Wait(2.1f);
		Assert.Equal("\"WAIT\"", Text(g, "TitleMaster/MessageText"));
		g.Click("BackToTitleButton", 3);
		Assert.NotEmpty(g.Shown("MenuMaster/PlayMenu/GoButton"));
		Assert.Contains("levelname=l1 numattempts=2", g.Log);
		Assert.NotEqual("0", Game.Ask("/game/grabrank.php?name=RUNNER&suite=l1"));
	}
}
