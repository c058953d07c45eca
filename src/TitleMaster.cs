using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Soomla.Store;

public class TitleMaster : MonoBehaviour {
	const int VERSION_NUMBER = 1;
	public const int NUM_LEVELS = 9;
	const int NUM_PALETTES = 6;
	const int NUM_SPALETTES = 5;
	const int NUM_MODES = 2;
	const int NUM_UNLOCKABLES = 34;
	
	public const int STATUS_TITLE = 0;
	public const int STATUS_GAME = 1;
	public const int STATUS_TUTORIAL = 2;
	
	public const int BS_LOCKED = 0;
	public const int BS_UNLOCKED = 1;
	public const int BS_TOUNLOCK = 2;
	
	public const int UL_LEVELBUTTON = 0;
	public const int UL_LEVELNODE1 = 1;
	public const int UL_LEVELNODE2 = 2;
	public const int UL_LEVELNODE3 = 3;
	public const int UL_LEVELNODE4 = 4;
	public const int UL_LEVELNODE5 = 5;
	public const int UL_LEVELNODE6 = 6;
	public const int UL_LEVELNODE7 = 7;
	public const int UL_LEVELNODE8 = 8;
	public const int UL_LEVELNODE9 = 9;
	public const int UL_FLIPNODE1 = 10;
	public const int UL_FLIPNODE2 = 11;
	public const int UL_FLIPNODE3 = 12;
	public const int UL_FLIPNODE4 = 13;
	public const int UL_FLIPNODE5 = 14;
	public const int UL_FLIPNODE6 = 15;
	public const int UL_FLIPNODE7 = 16;
	public const int UL_FLIPNODE8 = 17;
	public const int UL_FLIPNODE9 = 18;
	public const int UL_COLORBUTTON = 19;
	public const int UL_COLORNODE1 = 20;
	public const int UL_COLORNODE2 = 21;
	public const int UL_COLORNODE3 = 22;
	public const int UL_COLORNODE4 = 23;
	public const int UL_COLORNODE5 = 24;
	public const int UL_COLORNODE6 = 25;
	public const int UL_MUSICBUTTON = 26;
	public const int UL_MUSICNODE1 = 27;
	public const int UL_MUSICNODE2 = 28;
	public const int UL_MUSICNODE3 = 29;
	public const int UL_MUSICNODE4 = 30;
	public const int UL_MUSICNODE5 = 31;
	public const int UL_RECORDSBUTTON = 32;
	public const int UL_FLIPMODEBUTTON = 33;
	
	public const int MODE_NORM = 0;
	public const int MODE_FLIP = 1;
	
	public const int SCENE_TITLE = 1;
	public const int SCENE_GAMEPLAY = 2;
	public const int SCENE_TUTORIAL = 3;
	
	public Color gGreen;
	public Color gRed;
	
	public int curPalette;
	public int curSPalette;
	
	public int curLevel;
	public int curScore;
	public int curMode;
	
	public float scrollSpeed;
	
	public int nextMenu; // be -1 for "don't show level setup" (((eg clear data)))
	public int[,] savedScores; // track two scores for each level - one in normal and one in flip mode.
	public int[] unlockableStates;
	
	public string userName;
	
	TextMesh scoreText;
	TextMesh bestScoreText;
	TextMesh unlockText;
	public TextMesh messageText;
	
	Menu scoreHolder;

	float messageTime;
	float messageFlashTime;
	float messageDelayTime;

	bool newRecord;
	
	public int currentStatus;

	public bool showRecords;
	
	public int goal;
	
	public MenuMaster mm;
	public UAdMaster adm;
	public ServerMaster sm;
	public StreamerMaster stm;
	public MusicMaster mum;
	public LevelMaster lm; // not all scenes have one
	public InitAdsAndIAP iap;
	
	private static TitleMaster instance = null;
	public static TitleMaster Instance {
		get { return instance; }
	}
	
