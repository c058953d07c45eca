using UnityEngine;

/// <summary>
/// Pauses the level when tapped while the player is alive and the scroll is running.
/// </summary>
public class PauseButton : MonoBehaviour {
	void Start () {
	
	}

	void OnMouseDown() {
		LevelMaster lm = GameObject.Find("LevelMaster").GetComponent<LevelMaster>();
		if (lm.pc.hp > 0 && !lm.paused && lm.scrollSpeed > 0f) {
			lm.PauseGame(true);
		}
	}
		
}
