/*
 * Starts selected; a click returns to the title menu through mm.GoToMenu.
 */
using UnityEngine;

public class NoClearButton : Button
{
	protected override void Start ()
	{
		isSelected = true;
		base.Start ();
	}

	protected override void GetClicked ()
	{
		mm.GoToMenu (MenuMaster.MENU_TITLE, true);
	}
}
