/*
 * Moves menu screens in and out through Menu.dest targets and keeps the title manager's menu,
 * unlock and connection state in step with them. GoToMenu is the central switch, animated or
 * instant, and curMenu always names the screen being shown. Entering the play screen queues unlock
 * animations, locks buttons for their duration and may show one-time hints. Hint flags and
 * review-prompt counters persist in PlayerPrefs. The lockButtons flag is set and cleared by
 * several coroutines.
 */
using UnityEngine;
using System.Collections;

public class MenuMaster : MonoBehaviour {
	
	public const float HIDE_DISTANCE = 12.0f;
	public const int MENU_NULL = -1;
	public const int MENU_TITLE = 0;
	public const int MENU_PLAY = 1;
	public const int MENU_OPTIONS = 2;
    public const int MENU_CLEAR = 3;
    public const int MENU_NAME = 4;
    public const int MENU_TUTORIAL = 5;
    public const int MENU_NOCONNECTION = 6;
    public const int MENU_TESTCONNECTION = 7;
	public const int MENU_RECORDS = 8;
	public const int MENU_REVIEW = 9;
	public const int MENU_GOOGLE = 10;
	public const int MENU_REMOVEADS = 11;
	
	public const int INST_COUNT = 3;
	public const int INST_PRESSSCORE = 0;
	public const int INST_CHECKCOMPETISH = 1;
	public const int INST_BONUSES = 2;
	
	/// <summary>
	/// One flag per hint: true once that hint has been shown, backed by a PlayerPrefs key.
	/// </summary>
	bool[] instDisplayed;
	
	public GameObject[] menuObjects;
	Menu[] menu;
	TitleMaster tm;
	public int curMenu;
	public bool lockButtons;
	bool retryingNameEntry;
	public GameObject fader;
	public GameObject titleIntroAnim;

	/// <summary>
	/// Hides every menu 12 units below the origin before GoToMenu runs. With curMenu at MENU_NULL
	/// there is nothing to move out first. InitInstructions runs after GoToMenu, so any hint queued
	/// from there must check whether the flags exist yet.
	/// </summary>
	void Awake () {
		tm = GameObject.Find("TitleMaster").GetComponent<TitleMaster>();
		tm.mm = gameObject.GetComponent<MenuMaster>();

		menu = new Menu[menuObjects.Length];
		for ( int n=0; n<menuObjects.Length; n++ ) {
			menu[n] = menuObjects[n].GetComponent<Menu>();
			menuObjects[n].transform.position = new Vector3(0,-HIDE_DISTANCE,0);
			menu[n].dest = new Vector3(0,-HIDE_DISTANCE,0);
			menuObjects[n].SetActive(false);
		}

		curMenu = MENU_NULL;
		GoToMenu (tm.nextMenu, false);

		InitInstructions();
	} // Awake
	
	void InitInstructions () {
		instDisplayed = new bool[INST_COUNT];
		for ( int t=0; t<INST_COUNT; t++ ) {
			// The key only has to exist; its stored value is never read.
			if ( PlayerPrefs.HasKey("Instruction Displayed "+t) ) {
				instDisplayed[t] = true;
			} else {
				instDisplayed[t] = false;
			}
		}
	} // InitInstructions
	
	public void GoToPlayScreen () {
		tm.nextMenu = MENU_PLAY;
		
		CheckForDisplayReviewLink();
		
		GoToMenu (tm.nextMenu, false);
	
	} // GoToPlayScreen
	
	void Start () {
		CheckUnlockFlipMode();
	} // Start
	
	public void ToRecords () {
		tm.StartCoroutine ( tm.HideMessage () );
		GoToMenu(MENU_RECORDS, true);
		GameObject.Find ("RecordsPanel").GetComponent<SpriteRenderer>().color = tm.gGreen;
		GameObject.Find ("RecordsDisplay").GetComponent<RecordsDisplay>().OpenHighScoreWindow ();
	}
	
	void CheckUnlockFlipMode () {
		if ( tm.unlockableStates[TitleMaster.UL_FLIPMODEBUTTON] == TitleMaster.BS_LOCKED ) {
			int totalScore = 0;
			for ( int u=0; u<TitleMaster.NUM_LEVELS; u++ ) {
				totalScore += tm.savedScores[u,TitleMaster.MODE_NORM];
			}
			
			// Total normal-mode score must be strictly over 2500; exactly 2500 does not mark flip
			// mode for unlocking.
			if ( totalScore > 2500 ) {
				tm.unlockableStates[TitleMaster.UL_FLIPMODEBUTTON] = TitleMaster.BS_TOUNLOCK;
			}
		}
	}
	
