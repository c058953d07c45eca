/*
 * Base for buttons that carry a ring of selectable nodes laid out on a circle around the button.
 * Start builds one Node per index and lets the subclass set locks through SetNodeLocks. It then
 * selects the stored index and asks ShouldIShow whether to appear. Selection moves by clicking,
 * which steps to the next unlocked node, or by touching near a node; both go through SelectNode,
 * which calls the subclass's DoSelection. Update pulses the nodes each time mum.fastQuantize4
 * rises.
 */
using UnityEngine;
using System.Collections;

public class NodeButton : Button
{
	protected Node[] nodes;
	public int nodeCount;
	public float nodeSpacing;
	public float nodeAngle;
	public GameObject nodeObj;
	Vector3 nodeSize;
	Vector3 selectedSize;
	int curPulse = 0;
	public int selected;
	float pulseTimer;
	public bool touchedWhileActive = true;
	float radius;
	float nearRad;
	float farRad;
	public bool dontDeselectNodeOnUnlock = false;


	protected virtual void Start()
	{
		base.Start ();
		curPulse = 0;
		nodes = new Node[nodeCount];
		// Radii scale with the button. Nodes sit at 9 times localScale.x, and a touch counts when
		// it falls between 6 and 12 times; e.g. scale 0.13 gives 1.17, 0.78 and 1.56.
		radius = transform.localScale.x * 9f;
		nearRad = transform.localScale.x * 6f;
		farRad = transform.localScale.x * 12f;


		for (int i = 0; i < nodeCount; i++)
		{
			// theta steps clockwise by nodeSpacing of a full turn per node from nodeAngle; e.g.
			// nodeSpacing 0.1 puts index 2 at nodeAngle - 0.4π radians.
			float theta = -i * Mathf.PI * 2f * nodeSpacing + nodeAngle;
			Vector3 offset = new Vector3 (radius * Mathf.Cos (theta), radius * Mathf.Sin (theta));
			GameObject nodeObject = (GameObject)Instantiate (nodeObj, transform.position + offset, transform.rotation);
			nodes [i] = nodeObject.GetComponent<Node> ();
			nodes [i].transform.parent = transform;
			nodes [i].homePos = nodes [i].transform.localPosition;
			// Multiplying by localScale.x / 0.13 keeps the prefab size when the button is at scale
			// 0.13. SetNodeSize must follow, as it records this scale.
			nodes [i].transform.localScale *= transform.localScale.x / 0.13f;
			nodes [i].nodeText.text = (i + 1).ToString ();
			nodes [i].tm = tm;
			nodes [i].SetNodeSize ();

		}

SetNodeLocks();
		for (int i = 0; i < nodeCount; i++)
		{
			nodes [i].UpdateColor ();
		}
		nodes [selected].GetSelected ();
		ShowSelf (ShouldIShow());
	}

	protected void SetSelection(int which)
	{
		nodes [selected].GetDeselected ();
		selected = which;
		nodes [which].GetSelected ();
	}

	protected void SelectNode(int which, bool playSound)
	{
		// Does nothing while hidden, for the already selected index, or for a locked node.
		if (showing && which != selected)
		{
			if (nodes [which].unlocked)
			{
				nodes [selected].GetDeselected ();
				selected = which;
				nodes [which].GetSelected ();
				if (playSound)
					sound.Play ();
				DoSelection ();
			}

		}
	}

	protected virtual void DoSelection()
	{


	}

	protected virtual bool ShouldIShow()
	{
		


		return false;
	}

	protected virtual void SetNodeLocks()
	{
		// By default every node is unlocked; subclasses read stored states instead.
		for (int i = 0; i < nodeCount; i++)
			nodes [i].unlocked = true;
	}

	public void UnlockNode(int which, float delay)
	{
		StartCoroutine (UnlockNodeCoroutine (which, delay));
	}

	protected IEnumerator UnlockNodeCoroutine(int which, float delay)
	{
		// After the delay, the node's Unlock runs. The sound plays at 0.6 s, and at 1.0 s the
		// selected node is reselected and the subclass records the unlock.
		yield return new WaitForSeconds (delay);
		nodes [selected].GetDeselected ();
		nodes [which].StartCoroutine (nodes [which].Unlock());

		yield return new WaitForSeconds (0.6f);
		sound.Play ();
		yield return new WaitForSeconds (0.4f);
		if (!dontDeselectNodeOnUnlock)
			nodes [selected].GetSelected ();
		TellTitleMasterIUnlockedNode (which);
					
	}

	protected virtual void TellTitleMasterIUnlockedNode(int which)
	{
	}

	protected override void ShowSelf(bool show)
	{
		base.ShowSelf (show);
		for (int i = 0; i < nodeCount; i++)
			nodes [i].gameObject.SetActive (show);
	}


