using UnityEngine;
using System.Collections;

/// <summary>
/// Leaderboard window showing SCORE_LINECOUNT rows per page for one level and mode. Data is fetched
/// in the chain count, then rank, then page, and the player's own row flashes on the beat.
/// </summary>
public class RecordsDisplay : MonoBehaviour {
	
	//HOW MANY TO SEE?
	public const int SCORE_LINECOUNT = 10;
	
	//Some references.
	private TitleMaster tm;
	public GameObject BaseGUIText;
	
	//Creating one big array with the texts in them. I think that's how it goes.
	private TextMesh loadingText;
	private TextMesh suitenameText;
	private TextMesh[] scoreText;
	private TextMesh[] rankText;
	private TextMesh[] nameText;
	
	//Utility vars.
	public int offset;
	public int rowCount;
	
	private bool currentlyDisplaying;
	
	//Are we rockin' or are we cool?
	public bool windowOpen = false;

	//cur level?
	private int curLevelViewing;
	//Normal or flip?
	private int curModeViewing;

	//WHERE THEY AT?
	public int rank;
	
	//Server info.
	private string highscoreURL = "http://highscores.example/game/display.php";
	private string rankURL = "http://highscores.example/game/grabrank.php";
	private string countURL = "http://highscores.example/game/countrows.php";
	
	//Start
	void Start () {
		
		//Set up references for scores and stuff.
		tm = GameObject.Find("TitleMaster").GetComponent<TitleMaster>();
		
		//Loading display.
		GameObject curText = (GameObject) Instantiate(BaseGUIText,new Vector2(0,1),Quaternion.identity);
		loadingText = curText.GetComponent<TextMesh>();
		loadingText.anchor = TextAnchor.MiddleCenter;
		loadingText.alignment = TextAlignment.Center;
		loadingText.color = tm.gGreen;
		loadingText.text = "LOADING...";
		loadingText.GetComponent<Renderer>().sortingLayerName = "UI";
		loadingText.GetComponent<Renderer>().sortingOrder = 1;
		loadingText.name = "loadingText";
		loadingText.transform.parent = transform;
		loadingText.gameObject.SetActive(false);
		
		
		//Suite name display.
		curText = (GameObject) Instantiate(BaseGUIText,new Vector2(0,-2),Quaternion.identity);
		suitenameText = curText.GetComponent<TextMesh>();
		suitenameText.anchor = TextAnchor.MiddleCenter;
		suitenameText.fontSize += 10;
		suitenameText.alignment = TextAlignment.Center;
		suitenameText.name = "suiteNameText";
		suitenameText.transform.parent = transform;
		suitenameText.color = tm.gGreen;
		suitenameText.GetComponent<Renderer>().sortingLayerName = "UI";
		suitenameText.GetComponent<Renderer>().sortingOrder = 1;
		
		// Parallel arrays indexed by visible line. HideScoreText and GetTopScores index all three
		// up to SCORE_LINECOUNT.
		scoreText = new TextMesh[SCORE_LINECOUNT];
		nameText = new TextMesh[SCORE_LINECOUNT];
		rankText = new TextMesh[SCORE_LINECOUNT];
		
		//Size determined by window size.
		float beginingPosition;
		float padding;
		if (Camera.main.orthographicSize == 22) {
			beginingPosition = 3;
			padding = 0.435f;
		}
		else {
			beginingPosition = 3;
			padding = 0.435f;
		}
		
		//Vectors.
		Vector2 postop = new Vector2(-1.75f,beginingPosition);
		Vector2 postop2 = new Vector2(2f,beginingPosition);
		Vector2 postop3 = new Vector2(0,beginingPosition);
		
		for (int i = 0; i < SCORE_LINECOUNT; ++i) {
			curText = (GameObject) Instantiate(BaseGUIText,postop2,Quaternion.identity);
			scoreText[i] = curText.GetComponent<TextMesh>();
			scoreText[i].anchor = TextAnchor.MiddleRight;
			scoreText[i].text = null;
			scoreText[i].name = "scoreText-" + i;
			scoreText[i].GetComponent<Renderer>().sortingLayerName = "UI";
			scoreText[i].GetComponent<Renderer>().sortingOrder = 1;
			scoreText[i].transform.parent = transform;
			
			//.
			curText = (GameObject) Instantiate(BaseGUIText,postop3,Quaternion.identity);
			nameText[i] = curText.GetComponent<TextMesh>();
			nameText[i].text = null;
			nameText[i].name = "nameText-" + i;
			nameText[i].GetComponent<Renderer>().sortingLayerName = "UI";
			nameText[i].GetComponent<Renderer>().sortingOrder = 1;
			nameText[i].transform.parent = transform;
			
			//R
			curText = (GameObject) Instantiate(BaseGUIText,postop,Quaternion.identity);
			rankText[i] = curText.GetComponent<TextMesh>();
			rankText[i].anchor = TextAnchor.MiddleLeft;
			rankText[i].text = null;
			rankText[i].name = "rankText-" + i;
			rankText[i].GetComponent<Renderer>().sortingLayerName = "UI";
			rankText[i].GetComponent<Renderer>().sortingOrder = 1;
			rankText[i].transform.parent = transform;
			
			//Sets the color.
			scoreText[i].color = tm.gGreen;
			nameText[i].color = tm.gGreen;
			rankText[i].color = tm.gGreen;
			
			//Subsequent ones are moved to a lower position on the console.
			postop -= new Vector2(0,padding);
			postop2 -= new Vector2(0,padding);
			postop3 -= new Vector2(0,padding);
		}
	}
	
