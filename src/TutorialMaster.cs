/*
 * Runs the tutorial as eight steps in order. Start puts TitleMaster into tutorial status, saves
 * the play mode and forces normal mode, sets the scroll speed and starts the Tutorial coroutine.
 * Each pass of that coroutine resets the per-step flags, calls RunStep to show the step's message
 * and spawn particles, then waits until proceed becomes true. It advances only when retryStep is
 * false, so a failed step runs again. Update checks each step's success and failure every frame
 * and starts ProceedWithPause or Missed, and these end by setting proceed.
 */
using UnityEngine;
using System.Collections;

public class TutorialMaster : MonoBehaviour {
	
	private TitleMaster tm;
	private LevelMaster lm;
	private PlayerCross pc;
	/// <summary>
	/// proceed ends Tutorial's wait for the current step. readyToProceed stops success handling
	/// from running twice, and retryStep makes Tutorial repeat the step instead of advancing.
	/// </summary>
	private bool proceed = false;
	private bool readyToProceed = false;
	private bool retryStep = false;
	
	/// <summary>
	/// Step indices must run contiguously from 0 to LAST_STEP, because Tutorial moves on by adding
	/// one to step.
	/// </summary>
	private const int LAST_STEP = 7;
	private const int STEP_TOUCHSCREEN = 0;
	private const int STEP_JUMP = 1;
	private const int STEP_CATCHPARTICLE = 2;
	private const int STEP_FLIPPARTICLE = 3;
	private const int STEP_CATCHALL = 4;
	private const int STEP_EACHPHRASE = 5;
	private const int STEP_GETBONUS = 6;
	private const int STEP_REMEMBERJUMP = 7;
	
	public int arrowDir = 1;
	private int step = 0;
	
	/// <summary>
	/// Per-step progress flags, mostly reset at the top of each Tutorial pass. completedCount is
	/// raised by CompletePhrase and playerMissed by PlayerMiss.
	/// </summary>
	private bool playerLetGo = false;
	private int completedCount = 0;
	private bool playerMissed = false;
	private bool playerMissedAfterFlip = false;
	private bool hasJumped = false;
	private bool stoppedForBadYPos = false;
	
	public GameObject horizGuideArrows;
	public GameObject rotatingGuideArrows;
	public GameObject touchHere;
	
	private int curMode;
	public GameObject particlePrefab;
	public GameObject phraseholderPrefab;
	private GameObject phraseholderClone;
	
	/// <summary>
	/// Holds the message that was showing before the keep-in-box warning, so it can be put back
	/// when the finger returns.
	/// </summary>
	private string cachedMessage;
	
	public AudioClip[] soundClips;
	private AudioSource sound;
	
	/// <summary>
	/// jumpX is the cursor x when the player let go during the jump step; jumpDist is how far the
	/// cursor moved on the next touchdown.
	/// </summary>
	private float jumpX;
	private float jumpDist;
	
	// Use this for initialization
	void Start () {
		
		sound = GetComponent<AudioSource>();
		
		tm = GameObject.Find("TitleMaster").GetComponent<TitleMaster>();
		// The mode is saved here and forced to normal for the tutorial; Tutorial restores it when it
		// finishes.
		tm.currentStatus = TitleMaster.STATUS_TUTORIAL; // tutorial!
		curMode = tm.curMode;
		tm.curMode = TitleMaster.MODE_NORM;
		
		lm = GameObject.Find("LevelMaster").GetComponent<LevelMaster>();
		// Both masters get speed 2; Update sets the level to 0 to pause and back to 2, and
		// Tutorial resets it to 2 on every pass.
		lm.scrollSpeed = 2f;
		tm.scrollSpeed = 2f;
		lm.mum.PlayTrack(0);
		pc = GameObject.Find("PlayerCross").GetComponent<PlayerCross>();
		pc.StartLevel();
		
		proceed = false;
		step = 0;
		
		StartCoroutine(Tutorial());
	}
	
