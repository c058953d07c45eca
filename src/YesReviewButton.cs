/*
 * Confirm button that opens the store page for the current platform, then returns to the play
 * menu.
 */
using UnityEngine;

public class YesReviewButton : Button {

	// Use this for initialization
	protected override void Start () {
		isSelected = true;
		base.Start ();
	}
	
	protected override void GetClicked () {
		// open to app store
		if (Application.platform == RuntimePlatform.Android) {
			Application.OpenURL ("market://details?id=com.example.orbitgame");
		} 
		// Other platforms open nothing but still return to the menu.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			Application.OpenURL ("itms-apps://www.appstore.com/app/id0000000000");
		}
		mm.GoToMenu (MenuMaster.MENU_PLAY, true);
	}
}
