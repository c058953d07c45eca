/*
 * Covers the name, options and clear-data screens. A name is refused when it is too short, rude or
 * already taken, and is saved once accepted. The sound setting outlives a restart through the
 * saved prefs, and clearing data wipes progress while keeping the name.
 */
using UnityEngine;
using Xunit;

public class MenuTests {
	/// <summary>
	/// Joins every shown message line with a bar so one Contains call checks them all; when nothing
	/// is shown the result is an empty string.
	/// </summary>
	static string Message(Game g) => string.Join("|", g.Shown("TitleMaster/MessageText"));

	[Fact]
	public void NameEntryTypesErasesChecksAndPostsTheName() {
		using var g = new Game();
		g.Wait(10);
		g.Click("A"); g.Click("B");
		g.Click("EnterButton");
		Assert.Contains("PICK SOMETHING\\nLONGER, PLEASE", Message(g));
		g.Click("EraseButton");
		// Erase removed only B, leaving A; the expected text has eight letters and no H, so the
		// eighth key is expected to be dropped.
		foreach (string key in new[] { "S", "S", "C", "D", "E", "F", "G", "H" }) g.Click(key, 0.1f);
		Assert.Contains(g.Shown("MenuMaster/NameMenu/NameEntry"), l => l.EndsWith("\"ASSCDEFG\""));
		g.Click("EnterButton");
		Assert.Contains("DON'T BE RUDE", Message(g));
		// Six erases cut ASSCDEFG back to AS before Q is added.
		for (int i = 0; i < 6; i++) g.Click("EraseButton", 0.1f);
		g.Click("Q", 1.5f);
		Assert.Contains(g.Shown("MenuMaster/NameMenu/NameEntry"), l => l.EndsWith("\"ASQ\""));
		g.Click("EnterButton", 2);
		Assert.Contains("Username=ASQ", g.Prefs);
		Assert.NotEmpty(g.Shown("MenuMaster/TitleMenu/PlayButton"));
	}

	[Fact]
	public void NameEntryRefusesATakenNameAndGoesOfflineWhenTheServerIsGone() {
		using (var g = new Game()) {
			g.Wait(10);
			foreach (string key in new[] { "T", "A", "K", "E", "N" }) g.Click(key, 0.1f);
			g.Click("EnterButton", 2);
		}
		// This fresh Game starts with empty prefs, yet the name from the first run is refused, so
		// taken names outlive each Game.
		using (var g = new Game()) {
			g.Wait(10);
			foreach (string key in new[] { "T", "A", "K", "E", "N" }) g.Click(key, 0.1f);
			g.Click("EnterButton", 2);
			Assert.Contains("THAT NAME\\nALREADY EXISTS", Message(g));
			Assert.DoesNotContain("Username", g.Prefs);
			g.Click("S", 0.1f);
			Game.Online(false);
			g.Click("EnterButton", 2);
			Assert.NotEmpty(g.Shown("MenuMaster/NoConnectionMenu/NoConnectionRetryButton"));
		}
	}

	[Fact]
	public void OptionsSwitchSoundAndClearDataKeepsTheName() {
		const string save = "Username=KEEPER\nCurrent Level=3\nCurrent Palette=2\nCurrent SPalette=1\nCurrent Mode=1\nLevelScore 0 0=300\nUnlockable State 21=1\n";
		string kept;
		using (var g = new Game(save)) {
			g.Wait(10);
			g.Click("OptionsButton", 1);
			g.Click("SoundsButton");
			Assert.Contains(g.Shown("MenuMaster/OptionsMenu/SoundsButton/Label"), l => l.EndsWith("\"SOUND\\nOFF\""));
			Assert.Equal(0f, AudioListener.volume);
			g.Click("BackToTitleMenuButton", 1);
			Assert.NotEmpty(g.Shown("MenuMaster/TitleMenu/PlayButton"));
			// The prefs of this run seed the next one, which shows that sound off was saved.
			kept = g.Prefs;
		}
		using (var g = new Game(kept)) {
			g.Wait(10);
			Assert.Equal(0f, AudioListener.volume);
			g.Click("OptionsButton", 1);
			Assert.Contains(g.Shown("MenuMaster/OptionsMenu/SoundsButton/Label"), l => l.EndsWith("\"SOUND\\nOFF\""));
			g.Click("ClearDataButton");
			g.Click("NoClearButton", 1);
			Assert.NotEmpty(g.Shown("MenuMaster/TitleMenu/PlayButton"));
			g.Click("OptionsButton", 1);
			g.Click("ClearDataButton");
			g.Click("YesClearButton", 4);
			Assert.NotEmpty(g.Shown("MenuMaster/TitleMenu/PlayButton"));
			Assert.Contains("Username=KEEPER", g.Prefs);
			foreach (string gone in new[] { "Current Level", "Current Palette", "Current Mode", "LevelScore", "Unlockable State 21" })
				Assert.DoesNotContain(gone, g.Prefs);
		}
		// This run starts with no saved name and offline, and clearing data still leaves no
		// Username behind.
		using (var g = new Game(online: false)) {
			g.Wait(10);
			g.Click("NoConnectionContinueButton", 3);
			g.Click("OptionsButton", 1);
			g.Click("ClearDataButton");
			g.Click("YesClearButton", 4);
			Assert.DoesNotContain("Username", g.Prefs);
		}
	}
}
