/*
 * Sends scores for suite l5 to the highscore server, then as player ME checks the ranked rows, the
 * flashing own row, paging, switching level, closing, and the offline message.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LeaderboardTests {
	/// <summary>
	/// Returns the quoted text of the first screen line under RecordsDisplay/ with that name, or
	/// null when none is shown.
	/// </summary>
	static string Row(Game g, string text) => g.Shown("RecordsDisplay/" + text).Select(l => l.Substring(l.IndexOf('"'))).FirstOrDefault();

	[Fact]
	public void RecordsShowRankedRowsFlashTheOwnRowPageSwitchLevelAndClose() {
		for (int i = 1; i <= 11; i++) Game.Ask("/game/addscore.php?name=BOARD" + i + "&score=" + (100 + i * 10) + "&suite=l5");
		Game.Ask("/game/addscore.php?name=ME&score=155&suite=l5");
		Game.Ask("/game/addscore.php?name=&score=90&suite=l5");
		using var g = new Game("Username=ME\nOffered Tutorial=1\nUnlockable State 32=1\nCurrent Level=4\n");
		g.Wait(10);
		g.Click("PlayButton", 2);
		g.Click("RecordsButton", 1);
		g.Click("GoButton", 3);
		Assert.Equal("\"LEVEL 5\"", Row(g, "suiteNameText"));
		// Scores 210 down to 160 put BOARD11 to BOARD6 first to sixth, so ME at 155 is seventh;
		// the page starts at rank 3, putting ME on row 4.
		Assert.Equal("\"3.\"", Row(g, "rankText-0"));
		Assert.Equal("\"ME\"", Row(g, "nameText-4"));
		Assert.Equal("\"155\"", Row(g, "scoreText-4"));
		// Samples 40 frames; seeing ME's name both white and not white shows it flashing.
		var colours = Enumerable.Range(0, 40).Select(i => { g.Wait(1f / 60f); return g.Shown("RecordsDisplay/nameText-4")[0].Contains(" 1.00,1.00,1.00,1.00 "); }).ToList();
		Assert.Contains(true, colours);
		Assert.Contains(false, colours);
		Assert.Contains("levelname=Got recs for l5", g.Log);

		g.Click("RecordsScrollUpButton", 2);
		Assert.Equal("\"1.\"", Row(g, "rankText-0"));
		Assert.Equal("\"BOARD11\"", Row(g, "nameText-0"));
		g.Click("RecordsScrollDownButton", 2);
		Assert.Equal("\"4.\"", Row(g, "rankText-0"));
		Assert.Equal("\"90\"", Row(g, "scoreText-9"));
		Assert.Equal("\"\"", Row(g, "nameText-9"));
		g.Click("RecordsLevelUpButton", 2);
		Assert.Equal("\"LEVEL 6\"", Row(g, "suiteNameText"));
		Assert.Null(Row(g, "rankText-0"));
		g.Click("CloseRecordsButton", 1);
		Assert.Empty(g.Shown("RecordsDisplay/"));
		Assert.NotEmpty(g.Shown("MenuMaster/PlayMenu/GoButton"));

		Game.Online(false);
		g.Click("GoButton", 3);
		Assert.Equal("\"CAN'T REACH SERVER.\\nCHECK YOUR CONNECTION?\"", Row(g, "loadingText"));
	}
}
