/*
 * Drives one falling note pickup: it tracks its color against the level's rotating color index and
 * tests for overlap with the player's cross each frame, then on contact scores, counts a miss or
 * awards a bonus. Collected pickups play chord tones from MusicMaster, quantized to the beat with
 * two echoes, then shrink and drift upward, and disable themselves once the last echo starts. A
 * baseColor above 1 makes a bonus variant that carries two spinning star objects. OnEnable resets
 * all state, so an instance can be re-enabled after it is disabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Particle : MonoBehaviour {
	

	/// <summary>
	/// Indices into soundClips; entries 0 and 1 are filled from the track's samples in Awake.
	/// </summary>
	private const int SOUND_COLLECT = 1;
	private const int SOUND_COLLECT2 = 0;
	private const int SOUND_BONUS = 2;
	private const int SOUND_BONUSMISS = 3;


	private const float BASE_FLASH_TIME = 0.1f;

	private const float SHRINK_SPEED = 10f;
	private const float ROTATE_SPEED = 360f;

	private const int SPRITE_NORMAL = 0;
	private const int SPRITE_MINUS = 1;
	private const int SPRITE_NEGATRON = 2;
	private const int SPRITE_COLLECTED = 3;

	/// <summary>
	/// Extra distance below the cross that a pickup must fall before it counts as missed.
	/// </summary>
	private const float FALL_CLEMENCY = 0.2f;

	public int baseColor;
	private int curColor;

	private LevelMaster lm;
	private TitleMaster tm;
	private MusicMaster mum;
	private SpriteRenderer rend;
	private PlayerCross pc;
	private MapMaster mm;
	private float radius;
	public int scoreValue;

	public bool collected;

	public AudioSource[] sounds;
	public AudioClip[] soundClips;

	private Vector3 collectedVel;

	public Sprite[] sprites;
	public bool isNegatron;

	private float destAngle;
	private float curAngle;

	private float baseSize;
	private float destSize;

	public GameObject negatronStar;
	private GameObject[] negatronStarClones;

	private bool isFlashing;
	private float flashTime;

	public PhraseHolder phraseHolder;

	private bool paused;

	private float sizeOffset;

	private float maxTime;

	private bool deactivating;

	void Awake () {
		lm = GameObject.Find("LevelMaster").GetComponent<LevelMaster>();

		pc = lm.pc;
		tm = lm.tm;
		mum = lm.mum;
		mm = lm.mm;
		rend = GetComponent<SpriteRenderer>();
		baseSize = transform.localScale.x;
		
		// Quieter echo voices; sounds[0] keeps its own volume.
		sounds[1].volume = 0.2f;
		sounds[2].volume = 0.1f;

		// Taken once when the object is created, from the track playing at that moment.
		soundClips[0] = mum.particleSamples[0];
		soundClips[1] = mum.particleSamples[1];



	}

	void OnEnable(){

		ResetEverything();

	}

	void OnDisable(){

		StopAllCoroutines();

	}

	/// <summary>
	/// A baseColor above 1 marks a bonus and is then reset to 0, so whatever enables the object
	/// must set it above 1 again before each enable.
	/// </summary>
	private void ResetEverything(){




		deactivating = false;

		transform.localScale = new Vector3(baseSize, baseSize, 1f);

		if(baseColor > 1){
			isNegatron = true;
			baseColor = 0;

			rend.sprite = sprites[SPRITE_NEGATRON];
			rend.color = Color.white;

			curColor = baseColor;
			negatronStarClones = new GameObject[2];
			for(int i = 0; i < 2; i++){
				negatronStarClones[i] = mm.GetNegatronStar();
				negatronStarClones[i].transform.localEulerAngles = new Vector3(0 , 0, i*20);
				negatronStarClones[i].transform.parent = this.transform;
				negatronStarClones[i].transform.localScale = new Vector3(0.6f, 0.6f);
				negatronStarClones[i].transform.localPosition = Vector3.zero;
			}


		}else{
			isNegatron = false;
			// Example: baseColor 1, colorIndex 1 and colorLength 2 give 0, which is shown as
			// green.
			curColor = (baseColor + lm.colorIndex)%lm.colorLength;

			if(curColor == 0){
				rend.sprite = sprites[SPRITE_NORMAL];
				rend.color = lm.gGreen;
			}else{
				rend.sprite = sprites[SPRITE_MINUS];
				rend.color = lm.gRed;
			}
		}

		destAngle = curColor*480;
		curAngle = destAngle;
		transform.localEulerAngles = new Vector3(0, 0, curAngle);

		// The flash shortens as scroll speed rises: speed 6 gives 0.06 s, while 12 would give 0
		// and is clamped to 0.01.
		flashTime = BASE_FLASH_TIME - (lm.scrollSpeed-2f)*0.01f;
		if(flashTime < 0.01f){
			flashTime = 0.01f;
		}

		radius = transform.localScale.x * 1.25f;
		if(curColor == 0){
			// Green pickups get a 30% larger hit radius.
			radius *= 1.3f;
		}

		destSize = baseSize;
		collected = false;

		collectedVel = Vector3.zero;

		// Bonus pickups have baseColor 0 by this point, so they also get clip 0.
		if(baseColor < 2){
			SetSound(baseColor);
		}

		isFlashing = false;

		// One quarter-measure step, used to scale the beat pulse in Update.
		maxTime = mum.BeatLength(4f);

	}


	IEnumerator FlashWhite(){
		isFlashing = true;
		if(curColor == 0){
			rend.sprite = sprites[SPRITE_NORMAL];
		}else{
			rend.sprite = sprites[SPRITE_MINUS];
		}

		rend.color = Color.white;
		yield return new WaitForSeconds(flashTime);

		if(!collected){
			if(curColor == 0){
				rend.color = lm.gGreen;
			}else{
				rend.color = lm.gRed;
			}
		}

		isFlashing = false;

	}

	void SetSound(int clip){
		
		for(int i = 0; i < 3; i++){
			sounds[i].clip = soundClips[clip];

		}

	}

	/// <summary>
	/// The pitch is a random tone of the current chord, raised one or two octaves (Range with ints
	/// excludes 3), times the track's shift. Since clip length over measuresPerLoop is one measure,
	/// the echoes start 3/16 and 3/8 of a measure after the quantized note.
	/// </summary>
	void PlaySound(){
		sounds[0].pitch = mum.chordChart[mum.chordSequence[mum.chordCount], UnityEngine.Random.Range(0,mum.tonesPerChord)];
		sounds[0].pitch *= Mathf.Pow(2f, UnityEngine.Random.Range(1,3));
		sounds[0].pitch *= mum.pitchShift;
		sounds[1].pitch = sounds[0].pitch;
		sounds[2].pitch = sounds[0].pitch;
		float timeDiff = mum.fastQuantizeBPMeasure;		
		sounds[0].PlayDelayed(timeDiff);
		sounds[1].PlayDelayed(timeDiff +(mum.musicLoop.clip.length/(5.333333f*mum.measuresPerLoop)));
		sounds[2].PlayDelayed(timeDiff +(mum.musicLoop.clip.length/(2.666666f*mum.measuresPerLoop)));

	}

	/// <summary>
	/// Waits until the last echo has started, then detaches and hides the stars and disables the
	/// object; the flag keeps repeated calls from doing this twice.
	/// </summary>
	IEnumerator Deactivate(){

		if(!deactivating){

			deactivating = true;

			float timeDiff = mum.fastQuantizeBPMeasure + (mum.musicLoop.clip.length/(2.666666f*mum.measuresPerLoop));

			yield return new WaitForSeconds(timeDiff);

			if(isNegatron){
				negatronStarClones[0].transform.parent = null;
				negatronStarClones[1].transform.parent = null;
			
				negatronStarClones[0].SetActive(false);
				negatronStarClones[1].SetActive(false);

				negatronStarClones[0] = null;
				negatronStarClones[1] = null;
			}

			gameObject.SetActive(false);			

		}

		yield return null;
	}


	/// <summary>
	/// The collected check prevents scoring twice; red pickups count as a miss on contact.
	/// </summary>
	void GetHit(){

		if(!collected){

			if(isNegatron){
				tm.IncScore(50);
				GoHome();

				sounds[0].clip = soundClips[SOUND_BONUS];
				sounds[0].pitch = 1f*mum.pitchShift;
				sounds[0].Play();

				pc.CompletePhrase();				

			}else{

				if(curColor == 0){
					tm.IncScore(scoreValue);
					PlaySound();
					phraseHolder.DecCount();
					
					GoHome();

				}

				if(curColor == 1){
					pc.Miss();

					GoHome();
				}
				
			}

			collected = true;
		}
	}

	public void GoHome(){

		transform.parent = null;
		collected = true;

		if(isFlashing){
			StopCoroutine(FlashWhite());
		}

		rend.color = Color.white;
		rend.sprite = sprites[SPRITE_COLLECTED];
		collectedVel = new Vector3(0, 6f, 0);
		destSize = 0;

		StartCoroutine(Deactivate());
	}

	/// <summary>
	/// Bonus pickups keep their look and angle.
	/// </summary>
	void SwitchColors(){
		curColor = (baseColor + lm.colorIndex)%lm.colorLength;
		
		if(!isNegatron){
			StartCoroutine(FlashWhite());
			destAngle = curColor*480;
			radius = transform.localScale.x * 1.25f;

			if(curColor == 0){
				radius *= 1.3f;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(!lm.paused){	
			//Collision detection
			if(!collected){

				// Leaves lm.nearestParticle pointing at the lowest uncollected pickup by replacing
				// a collected or higher one.
				if(lm.nearestParticle.collected || lm.nearestParticle.transform.position.y > transform.position.y){
					lm.nearestParticle = this;
				}
				
				//Color Updater
				if(curColor != (baseColor + lm.colorIndex)%lm.colorLength){
					SwitchColors();
					if(tm.curMode == TitleMaster.MODE_FLIP){
						// In flip mode a color change also mirrors the pickup across x = 0.
						transform.position = new Vector3(-transform.position.x, transform.position.y);
					}
				}

				//Ground check
				if(pc.hp == 0){
					// Once the player reaches zero hp, every pickup still falling is cleared.
					collected = true;
					GoHome();
				}

				if(transform.position.y - radius < PlayerCross.YPOS + pc.radius){	//if the position - rad is lower than the cross height + rad, then
					if(transform.position.y + radius > PlayerCross.YPOS - pc.radius){	//and if the position + rad is higher than crossheight - radius, then
						if( (transform.position.x - radius >= pc.leftEdge && transform.position.x - radius <= pc.rightEdge) //and if the particle's left edge is in the cross area OR
						 || (transform.position.x + radius >= pc.leftEdge && transform.position.x + radius <= pc.rightEdge) // the particle's right edge is in the cross area OR
						 || (transform.position.x - radius <= pc.leftEdge && transform.position.x + radius >= pc.rightEdge)){ //the particle's edges contain the cross
						 	GetHit();
						}
					}
				}

				// Past the cross with the margin added: normal pickups cost a miss, while bonuses
				// only play the miss sound.
				if(transform.position.y + radius + FALL_CLEMENCY < PlayerCross.YPOS - pc.radius){
					collected = true;
					
					if(isNegatron){
						GoHome();

						sounds[0].clip = soundClips[SOUND_BONUSMISS];
						sounds[0].pitch = 1f*mum.pitchShift;
						sounds[0].Play();	//Bonus miss
					}else{
						pc.Miss();
						GoHome();
					}
				}

			}

			curAngle = Mathf.Lerp(curAngle, destAngle, 10f*Time.deltaTime);
			transform.localEulerAngles = new Vector3(0, 0, curAngle);

			// The time left to the next quarter step divided by that step's length runs from 1
			// down to 0. The pickup is therefore largest just after each step, by at most 1/36,
			// and shrinks back to baseSize.
			sizeOffset = mum.fastQuantize4/maxTime;
			sizeOffset /=36f;

			if(collected){
				// Collected pickups shrink toward zero and rise at 6 units per second.
				transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(destSize, destSize, destSize), Time.deltaTime*SHRINK_SPEED);
			}else{
				transform.localScale = new Vector3(baseSize+sizeOffset, baseSize+sizeOffset, 1f);
			}

			if(isNegatron){
				for(int i = 0; i < 2; i++){
					int rDir = i;
					if(rDir == 0){
						rDir = -1;
					}
					// The two stars turn in opposite directions at 20 degrees per second.
					negatronStarClones[i].transform.Rotate(new Vector3(0,0,Time.deltaTime*20*rDir));
				}
			}

			if(collected){
				transform.position += collectedVel*Time.deltaTime;				
			}

		}

	}

}
