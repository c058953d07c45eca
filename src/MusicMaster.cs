/*
 * Keeps one persistent audio manager that plays a looping music track with a synced extra layer,
 * and publishes the musical state that other objects read each frame. PlayTrack assigns the clips,
 * then sets the tempo, a table of pitch ratios per chord, the order the chords follow, and the
 * sample clips that belong to the track. Update then moves chordCount through chordSequence in
 * step with the music loop's playback time. It also refreshes two countdowns to the next grid
 * step, which callers pass to delayed playback so their sounds land on the beat. Callers index
 * chordChart with chordSequence[chordCount] to pick in-key pitches.
 */
using UnityEngine;

public class MusicMaster : MonoBehaviour {

	public AudioClip[] musicLoops;
	/// <summary>
	/// Indexed by the same track number as musicLoops, so the two arrays need matching entries.
	/// </summary>
	public AudioClip[] extraLoops;

	public AudioClip[] phraseHolderSamples;
	public AudioClip[] particleSamples;

	public AudioClip[] phraseHolderLibrary;
	public AudioClip[] particleLibrary;

	public AudioSource musicLoop;
	public AudioSource extraLoop;
	/// <summary>
	/// Target for extraLoop.volume; Update eases toward it, so the layer fades rather than jumping.
	/// </summary>
	private float extraLoopDestVolume;


	public int chordCount;
	/// <summary>
	/// Rows are chords and columns are tones; each value is a playback pitch multiplier, not a
	/// frequency.
	/// </summary>
	public float[,] chordChart;
	public int[] chordSequence;
	public int tonesPerChord;
	public int beatsPerMeasure;
	public float pitchShift;

	public float measuresPerLoop = 1f;

	/// <summary>
	/// Loop time seen on the previous frame, used to detect when playback crosses a chord boundary.
	/// </summary>
	private float chordTimer;
	private float chordLength;
	/// <summary>
	/// Chords per loop: with 8 measures per loop and 2 measures per chord it is 4.
	/// </summary>
	private float chordDivisor;

	private float measuresPerChord;
	private bool multiChordLoop;

	/// <summary>
	/// -1 matches no track, so the first PlayTrack call always initializes.
	/// </summary>
	private int nowPlaying = -1;

	/// <summary>
	/// Seconds until the next quarter-measure step, refreshed every frame.
	/// </summary>
	public float fastQuantize4;
	/// <summary>
	/// Seconds until the next beatsPerMeasure subdivision, refreshed every frame.
	/// </summary>
	public float fastQuantizeBPMeasure;

	static MusicMaster instance = null;
	public static MusicMaster Instance
	{
		get { return instance; }
	}

	/// <summary>
	/// A later copy destroys its own GameObject, so only the first instance remains, and that one
	/// persists across scene loads.
	/// </summary>
	void Awake(){

		if(instance != null && instance != this){
			Destroy(this.gameObject);
			return;
		}else{
			instance = this;
		}
		
		DontDestroyOnLoad(this.gameObject);

	}

	public void SetExtraLoopDestVolume(float v){
		extraLoopDestVolume = v;

	}

	/// <summary>
	/// Asking for the track already playing does nothing, so the loops are not restarted. The init
	/// order matters: InitTempo sets measuresPerLoop and measuresPerChord, and InitChordSequence
	/// needs those together with the clip assigned here to compute chordLength.
	/// </summary>
	public void PlayTrack(int trackNum){

		if(nowPlaying != trackNum){
		
			// The extra layer starts silent and becomes audible only after SetExtraLoopDestVolume
			// raises its target.
			extraLoopDestVolume = 0f;
			extraLoop.volume = 0f;

			musicLoop.clip = musicLoops[trackNum];
			musicLoop.Play();
			extraLoop.clip = extraLoops[trackNum];
			extraLoop.Play();

			InitTempo(trackNum);
			InitChords(trackNum);
			InitChordSequence(trackNum);
			InitInstruments(trackNum);

			nowPlaying = trackNum;
		}
	}

