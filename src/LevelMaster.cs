/*
 * Runs one level attempt. On wake it links itself into the title manager, caches the player, map
 * and music managers, and in gameplay plays the level-number intro. Start then resets the score,
 * resets the player and map in gameplay, and holds the scroll at zero until the first press.
 * scrollSpeed is the shared value that scrolling objects read each frame; the intro, the press
 * wait and pausing set it to zero and later restore it from the title manager. EndLevel fades the
 * phrase holders, raises the end menu and updates the stored score totals, and HideDeathMenu sends
 * the menu back down.
 */
using UnityEngine;
using System.Collections;

public class LevelMaster : MonoBehaviour {
	const int SOUND_SWITCH = 0;
	const int SOUND_FANFARE = 1;
	public Color gGreen;
	public Color gRed;
	public int colorIndex;
	public int colorLength;
	public AudioSource [] sound;
	public float screenWidth;
	public float streamWidth;
	public float scrollSpeed;
	public TitleMaster tm;
	public PlayerCross pc;
	public MapMaster mm;
	public MusicMaster mum;
	public Menu pauseMenu;
	public GameObject levelText;
	public GameObject levelNumText;
	public Particle nearestParticle;
	public bool unlockedSomethingThisAttempt = false;
	private int curLevel;
	public bool paused;
	bool showingLevelIntro;
	public bool lockRecordsDisplayToRetryMenu;
	void Awake ()
	{
		//connect to global managers
		tm = GameObject.Find ("TitleMaster").GetComponent<TitleMaster>();
		tm.lm = this;
		pc = GameObject.Find ("PlayerCross").GetComponent <PlayerCross>();
		mm = GameObject.Find ("MapMaster").GetComponent <MapMaster>();

		//level number display on login
		showingLevelIntro = false;
		// The intro and the level start only run in gameplay.
		if ( tm.currentStatus == TitleMaster.STATUS_GAME)
		{
			StartCoroutine (ShowLevelNum ());
		}

		//misc locals
		mum = GameObject.Find ("MusicMaster").GetComponent<MusicMaster>();
		pauseMenu = GameObject.Find ("PauseMenu").GetComponent <Menu>();
		// The menu's hidden spot is (0, -9, 0) and its shown spot is Vector3.zero; ShowDeathMenu,
		// HideDeathMenu and PauseGame switch dest between the two.
		pauseMenu.dest = new Vector3 (0, -9f, 0);
		pauseMenu.SitStillWouldYou ();

		gGreen = tm.gGreen;
		gRed = tm.gRed;
		// Color is a struct, so only these copies get full alpha; the title manager's colours are
		// unchanged.
		gGreen.a = 1f;
		gRed.a = 1f;
		// Worked example: an orthographic size of 8 gives a screenWidth of 4.5, and streamWidth
		// then keeps 0.9 in from that, giving 3.6.
		screenWidth = Camera.main.orthographicSize * .5625f;//calculated idealistically
		streamWidth = screenWidth-.9f;
		// Two colours, so SwitchColors cycles colorIndex 0, 1, 0, and so on.
		colorLength = 2;
		sound [SOUND_FANFARE].pitch = 1.0f * mum.pitchShift;
		sound [SOUND_SWITCH].volume = 0.25f;

	}

	void Start ()
	{

		StartLevel ();

	}
	/// <summary>
	/// Holds the scroll at zero while the level number flashes green, white and green over about
	/// 2.5 seconds (0.5 + 0.1 + 1.8 + 0.1). It then shows the teaser message and restores the
	/// level's scroll speed.
	/// </summary>
	IEnumerator ShowLevelNum ()
	{
		showingLevelIntro = true;
		scrollSpeed = 0f;
		TextMesh txm = levelText.GetComponent <TextMesh>();
		TextMesh txmn = levelNumText.GetComponent <TextMesh>();
		txm.GetComponent<Renderer>().sortingLayerName = "UI";
		txmn.GetComponent<Renderer>().sortingLayerName = "UI";
		// curLevel counts from zero, so level 0 is shown as 1.
		txmn.text = (tm.curLevel+1).ToString();


		yield return new WaitForSeconds (0.5f);
		txm.color=tm.gGreen;
		txmn.color=tm.gGreen;
		// In flip mode the word goes several lines under the label, and the two texts are moved
		// 0.8 units apart in opposite directions so they do not overlap.
		if (tm.curMode == TitleMaster.MODE_FLIP){
			txm.text += "\n\n\n\nFLIP";
			txm.lineSpacing -= 0.15f;
			txm.transform.position += Vector3.down * .8f;
			txmn.transform.position += Vector3.up * .8f;
		}
		levelText.SetActive (true);
		yield return new WaitForSeconds (0.1f);
		txm.color=Color.white;
		txmn.color=Color.white;
		yield return new WaitForSeconds (1.8f);
		txm.color=tm.gGreen;
		txmn.color=tm.gGreen;
		yield return new WaitForSeconds (0.1f);
		levelText.SetActive (false);
		tm.DisplayTeaserMessage ();
		showingLevelIntro = false;
		scrollSpeed = tm.scrollSpeed;
	}

