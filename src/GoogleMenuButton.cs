/*
 * Opens the Google menu when clicked; on any platform but Android the button destroys its own
 * object at start.
 */
using UnityEngine;

public class GoogleMenuButton : Button
{
	protected override void Start ()
	{
		isSelected = true;
		if (Application.platform != RuntimePlatform.Android)
		{
			Destroy(gameObject);
		}
		base.Start ();
	}
	protected override void GetClicked ()
	{
		mm.GoToMenu (MenuMaster.MENU_GOOGLE, false);
	}


}
