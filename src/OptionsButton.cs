/*
 * Always-selected button whose click opens the options menu through mm, skipping the base click
 * handling.
 */
using UnityEngine;

public class OptionsButton : Button {
	// Use this for initialization
	protected override void Start () {
        isSelected = true;

        base.Start();
    }

    protected override void GetClicked() {
        mm.GoToMenu(MenuMaster.MENU_OPTIONS, false);
    }
}
