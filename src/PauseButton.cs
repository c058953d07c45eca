using UnityEngine;

/// <summary>
/// Achievement ID strings to pass to the game-services calls. Refer to these constant names rather
/// than copying the literal values.
/// </summary>
public class PauseButton : MonoBehaviour {
	void Start () {
	
	}

	void OnMouseDown() {
	}
		
}