	void Awake() {
		// A persistent copy from an earlier scene wins; the newer copy in a freshly loaded scene
		// destroys itself before touching any state.
		if(instance != null && instance != this) {
			Destroy(gameObject);
			return;
		} else {
			instance = this;
		}

		DontDestroyOnLoad(gameObject);
		
		Application.targetFrameRate = 60;
		
		iap = GameObject.Find("InitAdsAndIAP").GetComponent<InitAdsAndIAP>();
		
		
		
		
		
		
		
		
		// Check latest data update
		if (PlayerPrefs.HasKey("Version Number")) {
			int v = PlayerPrefs.GetInt("Version Number");
			if (v < VERSION_NUMBER) {
				UpdateSaveVersion();
			}
		}
		else {
			PlayerPrefs.SetInt("Version Number", VERSION_NUMBER); // Set with current VERSION_NUMBER
		}
		
		
		
		
		
		// find streamermaster later cuz it needs palette info to init streamers
		mum = GameObject.Find("MusicMaster").GetComponent<MusicMaster>();
		
		
		InitGame();
		
		// cue achievements on startup
		if(Application.platform == RuntimePlatform.Android) {
			CheckAchievements();
		}
		

		
		// log messages
		scoreText = GameObject.Find("ScoreText").GetComponent<TextMesh>();
		scoreText.GetComponent<Renderer>().sortingLayerName = "UI";
		bestScoreText = GameObject.Find("BestScoreText").GetComponent<TextMesh>();
		bestScoreText.GetComponent<Renderer>().sortingLayerName = "UI";
		unlockText = GameObject.Find("UnlockText").GetComponent<TextMesh>();
		unlockText.GetComponent<Renderer>().sortingLayerName = "UI";
		messageText = GameObject.Find("MessageText").GetComponent<TextMesh>();
		messageText.GetComponent<Renderer>().sortingLayerName = "UI";
		
		
		scoreText.gameObject.SetActive(false);
		bestScoreText.gameObject.SetActive(false);
		unlockText.gameObject.SetActive(false);
		messageText.gameObject.SetActive(false);

		
		scoreHolder = GameObject.Find("ScoreHolder").GetComponent<Menu>();
		
		
		
		adm = GameObject.Find("UAdMaster").GetComponent<UAdMaster>();

		
		
		UpdateTextColor();
		
		// Streamers are built after InitGame so they pick up the palette loaded from saved
		// settings.
		stm.CreateStreamers(); // streamers are adaptive instead of being preinstanced now so + flexibility

		
		
		
		
		
		// SCENE
		if (Application.loadedLevel == SCENE_TITLE) {
			currentStatus = STATUS_TITLE;
			
			scoreHolder.transform.localPosition = new Vector3(0f, 5f, 0f); // hide before waking
			scoreHolder.dest = scoreHolder.transform.localPosition;
		}
		
		if (Application.loadedLevel == SCENE_GAMEPLAY) {
			currentStatus = STATUS_GAME;
			
			scoreText.gameObject.SetActive(true);
			
			scoreHolder.transform.localPosition = new Vector3(0f, 0f, 0f);
			scoreHolder.dest = scoreHolder.transform.localPosition;
		}
		
		
		if (Application.loadedLevel == SCENE_TUTORIAL) {
			currentStatus = STATUS_TUTORIAL;
		}
	}
	
	void UpdateSaveVersion() {
		PlayerPrefs.SetInt("Version Number", VERSION_NUMBER); // set to current
	}
	
	
	void Start() {
		if (currentStatus == STATUS_TITLE) {
			nextMenu = 0;
			mm.StartCoroutine(mm.TestConnection());
			
			
			// purely for scroll
			mm.StartCoroutine(mm.ShowTitleAnim());
		}		
	}
	
	void UpdateTextColor() {
		// knowledge is UI
		bestScoreText.color = gGreen;
		unlockText.color = gGreen;
		messageText.color = gGreen;
	}
	
	void InitGame() {
		if (!PlayerPrefs.HasKey("Sound On")) {
			PlayerPrefs.SetInt("Sound On", 1);
		}
		if (PlayerPrefs.GetInt("Sound On") == 1) {
			SetSound(true);
		}
		else {
			SetSound(false);
		}


		
		// Fields are reset first and then overwritten by LoadUserData, so any key absent from
		// PlayerPrefs keeps these defaults.
		userName = null;
		scrollSpeed = 2f;
		
		// init array with 0s
		savedScores = new int[NUM_LEVELS, NUM_MODES];
		
		unlockableStates = new int[NUM_UNLOCKABLES];
		unlockableStates[UL_LEVELNODE1] = BS_UNLOCKED;
		unlockableStates[UL_FLIPNODE1] = BS_UNLOCKED;

		
		curPalette = 0;
		curSPalette = 0;
		curLevel = 0;
		

		
		curMode = MODE_NORM;
		showRecords = false;
		
		SetUnlockableState(UL_COLORNODE1, BS_UNLOCKED);
		SetUnlockableState(UL_MUSICNODE1, BS_UNLOCKED);
		
		LoadUserData();
		
		mum.PlayTrack(curSPalette);
		
		
		// Must run after LoadUserData so the saved palette index is used; an index outside 0-5
		// leaves the colours unchanged.
		SetPalette(); // after userdata loaded for saved setting
		
		
		// Palette colours are built with full alpha already; this keeps alpha at 1 for colours set
		// another way.
		gGreen.a = 1f;
		gRed.a = 1f;
		
		
		
		nextMenu = 0;
	}
	
