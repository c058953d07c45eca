/*
 * Checks which unlocks a finished level grants in normal and flip mode, and that flip mode keeps
 * its own best score apart from the normal one.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class UnlockRulesTests {
	static string Unlocks(Game g) => string.Join("|", g.Shown("TitleMaster/ScoreHolder/UnlockText"));

	/// <summary>
	/// Touches, adds 25 points per A press and dies, so 6 presses add 150 and 12 add 300 on top of
	/// whatever else is scored.
	/// </summary>
	static void Run(Game g, int keyPresses) {
		g.Wait(5);
		g.host.Touch(0f, -3.5f);
		g.Wait(0.1f);
		for (int i = 0; i < keyPresses; i++) g.host.Key("A");
		g.Die();
	}

	[Fact]
	public void NormalModeUnlocksTheNextLevelThenTheBonusOfTheLevelsParity() {
		using var g = new Game("Username=RULES\nOffered Tutorial=1\n");
		g.Wait(10);
		g.Click("PlayButton", 2);
		g.Click("GoButton");
		Run(g, 6);
		Assert.Contains("LEVEL 2 UNLOCKED", Unlocks(g));
		Assert.DoesNotContain("PALETTE", Unlocks(g));
		// New unlocks are saved as 2 and become 1 only after the return to level select.
		foreach (int state in new[] { 0, 2, 32 }) Assert.Contains("Unlockable State " + state + "=2", g.Prefs);
		g.Click("BackToTitleButton", 7);
		foreach (int state in new[] { 0, 2, 32 }) Assert.Contains("Unlockable State " + state + "=1", g.Prefs);
		Assert.Contains("Current Level=1", g.Prefs);

		g.Click("GoButton");
		Run(g, 12);
		Assert.Contains("LEVEL 3 UNLOCKED", Unlocks(g));
		Assert.Contains("MUSIC PALETTE 2 UNLOCKED", Unlocks(g));
		foreach (int state in new[] { 3, 26, 28 }) Assert.Contains("Unlockable State " + state + "=2", g.Prefs);
		// Neither run writes state 21.
		Assert.DoesNotContain("Unlockable State 21=", g.Prefs);
	}

	[Fact]
	public void FlipModeUnlocksFlipNodesAndKeepsItsOwnBest() {
		using var g = new Game("Username=FLIPPER\nOffered Tutorial=1\nCurrent Mode=1\nUnlockable State 0=1\nUnlockable State 1=1\nUnlockable State 10=1\nUnlockable State 33=1\nLevelScore 0 0=20\n");
		g.Wait(10);
		g.Click("PlayButton", 2);
		g.Click("GoButton");
		Run(g, 12);
		int best = Game.Get<TitleMaster>("TitleMaster").curScore;
		Assert.Contains("LEVEL 2 UNLOCKED", Unlocks(g));
		Assert.DoesNotContain("PALETTE", Unlocks(g));
		Assert.Contains("Unlockable State 11=2", g.Prefs);
		// Flip mode sets state 11, not state 2 as normal mode does.
		Assert.DoesNotContain("Unlockable State 2=", g.Prefs);
		Assert.Contains("LevelScore 0 1=" + best, g.Prefs);
		Assert.Contains("LevelScore 0 0=20", g.Prefs);

		g.Click("RetryButton", 1);
		// One press is expected to stay under the first run's score, so the best shown and saved
		// is unchanged.
		Run(g, 1);
		Assert.Contains(g.Shown("TitleMaster/ScoreHolder/BestScoreText"), l => l.EndsWith("\"BEST: " + best + "\""));
		Assert.Contains("LevelScore 0 1=" + best, g.Prefs);
	}
}
