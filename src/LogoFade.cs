/*
 * Waits out the splash screen, then fades a black sprite out, holds one second, and fades it back
 * in. Alpha changes by Time.deltaTime each frame, so each fade takes about one second. After that
 * it flashes "LOADING..." and loads the title scene.
 */
using System.Collections;
using UnityEngine;

public class LogoFade : MonoBehaviour {
	SpriteRenderer rend;
	public TextMesh loadingText;
	// Use this for initialization
	void Start () {
		loadingText.GetComponent<Renderer>().sortingLayerName = "AboveFader";
		rend = GetComponent <SpriteRenderer>();
		StartCoroutine (FadeIn ());
	}
	IEnumerator FadeIn()
	{
		while (Application.isShowingSplashScreen) {
			yield return null;
		}
		while (rend.color.a>0) {
			float q = rend.color.a;
			q-=Time.deltaTime;
			rend.color = new Color(0,0,0,q);
			yield return null;
		}
		rend.color = new Color (0, 0, 0, 0);
		yield return new WaitForSeconds (1.0f);
		while (rend.color.a<1) {
			float q = rend.color.a;
			q+=Time.deltaTime;
			rend.color = new Color(0,0,0,q);
			yield return null;
		}
		loadingText.color = Color.white;
		loadingText.text = "LOADING...";
		yield return new WaitForSeconds (0.1f);
		loadingText.color = Color.cyan;
		Application.LoadLevel (TitleMaster.SCENE_TITLE);
	}
}
