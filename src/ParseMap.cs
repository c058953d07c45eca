/*
 * Builds a level from a bitmap in which each non-black pixel is a point, spaced 0.452 units apart.
 * Grey pixels give negative points, red and green give coloured ones, and full blue marks a sector
 * end that goes into both lists. A first pass counts pixels to size the arrays, and a second pass
 * fills them in the same row-by-row order. Each point then spawns one particle, a straight run or
 * a curve to the next point. One phrase holder is made per sector, and the map scrolls down at the
 * level's speed.
 */
using UnityEngine;

public class ParseMap : MonoBehaviour
{
	const float XSPACE = 0.452f;
	const float YSPACE = 0.452f;

	const float IDEALLINESPACING = 0.8f;
	const float CURVESAMPLESPACING = 0.8f;
	const int TYPE_SINGLE = 0;
	const int TYPE_LINE = 1;
	const int TYPE_CURVE = 2;
	const int TYPE_ENDSECTOR = 3;
	const int COLOR_RED = 1;
	const int COLOR_GREEN = 0;
	const int COLOR_NEG = 2;
	LevelMaster lm;
	public Texture2D mapBitmap;
	public GameObject particlePrefab;
	public GameObject checkpointPrefab;
	public GameObject phraseholderPrefab;
	GameObject [] phraseHolders;
	int uid;


	/// <summary>
	/// 0.5019608 is 128/255 and 0.2509804 is 64/255, so these colours line up with 8-bit pixel
	/// values.
	/// </summary>
	Color C_WHITE_FULL = new Color(1f,1f,1f,1f);
	Color C_WHITE_HALF = new Color(.5019608f, .5019608f, .5019608f, 1f);
	Color C_WHITE_QRTR = new Color(.2509804f, .2509804f, .2509804f, 1f);
	Color C_RED_FULL = new Color(1f, 0f, 0f, 1f);
	Color C_RED_HALF = new Color(.5019608f, 0f, 0f, 1f);
	Color C_RED_TINT = new Color(1f, 0f, 1f, 1f);
	Color C_GREEN_FULL = new Color(0f, 1f, 0f, 1f);
	Color C_GREEN_HALF = new Color(0f,.5019608f, 0f, 1f);
	Color C_GREEN_TINT = new Color(1f, 1f, 0f, 1f);
	Color C_BLUE_FULL = new Color(0f, 0f, 1f, 1f);
	Color C_BLUE_HALF = new Color(0f, 0f, .5019608f, 1f);
	Color C_BLUE_TINT = new Color(0f, 1f, 1f, 1f);

	int sectorCount = 0;

	/// <summary>
	/// Parents the particle to the map so it scrolls with it, and ties it to the holder at the
	/// current uid, so callers must set uid before spawning.
	/// </summary>
	void SpawnParticle(Vector3 pos, int col)
	{
		GameObject spawned = (GameObject) Instantiate(particlePrefab, pos, transform.rotation);
		Particle par = spawned.GetComponent <Particle>();
		par.baseColor = col;
		par.transform.parent = transform;
		par.phraseHolder = phraseHolders[uid].GetComponent<PhraseHolder>();
	}

	/// <summary>
	/// (int)(x+1)-1 is the floor of x for x &gt;= 0. Example: a distance of 2.0 gives 2.5, then 2
	/// particles 1.0 apart, at start and start+1.0; end itself is left for the next point to place.
	/// </summary>
	void SpawnLine(Vector3 start, Vector3 end, int col)
	{
		float dist = Vector3.Distance (start, end);
		float expectedNum = dist / IDEALLINESPACING;
		int i = ((int)(expectedNum+1))-1;
		Vector3 expSpacingVector = (end-start)/i;

		for ( int j = 0; j<i; j++)
		{
			SpawnParticle (start+expSpacingVector*j, col);
		}
	}