	/// <summary>
	/// Sets up the current step. The touchscreen step needs nothing and the jump step clears its
	/// jump measures. Later steps reset the colour index to 0, show their instruction and spawn a
	/// phrase holder before each line or single particle.
	/// </summary>
	void RunStep(){
		switch(step){
		case STEP_TOUCHSCREEN:
			break;
		case STEP_JUMP:
			// get player to let go of the button so he's jumping
			jumpDist = 0f;
			hasJumped = false;
			tm.DisplayMessage("TRY LIFTING YOUR FINGER",-1f,new Vector3(0f,2.5f,0f));
			break;
		case STEP_CATCHPARTICLE:
			lm.colorIndex = 0;
			tm.DisplayMessage("CATCH THESE PARTICLES",-1f,new Vector3(0f,2.5f,0f));
			lm.mm.SpawnPhraseHolder();
			// A single line in colour 0, matching the player's colour, so only catching is needed.
			lm.mm.SpawnLine(new Vector3(-1f,5f,0f),new Vector3(1f,8f,0f),0,false);
			break;
		case STEP_FLIPPARTICLE:
			playerMissedAfterFlip = false;
			lm.colorIndex = 0;
			tm.DisplayMessage("SWITCH THESE FIRST\nTOUCH IN THE BOX TO SWITCH",-1f,new Vector3(0f,2.5f,0f));
			lm.mm.SpawnPhraseHolder();
			// This line is spawned in colour 1 while the player is on colour 0, so it must be
			// switched before it is caught.
			lm.mm.SpawnLine(new Vector3(-1f,5f,0f),new Vector3(1f,8f,0f),1,false);
			break;
		case STEP_CATCHALL:
			lm.colorIndex = 0;
			tm.DisplayMessage("SWITCH AND MOVE TO\nCATCH ALL PARTICLES",-1f,new Vector3(0f,2.5f,0f));
			lm.mm.SpawnPhraseHolder();
			lm.mm.SpawnLine (new Vector3(-1.5f,5f,0f),new Vector3(1.5f,8f,0f),0,false);
			lm.mm.SpawnPhraseHolder();
			lm.mm.SpawnLine (new Vector3(0f,11f,0f),new Vector3(-1f,14f,0f),1,false);
			lm.mm.SpawnPhraseHolder();
			lm.mm.SpawnLine (new Vector3(1.5f,17f,0f),new Vector3(0f,20f,0f),0,false);
			break;
		case STEP_EACHPHRASE:
			lm.colorIndex = 0;
			tm.DisplayMessage("LONE PARTICLES ARE\nWORTH MORE POINTS",-1f,new Vector3(0f,2.5f,0f));
			tm.ShowScore();
			lm.mm.SpawnPhraseHolder();
			lm.mm.SpawnLine (new Vector3(1f,5f,0f),new Vector3(1f,8f,0f),0,false);
			lm.mm.SpawnPhraseHolder();
			lm.mm.SpawnLine (new Vector3(-1.5f,11f,0f),new Vector3(-.5f,14f,0f),1,false);
			lm.mm.SpawnPhraseHolder();
			lm.mm.SpawnParticle(new Vector3(1.5f,17f,0f), 0,5);
			break;
		case STEP_GETBONUS:
			// The score is cleared here as well as at the top of the Tutorial pass, so Update can
			// compare this step's total against 60.
			tm.curScore = 0;
			lm.colorIndex = 0;
			tm.DisplayMessage("GLOWING PARTICLES\nARE WORTH 50 POINTS",-1f,new Vector3(0f,2.5f,0f));
			lm.mm.SpawnPhraseHolder();
			lm.mm.SpawnLine (new Vector3(.5f,5f,0f),new Vector3(1.5f,8f,0f),0,false);
			lm.mm.SpawnPhraseHolder();
			lm.mm.SpawnParticle(new Vector3(-1f,11f,0f), 2,5);
			lm.mm.SpawnPhraseHolder();
			lm.mm.SpawnLine (new Vector3(.5f,14f,0f),new Vector3(-1f,17f,0f),1,false);
			break;
		case STEP_REMEMBERJUMP:
			lm.colorIndex = 0;
			tm.DisplayMessage("TRY JUMPING BETWEEN PARTICLES",-1f,new Vector3(0f,2.5f,0f));
			tm.ShowScore();
			lm.mm.SpawnPhraseHolder();
			lm.mm.SpawnParticle(new Vector3(-2f,5f,0f), 0,5);
			lm.mm.SpawnPhraseHolder();
			lm.mm.SpawnParticle(new Vector3(2f,7f,0f), 1,5);
			lm.mm.SpawnPhraseHolder();
			lm.mm.SpawnParticle(new Vector3(-2f,9f,0f), 0,5);
			lm.mm.SpawnPhraseHolder();
			lm.mm.SpawnParticle(new Vector3(2f,11f,0f), 1,5);
			break;
		}
	}

