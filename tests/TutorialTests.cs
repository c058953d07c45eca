/*
 * Plays the tutorial that a first play starts when Offered Tutorial is not saved. The test scripts
 * touches and holds and collects each distinct message shown, then checks that the tutorial ends
 * at the play menu and is marked as offered.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TutorialTests {
	[Fact]
	public void FirstPlayRunsTheEightStepsWithARetryThenThePlayMenu() {
		using var g = new Game("Username=LEARNER\n");
		g.Wait(10);
		g.Click("PlayButton", 3);
		Assert.Equal(3, Application.loadedLevel);
		Assert.NotEmpty(g.Shown("TouchHere"));
		TitleMaster tm = Game.Get<TitleMaster>("TitleMaster");
		var messages = new List<string>();
		// Records each new message while it is visible, in first-seen order, so repeats are kept
		// once.
		void Note() { if (tm.messageText.gameObject.activeSelf && !messages.Contains(tm.messageText.text)) messages.Add(tm.messageText.text); }

		foreach (float x in new[] { -1.5f, 1.5f, -1.5f, 1.5f, -1.5f }) { g.host.Touch(x, -3.5f); g.Wait(0.1f); Note(); }
		g.Wait(2.5f);
		Note();
		g.host.Release();
		g.Wait(0.5f);
		Note();
		g.host.Touch(1.5f, -3.5f);
		g.Wait(2.5f);
		Note();
		g.host.Release();
		g.Wait(0.5f);
		Note();
		g.Wait(3.5f);
		// Plays in one-second steps, at most 180, until scene 3 is left.
		for (int i = 0; i < 180 && Application.loadedLevel == 3; i++) { g.Play(1); Note(); }
		Assert.Equal(new[] { "DRAG LEFT/RIGHT IN THE BOX\nTO MOVE THE CURSOR" }, messages.GetRange(0, 1));
		Assert.Equal(1, Application.loadedLevel);
		Assert.Contains("TRY LIFTING YOUR FINGER", messages);
		Assert.Contains("DON'T LET GO YET!", messages);
		Assert.Contains("GLOWING PARTICLES\nARE WORTH 50 POINTS", messages);
		Assert.Contains("TRY JUMPING BETWEEN PARTICLES", messages);
		g.host.Release();
		g.Wait(6);
		Assert.NotEmpty(g.Shown("MenuMaster/PlayMenu/GoButton"));
		Assert.Contains(g.Shown("TitleMaster/MessageText"), l => l.EndsWith("\"PRESS GO TO START GAME\""));
		Assert.Contains("Offered Tutorial=1", g.Prefs);
	}
}