	void SpawnCurve(Vector3 start, Vector3 end, Vector3 startTangentPoint, Vector3 endTangentPoint, int col)
	{
		Vector3 a = start;
		Vector3 b = end;
		Vector3 c = startTangentPoint;
		Vector3 d = endTangentPoint;

		float dist = Vector3.Distance (start, end);
		float expectedNum = dist / CURVESAMPLESPACING;
		// Samples a cubic Hermite curve from start to end, with c and d as tangents. u runs 0..1
		// over n samples; a single sample sits at the start.
		int n = ((int)(expectedNum+1))-1;

		Vector3 p;
		float u;
		for (int i = 0; i < n; i++) {
			u = n > 1 ? i/(n-1f) : 0f;
			float uu = u * u;
			float uuu = u * u * u;
			// Hermite basis weights: at u = 0 p equals a, and at u = 1 p equals b.
			p = (2 * uuu - 3 * uu + 1) * a  + (uuu - 2 * uu + u) * c + (-2 * uuu + 3 * uu ) * b + (uuu- uu) * d;
			SpawnParticle (p, col);
		}
	}

	void Start ()
	{
		lm = GameObject.Find ("LevelMaster").GetComponent <LevelMaster>();
		int works = 0;
		int game = 0;

		//count the works and work type points on map
		for (int y = 0; y < mapBitmap.height; y++)
			for (int x = 0; x < mapBitmap.width; x++)
			{
				Color c = mapBitmap.GetPixel (x, y);
				if ( c != Color.black)
				{
					// Grey means equal r, g and b. Full blue fails that test, so it counts as
					// coloured and also adds one to the grey count and the sector count, since it
					// goes into both lists.
					if ( c.r == c.g && c.r == c.b)
						game++;
					else
						works++;
					if (c == C_BLUE_FULL)
					{
						game++;
						sectorCount++;
					}
				}
			}

		//initialize work and work type arrays from map
		Vector3 [] w = new Vector3[works];
		int [] col = new int[works];
		int [] type = new int[works];
		Vector3 [] g = new Vector3[game];
		int [] gtype = new int[game];
		// The counters become write indexes for the second pass, which visits pixels in the same
		// order, so each array fills exactly.
		works = 0;
		game = 0;

		//iterate over map again and fill in arrays
		for (int y = 0; y < mapBitmap.height; y++)
			for (int x = 0; x < mapBitmap.width; x++)
			{
				Color cur = mapBitmap.GetPixel (x, y);

				if ( cur != Color.black)
				{
					//game particle functions
					if ( cur.r == cur.g && cur.r == cur.b)
					{
						// Column 5 sits at x = 0; for example, column 7 in row 3 is placed at
						// (0.904, 1.356).
						g[game] = new Vector3 ((x-5)*XSPACE, y * YSPACE);

						// A grey matching none of the three shades keeps the default type 0,
						// TYPE_SINGLE.
						if ( cur == C_WHITE_FULL)
							gtype[game] = TYPE_LINE;
						if ( cur == C_WHITE_HALF)
							gtype[game] = TYPE_SINGLE;
						if ( cur == C_WHITE_QRTR)
							gtype[game] = TYPE_CURVE;

						game++;
					}
					//game particle sector definer
					else if ( cur == C_BLUE_FULL )
					{
						gtype[game] = TYPE_ENDSECTOR;
						g[game] = new Vector3 ((x-5)*XSPACE, y * YSPACE);
						game++;

						// The colour of an end marker goes unused, because an end marker only
						// steps uid.
						type[works] = TYPE_ENDSECTOR;
						w[works] = new Vector3 ((x-5)*XSPACE, y * YSPACE);
						col[works] = 0;
						works++;
					}
					//work particle functions
					else
					{
						w[works] = new Vector3 ((x-5)*XSPACE, y * YSPACE);

						// A colour matching none of the six keeps type 0 (single) and colour 0
						// (green).
						if ( cur == C_RED_FULL)
						{
							type[works] = TYPE_LINE;
							col[works] = COLOR_RED;
						}
						if ( cur == C_RED_HALF)
						{
							type[works] = TYPE_SINGLE;
							col[works] = COLOR_RED;
						}
						if ( cur == C_RED_TINT)
						{
							type[works] = TYPE_CURVE;
							col[works] = COLOR_RED;
						}
						if ( cur == C_GREEN_FULL)
						{
							type[works] = TYPE_LINE;
							col[works] = COLOR_GREEN;
						}
						if ( cur == C_GREEN_HALF)
						{
							type[works] = TYPE_SINGLE;
							col[works] = COLOR_GREEN;
						}
						if ( cur == C_GREEN_TINT)
						{
							type[works] = TYPE_CURVE;
							col[works] = COLOR_GREEN;
						}

						works++;
					}
				}
			}


		phraseHolders = new GameObject[sectorCount];

		//spawn positive/colored work objects
		for ( int i = 0; i < sectorCount; i++)
		{
			phraseHolders[i] = (GameObject) Instantiate (phraseholderPrefab, transform.position, transform.rotation);
		}
		// uid starts at holder 0 and steps at each end marker, so points before the first blue
		// pixel belong to holder 0.
		uid = 0;
		sectorCount = 0;
		for ( int i = 0; i < works; i++)
		{
			int colI = col [i];
			if (type [i] == TYPE_ENDSECTOR)	{
				uid++;
			}
			if (type [i] == TYPE_SINGLE)	{
				SpawnParticle (w[i], colI);
			}
			// A line runs to the next point that is not an end marker, in scan order.
			if (type [i] == TYPE_LINE) {
				int j = i + 1;
				while (type[j] == TYPE_ENDSECTOR) {
					j++;
				}
				SpawnLine (w [i], w [j], colI);
			}

			// Catmull-Rom style tangents: half the difference of the neighbours, or the plain step
			// to the next point at the ends of the list.
			if (type [i] == TYPE_CURVE) {
				Vector3 vec1;
				if (i > 0) {
					vec1 = 0.5f * (w [i + 1] - w [i - 1]);
				} else {
					vec1 = w [i + 1] - w [i];
				}
				Vector3 vec2;
				if ((i < works - 2)) {
					vec2 = 0.5f * (w [i + 2] - w [i]);
				} else {
					vec2 = w [i + 1] - w [i];
				}
				SpawnCurve (w [i], w [i + 1], vec1, vec2, colI);
			}
		}

		//spawn negative/white work objects
		uid = 0;
		// Repeats the pass for grey points, all with COLOR_NEG. uid restarts here, and because
		// blue markers sit in both lists in the same order, the sector numbers match the coloured
		// pass.
		for ( int i = 0; i < game; i++)
		{
			if (gtype [i] == TYPE_ENDSECTOR)	{
				uid++;
			}
			if (gtype [i] == TYPE_SINGLE)
				SpawnParticle (g[i], COLOR_NEG);
			 
			if (gtype[i] == TYPE_LINE) {
				int j = i + 1;
				while (gtype[j] == TYPE_ENDSECTOR)
					j++;
				SpawnLine(g[i],g[j], COLOR_NEG);
			}

			if ( gtype[i] == TYPE_CURVE)
			{
				Vector3 vec1;
				if ( i > 0)
				{
					vec1 = 0.5f * (g[i+1]-g[i-1]);
				}
				else
				{
					vec1 = g[i+1]-g[i];
				}
				Vector3 vec2;
				if ( i < game-2)
				{
					vec2 = .5f * (g[i+2]-g[i]);
				}
				else
				{
					vec2 = g[i+1]-g[i];
				}
				SpawnCurve(g[i], g[i+1], vec1, vec2, COLOR_NEG);
			}
		}

        //spawn checkpoint at end of map
        GameObject temp = (GameObject)Instantiate(checkpointPrefab, transform.position + Vector3.up * (mapBitmap.height * YSPACE), transform.rotation);
        // The checkpoint sits one bitmap height above the map's origin and is parented so it
        // scrolls with the map.
        temp.transform.parent = transform;
    }

	void Update ()
	{
		// A scrollSpeed of zero holds the map still during the intro, the press wait and a pause.
		transform.position += Vector3.down * Time.deltaTime * lm.scrollSpeed;
	}
}
