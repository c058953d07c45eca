/*
 * Starts play when clicked, but the very first click records that the tutorial was offered and
 * starts the tutorial after the menu scroll instead.
 */
using UnityEngine;

public class PlayButton : Button {
	
	// Use this for initialization
	protected override void Start () {
		isSelected = true;
		base.Start ();
	}
	
	protected override void GetClicked () {
		sound.Play ();
	
		if(PlayerPrefs.HasKey("Offered Tutorial")) {
			mm.GoToPlayScreen ();
		} else {
			PlayerPrefs.SetInt ("Offered Tutorial", 1);
			tm.StartCoroutine (tm.StartTutorialAfterMenuScroll ());
		}
	}
}
