using UnityEngine;

/// <summary>
/// Dial for choosing the music. Flag 26 shows the dial, and the node flags start at 27.
/// </summary>
public class MusicNodeButton : NodeButton
{
	void Start()
	{
		base.Start ();
		// Starts on the sound palette now in use.
		SetSelection (tm.curSPalette);
	}

	protected override bool ShouldIShow ()
	{
		if (tm.unlockableStates [26] == 1)
			return true;
		return false;
	}

	protected override void GetUnlocked ()
	{
		base.GetUnlocked ();
		tm.SetUnlockableState (26, 1);
	}

	protected override void TellTitleMasterIUnlockedNode(int which)
	{
		tm.SetUnlockableState (27+ which, 1);
	}
	protected override void SetNodeLocks()
	{
		for (int i = 0; i < nodeCount; i++)
		{
			if (tm.unlockableStates [27 + i] == 1)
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
