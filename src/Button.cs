/*
 * Base class for the menu buttons. Start finds TitleMaster and MusicMaster by object name, caches
 * the child sprite and text, and can add a glyph child in place of the text. The selection state
 * picks green or red from TitleMaster and sets a target angle; Update eases toward that angle and
 * pulses the sprite's scale with the music beat. Clicks go through OnMouseDown to the virtual
 * GetClicked, which subclasses override; by default it toggles selection with a white flash.
 * Unlocking blinks the button on the AboveFader layer before showing it.
 */
using UnityEngine;
using System.Collections;

public class Button : MonoBehaviour {
	protected TitleMaster tm;
	protected MenuMaster mm;
	protected MusicMaster mum;
	protected SpriteRenderer bs;
	protected TextMesh bt;
	private float baseSize;
	
	public bool isSelected;
	public bool showing;
	protected AudioSource sound;
	public AudioClip[] soundClip;
	
	protected float curAngle;
	protected float destAngle;
	
	private int baseColor = 0;
	
	private bool isFlashing;
	
	public Sprite glyphSprite;
	private GameObject glyph;
	private SpriteRenderer glyphRenderer;
	
	protected int curPalette = 0;
	
	public bool stayAboveFader = false;
	
	// Use this for initialization
	protected virtual void Start () {
	
		sound = GetComponent<AudioSource>();
		
		// GameObject.Find returns null when no object has that name, so Start throws if
		// TitleMaster or MusicMaster is absent from the scene.
		tm = GameObject.Find("TitleMaster").GetComponent<TitleMaster>();
		mum = GameObject.Find("MusicMaster").GetComponent<MusicMaster>();
		mm = tm.mm;
		bs = GetComponentInChildren<SpriteRenderer>();
		bt = GetComponentInChildren<TextMesh>();
		bs.sortingOrder = 1;
		bt.GetComponent<Renderer>().sortingLayerName = "UI";
		curPalette = tm.curPalette;
		
		sound.volume = 0.5f;
		
		// if glyph sprite isn't null, add one to this button
		if(glyphSprite){
			// The glyph takes the place of the text label: the text is cleared and a child sprite
			// at 0.8 scale is drawn one sorting order above the button sprite.
			bt.text = null;
			glyph = new GameObject();
			glyph.name = "Glyph";
			glyph.transform.parent = transform;
			glyph.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
			glyph.transform.position = transform.position;
			glyphRenderer = glyph.AddComponent<SpriteRenderer>();
			glyphRenderer.sprite = glyphSprite;
			glyphRenderer.sortingLayerName = "UI";
			glyphRenderer.sortingOrder = 2;
		}
		
		SetColor();
		SetDestAngle();
		
		// Captured once, so Update adds the beat offset to this fixed size each frame instead of
		// compounding the scale.
		baseSize = bs.transform.localScale.x;
		
		// Starting at the target angle means the button does not spin when it first appears; only
		// later selection changes animate.
		curAngle = destAngle;
	}
	
	protected void OnEnable(){
		// Unity calls OnEnable before Start, so the bs check skips the refresh until Start has
		// cached the renderers.
		if(bs != null){
			curPalette = tm.curPalette;
			StopCoroutine(FlashWhite());
			SetColor();
			isFlashing = false;
		}
	}
	
	protected void SetColor(){
		if(isSelected)
			baseColor = 1;
		else
			baseColor = 0;
			
		if(baseColor == 0){
			bs.color = tm.gRed;
			bt.color = tm.gRed;
			if(glyph){
				glyphRenderer.color = tm.gRed;
			}
		}else{
			bs.color = tm.gGreen;
			bt.color = tm.gGreen;
			
			if(glyph){
				glyphRenderer.color = tm.gGreen;
			}
		}
	}
	
	protected void SetDestAngle(){
		// Selected (baseColor 1) gives 0 degrees and unselected gives 480, which is a full turn
		// plus 120, so a change of state spins the sprite more than one revolution.
		destAngle = (1-baseColor) * 480;
	}
	
