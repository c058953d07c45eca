/*
 * Confirm button that starts TitleMaster's data-clearing coroutine when clicked.
 */
using UnityEngine;

public class YesClearButton : Button {
	
	// Use this for initialization
	protected override void Start () {
		isSelected = true;
		base.Start ();
	}

	protected override void GetClicked () {
		tm.StartCoroutine (tm.ClearData ());
	}
}
