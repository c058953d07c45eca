/*
 * A button that either starts the level or, while tm.showRecords is set, shows the saved best
 * score for the current level and mode and opens the records screen when clicked. Update polls tm
 * every frame and swaps between the two faces. showingRecord latches the current face, so each
 * swap runs once per change rather than every frame.
 */
using UnityEngine;

public class GoButton : Button
{
	bool showingRecord;
	int curMode;
	TextMesh bestText;

	void Start()
	{
		base.Start();
		bestText = GameObject.Find("BestText").GetComponent<TextMesh>();
		bestText.GetComponent<Renderer> ().sortingLayerName = "UI";
		bestText.gameObject.SetActive(false);
		// curMode caches tm.curMode so Update can tell when the mode changes while the record is
		// on screen.
		curMode = tm.curMode;
		bestText.gameObject.SetActive(true);
		bestText.text = "LEVEL " + (tm.curLevel+1).ToString ();
		bt.transform.Translate (Vector3.down * 0.2f);

	}

	protected override void GetClicked()
	{
		if (showingRecord)
		{
			mm.ToRecords ();
	

	 
		}
		else{
			tm.StartLevel ();
	

	 
		}

	}

	public void UpdateDisplayedScore()
	{
		// savedScores is indexed [level, mode]; e.g. level 2 in mode 1 reads savedScores[2, 1].
		bt.text = tm.savedScores [tm.curLevel, tm.curMode].ToString ();
		StartCoroutine(FlashWhite ());

	}

	public void UpdateLevelText()
	{
		bestText.text = "LEVEL " + (tm.curLevel+1).ToString ();
		StartCoroutine (FlashWhite ());
	}

	void Update()
	{
		base.Update ();

		if (bestText.color != bt.color)
			bestText.color = bt.color;

		if (tm.showRecords && !showingRecord)
		{
			showingRecord = true;
			bestText.gameObject.SetActive(true);

			bestText.text = "BEST:";
			UpdateDisplayedScore ();

			mm.DisplayInstruction(MenuMaster.INST_CHECKCOMPETISH, 1f);

		}
		if (showingRecord && curMode != tm.curMode)
		{
			UpdateDisplayedScore ();
			curMode = tm.curMode;
		}

		if (!tm.showRecords && showingRecord)
		{
			bt.text = "GO";
			showingRecord = false;
			UpdateLevelText ();
		}

	}

}
