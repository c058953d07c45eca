/*
 * Procedurally builds the scrolling field of collectible particles in pooled batches called
 * phrases, and keeps a pool of star objects for other code to take. Awake creates every pooled
 * object once, inactive. StartLevel queues the first phrases. Each phrase reserves a phraseholder
 * slot, lays out a point, line, multi-segment line or curve of particles parented to that holder,
 * and may add a bonus particle. SpawnNextPhrase, SpawnLine and SpawnParticle share the fields
 * nextSpawnPos, nextX, finalX, startX and startY, and Update keeps lowering nextSpawnPos while the
 * game scrolls.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapMaster : MonoBehaviour {

	public GameObject particlePrefab;
	public GameObject phraseholderPrefab;
	public GameObject negatronStarPrefab;
	private GameObject phraseholderClone;
	public float cappedDeltaTime;

	private LevelMaster lm;
	private int curSpawnCol;
	/// <summary>
	/// World y at which the next phrase starts; each phrase adds spacing first, and particles
	/// placed higher push it up.
	/// </summary>
	private float nextSpawnPos = 10.0f;
	/// <summary>
	/// X of the most recently spawned particle, used to decide whether a bonus may appear.
	/// </summary>
	private float finalX;
	private float nextX;
	private float startX;
	private float startY;
	private float endX;
	private float endY;
	private const int ACTIVE_PHRASE_COUNT = 5;
	private const float IDEALLINESPACING = 0.7f;
	private const float MIN_LINE_HEIGHT = 0.5f;
	private const float MAX_LINE_HEIGHT = 3.5f;
	private const float MIN_LINE_WIDTH = 1.0f;
	private const int MAX_SEGMENT_COUNT = 4;
	private const int MAKE_POINT = 0;
	private const int MAKE_LINE = 1;
	private const int MAKE_MULTI_LINE = 2;
	private const int MAKE_CURVE = 3;
	private const float MIN_TURN_ANGLE = 10.0f;
	private const float MAX_CURVE_COUNT = 7.0f;
	private const float BONUS_RATE = 0.1f;
	private const float MAX_DIST_FOR_BONUS = 1.0f;

	private List<GameObject> particleList;
	private List<GameObject> negatronStarList;
	private float spacing = 2.0f;
	private int maxParticleCount = 90;
	private int maxNegatronStarCount = 16;
	private List<GameObject> phraseList;
	private int lastPhraseNum;
	private int maxPhraseholderCount = 20;


	/// <summary>
	/// Fills three pools of 90 particles, 20 phraseholders and 16 stars; these are the only
	/// instances, so running out means nothing more spawns.
	/// </summary>
	void Awake () {
		lm = GameObject.Find("LevelMaster").GetComponent<LevelMaster>();

		// Initialize all particles in use, set all to be off
		particleList = new List<GameObject>();
		negatronStarList = new List<GameObject>();
		phraseList = new List<GameObject>();

		for ( int n=0; n<maxParticleCount; n++ ) {
			GameObject part = (GameObject)Instantiate(particlePrefab);
			part.SetActive(false);
			particleList.Add(part);
		}
		
		for ( int p=0; p<maxPhraseholderCount; p++ ) {
			GameObject phr = (GameObject)Instantiate(phraseholderPrefab);
			phr.SetActive(false);
			phraseList.Add(phr);
		}
		for ( int s=0; s<maxNegatronStarCount; s++ ) {
			GameObject star = (GameObject)Instantiate(negatronStarPrefab);
			star.SetActive(false);
			negatronStarList.Add(star);
		}
	}
	
	public void StartLevel () {
		// With orthographicSize 5 the first phrase begins at 5.35 + 2.0 = 7.35, since
		// SpawnNextPhrase adds spacing before spawning.
		nextSpawnPos = Camera.main.orthographicSize + 0.35f;
		curSpawnCol = 0;
		nextX = 0;

		for ( int n=0; n<ACTIVE_PHRASE_COUNT; n++ ) {
			SpawnNextPhrase();
		}

	} // StartLevel

	/// <summary>
	/// Activates the first free phraseholder at nextSpawnPos and records its index in
	/// lastPhraseNum, which SpawnParticle uses as the parent for every particle spawned afterwards.
	/// If none is free, lastPhraseNum keeps its old value and the editor is paused.
	/// </summary>
	public void SpawnPhraseHolder () {
		bool success = false;
		for ( int i=0; i<phraseList.Count; i++ ) {
			if ( !phraseList[i].activeInHierarchy ) {
				phraseList[i].transform.position = new Vector3(0,nextSpawnPos,0);
				phraseList[i].transform.rotation = transform.rotation;
				phraseList[i].SetActive(true);
				lastPhraseNum = i;
				success = true;
				break;
			}
		}
		
		if (!success) {
			print ("Can't find empty phrase object");
			Debug.Break ();
		}
	}

	/// <summary>
	/// Hands out the first inactive star, already activated, or null after pausing the editor when
	/// all 16 are in use.
	/// </summary>
	public GameObject GetNegatronStar () {
		int n;
		bool success = false;

		for ( n=0; n<negatronStarList.Count; n++ ) {
			if ( !negatronStarList[n].activeInHierarchy ) {
				negatronStarList[n].SetActive(true);
				success = true;
				break;
			}
		}
	
		if (!success) {
			print ("Can't find unused star object");
			Debug.Break ();
			return null;
		}

		return negatronStarList[n];
	}

	public void SpawnNextPhrase () {
		nextSpawnPos += spacing;

		SpawnPhraseHolder();
		
		// Unity's integer Range excludes its maximum, so 0 or 1 come directly and 2 triggers a
		// reroll over 0..3; a point or a line each comes out 5/12 of the time, a multi-line or a
		// curve 1/12.
		int what = Random.Range (0,3);
		if ( what == 2 ) {
			what = Random.Range (0,4);
		}

		switch ( what ) {
			case MAKE_POINT:
				float newX = nextX;
				float newY = nextSpawnPos;
				SpawnParticle(new Vector3(newX,newY), curSpawnCol, 5);
				break;
			
			case MAKE_LINE:
				startX = nextX;
				startY = nextSpawnPos;
				
				// The line starts at nextX and ends at a random x within the stream, 0.5 to 3.5
				// units higher.
				endX = Random.Range(-lm.streamWidth, lm.streamWidth);
				endY = Random.Range(nextSpawnPos + MIN_LINE_HEIGHT, nextSpawnPos + MAX_LINE_HEIGHT);
				SpawnLine(new Vector3(startX,startY), new Vector3(endX,endY), curSpawnCol, false);
				break;
			
			case MAKE_MULTI_LINE:
				int plannedSegments = Random.Range(2, MAX_SEGMENT_COUNT+1);
				startX = nextX;
				startY = nextSpawnPos;
				bool upheight = false;
				
				// Every segment except the last passes inMulti true, so SpawnLine moves startX and
				// startY to just past its end and the next segment continues from there.
				for ( int n=0; n<plannedSegments; n++ ) {

					endX = Random.Range(-lm.streamWidth, lm.streamWidth);
					float widthDiff = endX - startX;
					// Segments narrower than MIN_LINE_WIDTH, including any that go left, get their
					// width doubled and are wrapped back into the stream: with startX 1 and endX
					// 0.4, the width -0.6 becomes -1.2 and endX becomes -0.2.
					if ( widthDiff < MIN_LINE_WIDTH ) {
						widthDiff *= 2.0f;
						endX = startX + widthDiff;
						
						if ( endX < -lm.streamWidth ) {
							endX += lm.streamWidth*2;
						} else if ( endX > lm.streamWidth ) {
							endX -= lm.streamWidth*2;
						}
						
					}
					
					startX = Mathf.Clamp(startX, -lm.screenWidth, lm.screenWidth);
					endX = Mathf.Clamp(endX, -lm.screenWidth, lm.screenWidth);

				
					// After a segment that rose less than 1.5, the next one must rise at least
					// 1.0.
					if ( upheight ) {
						endY = Random.Range(startY + 1.0f, startY + MAX_LINE_HEIGHT);
						upheight = false;
					} else {
						endY = Random.Range(startY + MIN_LINE_HEIGHT, startY + MAX_LINE_HEIGHT);
						
						float lineHeight = endY - startY;
						if ( lineHeight < 1.5f ) {
							upheight = true;
						}
					}
					
					bool inMulti;
					
					if ( n < plannedSegments -1 ) {
						inMulti = true;
					} else {
						inMulti = false;
					}
					
					SpawnLine(new Vector3(startX,startY), new Vector3(endX,endY), curSpawnCol, inMulti);
				}
				
				break;
			
			case MAKE_CURVE:
				startX = nextX;
				startY = nextSpawnPos;
				SpawnCurve(new Vector3(startX,startY), curSpawnCol);
				break;
		}

		// Sets where the next phrase starts.
		nextX = Random.Range(-lm.streamWidth, lm.streamWidth);
		
		// When the next phrase starts within 1 unit of the last particle, there is a 10% chance of
		// a bonus placed half a spacing above nextSpawnPos and shifted by streamWidth, wrapped to
		// the other side if it overshoots: with streamWidth 2 and finalX 0.5, 2.5 wraps to -1.5,
		// below finalX, so x is drawn from -2 to -1.5.
		if ( Mathf.Abs (nextX - finalX) < MAX_DIST_FOR_BONUS ) {
			float rand = Random.Range (0.0f,1.0f);
			if ( rand < BONUS_RATE ) {
				float xBonusPos = finalX + lm.streamWidth;
				if ( xBonusPos > lm.streamWidth ) {
					xBonusPos -= lm.streamWidth*2;
					
					if ( xBonusPos < finalX ) {
						xBonusPos = Random.Range(-lm.streamWidth, xBonusPos);
					} else {
						xBonusPos = Random.Range(xBonusPos, lm.streamWidth);
					}
				}
				
				float yBonusPos = nextSpawnPos+spacing/2.0f;
				
				// 2 is the bonus color (off/off)
				SpawnParticle (new Vector3(xBonusPos,yBonusPos), 2,1);
			}
		}
		
		// Nine times out of ten the next phrase swaps between colours 0 and 1.
		if ( Random.Range (0, 10) > 0 ) {
			curSpawnCol = 1 - curSpawnCol;
		}
		
	} // SpawnNextPhrase
	
	/// <summary>
	/// Takes the first inactive particle; if all 90 are active, nothing is spawned. The
	/// phraseholder from the last SpawnPhraseHolder call becomes its parent, so that call must come
	/// first.
	/// </summary>
	public void SpawnParticle ( Vector3 pos, int col, int scoreValue ) {
		
		for ( int n=0; n<particleList.Count; n++ ) {
			
			if ( !particleList[n].activeInHierarchy ) {
				
				
				particleList[n].transform.parent = null;
				particleList[n].transform.position = pos;
				particleList[n].transform.rotation = transform.rotation;
				
				Particle part = particleList[n].GetComponent<Particle> ();
				part.transform.parent = phraseList[lastPhraseNum].transform;
				part.phraseHolder = phraseList[lastPhraseNum].GetComponent<PhraseHolder>();
				part.baseColor = col;
				part.scoreValue = scoreValue;
				particleList[n].SetActive (true);
				
				if ( lm.nearestParticle == null ) {
					lm.nearestParticle = part;
				}
				
				finalX = pos.x;
	
				// Only colours 0 and 1 count toward the holder's total and raise nextSpawnPos to
				// the highest particle, so the next phrase begins above this one; bonus particles
				// affect neither.
				if ( col < 2 ) {
					if ( pos.y > nextSpawnPos ) {
						nextSpawnPos = pos.y;
					}
					part.phraseHolder.IncCount ();
				}
	
				break;
			}
		}
	} // SpawnParticle
	
	public void SpawnLine ( Vector3 start, Vector3 end, int col, bool inMulti ) {
		
		// Figure out how much spacing is needed to maintain the line
		float totalDist = Vector3.Distance(start, end);
		// Places one particle every 0.7 units, including the start: a 2.0-long line gives
		// (int)(2.0/0.7) = 2, plus 1, so three particles at 0, 0.7 and 1.4.
		int partCount = (int)(totalDist / IDEALLINESPACING);
		
		Vector3 deltaDist = end - start;
		deltaDist = deltaDist.normalized * IDEALLINESPACING;
		Vector3 newPos;
		
		partCount++;
		
		for ( int n=0; n<partCount; n++ ) {
			newPos = start + deltaDist * n;
			SpawnParticle ( newPos, col, 1 );
		}
		
		if ( inMulti ) {
			// The following segment starts one spacing past the last particle, here at 2.1 along
			// the line.
			Vector3 leftOverEnd = start + deltaDist*partCount;
			startX = leftOverEnd.x;
			startY = leftOverEnd.y;
		}
	
	} // SpawnLine
	
	public void SpawnCurve ( Vector3 start, int col ) {
		
		// The first step points up to 80 degrees either side of vertical and turns 10 to 19
		// degrees each step. The turn leans back toward vertical, but half the time it is
		// reversed.
		float angle = Random.Range(-80.0f, 80.0f);
		float turnAngle = Random.Range(0, 10) + MIN_TURN_ANGLE;
		if ( angle > 0.0f ) {
			turnAngle = -turnAngle;
		}
		if ( Random.Range (0.0f, 1.0f) < 0.5f ) {
			turnAngle = -turnAngle;
		}
		
		Vector3 segment = Quaternion.Euler(0,0,angle) * Vector3.up;
		segment *= IDEALLINESPACING;
		Vector3 pos = start;
		int curveCount = 0;
		
		SpawnParticle(pos, col, 1);
		pos += segment;
		
		// Stops once the path stops rising, leaves the stream or has added 7 particles after the
		// first, so a curve has at most 8 particles.
		while ( segment.y > 0 && pos.x > -lm.streamWidth && pos.x < lm.streamWidth && curveCount < MAX_CURVE_COUNT ) {
			
			SpawnParticle(pos, col, 1);
			curveCount++;
			
			segment = Quaternion.Euler(0,0,turnAngle) * segment;
			pos += segment;
			
		}
		
	} // SpawnCurve
	
	void Update () {
		// Frames longer than 0.025 s count as 0.025 s, which limits how far one slow frame can
		// scroll.
		cappedDeltaTime = Time.deltaTime;
		
		if ( cappedDeltaTime > 0.025f ) {
			cappedDeltaTime = 0.025f;
		}
		
		if ( lm.tm.currentStatus == TitleMaster.STATUS_GAME ) {
			nextSpawnPos -= cappedDeltaTime*lm.scrollSpeed;
		}
		
		// The S key pauses the editor.
		if ( Input.GetKeyDown(KeyCode.S) ) {
			Debug.Break ();
		}
	
	} // Update

} // MapMaster
