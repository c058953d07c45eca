/*
 * Tints the TouchHere text and this object's sprite with the title manager's green when the scene
 * starts.
 */
using UnityEngine;

public class ControlBox : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
		TitleMaster tm = GameObject.Find("TitleMaster").GetComponent<TitleMaster>();
		TextMesh tx = GameObject.Find("TouchHere").GetComponent<TextMesh>();
		tx.color = tm.gGreen;
		GetComponent <SpriteRenderer>().color = tm.gGreen;

	}

}
