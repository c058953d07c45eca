/*
 * A ring of level nodes whose selection sets the current level. Node unlocks live in
 * tm.unlockableStates, in one block of TitleMaster.NUM_LEVELS entries per mode. Choosing a node
 * calls tm.ChangeLevel, then refreshes the GoButton's score or level text. In normal mode, nodes
 * whose saved score is in the bonus band flash, and the lowest such level is announced once
 * buttons unlock. An alternate selection is kept in PlayerPrefs for flipping.
 */
using UnityEngine;
using System.Collections;

public class LevelNodeButton : NodeButton
{
	GoButton gb;
	int altSelection;

	void Start()
	{
		base.Start ();
		// base.Start must run first because SetSelection uses the nodes array it builds.
		SetSelection (tm.curLevel);
		gb = GameObject.Find ("GoButton").GetComponent<GoButton>();

		if (PlayerPrefs.HasKey ("Alt Level Selection"))
		{
			altSelection = PlayerPrefs.GetInt ("Alt Level Selection");
		}
		else
		{
			altSelection = 0;
		}
		SetFlipText ();
	}

	protected override bool ShouldIShow ()
	{
		// level select is 0, that simple.
		if (tm.unlockableStates [TitleMaster.UL_LEVELBUTTON] == TitleMaster.BS_UNLOCKED)
			return true;
		return false;
	}

	protected override void GetUnlocked ()
	{
		base.GetUnlocked ();
		tm.SetUnlockableState (TitleMaster.UL_LEVELBUTTON, TitleMaster.BS_UNLOCKED);
	}


	protected override void TellTitleMasterIUnlockedNode(int which)
	{
		// offset selects this mode's block; e.g. in mode 1 the write goes to UL_LEVELNODE1 + which
		// + NUM_LEVELS.
		int offset = tm.curMode * TitleMaster.NUM_LEVELS;
		tm.SetUnlockableState (TitleMaster.UL_LEVELNODE1+which + offset, TitleMaster.BS_UNLOCKED);
		SelectNode (which, false);
	}
	protected override void SetNodeLocks()
	{
		// 10 stands for "no bonus found"; the loop lowers it to the first flashing index.
		int firstBonusLevel = 10;
		for (int i = 0; i < nodeCount; i++) 
		{
			int offset = tm.curMode * TitleMaster.NUM_LEVELS;
			if (tm.unlockableStates [TitleMaster.UL_LEVELNODE1 + i + offset] == TitleMaster.BS_UNLOCKED)
				nodes [i].SetUnlock (true);
			else
				nodes [i].SetUnlock (false);

			if (tm.curMode == TitleMaster.MODE_NORM)
			{
				// A node flashes only if its score is at least ToUnlockNext(i) and below twice
				// that; e.g. with a threshold of 50, scores 50 to 99 flash.
				if (tm.savedScores [i, TitleMaster.MODE_NORM] >= tm.ToUnlockNext (i) * 2
				   || tm.savedScores [i, TitleMaster.MODE_NORM] < tm.ToUnlockNext (i))
				{
					nodes [i].SetBonusFlash (false);
				}
				else
				{
					nodes [i].SetBonusFlash (true);
					if (i < firstBonusLevel)
						firstBonusLevel= i;
				}
			}
			else
			{
				nodes [i].SetBonusFlash (false);
			}
	

		}
		if (firstBonusLevel < 10 && tm.unlockableStates[TitleMaster.UL_LEVELNODE3] == TitleMaster.BS_UNLOCKED)
			StartCoroutine (TeaseBonus (firstBonusLevel));
	}

	IEnumerator TeaseBonus(int which)
	{
		
		yield return new WaitForSeconds (0.1f);
		// Holds the message back while mm.lockButtons is set.
		while(mm.lockButtons)
			yield return null;
		tm.DisplayMessageDelay("LEVEL "+ (which+1) + " HAS A BONUS FOR YOU", 3f, new Vector3(0f, 4.2f), 5f);
	}

	public void SetFlipMode()
	{
		// Swaps the current selection with the stored alternate and saves the new alternate, so
		// repeated flips toggle between two levels.
		int temp = altSelection;
		altSelection = selected;
		PlayerPrefs.SetInt ("Alt Level Selection", altSelection);
		SetNodeLocks ();
		SelectNode (temp, false);
		FlashWhite ();
		StartCoroutine (FlashNodesWhite ());
		SetFlipText ();

	}

	void SetFlipText()
	{
		if (tm.curMode == TitleMaster.MODE_NORM)
		{
			bt.text = "SET\nLEVEL";
			bt.fontSize = 60;
		}
		else
		{
			bt.text = "SET LEVEL\n(FLIP)";

			bt.fontSize = 50;
		}
	}

	protected override void DoSelection()
	{
		tm.ChangeLevel (selected);

		if (tm.showRecords)
		{
			gb.UpdateDisplayedScore();
		}
		else
		{
			gb.UpdateLevelText ();
		}
	}

	void Update()
	{
		base.Update ();
	}
}