	void RemoveParticles(){
		// Clears a step after a failure. Every active Particle is sent home and every PhraseHolder
		// deactivates through its own coroutine, so the rerun can spawn fresh ones.
		Particle[] particles = FindObjectsOfType(typeof (Particle)) as Particle[];
		foreach(Particle p in particles){
			p.GoHome();
		}
		PhraseHolder[] pHolders = FindObjectsOfType(typeof (PhraseHolder)) as PhraseHolder[];
		foreach(PhraseHolder ph in pHolders){
			ph.StartCoroutine(ph.Deactivate());
		}
	}
	
	/// <summary>
	/// Each step compares this count with the number of phrase holders it spawned.
	/// </summary>
	public void CompletePhrase(){
		completedCount++;
	}
	
	public void PlayerMiss(){
		playerMissed = true;
	}
	
	IEnumerator Tutorial(){
		// Loops while step is between 0 and LAST_STEP.
		while(step < LAST_STEP+1){
			proceed = false;
			readyToProceed = false;
			retryStep = false;
			completedCount = 0;
			playerLetGo = false;
			playerMissed = false;
			rotatingGuideArrows.SetActive(false);
			horizGuideArrows.SetActive(false);
			lm.scrollSpeed = 2f;
			stoppedForBadYPos = false;
			
			arrowDir = 1;
			tm.SetScoreToZero();
			RunStep();
			// Waits frame by frame until ProceedWithPause or WaitForTouchdown sets proceed.
			while(proceed == false){
				yield return null;
			}
			if(!retryStep)
				step+=1;
			
			yield return null;
		}
		// Restores the music and the mode saved in Start. GoBackToTitle runs as a coroutine on
		// TitleMaster, so it is bound to that object and not to this one.
		pc.ShrinkWithoutMiss();
		lm.mum.PlayTrack(tm.curSPalette);
		tm.curMode = curMode;
		tm.StartCoroutine(tm.GoBackToTitle());
	}
	
	/// <summary>
	/// Shows OK and waits the given pause. For steps up to GETBONUS it then holds until a touch,
	/// showing touchHere meanwhile; the last step proceeds without waiting for a touch.
	/// </summary>
	IEnumerator ProceedWithPause(float pause){
		tm.DisplayMessage("OK!",1f,new Vector3(0f,2.4f,0f),.15f);
		yield return new WaitForSeconds(pause);
		if(Input.GetMouseButton(0) == false && step <= STEP_GETBONUS){
			touchHere.SetActive(true);
		}else{
			touchHere.SetActive(false);
		}
		while(Input.GetMouseButton(0) == false && step <= STEP_GETBONUS){
			yield return null;
		}
		proceed = true;
	}
	