	public void SetInstructionState (int which, bool state ) {
		instDisplayed[which] = state;
		if ( state ) {
			PlayerPrefs.SetInt("Instruction Displayed "+which, 1);
		} else {
			PlayerPrefs.DeleteKey("Instruction Displayed "+which);
		}
	}
	
	public void DisplayInstruction ( int which, float delay ) {
		StartCoroutine ( DisplayInstructionWait ( which, delay ) );
	}
	
	IEnumerator DisplayInstructionWait ( int which, float delay ) {
		// By the time this one-frame wait ends, Awake may not yet have created the flags, so they
		// are created here if needed.
		yield return new WaitForSeconds(0.1f);
		
		if ( instDisplayed == null ) {
			InitInstructions();
		}
		
		if ( !instDisplayed[which] ) {
			string instString = null;
			
			if ( which == INST_PRESSSCORE ) {
				instString = "HAVE YOU CHECKED YOUR SCORES?";
			}
			if ( which == INST_CHECKCOMPETISH ) {
				instString = "TOUCH YOUR SCORE TO\nCHECK OUT THE COMPETITION";
			}
			if ( which == INST_BONUSES ) {
				instString = "REVISIT LEVELS TO GET BONUSES";
			}
			
			tm.DisplayMessageDelay(instString, 3.0f, new Vector3(0,4.2f), delay);
			
			// Recording the hint makes it show once across sessions.
			SetInstructionState(which, true);
		}
	}
	
	/// <summary>
	/// Shows the test screen and polls every frame while the status is -1, treated as still
	/// checking. When connected, it opens name entry if no username is stored, otherwise it jumps
	/// to tm.nextMenu. Any other result opens the no-connection screen.
	/// </summary>
	public IEnumerator TestConnection () {
		tm.stm.HideStreamers();
		GoToMenu(MENU_TESTCONNECTION, true);
		tm.sm.CheckInternet();
		while ( tm.sm.isInternetConnected == -1 ) {
			yield return null;
		}
		GoToMenu(MENU_NULL, true);
		if ( tm.sm.isInternetConnected == 1 ) {
			if ( !PlayerPrefs.HasKey("Username") ) {
				GoToMenu(MENU_NAME, true);
			} else {
				// Moves the target below the view so the instant switch starts from a known place.
				menuObjects[tm.nextMenu].transform.position = new Vector3(0,-HIDE_DISTANCE,0);
				GoToMenu(tm.nextMenu, true);
			}
		} else {
			GoToMenu(MENU_NOCONNECTION, true);
		}
		tm.stm.StartCoroutine(tm.stm.FlashStreamers());
	}
	
	/// <summary>
	/// Counts visits to the play screen until the review prompt has been shown. From the fifth
	/// visit, if the device is online and nothing is waiting to unlock, the play screen is replaced
	/// with the review screen once, and a flag stops any further prompts.
	/// </summary>
	void CheckForDisplayReviewLink () {
		if ( !PlayerPrefs.HasKey("Displayed Review Link") ) {
			int visitsToPlay;
			
			if ( PlayerPrefs.HasKey("Count Visits To Play Screen") ) {
				visitsToPlay = PlayerPrefs.GetInt("Count Visits To Play Screen");
			} else {
				visitsToPlay = 0;
			}
			
			visitsToPlay++;
			
			PlayerPrefs.SetInt("Count Visits To Play Screen", visitsToPlay);
			
			if ( visitsToPlay >= 5 && tm.sm.isInternetConnected == 1 ) {
				
				// check if anything has been unlocked yet
				
				bool hasAnythingBeenUnlocked = false;
				
				for ( int n=0; n<tm.unlockableStates.Length; n++ ) {
					if ( tm.unlockableStates[n] == TitleMaster.BS_TOUNLOCK ) {
						hasAnythingBeenUnlocked = true;
					}
				}
				
				if ( !hasAnythingBeenUnlocked ) {
					// don't display icon, display screen
					tm.nextMenu = MENU_REVIEW;
					PlayerPrefs.SetInt ("Displayed Review Link", 1);
				}
			}
		}
	}
	
