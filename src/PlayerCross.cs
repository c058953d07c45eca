using UnityEngine;

/// <summary>
/// Player marker pinned at YPOS. It follows the mouse x while alive, grows in on StartLevel,
/// shrinks out on a miss and otherwise pulses with the music beat.
/// </summary>
public class PlayerCross : MonoBehaviour {
	
	//*********
	//VARIABLES
	//*********
	
	public const float YPOS = -2.75f;
	
	//Position.
	private float xPos;
	private float lastXPos;
	public float radius;
	
	//Scale.
	private float baseSize;
	
	//Edges and clicking.
	public float leftEdge;
	public float rightEdge;
	public bool clicked;
	private bool clickedThisFrame;
	
	//Game state vars.
	private LevelMaster lm;
	private TitleMaster tm;
	private MusicMaster mum;
	private AudioSource sounds;
	public int hp;
	private bool growing;
	private bool shrinking;
	private bool transitionalShrink;
	
	//Exploding hex
	private GameObject exHexW;
	private GameObject exHexB;
	private float exHexDestSize;
	
	private bool paused;
	
	//SpriteRenderer
	private SpriteRenderer rend;
	
	//Music sync stuff:
	private float maxTime;
	private float sizeOffset;
	
	//TIME TO SPLASH!
	private bool firstTouch;
	
	//debug distance
	public float distanceTraveled;
	
	//AWAKE
	void Awake () {
		//Set some references.
		lm = GameObject.Find("LevelMaster").GetComponent<LevelMaster>();
		tm = GameObject.Find("TitleMaster").GetComponent<TitleMaster>();
		mum = GameObject.Find("MusicMaster").GetComponent<MusicMaster>();
		rend = GetComponent<SpriteRenderer>();
		
		//Exploding hexes start hidden.
		exHexW = GameObject.Find("ExHexW");
		exHexB = GameObject.Find("ExHexB");
		exHexW.transform.localScale = new Vector3(0,0,0);
		exHexB.transform.localScale = new Vector3(0,0,0);
		exHexDestSize = 0;
		
		sounds = GetComponent<AudioSource>();
		
		// baseSize is read before the scale is forced to 0.01 below, so it keeps the scene scale.
		// radius is 1.25 times that; a scale of 0.4 gives a radius of 0.5.
		baseSize = transform.localScale.x;
		radius = transform.localScale.x * 1.25f;
		
		//Let it die.
		transform.localScale = new Vector3(0.01f,0.01f,0.01f);
	}
	
	//STARTING THE LEVEL
	public void StartLevel () {
		
		//Set the player to ready!
		firstTouch = true;
		xPos = 0;
		lastXPos = 0;
		hp = 1;
		growing = true;
		shrinking = false;
		transform.localScale = new Vector3(0.01f,0.01f,0.01f);
		// Four beats is the span used to normalise fastQuantize4 in the pulse.
		maxTime = mum.BeatLength(4);
		UpdatePosition();
	}
	
	//MISSING THE PHRASE.
	public void Miss () {
		//Do the super asshole special, or just lose, as normal.
		if (tm.currentStatus == TitleMaster.STATUS_TUTORIAL) {
			TutorialMaster tut = GameObject.Find("TutorialMaster").GetComponent<TutorialMaster>();
			tut.PlayerMiss();
		}
		else {
			//Play the lose player audio, and lose.
			hp = 0;
			sounds.volume = 0.2f;
			sounds.Play ();
			shrinking = true;
			clicked = false;
			//Little bit of a delay before showing the message.
			tm.StartCoroutine(tm.HideMessage());
		}
	}
	
	//Shrinking WITHOUT missing.
	public void ShrinkWithoutMiss () {
		shrinking = true;
		clicked = false;
		transitionalShrink = true;
	}
	
	//UPDATING POSITION
	private void UpdatePosition () {
		distanceTraveled += Mathf.Abs(transform.position.x-xPos);
		transform.position = new Vector3(xPos,YPOS);
		
		
	}
	
