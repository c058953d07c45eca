/*
 * Button that starts selected and opens the clear-data menu through MenuMaster when clicked.
 */
using UnityEngine;

public class ClearDataButton : Button {

	// Use this for initialization
	protected override void Start () {
		isSelected = true;
		base.Start ();
	}
	
	protected override void GetClicked(){
		mm.GoToMenu(MenuMaster.MENU_CLEAR,true);
	}
}