	protected override void GetClicked()
	{
		// Walks forward with wrap-around to the next unlocked node; e.g. with 5 nodes, selected 4
		// and node 0 locked, it tries 0, then 1. If the current node is the only unlocked one, the
		// walk ends on it and SelectNode does nothing.
		int next = selected;
		bool foundIt = false;
		while(!foundIt)
		{
			next++;
			if (next == nodeCount)
				next = 0;
			if (nodes [next].unlocked)
				foundIt = true;
		}

		SelectNode (next, true);
	}

	protected override void UpdateColors()
	{
		// On a palette change the button and nodes flash white, and the nodes restore their
		// colours 0.1 s later.
		if (curPalette != tm.curPalette)
		{
			StartCoroutine(FlashWhite());
			StartCoroutine(FlashNodesWhite());
			curPalette = tm.curPalette;
		}
	}

	protected override void GetUnlocked()
	{
		// Snapping curAngle while isSelected is false, then setting it true, makes the turn
		// animate from the unselected angle. The nodes collapse to the centre at zero scale, so
		// Node.Update grows them back to homePos.
		isSelected = false;
		SetColor();
		SetDestAngle();
		curAngle = destAngle;
		isSelected = true;
		SetColor();
		SetDestAngle();
		for (int i = 0; i < nodeCount; i++)
		{
			nodes [i].transform.localPosition = Vector3.zero;
			nodes [i].transform.localScale = Vector3.zero;
		}
		base.GetUnlocked ();
	}

	/// <summary>
	/// Moves the button sprite, its text, and every node sprite and number between the AboveFader
	/// and UI sorting layers.
	/// </summary>
	public override void GoAboveFader (bool go)
	{
		stayAboveFader = true;
		if (go)
		{
			bs.sortingLayerName = "AboveFader";
			bt.GetComponent<Renderer>().sortingLayerName = "AboveFader";
		}
		else
		{
			bs.sortingLayerName = "UI";
			bt.GetComponent<Renderer>().sortingLayerName = "UI";
		}
		for (int i = 0; i < nodeCount; i++)
		{
			if (go)
			{
				nodes[i].nodeText.GetComponent<Renderer>().sortingLayerName = "AboveFader";
				nodes[i].rend.sortingLayerName = "AboveFader";
			}
			else
			{
				nodes[i].nodeText.GetComponent<Renderer>().sortingLayerName = "UI";
				nodes[i].rend.sortingLayerName = "UI";
			}

		}
	}
	
	protected IEnumerator FlashNodesWhite()
	{
		for(int i = 0; i < nodeCount; i++)
		{
			nodes[i].FlashWhite();
		}
		yield return new WaitForSeconds(0.1f);
		for(int i = 0; i < nodeCount; i++)
		{
			nodes[i].UpdateColor();
		}
	}

	void DetectNearbyTouch()
	{


		if (Input.GetMouseButton (0))
		{
			Vector3 touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			touchPos.z = 0f;
			float toTouch = Vector3.Distance (transform.position, touchPos);

			// Only touches in the ring band count. The nearest node within half a selected node's
			// width wins.
			if (toTouch > nearRad && toTouch < farRad)
			{
				float minDist = nodes[0].selSize.x / 2f;
				int closest = -1;
				for (int i = 0; i < nodeCount; i++)
				{
					float tempDist = (touchPos - nodes [i].transform.position).magnitude;
					if (tempDist < minDist)
					{
						closest = i;
						minDist = tempDist;
					}
				}
				if (closest != -1)
				{
					SelectNode (closest, true);
				}
			}
		}
	}
	// Update is called once per frame
	protected virtual void Update ()
	{
		base.Update ();


			if (showing)
			{
				// Fires once each time mum.fastQuantize4 exceeds last frame's value. curPulse
				// walks around the ring, giving each non-selected node in turn a BigPulse.
				if (mum.fastQuantize4 > pulseTimer)
				{
					curPulse++;
					if (curPulse == nodeCount)
						curPulse = 0;
					for (int i = 0; i < nodeCount; i++)
					{
						nodes [i].Pulse ();
						// Bonus nodes flash white unless buttons are locked, and BigPulse on every
						// beat unless selected.
						if (nodes [i].flashForBonus)
						{
							if (!mm.lockButtons)
								nodes [i].rend.color = Color.white;
							if (i != selected)
							{
								nodes [i].BigPulse ();
							}
						}
	
					}
					if (curPulse != selected)
						nodes [curPulse].BigPulse ();
				}
				pulseTimer = mum.fastQuantize4;


				// touchedWhileActive drops whenever touch selection is not allowed and returns
				// only after the finger lifts, so a press that began elsewhere cannot select a
				// node.
				if (!Input.GetMouseButton (0))
					touchedWhileActive = true;
				if (tm.currentStatus == TitleMaster.STATUS_TITLE && !mm.lockButtons && mm.curMenu == MenuMaster.MENU_PLAY && touchedWhileActive)
				{
					DetectNearbyTouch ();
				}
				else
					touchedWhileActive = false;
			}
		

	}


}
