/*
 * Starts selected and, when clicked, runs mm.TestConnection as a coroutine on mm.
 */
using UnityEngine;

public class NoConnectionRetryButton : Button
{
	protected override void Start ()
	{
		isSelected = true;
		base.Start ();
	}
	
	protected override void GetClicked ()
	{
		mm.StartCoroutine (mm.TestConnection ());
	}
}