	public void ChangeLevel(int which) {
		curLevel = which;
		
		PlayerPrefs.SetInt("Current Level", curLevel);
		
		// Scroll speed is tied to the level: level 0 scrolls at 2, level 8 at 10.
		scrollSpeed = curLevel + 2;
	}
	
	public void ChangeColor(int which) {
		curPalette = which;
		
		PlayerPrefs.SetInt("Current Palette", curPalette);
		
		UpdatePalette();
	}
	
	public void ChangeSound(int which) {
		curSPalette = which;
		
		PlayerPrefs.SetInt("Current SPalette", curSPalette);
		
		MusicMaster mum = GameObject.Find("MusicMaster").GetComponent<MusicMaster>();
		mum.PlayTrack(curSPalette);
	}

	/// <summary>
	/// Every unlock is saved at once under "Unlockable State n", and is also reported as an
	/// achievement, so the index must stay below NUM_UNLOCKABLES.
	/// </summary>
	public void SetUnlockableState(int num, int state) {
		unlockableStates[num] = state;
		PlayerPrefs.SetInt("Unlockable State " + num, state);

		// During play, marks the current attempt as having unlocked something; this looks up
		// LevelMaster by name and needs it to exist in the gameplay scene.
		if (currentStatus == STATUS_GAME) {
			LevelMaster lm = GameObject.Find("LevelMaster").GetComponent<LevelMaster>();
			lm.unlockedSomethingThisAttempt = true;
		}
		
		SetAchievement(num);
	}
	
	public void CheckAchievements() {
		for (int i = 0; i < unlockableStates.Length; i++) {
			// Any state of BS_UNLOCKED or BS_TOUNLOCK counts, so achievements are reported again
			// for everything already earned; indexes without a case are ignored.
			if (unlockableStates[i] >= BS_UNLOCKED) {
				SetAchievement(i); // sets as complete if complete.
			}
		}
	}

	/// <summary>
	/// Only colour nodes 2-6, music nodes 2-5 and the flip-mode button map to achievements; the
	/// first nodes start unlocked and so carry none.
	/// </summary>
	void SetAchievement(int num) {
		switch(num) {
		case UL_COLORNODE2:
			Social.ReportProgress("ACHIEVEMENT_ID_1", 100.0, (bool success) => {
				// handle success or failure
			});
			break;
		case UL_COLORNODE3:
			Social.ReportProgress("ACHIEVEMENT_ID_2", 100.0, (bool success) => {
				// handle success or failure
			});
			break;
		case UL_COLORNODE4:
			Social.ReportProgress("ACHIEVEMENT_ID_3", 100.0, (bool success) => {
				// handle success or failure
			});
			break;
		case UL_COLORNODE5:
			Social.ReportProgress("ACHIEVEMENT_ID_4", 100.0, (bool success) => {
				// handle success or failure
			});
			break;
		case UL_COLORNODE6:
			Social.ReportProgress("ACHIEVEMENT_ID_5", 100.0, (bool success) => {
				// handle success or failure
			});
			break;
		case UL_MUSICNODE2:
			Social.ReportProgress("ACHIEVEMENT_ID_6", 100.0, (bool success) => {
				// handle success or failure
			});
			break;
		case UL_MUSICNODE3:
			Social.ReportProgress("ACHIEVEMENT_ID_7", 100.0, (bool success) => {
				// handle success or failure
			});
			break;
		case UL_MUSICNODE4:
			Social.ReportProgress("ACHIEVEMENT_ID_8", 100.0, (bool success) => {
				// handle success or failure
			});
			break;
		case UL_MUSICNODE5:
			Social.ReportProgress("ACHIEVEMENT_ID_9", 100.0, (bool success) => {
				// handle success or failure
			});
			break;
		case UL_FLIPMODEBUTTON:
			Social.ReportProgress("ACHIEVEMENT_ID_10", 100.0, (bool success) => {
				// handle success or failure
			});
			break;
		default:
			break;
		}
	}
	
	
	
	
	
	void UpdatePalette() {
		SetPalette();
		
		
		
		
		stm.StartCoroutine(stm.FlashStreamers()); // establish streamer flashes on palette changes	
		
		UpdateTextColor();
	}
	