	//HELPER TO CONVERT A LEVEL NAME INTO THE LOCAL SERVER NAMING SCHEME
	private string ConvertLevelName (int num) {
		//Start with 1.
		string final = "l" + (num+1).ToString();
		//If we're in mode 2, add "f".
		if (curModeViewing == TitleMaster.MODE_FLIP) {
			final += "f";
		}
		//wakka wakka wak
		return final;
	}
	//HELPER FOR UPDATING LEVEL NAME
	private void UpdateLevelNameDisplay(int levelnum) {
		// A null string concatenates as nothing, so normal mode reads just "LEVEL n".
		string flipString = null;
		if (curModeViewing == TitleMaster.MODE_FLIP) {
			flipString = " (FLIP)";
		}
		suitenameText.text = "LEVEL " + (levelnum+1).ToString() + flipString;
		suitenameText.color = tm.gGreen;
		suitenameText.gameObject.SetActive(true);
	}
	
	//SCROLLLLLLLLLING
	public void ScrollRecords (int direction) {
		// Does nothing on the first page going back, on the last page going forward, or when every
		// row fits on one page. With rowCount 25, the offsets visited are 0, 10, then 15 after the
		// clamp.
		if (direction < 0 && offset == 0 || direction > 0 && offset == rowCount-SCORE_LINECOUNT || rowCount < SCORE_LINECOUNT) {
			//Do nothing, full scroll around.
		}
		//If we can reach the server AND there's actual stuff to see - damn straight, put it right there.
		else if (!tm.sm.cantReachServer) {
			HideScoreText();
			offset += (direction * SCORE_LINECOUNT);
			//Keep offset within a certain range.
			offset = Mathf.Clamp (offset,0,(rowCount - SCORE_LINECOUNT));
			ReloadScores();
		}
	}
	
	//Level switchey.
	public void SwitchLevel (int direction) {
		//If the browser was waiting for an old process to finish, stop that nonsense.
		StopAllCoroutines();
		
		//Actually change the values.
		curLevelViewing += direction;
		int maxMode = 0;
		//If we're all the way in mode 2, let the choosing be there!
		if (tm.unlockableStates[TitleMaster.UL_FLIPMODEBUTTON] == TitleMaster.BS_UNLOCKED) {
			maxMode = 1;
		}
		//Flip back around.
		if (curLevelViewing < 0) {
			curLevelViewing = TitleMaster.NUM_LEVELS - 1;
			curModeViewing = maxMode - curModeViewing;
		}
		if (curLevelViewing == TitleMaster.NUM_LEVELS) {
			curLevelViewing = 0;
			curModeViewing = maxMode - curModeViewing;
		}
		
		//Then go!
		HideScoreText();
		UpdateWindow();
	}

	
	//STARTING UP!!!
	public void OpenHighScoreWindow() {
		
		//Set the window open flag true:
		windowOpen = true;

		//Set level and mode viewing.
		curLevelViewing = tm.curLevel;
		curModeViewing = tm.curMode;

		//Update em.
		UpdateWindow ();
		
	}
	
	//UPDATING!!!
	private void UpdateWindow () {
		//Convert the level numba into the more official name and mode -> convert that baby into a little server-sendable string. weehoo!
		string suiteName = ConvertLevelName (curLevelViewing);
		//Updating the display.
		UpdateLevelNameDisplay(curLevelViewing);
		//Go get the stuffs.
		StartCoroutine (CountRows (tm.userName,suiteName));
	}
	
