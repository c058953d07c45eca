/*
 * Menu button that toggles the records view; it hides itself unless its stored unlock state is
 * unlocked, and GetUnlocked persists that state.
 */
using UnityEngine;

public class RecordsButton : Button {

	// Use this for initialization
	protected override void Start () {
		isSelected = false;
		base.Start ();

		if (tm.unlockableStates [TitleMaster.UL_RECORDSBUTTON] != TitleMaster.BS_UNLOCKED) {
			ShowSelf(false);
		}
	}

	protected override void GetUnlocked () {
		base.GetUnlocked ();

		tm.SetUnlockableState (TitleMaster.UL_RECORDSBUTTON, TitleMaster.BS_UNLOCKED);
	}

	protected override void GetClicked () {
		mm.SetInstructionState (MenuMaster.INST_PRESSSCORE, true);

		// Flips showRecords on each click, then lets the base click run before the follow-up
		// instruction is displayed.
		if (tm.showRecords) {
			tm.showRecords = false;
		} else {
			tm.showRecords = true;
		}
		base.GetClicked ();
		mm.DisplayInstruction (MenuMaster.INST_CHECKCOMPETISH, 2f);
	}
}