	void SetPalette() {
		// set palette immediately
		switch (curPalette) {
			case 0:
				// fluorescent blue and fluorescent magenta
				gGreen = new Color(0f, 1f, 1f);
				gRed = new Color(1f, 0f, 1f);
				break;
			case 1:
				// green and red
				gGreen = new Color(0f, 1f, 0f);
				gRed = new Color(1f, 0f, 0f);
				break;
			case 2:
				// aqua and white
				gGreen = Color.Lerp(Color.cyan, Color.white, 0.5f);
				
				// aqua and blue
				gRed = Color.Lerp(Color.blue, Color.cyan, 0.5f);
				break;
			case 3:
				// green and grey
				gGreen = Color.Lerp(Color.green, new Color(0.75f, 0.75f, 0.75f), 0.5f);
				
				// orange and ((((((regular)))))) red
				gRed = Color.Lerp(Color.yellow, Color.red, 0.5f);
				break;
			case 4:
				// red and pink
				gGreen = Color.Lerp(Color.red, Color.magenta, 0.5f);
				
				// purple and pink
				gRed = Color.Lerp(Color.blue, Color.magenta, 0.5f);
				break;
			case 5:
				// yellow and grey
				gGreen = Color.Lerp(Color.yellow, new Color(0.75f, 0.75f, 0.75f), 0.5f);
				
				// aqua and magenta (best looking swap)
				gRed = Color.Lerp(Color.cyan, Color.magenta, 0.5f); 
				break;
		}
	}
	
	
	
	
	
	
	
	public IEnumerator ClearData() {
		GameObject.Find("ClearDataMenu").GetComponent<Menu>().dest = new Vector3(0f, -10f, 0f);

		// wait for slide
		yield return new WaitForSeconds(0.4f);
		
		
		// Deletes every saved key, including the version number and "Offered Tutorial"; InitGame
		// then rebuilds defaults from scratch.
		PlayerPrefs.DeleteAll(); // clear after cleardata menu goes to pos
		
		
		// InitGame:
		string uNameBuffer = userName; // prevent overwrite username

		InitGame();

		if (uNameBuffer != null)
			AssignUsername(uNameBuffer); // restore username

		UpdateTextColor();
		stm.RecolorStreamers(false); // livetogo false
		
		
		// always restore music
		MusicMaster mum = GameObject.Find("MusicMaster").GetComponent<MusicMaster>();
		mum.PlayTrack(curSPalette);
		
		
		
		
		
		
		// -1 tells the title scene to skip the level setup menu; it goes back to 0 after the load
		// wait.
		nextMenu = -1; // set to -1 for cleardata; shows title page + hides options
		Application.LoadLevel(SCENE_TITLE);
		
		yield return new WaitForSeconds(0.4f); // wait a half second to guarantee load
		
		nextMenu = 0;
		
		mm.StartCoroutine(mm.TestConnection());
	}
	
	public void LoadUserData() {
		if (PlayerPrefs.HasKey("Username")) {
			userName = PlayerPrefs.GetString("Username");
		}
		
		
		for (int i = 0; i < NUM_UNLOCKABLES; i++) {
			string unlockableStateTag = "Unlockable State " + i;
			if (PlayerPrefs.HasKey(unlockableStateTag)) {
				unlockableStates[i] = PlayerPrefs.GetInt(unlockableStateTag);
			}
		}
		
		
		// tutorial might need these - even though none is set beyond 1,1
		for (int i = 0; i < NUM_LEVELS; i++) {
			// Saved scores are keyed "LevelScore level mode"; a missing key leaves the score at 0.
			for (int d = 0; d < NUM_MODES; d++) { // first two every now and then overwritten from save
				string scoreTag = "LevelScore " + i + " " + d;
				if (PlayerPrefs.HasKey(scoreTag)) {
					savedScores[i, d] = PlayerPrefs.GetInt(scoreTag);
				}
			}
		}
		
		if (PlayerPrefs.HasKey("Current Level")) {
			curLevel = PlayerPrefs.GetInt("Current Level");
			scrollSpeed = curLevel + 2;
		}
		if (PlayerPrefs.HasKey("Current Palette")) {
			curPalette = PlayerPrefs.GetInt("Current Palette");
		}
		if (PlayerPrefs.HasKey("Current SPalette")) {
			curSPalette = PlayerPrefs.GetInt("Current SPalette");
		}
		if (PlayerPrefs.HasKey("Current Mode")) {
			curMode = PlayerPrefs.GetInt("Current Mode");
		}
	}
	
	public void IncScore(int score) {
		curScore += score;
		scoreText.text = curScore.ToString();
	}

	public void UpdateSavedScore(int num, int destScore) {
		// The mode slot comes from curMode, so the score lands in the mode now being played.
		savedScores[num, curMode] = destScore;
		
		string scoreTag = "LevelScore " + num + " " + curMode;
		PlayerPrefs.SetInt(scoreTag, destScore);
		
		
		// post score to highscore
		if (userName != null) {
			// try to prevent timing error from manual start/end on edge of connection
			if (sm.isInternetConnected == 1) {
				sm.StartCoroutine(sm.PostScore(userName, num, destScore));
			}
			else {
				sm.CheckInternet(); // check again
			}
		}
	}
	