	//Utility to "close" things quickly.
	public void CloseRecords () {
		loadingText.gameObject.SetActive(false);
		suitenameText.gameObject.SetActive(false);
		HideScoreText();
		currentlyDisplaying = false;
		windowOpen = false;
	}
	
	//UTILITY TO HIDE ALL TEXT - quickly turn the damn thing invisible.
	private void HideScoreText () {
		for (int i = 0; i < SCORE_LINECOUNT; ++i) {
			scoreText[i].gameObject.SetActive(false);
			nameText[i].gameObject.SetActive(false);
			rankText[i].gameObject.SetActive(false);
		}
	}
	
	//Reloads the scores!
	public void ReloadScores () {
		//Set the loading text on and such.
		loadingText.color = tm.gGreen;
		loadingText.text = "LOADING...";
		loadingText.gameObject.SetActive(true);
		
		//We're workin' on it!
		windowOpen = true;
		
		//Convert the level numba into the more official name and mode -> convert that baby into a little server-sendable string. weehoo!
		string suiteName = ConvertLevelName (curLevelViewing);
		
		//Gotta make sure the offset isn't dropped too low.
		if (offset < 0) {
			offset = 0;
		}
		//FINALLY, GO GET SOME DAMN SCORES!!!
		StartCoroutine (GetTopScores(offset,suiteName));
	}
	
	//Get the current boss man.
	private IEnumerator GrabRank (string suite) {
		//Check the time issue.
		float timeOut = Time.time + 5;
		bool connected = true;
		
		//FIRE!!
		WWW RankGrabAttempt = new WWW (rankURL + "?name=" + WWW.EscapeURL (tm.userName) + "&suite=" + WWW.EscapeURL (suite));
		
		//Loading!
		while (!RankGrabAttempt.isDone && connected) {
			yield return null;
			//Check time.
			if (Time.time > timeOut) {
				connected = false;
				print ("timed out");
				break;
			}
		}
		//Default rank to 0, in case of unreachability or some kind of shitstorm.
		rank = 0;
		//Take em out at the junction, if you can't find a rank. Just get their name down, maybe the mistake'll show next time they load this.
		if (RankGrabAttempt.error != null || !connected) {
			//Of course, if the time was off back yonder when we first asked for records, we make the next message stick.
			if (!currentlyDisplaying) {
				loadingText.text = "CAN'T REACH SERVER.\nCHECK YOUR CONNECTION?";
				tm.sm.cantReachServer = true;
			}
		}
		else {
			try {
				//Here's the formatting code! Some magic right here.
				rank = int.Parse (RankGrabAttempt.text);
			}
			//If the parsing thing fails, make it zero.
			catch {
				rank = 0;
			}
			
			//See where the offset would best be (5 scores before and after this entry)
			offset = rank-5;
			
			//If that puts the offset in the way of us seeing a full page of scores, push it back!
			if (rowCount-offset < SCORE_LINECOUNT) {
				offset = rowCount-SCORE_LINECOUNT;
			}
			
			//Toss the offset up if there's no room after the current entry. If there aren't enough pilots in the game, just run the whole leaderboard, homie.
			if (offset < 0 || rowCount < SCORE_LINECOUNT) {
				offset = 0;
			}
			
			//Get the scores!
			StartCoroutine (GetTopScores(offset,suite));
		}
		
		//Regardless, we want these analytics, bro.
		tm.sm.StartCoroutine(tm.sm.PostRecordAnalytics(suite));
	}
	
	//Counting all the data!
	private IEnumerator CountRows (string name, string suite) {
		//First of all: enable the ability to retry and try again.
		tm.sm.cantReachServer = false;
		
		//Set the loading text.
		loadingText.color = tm.gGreen;
		loadingText.text = "LOADING...";
		loadingText.gameObject.SetActive(true);

		//Check the time issue.
		float timeOut = Time.time + 5;
		bool connected = true;
		
		//Run the count rows program.
		WWW CountRowsAttempt = new WWW (countURL + "?&suite=" + WWW.EscapeURL (suite));
		
		//Loading!
		while (!CountRowsAttempt.isDone && connected) {		
			yield return null;
			//Check time.
			if (Time.time > timeOut) {
				connected = false;
				print ("timed out");
				break;
			}
		}
		
		//If we couldn't grab the count, display the problem to the user, and warn the server manager - don't let em try, unless they force it with a level switch.
		if (CountRowsAttempt.error != null || !connected) {
			//Gotta make sure we're not clearing a display, if the time was off when we first asked for records.
			if (!currentlyDisplaying) {
				loadingText.text = "CAN'T REACH SERVER.\nCHECK YOUR CONNECTION?";
				tm.sm.cantReachServer = true;
			}
		}
		//Good times. Bing bong.
		else {
			try {
				rowCount = int.Parse (CountRowsAttempt.text);
			}
			//If the parsing thing fails, just fool us all! It's nobody's fault, unless people keep going - but then, we got bigger problems than my lousy code!
			catch {
				// A rowCount of 0 turns ScrollRecords into a no-op through its rowCount <
				// SCORE_LINECOUNT test.
				rowCount = 0;
			}

			//Go grab that freaking rank!
			StartCoroutine(GrabRank(suite));
		}
	}
	
