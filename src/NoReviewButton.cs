/*
 * Starts selected; a click goes to the play menu through mm.GoToMenu.
 */
using UnityEngine;

public class NoReviewButton : Button
{
	protected override void Start ()
	{
		isSelected = true;
		base.Start ();
	}

	protected override void GetClicked ()
	{
		mm.GoToMenu (MenuMaster.MENU_PLAY, true);
	}
}
