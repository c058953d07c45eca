/*
 * One node sprite in a NodeButton ring, easing its scale, local position and z angle toward
 * targets every frame. The parent sets homePos, tm and size, then drives the node through
 * SetUnlock, selection, Pulse and BigPulse. Unlock is a coroutine that plays a flashing spin while
 * the parent sits above the fader. flashForBonus makes the colour sink toward a darker green
 * between white flashes set by the parent.
 */
using UnityEngine;
using System.Collections;

public class Node : MonoBehaviour
{
	public Vector3 homePos;
	public TextMesh nodeText;
	public SpriteRenderer rend;
	public Sprite unselSprite;
	public Sprite selSprite;
	public Sprite lockedSprite;
	Vector3 unselSize;
	public Vector3 selSize;
	public bool unlocked;
	bool selected;
	public TitleMaster tm;
	public float curAngle;
	public float destAngle;
	bool currentlyUnlocking;
	public bool bonusUnlocked = true;
	public bool flashForBonus;

	void Awake()
	{

		// Starting destAngle at the current angle keeps Update from spinning the node on its first
		// frame.
		curAngle = transform.localEulerAngles.z;
		destAngle = curAngle;

	
		rend = GetComponent<SpriteRenderer> ();
		rend.GetComponent<Renderer> ().sortingLayerName = "UI";
		nodeText.GetComponent<Renderer> ().sortingLayerName = "UI";
		nodeText.GetComponent<Renderer> ().sortingOrder = 1;
		nodeText.color = Color.black;
		// The number stays hidden until the node is selected or unlocked.
		nodeText.gameObject.SetActive (false);
	}

	public void SetBonusFlash(bool flash)
	{
		flashForBonus = flash;
	}
	public void FlashWhite()
	{
		rend.color = Color.white;

	}

	public void UpdateColor()
	{
		if (unlocked)
			rend.color = tm.gGreen;
		else
			rend.color = tm.gRed;
	}

	public void SetNodeSize()
	{
		// This must run after the parent rescales the node, since it records the current scale as
		// the unselected size; the selected size is four times that.
		unselSize = transform.localScale;
		selSize = unselSize * 4f;

	}


	public void SetUnlock(bool isUnlocked)
	{
		unlocked = isUnlocked;
		UpdateColor ();
	}



	public IEnumerator Unlock()
	{
		NodeButton mama = transform.parent.gameObject.GetComponent<NodeButton> ();
		mama.stayAboveFader = true;
		mama.GoAboveFader (true);
		currentlyUnlocking = true;

		unlocked = true;
		selected = true;
		rend.sprite = lockedSprite;
		FlashWhite ();
		yield return new WaitForSeconds (0.1f);
		rend.color = tm.gRed;
		yield return new WaitForSeconds (0.1f);
		FlashWhite ();
		yield return new WaitForSeconds (0.1f);
		rend.color = tm.gRed;
		yield return new WaitForSeconds (0.1f);
		FlashWhite ();
		yield return new WaitForSeconds (0.1f);
		// -1080 is three full turns, which Update eases toward.
		destAngle = -1080;
		UpdateColor ();
		nodeText.gameObject.SetActive (true);
		rend.sprite = selSprite;
		yield return new WaitForSeconds (0.5f);
		// Whether the node ends deselected after the spin is decided by the parent's
		// dontDeselectNodeOnUnlock flag.
		if (!transform.parent.gameObject.GetComponent<NodeButton> ().dontDeselectNodeOnUnlock)
			GetDeselected ();
		currentlyUnlocking = false;
		yield return new WaitForSeconds (0.1f);
		mama.stayAboveFader = false;
		mama.GoAboveFader (false);
	}




	public void GetSelected()
	{
		selected = true;
		// Selection starts from the unselected scale so that Update grows the node toward selSize.
		transform.localScale = unselSize;
		rend.sprite = selSprite;
		nodeText.gameObject.SetActive (true);
	}

	public void GetDeselected()
	{
		selected = false;
		rend.sprite = unselSprite;
		nodeText.gameObject.SetActive (false);

	}

	public void Pulse()
	{
		if (!currentlyUnlocking)
		{
			if (!selected)
			{
				// A pulse starts only when the node has nearly settled. E.g. with unselSize.x of
				// 1, the scale must be below 1.1; it then jumps to 1.2 times and Update shrinks it
				// back.
				if (transform.localScale.x < unselSize.x + 0.1f)
					transform.localScale = unselSize * 1.2f;
			}
			else
			{
				if (transform.localScale.x > selSize.x - 0.1f)
					transform.localScale = selSize * 1.2f;
			}
		}
	}
	public void BigPulse()
	{
		if (!currentlyUnlocking)
			transform.localScale = unselSize * 2f;

	}
	// Update is called once per frame
	void Update ()
	{
		if (!selected)
			transform.localScale = Vector3.Lerp (transform.localScale, unselSize, Time.deltaTime * 5f);
		else
			transform.localScale = Vector3.Lerp (transform.localScale, selSize, Time.deltaTime * 7f);

		transform.localPosition = Vector3.Lerp (transform.localPosition, homePos, Time.deltaTime * 10f);

		curAngle = Mathf.Lerp (curAngle, destAngle, 10f * Time.deltaTime);
		transform.localEulerAngles = new Vector3 (0f, 0f, curAngle);

		if (flashForBonus && !tm.mm.lockButtons)
		{
			// lower is green blended 25% toward black; the colour drifts there between the
			// parent's white flashes, so bonus nodes throb.
			Color lower = Color.Lerp(tm.gGreen, Color.black, 0.25f);
			rend.color = Color.Lerp(rend.color, lower, Time.deltaTime * 10);
		}
	}
}
