/*
 * Pauses a running level and checks that a phrase stops moving and that the pause menu relabels
 * its buttons. Resuming must then move the phrase on.
 */
using UnityEngine;
using Xunit;

public class PauseTests {
	[Fact]
	public void PauseHoldsTheLevelAndResumeLetsItGoOn() {
		using var g = new Game("Username=PAUSER\nOffered Tutorial=1\n");
		g.Wait(10);
		g.Click("PlayButton", 2);
		g.Click("GoButton", 5.5f);
		g.host.Touch(0f, -3.5f);
		g.Wait(0.5f);
		g.host.Release();
		PhraseHolder phrase = UnityEngine.Object.FindObjectsOfType<PhraseHolder>()[0];
		g.Click("PauseButton", 1);
		Assert.Contains(g.Shown("PauseMenu/RetryButton/Label"), l => l.EndsWith("\"RESUME\""));
		Assert.Contains(g.Shown("PauseMenu/BackToTitleButton/Label"), l => l.EndsWith("\"LEVEL\\nSELECT\""));
		float y = phrase.transform.position.y;
		g.Wait(3);
		Assert.Equal(y, phrase.transform.position.y);
		g.Click("RetryButton", 0.5f);
		// Within the half second after resume the phrase must drop by more than 0.5.
		Assert.True(phrase.transform.position.y < y - 0.5f);
		Assert.False(Game.Get<LevelMaster>("LevelMaster").paused);
		Assert.Contains(g.Shown("PauseMenu/RetryButton/Label"), l => l.EndsWith("\"RETRY\""));
	}
}