	//Gets the scores when we really need em.
	private IEnumerator GetTopScores(int offset, string suite) {
		//Run the server GET building thing.
		string scoreURL = highscoreURL + "?&suite=" + WWW.EscapeURL(suite) + "&offset=" + offset;
		
		//Loading text always.
		loadingText.text = "LOADING...";
		
		//Check the time issue (recommended for WWWs, since timeouts in networking can be much better detected).
		float timeOut = Time.time + 5;
		bool connected = true;
		
		//Fire and load fire and load fire and load fire and load.
		WWW GetScoresAttempt = new WWW (scoreURL);
		
		//Loadin'
		while (!GetScoresAttempt.isDone && connected) {
			yield return null;
			//Check time.
			if (Time.time > timeOut) {
				connected = false;
				print ("timed out");
				break;
			}
		}
		
		//Break it down.
		if (GetScoresAttempt.error != null || !connected) {
			print ("can't get scores");
			//Again, just diplay the error if we're already displaying.
			if (!currentlyDisplaying) {
				loadingText.gameObject.SetActive(true);
				loadingText.text = "CAN'T REACH SERVER.\nCHECK YOUR CONNECTION?";
			}
		}
		else {
			//Hide the loading text.
			loadingText.gameObject.SetActive(false);
			
			//Only show the scores if the window is still open.
			if (windowOpen) {
				currentlyDisplaying = true;
				
				//Format it into the current content thing.
				string[] textlist = GetScoresAttempt.text.Split(new string[]{"\n", "\t"},System.StringSplitOptions.None);
				string[] Names = new string[ Mathf.FloorToInt( textlist.Length / 2 ) ];
				string[] Scores = new string[Names.Length];
				
				for ( int i = 0; i < Names.Length * 2; i++ ) {
					if( i % 2 == 0 ) {
						Names[ Mathf.FloorToInt(i / 2) ] = textlist[ i ]; 
					} else {
						Scores[ Mathf.FloorToInt(i / 2) ] = textlist[ i ];
					}
				}

				//YEAH WE GOT THE DATA SON
				for (int line = 0; line < SCORE_LINECOUNT; ++line) {
					// Lines past the returned rows are hidden, so a short page shows no leftover
					// entries.
					if (line < Names.Length) {
						//Score text setting
						scoreText[line].text = Scores[line];
						scoreText[line].gameObject.SetActive(true);
						scoreText[line].color = tm.gGreen;
						//Name text setting
						nameText[line].text = Names[line];
						nameText[line].gameObject.SetActive(true);
						nameText[line].color = tm.gGreen;
						//Rank text setting
						rankText[line].text = string.Empty + (line+1+offset) + ".";
						rankText[line].gameObject.SetActive(true);
						rankText[line].color = tm.gGreen;
					}
					else {
						scoreText[line].gameObject.SetActive(false);
						nameText[line].gameObject.SetActive(false);
						rankText[line].gameObject.SetActive(false);
					}
				}
			}
		}
	}
	
	//GET HYPED!
	void Update () {
		
		//Figure out what line we want to FLASH!
		int rankToUpdate = rank - offset -1;
		
		//Flash it!
		if (currentlyDisplaying && rankToUpdate < SCORE_LINECOUNT && rankToUpdate >= 0) {
			// The row is white for the second half of each four-beat cycle and green for the
			// first.
			if (tm.mum.fastQuantize4 > tm.mum.BeatLength(4)/2) {
				//White!
				scoreText[rankToUpdate].color = Color.white;
				rankText[rankToUpdate].color = Color.white;
				nameText[rankToUpdate].color = Color.white;
			}
			else {
				//Green!
				scoreText[rankToUpdate].color = tm.gGreen;
				rankText[rankToUpdate].color = tm.gGreen;
				nameText[rankToUpdate].color = tm.gGreen;
			}
		}
	}
}