	public void AssignUsername(string name) {
		userName = name;
		PlayerPrefs.SetString("Username", name);
	}
	
	public int ToUnlockNext(int level) {
		// Threshold rises by 100 every two levels: levels 0-1 give 200, 2-3 give 300, 4-5 give
		// 400, 6-7 give 500, 8 gives 600. After the two adjustments below, level 0-1 need 150 and
		// level 8 needs 500.
		int v = (level / 2 + 2) * 100;
		if (v == 200) { // cheating for level 2
			v = 150;
		}
		
		if (v == 600) { // skip level after 500
			v = 500;
		}
		
		return v;
	}
	
	
	
	
	// consolidated all level end operations together
	public void EndLevel() {
		if (iap.enableAds) {
			adm.DecAdCount(); // always decrement ad count
		}
		
		
		newRecord = false; // reset new record on new match

		
		
		
		// UNLOCKABLES
		string unlockableText = null;
		unlockText.text = null; // clear and prepare for add on
		
		// Nothing unlocks and no record shows unless the best is strictly beaten; equalling it
		// shows the plain best score.
		if (curScore > savedScores[curLevel, curMode]) {
			// UNLOCK NEXT LEVEL; MILESTONE ADD-ON == ALSO
			if (curLevel < 8 && curScore >= ToUnlockNext(curLevel) && savedScores[curLevel, curMode] < ToUnlockNext(curLevel)) {
				unlockableText += "LEVEL " + (curLevel + 2) + " UNLOCKED\n";

				int levelBias = curMode * NUM_LEVELS;
				// Level nodes for normal mode sit at 1..9 and flip nodes at 10..18, so adding
				// curMode * NUM_LEVELS moves into the flip block. Example: flip mode, curLevel 2
				// gives 1 + 2 + 9 + 1 = 13, UL_FLIPNODE4.
				SetUnlockableState(UL_LEVELNODE1 + curLevel + levelBias + 1, BS_TOUNLOCK);

				if (curMode == MODE_NORM && unlockableStates[UL_LEVELBUTTON] == BS_LOCKED) {
					SetUnlockableState(UL_LEVELBUTTON, BS_TOUNLOCK);
					SetUnlockableState(UL_RECORDSBUTTON, BS_TOUNLOCK);
				}
				
				// After a level unlock, the next goal becomes the bonus threshold.
				goal = ToUnlockNext(curLevel) * 2;
			}
		
		
		
		
		
			// !! BONUS UNLOCK BRANCH HAS TO BE BEFORE SAVESCORE INCREMENT !!
			if (curMode == MODE_NORM && curScore >= ToUnlockNext(curLevel) * 2 && savedScores[curLevel, curMode] < ToUnlockNext(curLevel) * 2) {
				unlockableText += UnlockBonus(curLevel);
			}

			
			
			
			// ((get ready - assignment order is really important))
			// + hide both on game start, show new record progressively
			

			
			
			UpdateSavedScore(curLevel, curScore);
			newRecord = true;

			bestScoreText.text = "NEW RECORD!";
			bestScoreText.fontSize = 300;
			
			// goal never ends lower than the score just reached.
			if (curScore > goal) { // dont leave level with too little
				goal = curScore;
			}
		}

		
		
			
		if (!newRecord) {
			bestScoreText.text = "BEST: " + savedScores[curLevel, curMode];
			bestScoreText.fontSize = 200;
		}

		
		// show unlocks next level / bonus on end
		unlockText.text += unlockableText;
		
		// Hints only appear for thresholds still unmet, judged on the best already updated above.
		if (savedScores[curLevel, curMode] < ToUnlockNext(curLevel) && curLevel < 8) {
			unlockText.text += "UNLOCK NEXT LEVEL AT " + ToUnlockNext(curLevel) + "\n";
		}
		
		if (curMode == MODE_NORM && savedScores[curLevel, curMode] < ToUnlockNext(curLevel) * 2) {
			if (curLevel % 2 == 0) {
				unlockText.text += "UNLOCK NEW COLORS AT " + ToUnlockNext(curLevel) * 2;
			}
			else {
				unlockText.text += "UNLOCK NEW MUSIC AT " + ToUnlockNext(curLevel) * 2;
			}
		}
	}
	
	public void ShowEndLevelText() {
		if (lm.lockRecordsDisplayToRetryMenu) {
			bestScoreText.transform.position = Vector3.Lerp(
				scoreText.transform.position + Vector3.down * 0.4f,
				lm.pauseMenu.transform.position + Vector3.up * 2f,
				0.25f
			);
			unlockText.transform.position = bestScoreText.transform.position + Vector3.down * 0.3f;
		}
		
		
		scoreText.gameObject.SetActive(true);
		bestScoreText.gameObject.SetActive(true);
		unlockText.gameObject.SetActive(true);
	}
	
