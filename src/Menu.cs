using UnityEngine;

/// <summary>
/// Slides the menu toward dest, easing a part of the distance each frame.
/// </summary>
public class Menu : MonoBehaviour
{	
	public Vector3 dest;
	public float speed = 5f;
	public bool reactivating = false;

	// Use this for initialization
	void Start ()
	{
	
	}

	public void SitStillWouldYou()
	{
		dest = transform.position;
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.position = Vector3.Lerp (transform.position, dest, Time.deltaTime * speed);

		// A menu that reaches y = ±12 turns itself off unless reactivating is set.
		if (Mathf.Abs (Mathf.Abs (transform.position.y) - 12) < 0.1f && !reactivating)
			gameObject.SetActive (false);
		
	
	}
}
