/*
 * Confirm button for name entry. It starts unselected and submits the entry on click; TurnOn
 * toggles selection through Switch, so a second call turns it back off.
 */
using UnityEngine;

public class EnterButton : Button {

	private NameEntry nm;
	
	// Use this for initialization
	protected override void Start () {
		isSelected = false;
		base.Start ();
		nm = GameObject.Find("NameEntry").GetComponent<NameEntry>();
	}
	
	protected override void GetClicked(){
		nm.TryEntry();
	}
	
	public void TurnOn(){
		Switch();
	}
	
	void Update(){
		base.Update();
	}
}
