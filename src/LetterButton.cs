using UnityEngine;

/// <summary>
/// Keyboard key that adds its letter to the name entry.
/// </summary>
public class LetterButton : Button {

	public string letter;
	NameEntry nm;
	// Use this for initialization
	void Start () 
	{
		base.Start ();
		// The letter comes from the button's own label, so setting the label in the scene sets
		// which letter the key types.
		letter = bt.text;
		nm = GameObject.Find ("NameEntry").GetComponent<NameEntry>();
		bt.characterSize = 0.2f;
	}
	
	protected override void GetClicked()
	{
		nm.AddLetter (letter);
	}
	// Update is called once per frame
	void Update () 
	{
		base.Update ();
	}
}