	/// <summary>
	/// Defaults apply to every track and the switch overrides them. 1.059 approximates the twelfth
	/// root of two, so track 1 plays one semitone higher. Both loops get the same pitch so they
	/// stay aligned.
	/// </summary>
	private void InitTempo(int trackNum){
		beatsPerMeasure = 16;
		pitchShift = 1f;


		switch(trackNum){
			case 0:
				measuresPerLoop = 1f;
				measuresPerChord = 1f;
				multiChordLoop = false;
				break;
			case 1:
				measuresPerLoop = 8f;
				measuresPerChord = 2f;
				pitchShift *= Mathf.Pow(1.059f, 1f);
				multiChordLoop = true;
				break;
			case 2:
				measuresPerLoop = 4f;
				measuresPerChord = 0.125f;
				multiChordLoop = true;
				break;
			case 3:
				measuresPerLoop = 4f;
				measuresPerChord = 1f;
				multiChordLoop = false;
				break;
			case 4:
				measuresPerLoop = 1f;
				measuresPerChord = 0.5f;
				beatsPerMeasure = 24;
				multiChordLoop = false;
				break;
		}

		musicLoop.pitch = pitchShift;
		extraLoop.pitch = pitchShift;
		// Example: track 2 gives 4 / 0.125 = 32 chords per loop, matching its 32-entry sequence.
		chordDivisor = measuresPerLoop / measuresPerChord;

	}

	/// <summary>
	/// Raises the semitone ratio to the given power and halves it, placing every offset an octave
	/// down: 7 gives about 1.494 × 0.5 ≈ 0.747.
	/// </summary>
	private float SemitoneToRatio(float semitones){
		float ratio = Mathf.Pow(1.059f, semitones);
		ratio *=0.5f;
		return ratio;

	}

	/// <summary>
	/// Each track builds its own chart. The row count must cover every index in that track's
	/// chordSequence, and tonesPerChord bounds the random column that callers pick.
	/// </summary>
	private void InitChords(int trackNum){

		switch(trackNum){
			case 0:
				tonesPerChord = 3;
				chordChart = new float[4,tonesPerChord];
				chordChart[0, 0] = SemitoneToRatio(0);	//C Major
				chordChart[0, 1] = SemitoneToRatio(4);
				chordChart[0, 2] = SemitoneToRatio(7);
				
				chordChart[1, 0] = SemitoneToRatio(0);	//F Major
				chordChart[1, 1] = SemitoneToRatio(5);
				chordChart[1, 2] = SemitoneToRatio(9);
				
				chordChart[2, 0] = SemitoneToRatio(0);	//C Major 6
				chordChart[2, 1] = SemitoneToRatio(4);
				chordChart[2, 2] = SemitoneToRatio(9);
				
				chordChart[3, 0] = SemitoneToRatio(2);	//G Major
				chordChart[3, 1] = SemitoneToRatio(7);
				chordChart[3, 2] = SemitoneToRatio(11);
			break;

			case 1:
				tonesPerChord = 6;
				chordChart = new float[4,tonesPerChord];
				chordChart[0, 0] = SemitoneToRatio(0);	//6/9
				chordChart[0, 1] = SemitoneToRatio(3);
				chordChart[0, 2] = SemitoneToRatio(5);
				chordChart[0, 3] = SemitoneToRatio(6);
				chordChart[0, 4] = SemitoneToRatio(7);
				chordChart[0, 5] = SemitoneToRatio(10);
				
				chordChart[1, 0] = SemitoneToRatio(0);	//6/9
				chordChart[1, 1] = SemitoneToRatio(3);
				chordChart[1, 2] = SemitoneToRatio(5);
				chordChart[1, 3] = SemitoneToRatio(6);
				chordChart[1, 4] = SemitoneToRatio(7);
				chordChart[1, 5] = SemitoneToRatio(10);
					
				chordChart[2, 0] = SemitoneToRatio(0);	//6/9
				chordChart[2, 1] = SemitoneToRatio(3);
				chordChart[2, 2] = SemitoneToRatio(5);
				chordChart[2, 3] = SemitoneToRatio(6);
				chordChart[2, 4] = SemitoneToRatio(7);
				chordChart[2, 5] = SemitoneToRatio(10);
				
				chordChart[3, 0] = SemitoneToRatio(0);	//6/9
				chordChart[3, 1] = SemitoneToRatio(3);
				chordChart[3, 2] = SemitoneToRatio(5);
				chordChart[3, 3] = SemitoneToRatio(6);
				chordChart[3, 4] = SemitoneToRatio(7);
				chordChart[3, 5] = SemitoneToRatio(10);

			break;
			
			case 2:
				tonesPerChord = 3;
				chordChart = new float[4,tonesPerChord];
				chordChart[0, 0] = SemitoneToRatio(0);	//CMaj
				chordChart[0, 1] = SemitoneToRatio(4);
				chordChart[0, 2] = SemitoneToRatio(7);
				
				chordChart[1, 0] = SemitoneToRatio(0);	//Cmaj6
				chordChart[1, 1] = SemitoneToRatio(4);
				chordChart[1, 2] = SemitoneToRatio(9);
				
				chordChart[2, 0] = SemitoneToRatio(2);	//Dm
				chordChart[2, 1] = SemitoneToRatio(5);
				chordChart[2, 2] = SemitoneToRatio(9);
				
				chordChart[3, 0] = SemitoneToRatio(0);	//F
				chordChart[3, 1] = SemitoneToRatio(5);
				chordChart[3, 2] = SemitoneToRatio(9);
			break;
			
			case 3:
				tonesPerChord = 4;
				chordChart = new float[3,tonesPerChord];
				chordChart[0, 0] = SemitoneToRatio(0);	//CMinM7
				chordChart[0, 1] = SemitoneToRatio(3);
				chordChart[0, 2] = SemitoneToRatio(7);
				chordChart[0, 3] = SemitoneToRatio(2);
				
				chordChart[1, 0] = SemitoneToRatio(0);	//CMinMaj7
				chordChart[1, 1] = SemitoneToRatio(3);
				chordChart[1, 2] = SemitoneToRatio(8);
				chordChart[1, 3] = SemitoneToRatio(10);
				
				chordChart[2, 0] = SemitoneToRatio(2);	//DDomSus2
				chordChart[2, 1] = SemitoneToRatio(5);
				chordChart[2, 2] = SemitoneToRatio(10);
				chordChart[2, 3] = SemitoneToRatio(12);
			break;
			
			case 4:
				tonesPerChord = 3;
				chordChart = new float[4,tonesPerChord];
				chordChart[0, 0] = SemitoneToRatio(0);	//Cm
				chordChart[0, 1] = SemitoneToRatio(3);
				chordChart[0, 2] = SemitoneToRatio(7);
				
				chordChart[1, 0] = SemitoneToRatio(3);	//HighPlaceHolder
				chordChart[1, 1] = SemitoneToRatio(6);
				chordChart[1, 2] = SemitoneToRatio(10);
				
				chordChart[2, 0] = SemitoneToRatio(5);	//Fm
				chordChart[2, 1] = SemitoneToRatio(8);
				chordChart[2, 2] = SemitoneToRatio(12);

				chordChart[3, 0] = SemitoneToRatio(8);	//LowPlaceHolder
				chordChart[3, 1] = SemitoneToRatio(7);
				chordChart[3, 2] = SemitoneToRatio(0);
			break;

		
		}

	}

