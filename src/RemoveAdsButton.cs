/*
 * Button that asks the purchase component to remove ads when connected; it destroys itself at
 * start if ads are already disabled.
 */
using UnityEngine;

public class RemoveAdsButton : Button {
	
	// Use this for initialization
	protected override void Start () {
		isSelected = true;
		base.Start ();

		if (tm.iap.enableAds == false) {
			Destroy (this.gameObject);
		}
	}

	protected override void GetClicked () {
		if (tm.sm.isInternetConnected != 1) {
			tm.DisplayMessage ("NO CONNECTION. TRY AGAIN LATER.", 2, new Vector3 (0, -4, 0));
		} else {
			tm.iap.RemoveAds ();
		}
	}
}
