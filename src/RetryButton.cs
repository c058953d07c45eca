/*
 * Death-menu button that restarts the level, optionally after an ad, or unpauses the game once
 * ActAsResume has relabelled it. SwitchPlaces swaps its position and scale with the back-to-title
 * button.
 */
using UnityEngine;
using System.Collections;

public class RetryButton : Button {

	private bool resetting;
	private bool showAd;
	private bool resume;
	bool justUnlocked;
	private BackToTitleButton bttb;

	// Use this for initialization
	protected override void Start () {
		bttb = GameObject.Find ("BackToTitleButton").GetComponent<BackToTitleButton> ();
		base.Start ();
		showAd = false;
	}

	public void SetToShowAd (bool settoshow) {
		if (settoshow) {
			showAd = true;
		} else {
			showAd = false;
		}
	}

	/// <summary>
	/// True moves this button to the small upper slot and back-to-title to the large lower one,
	/// cancels any pending ad, and deactivates this button while the level button is still locked.
	/// </summary>
	public void SwitchPlaces (bool swit) {
		if (swit) {
			transform.localPosition = new Vector3 (0, 0.5f);
			transform.localScale = new Vector3 (0.15f, 0.15f);
			bttb.transform.localPosition = new Vector3 (0, -2.5f);
			bttb.transform.localScale = new Vector3 (0.4f, 0.4f);
			justUnlocked = true;
			SetToShowAd (false);

			if (tm.unlockableStates [TitleMaster.UL_LEVELBUTTON] != TitleMaster.BS_UNLOCKED) {
				gameObject.SetActive (false);
			}
		} else {
			transform.localPosition = new Vector3 (0, -2.5f);
			transform.localScale = new Vector3 (0.4f, 0.4f);
			bttb.transform.localPosition = new Vector3 (0, 0.5f);
			bttb.transform.localScale = new Vector3 (0.15f, 0.15f);
			justUnlocked = false;
		}
	}

	public void ActAsResume () {
		bt.characterSize = 0.07f;
		bt.text = "RESUME";
		resume = true;
		bttb.SetToRemoveAds (false);
	}

	protected override void GetClicked () {
		if (resume) {
			// Restores the retry label so the next click restarts instead of resuming.
			bt.characterSize = 0.07f;
			bt.text = "RETRY";
			resume = false;
			LevelMaster lm = GameObject.Find ("LevelMaster").GetComponent<LevelMaster> ();
			lm.PauseGame (false);
		} else {
			StartCoroutine (TellLMToStartLevel ());
		}
	}

	/// <summary>
	/// When an ad is due, the score reset starts and the ad shows 0.2 seconds later; showAd and the
	/// ad count are cleared only after the level has started.
	/// </summary>
	private IEnumerator TellLMToStartLevel () {
		if (showAd) {
			tm.StartCoroutine (tm.ResetScore ());
			yield return new WaitForSeconds (0.2f);
			tm.adm.ShowAd ();
		}
		LevelMaster lm = GameObject.Find ("LevelMaster").GetComponent<LevelMaster> ();
		lm.HideDeathMenu (showAd);
		yield return new WaitForSeconds (0.5f);
		lm.StartLevel ();

		// analytics
		tm.sm.analyticsNumAttempts++;
		if (showAd) {
			tm.sm.analyticsAdsWatched++;
			SetToShowAd (false);
			tm.adm.ResetAdCount ();
		}
	}
}
