using UnityEngine;

public class RecordsScrollButton : Button {
	// -1 is down, 1 is up
	public int direction;

	// Use this for initialization
	protected override void Start () {
		isSelected = true;
		base.Start ();
	}

	protected override void GetClicked () {
		// Looked up by name per click. direction, -1 or 1, is forwarded as-is.
		GameObject.Find ("RecordsDisplay").GetComponent<RecordsDisplay>().ScrollRecords (direction);
	}
}
