/*
 * Builds a player name from letter presses, up to eight characters, and submits it through
 * tm.sm.PostUsername. The erase and enter buttons are turned on as the length reaches set points.
 * TryEntry rejects names under three letters or containing any listed offensive substring.
 */
using UnityEngine;

public class NameEntry : MonoBehaviour {

	TextMesh txt;
	TitleMaster tm;
	string name;
	EraseButton erb;
	EnterButton enb;
	// Use this for initialization
	void Start () 
	{
		txt = GetComponent<TextMesh>();
		tm = GameObject.Find ("TitleMaster").GetComponent<TitleMaster> ();
		txt.color = tm.gGreen;
		txt.GetComponent<Renderer>().sortingLayerName = "UI";
		// name starts null, so AddLetter and TryEntry treat null as length 0.
		name = null;
		erb = GameObject.Find ("EraseButton").GetComponent<EraseButton>();
		enb = GameObject.Find ("EnterButton").GetComponent<EnterButton>();
	}
	
	public void AddLetter(string letter)
	{
		// length is the count before the new letter. The first letter (0) calls erb.TurnOn, the
		// third (2) calls enb.TurnOn, and a ninth press leaves name unchanged.
		int length = 0;
		if (name != null)
			length = name.Length;
		if (length < 8)
		{
			name += letter;
			txt.text = name;
		}
		if (length == 0)
			erb.TurnOn ();

		if (length == 2)
			enb.TurnOn();

	}

	public void DeleteLetter()
	{
		if (name.Length > 0)
		{
			name = name.Remove ((name.Length - 1));
			txt.text = name;
			// After a deletion, reaching 0 or 2 letters calls the same TurnOn methods that
			// AddLetter uses.
			if (name.Length == 0)
				erb.TurnOn ();
			
			if (name.Length == 2)
				enb.TurnOn ();

		}
	}

	public void TryEntry()
	{


		// While a name query is running, a further submission is ignored.
		if (!tm.sm.queryingNameDatabase)
		{
			int length = 0;
			if (name != null)
				length = name.Length;
			bool shouldReturn = false;

			if (length >= 3)
			{
				// IndexOf is a case-sensitive substring test, so a listed word anywhere in the
				// name, even inside a longer word, shows the rude message and blocks posting.
				if (name.IndexOf ("FUCK") != -1
				    || name.IndexOf ("SHIT") != -1
				    || name.IndexOf ("ASS") != -1
				    || name.IndexOf ("FAG") != -1
				||  name.IndexOf ("CUNT") != -1
				||  name.IndexOf ("BITCH") != -1
				||  name.IndexOf ("B!TCH") != -1
				    
				||  name.IndexOf ("NIGGER") != -1
				||  name.IndexOf ("NIGG3R") != -1
				||  name.IndexOf ("N1GGER") != -1
				||  name.IndexOf ("N1GG3R") != -1
				||  name.IndexOf ("N!GGER") != -1
				||  name.IndexOf ("N!GG3R") != -1

				||  name.IndexOf ("KIKE") != -1
				||  name.IndexOf ("SPIC") != -1)
				{
					tm.DisplayMessage ("DON'T BE RUDE", 1f, new Vector3 (0, -4, 0));
					shouldReturn = true;
				}


					
				if (!shouldReturn)
				{
					// The coroutine is started on tm.sm, so it belongs to that object rather than
					// to this one.
					tm.sm.StartCoroutine (tm.sm.PostUsername (name));
				}
			}
			else
			{
				tm.DisplayMessage ("PICK SOMETHING\nLONGER, PLEASE", 1f, new Vector3 (0, -4, 0));
			}
		}
	}
}