	string UnlockBonus(int level) {
		// Stays null only if level is negative; the caller appends the result to the unlock text.
		string unlockMessage = null;
		
		if (level % 2 == 0) { // even colors
			unlockMessage = "COLOR PALETTE " + (level / 2 + 2) + " UNLOCKED";
			
			// Even levels map to colour nodes: level 0 unlocks UL_COLORNODE2, level 8 unlocks
			// UL_COLORNODE6, so level stays within the five colour nodes past the first.
			SetUnlockableState(UL_COLORNODE1 + level / 2 + 1, BS_TOUNLOCK);
			
			if (unlockableStates[UL_COLORBUTTON] == BS_LOCKED) { // color button also displays new
				SetUnlockableState(UL_COLORBUTTON, BS_TOUNLOCK);
			}
		}
		
		if (level % 2 == 1) { // odd music
			unlockMessage = "MUSIC PALETTE " + (level / 2 + 2) + " UNLOCKED";
			
			// Odd levels map to music nodes: level 1 unlocks UL_MUSICNODE2, level 7 unlocks
			// UL_MUSICNODE5. Only the normal-mode bonus branch calls this.
			SetUnlockableState(UL_MUSICNODE1 + level / 2 + 1, BS_TOUNLOCK);
			
			if (unlockableStates[UL_MUSICBUTTON] == BS_LOCKED) { // music button also displays new
				SetUnlockableState(UL_MUSICBUTTON, BS_TOUNLOCK);
			}
		}
		
		return unlockMessage;
	}
	
	public IEnumerator ResetScore() {
		newRecord = false;
		curScore = 0; // reset score the second the game starts so new music can load
		scoreText.text = curScore.ToString();
		
		// hide after palettes have changed
		bestScoreText.color = Color.white;
		unlockText.color = Color.white;
		
		yield return new WaitForSeconds(0.1f);
		
		bestScoreText.color = gGreen;
		unlockText.color = gGreen;
		
		bestScoreText.gameObject.SetActive(false);
		unlockText.gameObject.SetActive(false);
	}
	
	public void SetScoreToZero() {
		// only for tutorial, which lacks the ResetScore() coroutine that normally zeros out the score.
		curScore = 0;
		scoreText.text = curScore.ToString();
	}
	
	public IEnumerator GoBackToTitle() {
		lm.lockRecordsDisplayToRetryMenu = false; // unlock here
		
		
		// tuck away options menu asynchronously before load level
		GameObject.Find("PauseMenu").GetComponent<Menu>().dest = new Vector3(0f, -10f, 0f);
		
		// hide score upper sector
		scoreHolder.dest = new Vector3(0f, 5f, 0f);
		
		// clear eternal message3
		StartCoroutine(HideMessage());
		
		yield return new WaitForSeconds(0.4f);
		
		
		
		
		
		bool pressGoToGoDummy = false;
		// A saved score of 0 on level 0 in normal mode means no level has been played yet; the
		// prompt is decided now because currentStatus is overwritten below.
		if (currentStatus == STATUS_TUTORIAL && savedScores[0, MODE_NORM] == 0) { // first entry in tutorial; still awake for play button from tutorial
			pressGoToGoDummy = true;
		}
		
		
		// Status changes before the load so the TitleMaster carried over already acts as title.
		currentStatus = STATUS_TITLE; // preempt title while still on lvlmaster
		nextMenu = 1; // level 1 after init - shows title page
		Application.LoadLevel(SCENE_TITLE);
		
		
		
		
		
		
		// init frequent struggles
		scoreText.gameObject.SetActive(false);
		bestScoreText.gameObject.SetActive(false); // level end only
		unlockText.gameObject.SetActive(false);
		messageText.gameObject.SetActive(false);
		
		
		
		sm.StartCoroutine(sm.PostLevelAnalytics(curLevel));
		
		scrollSpeed = curLevel + 2; // reset to actual
		if (userName == null) {
			sm.CheckInternet(); // this may act as a second opinion check
		}
		
		// Waits for the title scene to settle before showing the prompt, which has no timeout
		// since its time is -1.
		yield return new WaitForSeconds(5f);
		
		if (pressGoToGoDummy) {
			DisplayMessage("PRESS GO TO START GAME", -1f, new Vector3(0f, 4.2f));
		}
	}
	
