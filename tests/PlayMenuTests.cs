/*
 * Opens the play menu with a save that unlocks several nodes, then turns each dial, flips the
 * mode, shows the records and takes the review prompt, checking the prefs that each choice writes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayMenuTests {
	/// <summary>
	/// State 28 is saved as 2 here and must read 1 once the menu has shown it. Count Visits To Play
	/// Screen at 3 leads to the review screen on the next visit.
	/// </summary>
	const string Unlocked = "Username=DIALER\nOffered Tutorial=1\nUnlockable State 0=1\nUnlockable State 1=1\nUnlockable State 2=1\nUnlockable State 3=1\n"
		+ "Unlockable State 19=1\nUnlockable State 20=1\nUnlockable State 21=1\nUnlockable State 26=1\nUnlockable State 27=1\nUnlockable State 28=2\n"
		+ "Unlockable State 32=1\nUnlockable State 33=1\nUnlockable State 10=1\nLevelScore 0 1=42\nCount Visits To Play Screen=3\n";

	[Fact]
	public void DialsFlipRecordsPendingUnlocksAndTheReviewScreen() {
		using var g = new Game(Unlocked);
		g.Wait(10);
		g.Click("PlayButton", 0.5f);
		Assert.True(Game.Get<MenuMaster>("MenuMaster").lockButtons);
		g.Wait(4);
		Assert.Contains("Unlockable State 28=1", g.Prefs);

		g.Click("LevelNodeButton");
		Assert.Contains("Current Level=1", g.Prefs);
		// Level index 1 in the prefs is shown as LEVEL 2.
		Assert.Contains(g.Shown("MenuMaster/PlayMenu/BestText"), l => l.EndsWith("\"LEVEL 2\""));
		Node third = UnityEngine.Object.FindObjectsOfType<Node>().Where(n => n.transform.parent.name == "LevelNodeButton").ElementAt(2);
		g.host.Touch(third.transform.position.x, third.transform.position.y);
		g.Wait(0.1f);
		g.host.Release();
		Assert.Contains("Current Level=2", g.Prefs);

		g.Click("ColorNodeButton", 1);
		Assert.Contains("Current Palette=1", g.Prefs);
		Assert.Contains(g.Shown("MenuMaster/PlayMenu/GoButton/Label"), l => l.Contains(" 1.00,0.00,0.00,1.00 "));
		Assert.Contains(g.Shown("TitleMaster/Streamer"), l => l.Contains(",0.00,0.00,1.00 sprite"));
		g.Click("MusicNodeButton");
		Assert.Contains("Current SPalette=1", g.Prefs);
		// Picking music palette 1 swaps the loop for a 16 second clip.
		Assert.Equal(16f, Game.Get<MusicMaster>("MusicMaster").musicLoop.clip.length);

		g.Click("FlipModeButton");
		Assert.Contains("Current Mode=1", g.Prefs);
		g.Click("RecordsButton", 1);
		// Records in flip mode show the 42 saved as LevelScore 0 1.
		Assert.Contains(g.Shown("MenuMaster/PlayMenu/BestText"), l => l.EndsWith("\"BEST:\""));
		Assert.Contains(g.Shown("MenuMaster/PlayMenu/GoButton/Label"), l => l.EndsWith("\"42\""));

		g.Click("BackToTitleMenuButton", 1);
		g.Click("PlayButton", 1);
		Assert.NotEmpty(g.Shown("MenuMaster/ReviewMenu/YesReviewButton"));
		g.Click("YesReviewButton", 1);
		Assert.Contains("OpenURL: market://details?id=", g.Log);
		Assert.NotEmpty(g.Shown("MenuMaster/PlayMenu/GoButton"));
	}
}