	//DID I JUST COMPLETE A PHRASE??
	public void CompletePhrase() {
		exHexDestSize = 0.5f;
		exHexW.transform.localScale = Vector3.zero;
		exHexB.transform.localScale = Vector3.zero;
	}
	//EX EM AITCH EX EN EH DEE EY
	private void HideExpandingHex () {
		exHexW.transform.localScale = Vector3.zero;
		exHexB.transform.localScale = Vector3.zero;
		exHexDestSize = 0;
	}
	
	//UPDATE!!!
	void Update () {
		
		if (!lm.paused) {
			//DON'T DO ANYTHING IF I'M DEAD!!!!!
			if (hp > 0) {
				//CHECK THAT MOUSE!
				if (Input.GetMouseButton(0)) {
					// In the tutorial only presses below world y -2 move the player. Outside it,
					// any press counts.
					if (Camera.main.ScreenToWorldPoint(Input.mousePosition).y < -2 || tm.currentStatus != TitleMaster.STATUS_TUTORIAL) {
						xPos = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
						//And make sure they're not in the other origin.
						xPos = Mathf.Clamp(xPos,-(lm.screenWidth-radius),lm.screenWidth-radius);
						//Finally, update your position.
						UpdatePosition();
				
						if (!clicked) {
							clicked = true;
							clickedThisFrame = true;
							// The first press after StartLevel only picks the player up. Every
							// later new press switches colours.
							if (!firstTouch) {
								lm.SwitchColors();
							}
							else {
								firstTouch = false;
							}
						}
					}
				}
				else {
					distanceTraveled = 0;
					if (clicked) { 
						clicked = false;
					}
				}
				//SET UP EDGES!
				if (xPos <= lastXPos) {
					leftEdge = xPos - radius;
					rightEdge = lastXPos + radius;
				}
				else {
					leftEdge = lastXPos - radius;
					rightEdge = xPos + radius;
				}
				lastXPos = xPos;
				//Special case if you clicked and didn't move at all.
				if (clickedThisFrame) {
					leftEdge = xPos-radius;
					rightEdge = xPos + radius;
				}
				clickedThisFrame = false;
			}
			
			//Update the exploding hex.
			exHexW.transform.position = transform.position;
			exHexB.transform.position = transform.position;
			exHexW.transform.localScale = Vector3.Lerp (exHexW.transform.localScale,new Vector3(exHexDestSize,exHexDestSize,1),Time.deltaTime * 9);
			exHexB.transform.localScale = Vector3.Lerp (exHexB.transform.localScale,new Vector3(exHexDestSize,exHexDestSize,1),Time.deltaTime*6);
			// B lerps slower (6 against 9), so both hexes hide once B is within 0.015 of the
			// target. With the target at 0 this holds every frame, which keeps them at zero.
			if (exHexB.transform.localScale.x > exHexDestSize - 0.015f) {
				HideExpandingHex();
			}
			
			//Calculate the scale width, based on music beat.
			sizeOffset = (mum.fastQuantize4 / maxTime) / 36;
			
			//Hexagons don't need to animate.
			if (!growing && !shrinking && hp > 0 && !transitionalShrink) {
				transform.localScale = new Vector3(baseSize  + sizeOffset,baseSize + sizeOffset,1);
			}
			
			//But they do if they're transitioning in or out.
			if (growing) {
				//Grow Animate
				transform.localScale *= (1 + Time.deltaTime * 5f);
				// Growth is multiplicative from 0.01. It stops within 0.01 of baseSize, and the
				// pulse line sets the exact scale on the next frame.
				if (transform.localScale.x > baseSize - 0.01) {
					growing = false;
				}
			}
			if (shrinking) {
				//Shrink Animate
				transform.localScale *= (1 - Time.deltaTime * 10f);
				// Only a real miss (hp 0) ends the level. ShrinkWithoutMiss just takes the player
				// down to zero.
				if (transform.localScale.x < 0.01) {
					if (hp == 0) {
						lm.EndLevel();
					}
					shrinking = false;
					transform.localScale = Vector3.zero;
				}
			}
		}
	}
}
