using UnityEngine;

public class RecordsChangeLevelButton : Button {
	// -1 is down, 1 is up
	public int direction;

	// Use this for initialization
	protected override void Start () {
		isSelected = true;
		base.Start ();
	}

	protected override void GetClicked () {
		// RecordsDisplay is looked up by name on every click. direction is passed through
		// unchanged.
		GameObject.Find ("RecordsDisplay").GetComponent<RecordsDisplay> ().SwitchLevel (direction);
	}
}