	IEnumerator WaitForTouchdown(){
		if(Input.GetMouseButton(0) == false){
			touchHere.SetActive(true);
		}
		while(Input.GetMouseButton(0) == false){
			yield return null;
		}
		touchHere.SetActive(false);
		proceed = true;
	}
	
	/// <summary>
	/// Shows the miss message for 3 s and waits slightly longer so it has cleared. Then it waits
	/// for a touch before Tutorial reruns the step, since the caller has already set retryStep.
	/// </summary>
	IEnumerator Missed(string missmessage){
		tm.DisplayMessage(missmessage,3f,new Vector3(0f,2.5f,0f));
		yield return new WaitForSeconds(3.1f);
		StartCoroutine(WaitForTouchdown());
	}
	
	/// <summary>
	/// After 2 s, slides the control box toward y -9 and stops once it is below -8, because Lerp
	/// alone only approaches -9 and never reaches it.
	/// </summary>
	IEnumerator HideControlBox(){
		yield return new WaitForSeconds(2f);
		GameObject controlBox = GameObject.Find("ControlBox");
		while(controlBox.transform.position.y > -8.0f){
			controlBox.transform.position = Vector3.Lerp(controlBox.transform.position, new Vector3(0f,-9f,0f), Time.deltaTime*5f);
			yield return null;
		}
	}
	
	void ChooseRetryMessage(){
		// If the nearest particle is still above y -2 the switching message is used; otherwise the
		// don't-miss message.
		if(lm.nearestParticle.transform.position.y > -2f)
			StartCoroutine(Missed("TRY AGAIN\nSWITCH BEFORE YOU CATCH!"));
		else
			StartCoroutine(Missed("TRY AGAIN\nDON'T MISS ANY!"));
	}
	
