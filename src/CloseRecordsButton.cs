/*
 * Button that starts selected; on click it closes the records display found by name and returns
 * the menu to the play screen.
 */
using UnityEngine;

public class CloseRecordsButton : Button {

	// Use this for initialization
	protected override void Start () {
		isSelected = true;
		base.Start ();
	}

	
	protected override void GetClicked(){
		
		GameObject.Find("RecordsDisplay").GetComponent<RecordsDisplay>().CloseRecords();
		
		mm.GoToMenu(MenuMaster.MENU_PLAY,true);
	}
}
