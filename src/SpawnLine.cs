/*
 * Spawns count particles of one colour under this object, then moves the object sideways so the
 * row fits within the level's streamWidth, and scrolls it down every frame. With waveSize zero,
 * each step moves spacing along a heading that turns by turnRate radians, plus xOffset. Otherwise
 * the particles follow a sine wave up the y axis.
 */
using UnityEngine;

public class SpawnLine : MonoBehaviour {

	public int count;
	public int color;
	public float spacing;
	public float startAngle;
	private float currentAngle;
	public float turnRate;
	public float xOffset;
	public float waveRate;
	public float waveSize;
	public GameObject particlePrefab;
	public bool centerResults;
	private float leftEdge;
	private float rightEdge;
	private LevelMaster lm;

	// Use this for initialization
	void Start () {
		lm = GameObject.Find ("LevelMaster").GetComponent <LevelMaster>();
		Vector3 pos = transform.position;
		currentAngle = startAngle;
		leftEdge = transform.position.x;
		rightEdge = transform.position.x;
		//spawn particles
		for ( int i = 0; i< count; ++i)
		{
			if ( waveSize == 0 ) {
				if ( i > 0 )
				{
					// Angle 0 points straight up, with sin giving x and cos giving y; the first
					// particle stays at the object's position.
					Vector3 vecHelp = new Vector3 (Mathf.Sin (currentAngle), Mathf.Cos (currentAngle));
					pos+=vecHelp * spacing;
					pos+=new Vector3 ( xOffset, 0, 0);
					currentAngle += turnRate;
				}
			} 
			else
			{
				// Example: spacing 0.5, waveRate 1 and waveSize 2 put particle 2 at about (1.82,
				// 1.0) from the origin.
				pos = transform.position + new Vector3 ( (Mathf.Sin (waveRate * i) * waveSize), (spacing * i), 0);
			}


			if ( pos.x < leftEdge)
			{
				leftEdge = pos.x;
			}
			if ( pos.x > rightEdge)
			{
				rightEdge = pos.x;
			}
			GameObject spawned = (GameObject) Instantiate(particlePrefab, pos, transform.rotation);
			Particle par = spawned.GetComponent <Particle>();
			par.baseColor = color;
			spawned.transform.parent = gameObject.transform;
		}

		//center results if requested
		if ( centerResults )
		{
			print (leftEdge+ " " + rightEdge);
			float center = (leftEdge+rightEdge)/2;
			// Centring moves the parent so the midpoint of the extent sits at x = 0, and the edges
			// move with it for the clamps below.
			transform.position = new Vector3 (transform.position.x-center, transform.position.y, transform.position.z);
			leftEdge -= center;
			rightEdge -= center;
		}
		// Edges are world x values. If the row pokes past plus or minus streamWidth, the object
		// moves back by the overhang; for example, a left edge of -4 with a width of 3.6 shifts
		// right 0.4.
		if ( leftEdge < -lm.streamWidth)
		{
			transform.Translate (new Vector3 ((-lm.streamWidth-leftEdge), 0));
		}
		if ( rightEdge > lm.streamWidth)
		{
			transform.Translate (new Vector3 ((lm.streamWidth-rightEdge), 0));
		}
	}

	// Update is called once per frame
	void Update () {
		transform.position += Vector3.down * Time.deltaTime * lm.scrollSpeed;
	}
}