	/// <summary>
	/// Resets the counter and timer so the new track starts on its first chord.
	/// </summary>
	private void InitChordSequence(int trackNum){
		chordCount = 0;
		chordTimer = 0;
		switch(trackNum){
			case 0:
				chordSequence = new int[]{0, 1, 2, 3};
			break;
			case 1:
				chordSequence = new int[]{0, 1, 2, 3};
			break;
			
			case 2:
				chordSequence = new int[]{	0, 0, 0, 0, 0, 0, 0, 
											1, 1, 1, 1, 1, 1, 1, 1, 1,
											2, 2, 2, 2, 2, 2, 2,
											3, 3, 3, 3, 3, 3, 3, 3, 3};
			break;
			
			case 3:
				chordSequence = new int[]{0, 0, 1, 2};
			break;
			
			case 4:
				chordSequence = new int[]{0, 0, 1, 2, 0, 0, 1, 2, 3, 3, 3, 3};
			break;
		}

		// Seconds per chord: the clip length divided by measures per loop gives one measure, times
		// measures per chord. For track 4 that is half the clip.
		chordLength = musicLoop.clip.length/measuresPerLoop;
		chordLength *= measuresPerChord;


	}

	/// <summary>
	/// Picks a fixed window of each library per track. phraseHolderSamples is indexed by chord
	/// number, so its length must cover the track's chord indices; track 3 has three chords and
	/// three samples.
	/// </summary>
	private void InitInstruments(int trackNum){

		particleSamples = new AudioClip[2];

		switch(trackNum){
			case 0:
				particleSamples[0] = particleLibrary[0];
				particleSamples[1] = particleLibrary[1];
				
				phraseHolderSamples = new AudioClip[4];
				phraseHolderSamples[0] = phraseHolderLibrary[0];
				phraseHolderSamples[1] = phraseHolderLibrary[1];
				phraseHolderSamples[2] = phraseHolderLibrary[2];
				phraseHolderSamples[3] = phraseHolderLibrary[3]; 
			break;

			case 1:
				particleSamples[0] = particleLibrary[2];
				particleSamples[1] = particleLibrary[3];

				phraseHolderSamples = new AudioClip[4];
				phraseHolderSamples[0] = phraseHolderLibrary[4];
				phraseHolderSamples[1] = phraseHolderLibrary[5];
				phraseHolderSamples[2] = phraseHolderLibrary[6];
				phraseHolderSamples[3] = phraseHolderLibrary[7]; 
			break;
			
			case 2:
				particleSamples[0] = particleLibrary[4];
				particleSamples[1] = particleLibrary[5];
				
				phraseHolderSamples = new AudioClip[4];
				phraseHolderSamples[0] = phraseHolderLibrary[8];
				phraseHolderSamples[1] = phraseHolderLibrary[9];
				phraseHolderSamples[2] = phraseHolderLibrary[10];
				phraseHolderSamples[3] = phraseHolderLibrary[11]; 
			break;
			
			case 3:
				particleSamples[0] = particleLibrary[6];
				particleSamples[1] = particleLibrary[7];
				
				phraseHolderSamples = new AudioClip[3];
				phraseHolderSamples[0] = phraseHolderLibrary[12];
				phraseHolderSamples[1] = phraseHolderLibrary[13];
				phraseHolderSamples[2] = phraseHolderLibrary[14]; 
			break;
			
			case 4:
				particleSamples[0] = particleLibrary[8];
				particleSamples[1] = particleLibrary[8];
				
				phraseHolderSamples = new AudioClip[4];
				phraseHolderSamples[0] = phraseHolderLibrary[15];
				phraseHolderSamples[1] = phraseHolderLibrary[16];
				phraseHolderSamples[2] = phraseHolderLibrary[17];
				phraseHolderSamples[3] = phraseHolderLibrary[18]; 
			break;
		}

	}

