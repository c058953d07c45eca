using UnityEngine;

/// <summary>
/// Keeps the Play Games logo tinted with the palette's green colour.
/// </summary>
public class GooglePlayControllerLogo : MonoBehaviour
{
	
	int curPalette;
	TitleMaster tm;
	SpriteRenderer rend;

	// Use this for initialization
	void Start ()
	{
		tm = GameObject.Find ("TitleMaster").GetComponent<TitleMaster>();
		rend = GetComponent<SpriteRenderer>();
		rend.sortingLayerName = "UI";
		rend.color = tm.gGreen;
		curPalette = tm.curPalette;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The palette can change at any time, so the tint is refreshed when tm.curPalette differs
		// from the cached value.
		if (curPalette != tm.curPalette)
		{
			rend.color = tm.gGreen;
			curPalette = tm.curPalette;
		}
	
	}
}
