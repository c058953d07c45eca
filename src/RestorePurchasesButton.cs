/*
 * Button that restores earlier purchases when connected and removes itself at start when ads are
 * already disabled.
 */
using UnityEngine;

public class RestorePurchasesButton : Button {

	// Use this for initialization
	protected override void Start () {
		isSelected = true;
		base.Start ();

		if (tm.iap.enableAds == false) {
			Destroy (this.gameObject);
		}
	}

	protected override void GetClicked () {
		// Any value other than 1 counts as offline.
		if (tm.sm.isInternetConnected != 1) {
			tm.DisplayMessage ("NO CONNECTION. TRY AGAIN LATER.", 2, new Vector3 (0, -4, 0));
		} else {
			tm.iap.RestorePurchases ();
		}
	}
}