	protected virtual void ShowSelf(bool show){
		showing = show;
		bs.enabled = show;
		bt.gameObject.SetActive(show);
	}
	
	protected IEnumerator FlashWhite(){
		isFlashing = true;
		bs.color = Color.white;
		bt.color = Color.white;
		
		if(glyph){
			glyphRenderer.color = Color.white;
		}
		// After 0.1 s the selection colour returns, and after another 0.5 s the button drops back
		// to the UI layer unless stayAboveFader is set.
		yield return new WaitForSeconds(.1f);
		SetColor();
		
		isFlashing = false;
		yield return new WaitForSeconds(.5f);
		if(!stayAboveFader)
			GoAboveFader(false);
	}
	
	protected virtual void GetClicked(){
		Switch ();
	}
	
	public void GetUnlockedWithDelay(float delay){
		StartCoroutine(GetUnlockedWithDelayCoroutine(delay));
	}
	
	public virtual void GoAboveFader(bool go){
		// Every call clears stayAboveFader, including calls with go true, so a caller that needs
		// it has to set it again afterward.
		stayAboveFader = false;
		if(go){
			bs.sortingLayerName = "AboveFader";
			bt.GetComponent<Renderer>().sortingLayerName = "AboveFader";
		}else{
			bs.sortingLayerName = "UI";
			bt.GetComponent<Renderer>().sortingLayerName = "UI";
		}
	}
	
	IEnumerator GetUnlockedWithDelayCoroutine(float delay){
		// The blinks below take 0.6 s (three 0.2 s cycles), so waiting delay minus 0.6 makes
		// GetUnlocked run at the requested delay. A delay under 0.6 gives a non-positive wait, and
		// the blinks start at once.
		yield return new WaitForSeconds(delay-.6f);
		GoAboveFader(true);
		bs.enabled = true;
		for(int i = 0; i < 3; i++){
			bs.color = Color.white;
			yield return new WaitForSeconds(.1f);
			bs.color = tm.gRed;
			yield return new WaitForSeconds(.1f);
		}
		GetUnlocked();
	}
	
	protected virtual void GetUnlocked(){
		ShowSelf(true);
		sound.Play();
		StartCoroutine(FlashWhite());
	}
	
	protected virtual void Switch(){
		if(!isSelected){
			isSelected = true;
			baseColor = 1;
		}else{
			isSelected = false;
			baseColor = 0;
		}
		SetDestAngle();
		StartCoroutine(FlashWhite());
	}
	
	void OnMouseDown(){
		// Clicks are ignored while MenuMaster locks buttons or while the sprite is hidden, for
		// example after ShowSelf(false).
		if(!mm.lockButtons && bs.enabled == true){
			sound.Play();
			GetClicked ();
		}

	}
	
	protected virtual void UpdateColors(){
		// A palette change made elsewhere is caught by comparing the cached index; the flash's
		// trailing SetColor applies the new colours.
		if(curPalette != tm.curPalette){
			StartCoroutine(FlashWhite());
			curPalette = tm.curPalette;
		}
	}
	
	// Update is called once per frame
	protected virtual void Update () {
		UpdateColors();
		
		// Each frame closes a 10*deltaTime fraction of the remaining gap, which is about a sixth
		// of it at 60 fps.
		curAngle = Mathf.Lerp(curAngle, destAngle, 10f*Time.deltaTime);
		bs.transform.localEulerAngles = new Vector3(0f,0f,curAngle);
		
		float beatLength = mum.BeatLength(4f);
		float beat = mum.fastQuantize4;
		// The beat value is divided by the beat length and by 16, then added to the base scale.
		// For example, a beat value equal to the beat length grows the sprite by 0.0625.
		float beatMult = beat / beatLength / 16f;
		bs.transform.localScale = new Vector3(baseSize + beatMult, baseSize + beatMult, 1f);
	}
}
