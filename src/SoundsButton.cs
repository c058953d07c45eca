/*
 * Toggle button that shows and flips the stored sound setting, defaulting new players to sound on.
 */
using UnityEngine;

public class SoundsButton : Button {

	// Use this for initialization
	protected override void Start () {
		if (!PlayerPrefs.HasKey ("Sound On")) {
			// for new users
			PlayerPrefs.SetInt ("Sound On", 1);
		}
		if (PlayerPrefs.GetInt ("Sound On") == 1) {
			isSelected = true;
		} else {
			isSelected = false;
		}

		base.Start ();

		if (isSelected) {
			bt.text = "SOUND\nON";
		} else {
			bt.text = "SOUND\nOFF";
		}
	}

	protected override void GetClicked () {
		// The stored preference, not the label text, decides which way the toggle goes.
		if (PlayerPrefs.GetInt ("Sound On") == 1) {
			bt.text = "SOUND\nOFF";
			tm.SetSound (false);
		} else {
			bt.text = "SOUND\nON";
			tm.SetSound (true);
		}

		base.GetClicked ();
	}
}
