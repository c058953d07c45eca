using UnityEngine;

public class PermanentText : MonoBehaviour {
	private int curPalette;
	private TitleMaster tm;
	private TextMesh t;
	// Use this for initialization
	void Start () {
		// Palette is read from TitleMaster, found by name, so this text follows palette changes.
		tm = GameObject.Find ("TitleMaster").GetComponent<TitleMaster>();
		t = GetComponent<TextMesh> ();
		t.GetComponent<Renderer> ().sortingLayerName = "UI";
		t.color = tm.gGreen;
		curPalette = tm.curPalette;
	}
	
	// Update is called once per frame
	void Update () {
		// Recolour only when the palette index changes instead of assigning the colour every
		// frame.
		if (curPalette != tm.curPalette) {
			t.color = tm.gGreen;
			curPalette = tm.curPalette;
		}
	}
}