	public void StartLevel() {
		// Set before the scene load so score and unlock logic already treat this as gameplay.
		currentStatus = STATUS_GAME; // preempt game while still at title
		
		curScore = 0; // reset score the second the game starts so new music can load
		goal = 1000;
		scoreText.text = "0";
		
		// show latest record for level (makes sense)
		bestScoreText.text = "BEST: " + savedScores[curLevel, curMode];
		
		
		// check for ad
		if (iap.enableAds) {
			adm.CheckIfShowAd();
		}
		
		
		// clear eternal message3 (titlemaster)
		StartCoroutine(HideMessage());
		
		StartCoroutine(StartLevelAfterMenuScroll());
	}
	
	IEnumerator StartLevelAfterMenuScroll() {
		
		sm.ResetAnalytics(); // reset analytics counter, which loadlevel within actually recounts, but now we want to look at the session
		
		// asynchronous from following wait
		mm.ScrollOutOfMenu();
		
		// Lets the menu scroll out before the scene changes.
		yield return new WaitForSeconds(0.5f);
		
		
		Application.LoadLevel(SCENE_GAMEPLAY);
		

		// init frequent struggles
		scoreText.gameObject.SetActive(true);
		bestScoreText.gameObject.SetActive(false);
		unlockText.gameObject.SetActive(false);
		
		
		
		
		// show score after improbable game start button delay
		yield return new WaitForSeconds(2.5f);
		
		scoreHolder.dest = Vector3.zero;
	}
	
	public void ShowScore() {
		scoreText.gameObject.SetActive(true);
		scoreHolder.dest = Vector3.zero;
	}
	
	public IEnumerator StartTutorialAfterMenuScroll() {
		// the second play is clicked, set flag so the tutorial is not offered again
		PlayerPrefs.SetInt("Offered Tutorial", 1);
		
		
		// init before load level
		scrollSpeed = 2f;
		goal = 1000;
		
		
		// asynchronous from following wait
		mm.ScrollOutOfMenu();
		mum.PlayTrack(0); // establish level 1 track first (gets channel 3 activated)

		
		yield return new WaitForSeconds(0.5f);
		
		
		Application.LoadLevel(SCENE_TUTORIAL);
	}
	
	
	
	public void SetSound(bool on) {
		if (on) {
			AudioListener.volume = 1f;
			PlayerPrefs.SetInt("Sound On", 1);
		}
		else {
			AudioListener.volume = 0f;
			PlayerPrefs.SetInt("Sound On", 0);
		}
	}
	
	public void DisplayTeaserMessage() {
		// Starts at 0 so each branch below can set goal only if an earlier branch has not; the
		// first message that applies decides it.
		goal = 0; // as warned; trust no outside info
		if (curLevel < 8 && savedScores[curLevel, curMode] < ToUnlockNext(curLevel)) {
			DisplayMessage("SCORE " + ToUnlockNext(curLevel) + " TO\nUNLOCK NEXT LEVEL", 2f, new Vector3(0f, 1.8f, 0f));

			if (goal == 0) { // can still display from sliding, but can't exit
				goal = ToUnlockNext(curLevel);
			}
		}


		if (curMode == MODE_NORM) {
			// Level 8 has no next level to unlock, so the bonus hint shows there even before its
			// first threshold.
			if (savedScores[curLevel, curMode] >= ToUnlockNext(curLevel) || curLevel == 8) {
				// unlock bonus for normal mode prior to reaching bonus
				if (savedScores[curLevel, curMode] < ToUnlockNext(curLevel) * 2) {
					string unlockMessage = "SCORE " + ToUnlockNext(curLevel) * 2 + " TO\nUNLOCK";
					if (curLevel % 2 == 0) {
						unlockMessage += " NEW COLORS";
					}
					else {
						unlockMessage += " NEW MUSIC";
					}

					DisplayMessage(unlockMessage, 2f, new Vector3(0f, 1.8f, 0f));

					if (goal == 0) { // can still display from sliding, but can't exit
						goal = ToUnlockNext(curLevel) * 2;
					}
				}
			}
		}
		
		// When every threshold is met, the goal falls back to the saved best.
		if (goal == 0) {
			goal = savedScores[curLevel, curMode];
		}
	}
	
	public void DisplayMessage(string msg, float dispTime, Vector3 pos) {
		// The same text sent again does not restart its timers; this also means a new message with
		// the same text is ignored while the old one shows.
		if (messageText.text != msg) { // don't spam message repeat commands
			messageText.characterSize = 0.07f; // default size
		
			messageText.transform.position = pos;
			messageText.text = msg;
			messageText.color = Color.white; // set back to white, defeating streamer-altering last messages
			messageText.gameObject.SetActive(true); // display as well as set text
			
			messageTime = dispTime;
			messageFlashTime = 0.1f; // ((default - please maintain for all ver. n.n messages))
			messageDelayTime = 0f;
		}
	}
	