	void Update(){

		// Any touch hides the touch-here prompt.
		if(Input.GetMouseButton(0) && touchHere.activeInHierarchy){
			touchHere.SetActive(false);
		}
		// In the catch step, a touch above world y -3 (outside the box) pauses scrolling and swaps
		// in a warning. Lifting the finger or moving it back into the box restores the cached
		// message and speed 2.
		if(step == STEP_CATCHPARTICLE && !readyToProceed){
			if(Input.GetMouseButton(0) && Camera.main.ScreenToWorldPoint(Input.mousePosition).y > -3f){
				if(!stoppedForBadYPos){
					cachedMessage = tm.messageText.text;
					tm.DisplayMessage("KEEP YOUR FINGER\nIN THE BOX",-1f,new Vector3(0f,2.5f,0f));
					lm.scrollSpeed = 0;
					stoppedForBadYPos = true;
				}
			}else if(stoppedForBadYPos){
				tm.DisplayMessage(cachedMessage,-1f,new Vector3(0f,2.5f,0f));
				lm.scrollSpeed = 2f;
				stoppedForBadYPos = false;
			}
		}
		// Step checks run only while the step has neither succeeded nor been released to advance.
		if(!readyToProceed && !proceed){
			switch(step){
			case STEP_TOUCHSCREEN:
				if(!readyToProceed){
					if(Input.GetMouseButton(0) && Camera.main.ScreenToWorldPoint(Input.mousePosition).y < -3f){
						tm.DisplayMessage("DRAG LEFT/RIGHT IN THE BOX\nTO MOVE THE CURSOR",-1f,new Vector3(0f,2.5f,0f));
						touchHere.SetActive(false);
					}
					else{
						touchHere.SetActive(true);
					}
				}
				// The step succeeds once the cursor has travelled more than 5 units.
				if(pc.distanceTraveled > 5f && !readyToProceed){
					sound.clip = soundClips[0];
					sound.Play();
					readyToProceed = true;
					StartCoroutine(ProceedWithPause(2f));
				}
				break;
			case STEP_JUMP:
				if(!readyToProceed){
					// On the first frame with no touch, the arrows are placed one screen width
					// left of the cursor and wrapped right by two widths if they fall past the
					// left edge, then clamped to the stream width. With a screen width of 3,
					// cursor x 1 gives -2, while cursor x -1 gives -4, which wraps to 2.
					if(!Input.GetMouseButton(0) && !playerLetGo){
						tm.DisplayMessage("TOUCH DOWN ANYWHERE IN\nTHE BOX TO JUMP THERE",-1f,new Vector3(0f,2.5f,0f));
						rotatingGuideArrows.transform.position = pc.transform.position + Vector3.left * lm.screenWidth;
						if(rotatingGuideArrows.transform.position.x < -lm.screenWidth)
							rotatingGuideArrows.transform.position += (Vector3.right * lm.screenWidth*2f);
						float rotateX = rotatingGuideArrows.transform.position.x;
						rotateX = Mathf.Clamp(rotateX,-lm.streamWidth,lm.streamWidth);
						rotatingGuideArrows.transform.position = new Vector3(rotateX,-4.12f);
						rotatingGuideArrows.SetActive(true);
						playerLetGo = true;
						jumpX = pc.transform.position.x;
					}
					else if(playerLetGo && Input.GetMouseButton(0)){
						// The jump counts once the cursor has moved. A move under 1.5 units, such
						// as 1.0, asks for a longer jump and re-arms let-go detection; a move of
						// 2.0 passes the step.
						if(pc.transform.position.x != jumpX){
							jumpDist = Mathf.Abs(jumpX - pc.transform.position.x);
							if(jumpDist < 1.5f){
								playerLetGo = false;
								tm.DisplayMessage("GOOD - NOW TRY A\nLONGER JUMP",-1f,new Vector3(0f,2.5f,0f));
								rotatingGuideArrows.SetActive(false);
							}else{
								sound.clip = soundClips[0];
								sound.Play();
								readyToProceed = true;
								StartCoroutine(ProceedWithPause(2f));
								rotatingGuideArrows.SetActive(false);
							}
						}
					}
				}
				break;
				
			case STEP_CATCHPARTICLE:
				// Letting go before any phrase completes fails the step once; playerLetGo and
				// retryStep stop this repeating on every frame.
				if(!Input.GetMouseButton(0) && !playerLetGo && completedCount == 0 && !retryStep){
					StartCoroutine(Missed("DON'T LET GO YET!"));
					playerLetGo = true;
					retryStep = true;
					RemoveParticles();
					sound.clip = soundClips[1];
					sound.Play();
				}
				if(playerMissed && !retryStep){
					RemoveParticles();
					retryStep = true;
					sound.clip = soundClips[1];
					sound.Play();
					StartCoroutine(Missed("TRY AGAIN\nDON'T MISS ANY!"));
				}
				// One line was spawned, so one completion passes the step.
				if(completedCount == 1 && !readyToProceed){
					readyToProceed = true;
					StartCoroutine(ProceedWithPause(2f));
				}
				break;
			case STEP_FLIPPARTICLE:
				if(!Input.GetMouseButton(0) && !playerLetGo && completedCount == 0){
					playerLetGo = true;
				}
				if(Input.GetMouseButton(0) && lm.colorIndex == 1 && !playerMissed){
					tm.DisplayMessage("NOW CATCH THEM",-1f,new Vector3(0f,2.5f,0f));
					rotatingGuideArrows.SetActive(false);
				}
				// While the player is still on colour 0, scrolling stops once the nearest particle
				// passes y 0, giving time to switch; it resumes at 2 after the switch.
				if(lm.colorIndex == 0){
					if(lm.nearestParticle.transform.position.y < 0f){
						lm.scrollSpeed = 0f;
					}else{
						lm.scrollSpeed = 2f;
					}
				}else{
					lm.scrollSpeed = 2f;	
				}
				// A miss clears the particles and shows touchHere if no finger is down. The retry
				// message below starts on the same frame if the finger is held, otherwise on the
				// next touch.
				if(playerMissed && !playerMissedAfterFlip){
					sound.clip = soundClips[1];
					sound.Play();
					playerMissedAfterFlip = true;
					if(!Input.GetMouseButton(0))
						touchHere.SetActive(true);
					else
						touchHere.SetActive(false);
					RemoveParticles();
				}
				if(playerMissedAfterFlip && Input.GetMouseButton(0) && !retryStep){
					playerLetGo = false;
					retryStep = true;
					StartCoroutine(Missed("TRY AGAIN\nDON'T MISS ANY!"));
				}
				if(completedCount == 1 && !readyToProceed){
					readyToProceed = true;
					StartCoroutine(ProceedWithPause(3f));
				}
				break;
			case STEP_CATCHALL:
				if(playerMissed && !retryStep){
					RemoveParticles();
					retryStep = true;
					sound.clip = soundClips[1];
					sound.Play();
					StartCoroutine(Missed("TRY AGAIN\nDON'T MISS ANY!"));
				}
				// Scrolling pauses when the player's colour differs from the nearest particle and
				// that particle has passed y 0. The guide arrows sit under it while colours differ
				// and no touch is held.
				if(lm.colorIndex != lm.nearestParticle.baseColor){
					if(lm.nearestParticle.transform.position.y < 0f){
						lm.scrollSpeed = 0f;
					}else{
						lm.scrollSpeed = 2f;
					}
				}else{
					lm.scrollSpeed = 2f;	
				}
				if(lm.nearestParticle.baseColor != lm.colorIndex && !Input.GetMouseButton(0)){
					rotatingGuideArrows.transform.position = new Vector3(lm.nearestParticle.transform.position.x,-4.12f);
					rotatingGuideArrows.SetActive(true);
				}else{
					rotatingGuideArrows.SetActive(false);
				}
				// Three lines were spawned, so three completions pass the step.
				if(completedCount == 3 && !readyToProceed){
					readyToProceed = true;
					StartCoroutine(ProceedWithPause(3f));
				}
				break;
			case STEP_EACHPHRASE:
				// playerMissed is cleared here, so this handling runs once for each reported miss
				// instead of being gated by retryStep.
				if(playerMissed){
					RemoveParticles();
					retryStep = true;
					sound.clip = soundClips[1];
					sound.Play();
					playerMissed = false;
					ChooseRetryMessage();
				}
				// The lone particle has its own phrase holder, so three completions are needed
				// here too.
				if(completedCount == 3 && !readyToProceed){
					readyToProceed = true;
					StartCoroutine(ProceedWithPause(3f));
				}
				break;
			case STEP_GETBONUS:
				if(playerMissed){
					RemoveParticles();
					retryStep = true;
					sound.clip = soundClips[1];
					sound.Play();
					playerMissed = false;
					ChooseRetryMessage();
				}
				if(completedCount == 2 && !readyToProceed){
					// At two completions, only a score of exactly 60 passes; any other total
					// clears the particles, resets the count and retries with the bonus message.
					if(tm.curScore == 60){
						readyToProceed = true;
						StartCoroutine(ProceedWithPause(3f));
					}else{
						RemoveParticles();
						retryStep = true;
						completedCount = 0;
						StartCoroutine(Missed("TRY AGAIN\nCATCH THAT BONUS PARTICLE!"));
					}
				}
				break;
			case STEP_REMEMBERJUMP:
				if(playerMissed){
					RemoveParticles();
					retryStep = true;
					sound.clip = soundClips[1];
					sound.Play();
					playerMissed = false;
					ChooseRetryMessage();
				}
				// Four single particles, so four completions are needed; success also slides the
				// control box off the screen.
				if(completedCount == 4 && !readyToProceed){
					readyToProceed = true;
					StartCoroutine(ProceedWithPause(2f));
					StartCoroutine(HideControlBox());
				}
				break;
				
				
			}
		}

	}
	
}
