/*
 * Exercises the remove-ads purchase, the restore and the offline refusal, then Play Games sign-in,
 * sign-out and achievement reports. Each outcome is read from the message text, the prefs and the
 * log.
 */
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;

public class StoreAndPlayGamesTests {
	static string Message(Game g) => string.Join("|", g.Shown("TitleMaster/MessageText"));

	[Fact]
	public void RemoveAdsAndRestoreAnswerUnpaidAndOfflineSaysNoConnection() {
		using (var g = new Game("Username=BUYER\nNext Ad=0\nOffered Tutorial=1\n")) {
			g.Wait(10);
			g.Click("OptionsButton", 1);
			g.Click("RemoveAdsButton", 1);
			Assert.NotEmpty(g.Shown("MenuMaster/RemoveAdsMenu/RemoveAdsText"));
			// The purchase is not paid, so after the wait the failure message shows and the title
			// menu returns.
			Assert.Contains("Store: purchase of remove_ads_item_id not paid", g.Log);
			g.Wait(10);
			Assert.Contains("COULDN'T REMOVE ADS.\\nTRY AGAIN LATER.", Message(g));
			Assert.NotEmpty(g.Shown("MenuMaster/TitleMenu/PlayButton"));
			g.Click("OptionsButton", 1);
			g.Click("RestorePurchasesButton", 11);
			Assert.Contains("Store: no purchases to restore", g.Log);
			Assert.NotEmpty(g.Shown("MenuMaster/TitleMenu/PlayButton"));

			g.Click("OptionsButton", 1);
			g.Click("RemoveAdsButton", 1);
			// Granting the item while the purchase screen is open counts as success, and the game
			// restarts through its logo.
			StoreInventory.GiveItem("remove_ads_item_id", 1);
			g.Wait(0.5f);
			Assert.Contains("SUCCESS! RESTARTING GAME", Message(g));
			g.Wait(2);
			Assert.NotEmpty(g.Shown("Logo"));
			g.Wait(10);
			g.Click("OptionsButton", 1);
			Assert.Empty(g.Shown("MenuMaster/OptionsMenu/RemoveAdsButton"));
			Assert.Empty(g.Shown("MenuMaster/OptionsMenu/RestorePurchasesButton"));
			g.Click("BackToTitleMenuButton", 1);
			g.Click("PlayButton", 1);
			g.Click("GoButton", 1);
			// The save began with Next Ad=0, which in the level test precedes an advert, so no
			// advert here shows the ads are gone.
			Assert.DoesNotContain("Advertisement shown", g.Log);
		}
		using (var g = new Game("Username=BUYER\n", online: false)) {
			g.Wait(10);
			g.Click("NoConnectionContinueButton", 2);
			g.Click("OptionsButton", 1);
			g.Click("RemoveAdsButton");
			// Offline, the purchase is refused at once with a no-connection message.
			Assert.Contains("NO CONNECTION. TRY AGAIN LATER.", Message(g));
		}
	}

	[Fact]
	public void PlayGamesSignsInOnceSignsOutAndReportsUnlocks() {
		using var g = new Game("Username=SOCIAL\nOffered Tutorial=1\nUnlockable State 19=1\nUnlockable State 21=1\nUnlockable State 22=2\n");
		g.Wait(10);
		Assert.Contains("Play Games: signed in", g.Log);
		Assert.Contains("Google Logged In=1", g.Prefs);
		// Visiting the play menu reports ACHIEVEMENT_ID_2 and lowers state 22 from its pending 2
		// to 1.
		g.Click("PlayButton", 5);
		Assert.Contains("achievement ACHIEVEMENT_ID_2 reported", g.Log);
		Assert.Contains("Unlockable State 22=1", g.Prefs);
		g.Click("BackToTitleMenuButton", 1);
		g.Click("GoogleMenuButton", 1);
		g.Click("GoogleSignInButton", 1);
		Assert.Contains("SIGNED OUT\\n(ACHIEVEMENTS OFF)", Message(g));
		g.Click("GoogleAchievementsButton");
		Assert.Contains("PLEASE SIGN IN\\nTO ENABLE ACHIEVEMENTS", Message(g));
		g.Click("GoogleSignInButton", 1);
		Assert.Contains("SIGNED IN\\n(ACHIEVEMENTS ON)", Message(g));
		Assert.Contains(g.Shown("MenuMaster/GoogleMenu/GoogleSignInButton/Label"), l => l.EndsWith("\"SIGN\\nOUT\""));
		// Signing back in reports ACHIEVEMENT_ID_1, and the achievements list then holds both ids
		// in the order they were reported.
		Assert.Contains("achievement ACHIEVEMENT_ID_1 reported", g.Log);
		g.Click("GoogleAchievementsButton");
		Assert.Contains("Play Games achievements: ACHIEVEMENT_ID_2, ACHIEVEMENT_ID_1", g.Log);
	}
}