	void QueueUnlocking () {
		CheckUnlockFlipMode();
		
		// Unlocks are staggered: an entry matching no node range adds 0.5 s, a node entry 1.5 s. A
		// button followed by a node unlocks at 1.0 and 1.5 and ends at 3.0, so buttons stay locked
		// for 3 seconds.
		float startDelay = 1.0f;
		float delayTime = startDelay;
		
		for ( int n=0; n<tm.unlockableStates.Length; n++ ) {
			if ( tm.unlockableStates[n] == TitleMaster.BS_TOUNLOCK ) {

				switch ( n ) {
					case TitleMaster.UL_LEVELBUTTON:
						GameObject.Find ("LevelNodeButton").GetComponent<Button>().GetUnlockedWithDelay(delayTime);
						break;
					case TitleMaster.UL_COLORBUTTON:
						GameObject.Find ("ColorNodeButton").GetComponent<Button>().GetUnlockedWithDelay(delayTime);
						break;
					case TitleMaster.UL_MUSICBUTTON:
						GameObject.Find ("MusicNodeButton").GetComponent<Button>().GetUnlockedWithDelay(delayTime);
						break;
					case TitleMaster.UL_RECORDSBUTTON:
						GameObject.Find ("RecordsButton").GetComponent<Button>().GetUnlockedWithDelay(delayTime);
						break;
					case TitleMaster.UL_FLIPMODEBUTTON:
						GameObject.Find ("FlipModeButton").GetComponent<Button>().GetUnlockedWithDelay(delayTime);
						break;
				}
				
				if ( n > TitleMaster.UL_LEVELBUTTON && n < TitleMaster.UL_FLIPNODE1 ) {
					GameObject.Find ("LevelNodeButton").GetComponent<LevelNodeButton>().UnlockNode ( n-TitleMaster.UL_LEVELNODE1, delayTime );
					delayTime ++;
				}
				
				if ( n >= TitleMaster.UL_FLIPNODE1 && n <= TitleMaster.UL_FLIPNODE9 ) {
					GameObject.Find ("LevelNodeButton").GetComponent<LevelNodeButton>().UnlockNode ( n-TitleMaster.UL_FLIPNODE1, delayTime );
					delayTime ++;
				}
				
				if ( n > TitleMaster.UL_COLORBUTTON && n < TitleMaster.UL_MUSICBUTTON ) {
					GameObject.Find ("ColorNodeButton").GetComponent<ColorNodeButton>().UnlockNode ( n-TitleMaster.UL_COLORNODE1, delayTime );
					delayTime ++;
				}
				
				if ( n > TitleMaster.UL_MUSICBUTTON && n < TitleMaster.UL_RECORDSBUTTON ) {
					GameObject.Find ("MusicNodeButton").GetComponent<MusicNodeButton>().UnlockNode ( n-TitleMaster.UL_MUSICNODE1, delayTime );
					delayTime ++;
				}
				
				delayTime += 0.5f;
				
			}
		}
		
		// If nothing was waiting to unlock, delayTime stays 1.0 and buttons are not locked.
		if ( delayTime > startDelay ) {
			StartCoroutine(LockButtonsCoroutine(delayTime));
		}
		
		if ( tm.unlockableStates[TitleMaster.UL_LEVELNODE3] == TitleMaster.BS_TOUNLOCK ) {
			DisplayInstruction(INST_PRESSSCORE, 5.0f);
		}
		
		if ( tm.unlockableStates[TitleMaster.UL_LEVELNODE4] == TitleMaster.BS_TOUNLOCK && 
			tm.unlockableStates[TitleMaster.UL_COLORBUTTON] == TitleMaster.BS_LOCKED && tm.unlockableStates[TitleMaster.UL_MUSICBUTTON] == TitleMaster.BS_LOCKED ) {
			DisplayInstruction(INST_BONUSES, 5.0f);
		}
	} // QueueUnlocking
	
