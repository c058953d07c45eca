/*
 * Tints a tutorial arrow and, each frame, turns and slides it horizontally in the direction given
 * by tutm.arrowDir, wrapping it so the motion loops.
 */
using UnityEngine;

public class HorizGuideArrow : MonoBehaviour 
{

	TutorialMaster tutm;

	public int dir = 1;
	// Use this for initialization
	void Start () 
	{
		SpriteRenderer rend;
		rend = GetComponent<SpriteRenderer>();
		TitleMaster tm= GameObject.Find ("TitleMaster").GetComponent<TitleMaster>();
		rend.color = tm.gGreen;
		tutm = GameObject.Find ("TutorialMaster").GetComponent<TutorialMaster> ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		dir = tutm.arrowDir;
		transform.eulerAngles = new Vector3 (0f, 0f, -90 * dir);
		transform.position += Vector3.right * dir * Time.deltaTime * 2f;
		// With dir 1, once x passes 2 the arrow jumps 4 units left to about -2, so it keeps
		// sweeping the same span.
		if (Mathf.Abs (transform.position.x) > 2f)
			transform.position += Vector3.left * dir * 4f;
	}
}
