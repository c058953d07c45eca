/*
 * Groups the pickups of one phrase and scrolls them down at the level's speed. Each collected
 * pickup lowers the count, and only the step that lands exactly on zero finishes the phrase. That
 * step spawns the next phrase or advances the tutorial, and plays the phrase sample for the
 * current chord on the next beat step. The holder then disables itself after that sample's length.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PhraseHolder : MonoBehaviour {

	private int count;

	private LevelMaster lm;
	private MapMaster mm;
	private TitleMaster tm;
	private MusicMaster mum;
	private PlayerCross pc;
	private AudioSource sound;
	private AudioClip[] soundClips;
	private bool setToDestroy;
	// Use this for initialization
	void Awake () {
		count = 0;
		lm = GameObject.Find("LevelMaster").GetComponent<LevelMaster>();
		tm = lm.tm;
		pc = lm.pc;
		mm = lm.mm;
		sound = GetComponent<AudioSource>();
		setToDestroy = false;
		mum = lm.mum;
		// Captured once at creation from the track playing then.
		soundClips = mum.phraseHolderSamples;
	}
	
	void OnEnable(){
		// Reset so that a reused holder starts its count afresh.
		count = 0;
		setToDestroy = false;
		StopCoroutine(Deactivate());
	}

	public void IncCount(){
		count ++;
	}

	public void DecCount(){
		count --;
		if(count == 0){
			if(tm.currentStatus == TitleMaster.STATUS_GAME){
				mm.SpawnNextPhrase();
			}
			if(tm.currentStatus == TitleMaster.STATUS_TUTORIAL){
				TutorialMaster tut = GameObject.Find("TutorialMaster").GetComponent<TutorialMaster>();
				tut.CompletePhrase();
			}
			// The chord index doubles as the sample index.
			sound.clip = soundClips[mum.chordSequence[mum.chordCount]];
			float timeDiff = mum.fastQuantizeBPMeasure;
			sound.pitch = 1f*mum.pitchShift;
			sound.PlayDelayed(timeDiff);
			pc.CompletePhrase();
			StartCoroutine(Deactivate());
		}
	}

	public IEnumerator Deactivate(){
		if(!setToDestroy){
			setToDestroy = true;
			float clipLength;
			if(sound.clip != null){
				clipLength = sound.clip.length;
			}else{
				clipLength = 0f;
			}
			yield return new WaitForSeconds(clipLength);
			gameObject.SetActive(false);	//Disappear and deactivate
		}
		yield return null;
	}

	// Update is called once per frame
	void Update () {
		if(!lm.paused){
			// Movement stops while the level is paused and uses mm.cappedDeltaTime for its frame
			// time.
			transform.position += Vector3.down*mm.cappedDeltaTime*lm.scrollSpeed;
			
		}
	}
}
