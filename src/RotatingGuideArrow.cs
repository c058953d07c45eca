/*
 * Arrow that orbits its parent's origin clockwise at 50 degrees per second: each frame it
 * recentres, rotates, then moves down its rotated axis by 0.25 plus 0.3 times fastQuantize4.
 */
using UnityEngine;

public class RotatingGuideArrow : MonoBehaviour {

	public int count;
	private float curAngle;
	private TitleMaster tm;

	// Use this for initialization
	void Start () {
		// Each count step is a quarter turn, so count 2 starts at -180 degrees.
		curAngle = -90*count;
		transform.localPosition = Vector3.zero;
		transform.eulerAngles = new Vector3 (0, 0, curAngle);
		transform.Translate (Vector3.down * 0.1f);
		SpriteRenderer sr = GetComponent<SpriteRenderer> ();
		tm = GameObject.Find ("TitleMaster").GetComponent<TitleMaster> ();
		sr.color = tm.gGreen;
	}
	
	// Update is called once per frame
	void Update () {
		curAngle -= Time.deltaTime*50;
		transform.localPosition = Vector3.zero;
		transform.eulerAngles = new Vector3 (0, 0, curAngle);
		transform.Translate (Vector3.down * (tm.mum.fastQuantize4*0.3f+0.25f));
	}
}
