/*
 * Button that starts selected and, when clicked, asks MenuMaster to go back to the title.
 */
using UnityEngine;

public class BackToTitleMenuButton : Button {

	// Use this for initialization
	protected override void Start () {
		isSelected = true;
		base.Start ();
	}
	
	protected override void GetClicked(){
		
		mm.BackToTitle();

	}
}
