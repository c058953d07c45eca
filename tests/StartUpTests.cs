/*
 * Checks the start-up path: the logo comes first, then the name screen when no name is saved or
 * the title menu when one is. Offline, a no-connection menu appears whose retry holds until the
 * network returns and whose continue goes on to the title.
 */
using Xunit;

public class StartUpTests {
	[Fact]
	public void LogoTitleAndConnectionTestLeadToNameScreenOrTitleMenu() {
		using (var g = new Game()) {
			g.Wait(2);
			Assert.Contains(g.Shown("Logo"), l => l.Contains("sprite"));
			g.Wait(8);
			Assert.Contains(g.Shown("MenuMaster/NameMenu/NameEntry"), l => l != null);
			Assert.Contains(g.Shown("MenuMaster/NameMenu/EnterButton/Label"), l => l.Contains("\"ENTER\""));
			Assert.Contains(g.Shown("TitleMaster/Streamer"), l => l.Contains("sprite"));
			// Before a name is entered the title menu is not shown at all.
			Assert.Empty(g.Shown("MenuMaster/TitleMenu"));
		}
		using (var g = new Game("Username=PLAYER1\nCurrent Palette=1\n")) {
			g.Wait(10);
			foreach (string button in new[] { "PlayButton", "OptionsButton", "GoogleMenuButton" })
				Assert.Contains(g.Shown("MenuMaster/TitleMenu/" + button + "/Label"), l => l.Contains(" 0.00,1.00,0.00,1.00 "));
			Assert.Empty(g.Shown("MenuMaster/NameMenu"));
		}
	}

	[Fact]
	public void OfflineShowsNoConnectionMenuWithRetryAndContinue() {
		using (var g = new Game("Username=PLAYER1\nCurrent Palette=1\n", online: false)) {
			g.Wait(10);
			Assert.Contains(g.Shown("MenuMaster/NoConnectionMenu/NoConnectionText"), l => l.Contains(" 0.00,1.00,0.00,1.00 "));
			Assert.NotEmpty(g.Shown("MenuMaster/NoConnectionMenu/NoConnectionRetryButton"));
			// Retrying while still offline keeps the no-connection menu up.
			g.Click("NoConnectionRetryButton", 6);
			Assert.NotEmpty(g.Shown("MenuMaster/NoConnectionMenu/NoConnectionRetryButton"));
			Game.Online(true);
			g.Click("NoConnectionRetryButton", 3);
			Assert.NotEmpty(g.Shown("MenuMaster/TitleMenu/PlayButton"));
		}
		using (var g = new Game("Username=PLAYER1\n", online: false)) {
			g.Wait(10);
			g.Click("NoConnectionContinueButton", 1);
			Assert.NotEmpty(g.Shown("MenuMaster/TitleMenu/PlayButton"));
		}
	}
}