	/// <summary>
	/// Resets the colour and unlock state for a new attempt. Outside gameplay only the score is
	/// reset, but the wait for a press is started in both cases.
	/// </summary>
	public void StartLevel() {
		colorIndex = 0;
		unlockedSomethingThisAttempt = false;
		if ( tm.currentStatus == TitleMaster.STATUS_GAME)
		{
			tm.StartCoroutine (tm.ResetScore ());
			pc.StartLevel();
			mm.StartLevel();
		}
		else
		{
			tm.StartCoroutine (tm.ResetScore ());
		}

		StartCoroutine (WaitForTouchdownThenStartLevel());
	}
	IEnumerator WaitForTouchdownThenStartLevel ()
	{
		// Loops each frame until the left button is held or the status leaves gameplay. Meanwhile
		// it pins the scroll at zero and re-shows the prompt whenever no message is up and the
		// intro is over.
		while (!Input.GetMouseButton(0) && tm.currentStatus == TitleMaster.STATUS_GAME ) {
			if (!tm.messageText.gameObject.activeInHierarchy && !showingLevelIntro) {
				tm.DisplayMessage ("TOUCH HERE AND HOLD", -1f, new Vector3 (0.0f, -4.25f, 0.0f));
			}
			scrollSpeed = 0f;
			yield return null;
		}
		// If the intro is still running, it restores the scroll itself when it ends, so this
		// coroutine only resumes and hides the prompt when the intro has finished.
		if ( !showingLevelIntro) {
			scrollSpeed = tm.scrollSpeed;
			tm.StartCoroutine (tm.HideMessage ());
		}

	}
	public void EndLevel() {
		mum.SetExtraLoopDestVolume (0);
		PhraseHolder [] phraseHolders = FindObjectsOfType<PhraseHolder>();
		foreach ( PhraseHolder p in phraseHolders)
		{
			p.StartCoroutine (p.Deactivate ());
		}
		// Stays set until HideDeathMenu clears it.
		lockRecordsDisplayToRetryMenu = true;
		tm.EndLevel();
		StartCoroutine (ShowDeathMenu ());
		tm.ShowEndLevelText ();
		// Keeps the best score seen and a running total, and the average is that total divided by
		// the attempt count.
		if (tm.sm.analyticsHighScore < tm.curScore)
			tm.sm.analyticsHighScore = tm.curScore;
		tm.sm.analyticsTotalScore += tm.curScore;
		tm.sm.analyticsAvgScore = tm.sm.analyticsTotalScore / tm.sm.analyticsNumAttempts;
	}

	/// <summary>
	/// After an unlock this attempt, plays the fanfare, swaps the retry button and waits 2 seconds
	/// before raising the menu; otherwise the menu comes up at once.
	/// </summary>
	public IEnumerator ShowDeathMenu()
	{
		if (unlockedSomethingThisAttempt) {
			sound[SOUND_FANFARE].Play ();
			GameObject.Find ("RetryButton").GetComponent<RetryButton>().SwitchPlaces (true);
			yield return new WaitForSeconds (2f);
		}
		else
		{
			GameObject.Find ("RetryButton").GetComponent<RetryButton>().SwitchPlaces (false);
		}

		pauseMenu.dest = Vector3.zero;
		yield return null;
	}
	public void HideDeathMenu(bool instantly)
	{
		// instantly snaps the menu to its hidden spot rather than only changing where it is
		// headed.
		if ( instantly) {
			pauseMenu.transform.position = new Vector3 (0, -9f, 0);
		}
		pauseMenu.dest = new Vector3 (0, -9f, 0);
		tm.StartCoroutine (tm.ResetScore());
		lockRecordsDisplayToRetryMenu = false;
	}
	public void PauseGame(bool pause)
	{
		paused = pause;
		// The scroll is held while paused and goes on at the level's speed.
		scrollSpeed = pause ? 0f : tm.scrollSpeed;
		if (pause) {
			GameObject.Find ("RetryButton").GetComponent<RetryButton>().ActAsResume ();
			pauseMenu.dest = Vector3.zero;
		} else {
			pauseMenu.dest = new Vector3 (0, -9f, 0);
		}
	}
	public void SwitchColors()
	{
		colorIndex++;
		if (colorIndex >= colorLength) {
			colorIndex = 0;//revert to green first color ( top one )
		}
		sound [SOUND_SWITCH].Play ();
		// Once the score reaches half the goal, every switch turns the extra music loop up;
		// EndLevel turns it back to zero.
		if (tm.curScore >= tm.goal / 2) {
			mum.SetExtraLoopDestVolume (1f);
		}
	}
}