	/// <summary>
	/// which may be MENU_NULL to hide the current screen without showing another. Animated switches
	/// send the old screen up to 12 and slide the new one to the origin; instant switches teleport
	/// both. curMenu changes only at the end, so until then it still names the outgoing screen.
	/// </summary>
	public void GoToMenu ( int which, bool instantly ) {
		tm.StartCoroutine( tm.HideMessage() );
		
		if ( !instantly ) {
			if ( curMenu >= 0 ) {
				menu[curMenu].dest = new Vector3(0,HIDE_DISTANCE,0);
				menu[curMenu].reactivating = false;
			}
			
			if ( which >= 0 ) {
				menu[which].dest = Vector3.zero;
				menuObjects[which].SetActive (true);
				menu[which].reactivating = true;
			}
			
			if ( which == MENU_PLAY ) {
				QueueUnlocking();
			}
			
		} else { // skip animation after level test run
			if ( curMenu >= 0 ) {
				menu[curMenu].dest = new Vector3(0,HIDE_DISTANCE,0);
				// Placed past its target of 12 so the hidden screen is out of view at once.
				menuObjects[curMenu].transform.position = new Vector3(0,24.0f,0);
				menu[curMenu].reactivating = false;
			}
			
			if ( which >= 0 ) {
				menuObjects[which].transform.position = Vector3.zero;
				menu[which].SitStillWouldYou();
				menuObjects[which].SetActive (true);
			}
						
		}
		
		curMenu = which;
		
	} // GoToMenu
	
	/// <summary>
	/// A request made while buttons are already locked is ignored.
	/// </summary>
	public void LockButtons () {
		if ( !lockButtons ) {
			StartCoroutine ( LockButtonsCoroutine(2.0f) );
		}
	}
	
	public IEnumerator LockButtonsUntilTouchRelease () {
		lockButtons = true;
		while ( Input.GetMouseButton (0) ) {
			yield return null;
		}
		lockButtons = false;
	}
	
	public IEnumerator ShowTitleAnim () {
		while ( curMenu != MENU_TITLE ) {
			yield return null;
		}
		titleIntroAnim.SetActive(true);
	}
	
	/// <summary>
	/// Locks for delay + 0.5 s: with a delay of 2.0 the fader shows from 0.5 to 2.0 and buttons
	/// unlock at 2.5.
	/// </summary>
	IEnumerator LockButtonsCoroutine ( float delay ) {
		lockButtons = true;
		yield return new WaitForSeconds(0.5f);
		fader.SetActive(true);
		
		yield return new WaitForSeconds (delay - 0.5f);
		fader.SetActive (false);
		yield return new WaitForSeconds(0.5f);
		lockButtons = false;
	}
	
	/// <summary>
	/// Runs the reverse of GoToMenu: the title comes down from above and the current screen leaves
	/// downward. curMenu must be a real menu here, because it is used as an index.
	/// </summary>
	public void BackToTitle () {
		
		menu[curMenu].dest = new Vector3(0,-HIDE_DISTANCE,0);
		menuObjects[MENU_TITLE].transform.position = new Vector3(0,HIDE_DISTANCE,0);
		menu[MENU_TITLE].dest = Vector3.zero;
		menu[curMenu].reactivating = false;
		menu[MENU_TITLE].reactivating = true;
		menuObjects[MENU_TITLE].SetActive(true);
		curMenu = MENU_TITLE;
		tm.StartCoroutine( tm.HideMessage() );
	
	} // BackToTitle
	
	/// <summary>
	/// Only starts the slide out; curMenu still names this screen.
	/// </summary>
	public void ScrollOutOfMenu () {
		
		menu[curMenu].dest = new Vector3(0,HIDE_DISTANCE,0);
		
	} // ScrollOutOfMenu
	
	/// <summary>
	/// retryingNameEntry stops Update from starting another retry while this one waits for buttons
	/// to unlock, then locks them for 0.3 s.
	/// </summary>
	IEnumerator RetryNameEntry () {
		retryingNameEntry = true;
		while ( lockButtons ) {
			yield return null;
		}
		lockButtons = true;
		yield return new WaitForSeconds(0.3f);
		lockButtons = false;
		GoToMenu (MENU_NAME, true);
		retryingNameEntry = false;
	}
	
	/// <summary>
	/// Online with no username while on the play screen, the player is sent back to name entry.
	/// </summary>
	void Update () {
		if ( tm.sm.isInternetConnected == 1 && tm.userName == null
			&& curMenu == MENU_PLAY && !retryingNameEntry ) {
			StartCoroutine ( RetryNameEntry () );
		}
	} // Update


} // MenuMaster
