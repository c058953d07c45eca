/*
 * Erase button for name entry that deletes a letter only while selected. TurnOn toggles selection
 * through Switch, so repeated calls alternate between on and off.
 */
using UnityEngine;

public class EraseButton : Button {

	private NameEntry nm;
	
	// Use this for initialization
	protected override void Start () {
		isSelected = false;
		base.Start ();
		nm = GameObject.Find("NameEntry").GetComponent<NameEntry>();
	}
	
	protected override void GetClicked(){
		if(isSelected)
			nm.DeleteLetter();
	}
	
	public void TurnOn(){
		Switch();
	}
	
	void Update(){
		base.Update();
	}
}