	/// <summary>
	/// Returns the seconds until the next boundary of a grid with intstep steps per measure.
	/// Example: an 8 s clip of 1 measure with intstep 4 has 2 s steps; at 4.5 s, Ceil(2.25) = 3, so
	/// it returns 6 − 4.5 = 1.5. Exactly on a boundary it returns 0.
	/// </summary>
	public float Quantize(float intstep){

		intstep *= measuresPerLoop;

		float stepLength = musicLoop.clip.length / intstep;
		float nextStep = Mathf.Ceil(musicLoop.time / stepLength);
		return stepLength*nextStep - musicLoop.time;
	}

	/// <summary>
	/// Length in seconds of one step of the same grid that Quantize uses.
	/// </summary>
	public float BeatLength(float intstep){

		intstep *= measuresPerLoop;

		return musicLoop.clip.length / intstep;
	}


	/// <summary>
	/// Remainder by truncating division; for the non-negative times used here it equals f mod m.
	/// </summary>
	private float FloatModulus(float f, float m){
		int n = (int)(f / m);
		f -= m*n;
		return f;
	}

	private void Update(){


		// Multi-chord loops map the loop position straight to an index: halfway through track 2
		// gives (int)(0.5 × 32) = 16.
		if(multiChordLoop){
		float timeFraction = musicLoop.time / musicLoop.clip.length;
		float floatCounter = timeFraction*chordDivisor;
		chordCount = (int)floatCounter;
		}else{

		// The time within the current chord drops when playback crosses a chord boundary,
		// including a loop wrap, so the previous remainder exceeds the current one. One increment
		// happens, then chordTimer catches up and the condition fails. The index wraps to 0 at the
		// end of the sequence.
		while(FloatModulus(chordTimer, chordLength) > FloatModulus(musicLoop.time, chordLength)){
			chordCount++;
			if(chordCount == chordSequence.Length){
				chordCount = 0;
			}
			chordTimer = musicLoop.time;
				
		}
		chordTimer = musicLoop.time;
		}

		fastQuantize4 = Quantize(4f);
		fastQuantizeBPMeasure = Quantize(beatsPerMeasure);

		// Each frame closes part of the remaining gap; Lerp clamps its factor, so the volume never
		// overshoots the target.
		extraLoop.volume = Mathf.Lerp(extraLoop.volume, extraLoopDestVolume, Time.deltaTime);

		// Realigns the layer by sample position whenever its time differs from the main loop.
		if(extraLoop.time != musicLoop.time){
			extraLoop.timeSamples = musicLoop.timeSamples;
		}
	}

}
