/*
 * A node ring whose selection picks the sound through tm.ChangeSound, starting on tm.curSPalette.
 * The button's own unlock uses the single UL_MUSICBUTTON entry. Each node's unlock uses
 * UL_MUSICNODE1 plus its index, with no per-mode offset.
 */
using UnityEngine;

public class MusicNodeButton : NodeButton
{
	void Start()
	{
		base.Start ();
		SetSelection (tm.curSPalette);
	}

	protected override bool ShouldIShow ()
	{
		if (tm.unlockableStates [TitleMaster.UL_MUSICBUTTON] == TitleMaster.BS_UNLOCKED)
			return true;
		return false;
	}

	protected override void GetUnlocked ()
	{
		base.GetUnlocked ();
		tm.SetUnlockableState (TitleMaster.UL_MUSICBUTTON, TitleMaster.BS_UNLOCKED);
	}

	protected override void TellTitleMasterIUnlockedNode(int which)
	{
		// Unlike the level ring, this does not select the node after recording the unlock.
		tm.SetUnlockableState (TitleMaster.UL_MUSICNODE1+ which, TitleMaster.BS_UNLOCKED);
	}
	protected override void SetNodeLocks()
	{
		for (int i = 0; i < nodeCount; i++)
		{
			if (tm.unlockableStates [TitleMaster.UL_MUSICNODE1 + i] == TitleMaster.BS_UNLOCKED)
				nodes [i].SetUnlock (true);
			else
				nodes [i].SetUnlock (false);
		}
	}

	protected override void DoSelection()
	{
		tm.ChangeSound (selected);
	}

	void Update()
	{
		base.Update ();
	}
}