	public void DisplayMessage(string msg, float dispTime, Vector3 pos, float charSize) {
		if (messageText.text != msg) { // don't spam message repeat commands
			messageText.characterSize = charSize; // specify size
		
			messageText.transform.position = pos;
			messageText.text = msg;
			messageText.color = Color.white; // set back to white, defeating streamer-altering last messages
			messageText.gameObject.SetActive(true); // display as well as set text
			
			messageTime = dispTime;
			messageFlashTime = 0.1f; // ((default - please maintain for all ver. n.n messages))
			messageDelayTime = 0f;
		}
	}
	
	/// <summary>
	/// Unlike DisplayMessage, this leaves the text hidden and its colour unchanged until Update
	/// counts down the delay and calls ShowDelayedMessage.
	/// </summary>
	public void DisplayMessageDelay(string msg, float dispTime, Vector3 pos, float delayTime) {
		if (messageText.text != msg) { // don't spam message repeat commands
			messageText.characterSize = 0.07f; // default size
			
			messageText.transform.position = pos;
			messageText.text = msg;
			
			
			messageTime = dispTime;
			messageFlashTime = 0.1f; // ((default - please maintain for all ver. n.n messages))
			messageDelayTime = delayTime;
		}
	}
	
	
	
	
	public void ShowDelayedMessage() {
		messageText.color = Color.white; // set to white early onto prescrolled object
		messageText.gameObject.SetActive(true);
	}
	
	
	
	public IEnumerator HideMessage() {
		messageText.color = Color.white; // set back to white, defeating streamer-altering last messages
		
		// Zeroing the timers stops Update from starting another HideMessage or recolouring during
		// the wait.
		messageTime = 0f; // reset flash overwrite
		messageFlashTime = 0f;
		messageDelayTime = 0f; // reset flash overwrite	
		
		string hiding = messageText.text;
		// wait for flash to disappear or file gets rewritten too early
		yield return new WaitForSeconds(0.1f);
		
		// A new message displayed during the wait stays.
		if (messageText.text == hiding) {
			messageText.gameObject.SetActive(false);
			
			// Clearing the text lets the next DisplayMessage with the same string through the repeat
			// check.
			messageText.text = null;
		}
	}

	void Update() {
		
		// DEV KEYS
		if (Input.GetKeyDown(KeyCode.A)) {
			curScore += 25;
		}
		
		if (Input.GetKeyDown(KeyCode.P)) {
			Application.CaptureScreenshot("s" + Time.realtimeSinceStartup + ".png", 8);
		}

		if (Input.GetKeyDown(KeyCode.W)) {
			DisplayMessageDelay("WAIT", 2f, Vector3.zero, 2f);
		}
		
		
		
		
		if (currentStatus == STATUS_TITLE) {
			// check purchased remove ads
			iap.CheckForPurchasedRemoveAds();
		}
		
		
		
		
		
		
		// lock records button, code and pos
		if (currentStatus == STATUS_GAME && lm != null && lm.lockRecordsDisplayToRetryMenu) {
			bestScoreText.transform.position = Vector3.Lerp(
				scoreText.transform.position + Vector3.down * 0.4f,
				lm.pauseMenu.transform.position + Vector3.up * 2f,
				0.25f
			);
			unlockText.transform.position = bestScoreText.transform.position + Vector3.down * 0.3f;
		}

		
		// best score - new record = b/w flash
		if (newRecord) {
			// Flashes the new-record text white for the later half of each four-beat cycle.
			if (mum.fastQuantize4 > mum.BeatLength(4f) / 2f) {
				bestScoreText.color = Color.white;
			}
			else {
				bestScoreText.color = gGreen;
			}
		}

		


		
		// MESSAGE TIMERS:
		if (messageDelayTime > 0f) {
			messageDelayTime -= Time.deltaTime;
			if (messageDelayTime <= 0f) {
				messageDelayTime = 0f;
				
				ShowDelayedMessage();
			}
		}
		
		// A negative dispTime never counts down, so such a message stays until HideMessage is
		// called.
		if (messageText.gameObject.activeSelf) { // message timers
			if (messageFlashTime > 0f) {
				messageFlashTime -= Time.deltaTime;
				if (messageFlashTime <= 0f) {
					// White lasts for the first 0.1 seconds of a message, then it takes the
					// palette colour.
					messageText.color = gGreen; // reset to normal UI
				}
			}
			
			if (messageTime > 0f) {
				messageTime -= Time.deltaTime;
				
				if (messageTime <= 0f) {
					StartCoroutine(HideMessage());
				}
			}
		}
		
		
		
		
		
	}
	
}
