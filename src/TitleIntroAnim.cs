/*
 * Plays an intro wipe in which a palette-tinted background fill slides right from x = -5.5 while
 * the menu buttons stay locked. When it passes x = 0, or the player clicks, a flash and a sound
 * play and the menu unlocks.
 */
using UnityEngine;
using System.Collections;

public class TitleIntroAnim : MonoBehaviour {
    public GameObject bgFill;
    public GameObject flash;
    private AudioSource sound;

    TitleMaster tm;

    void Start() {
        tm = GameObject.Find("TitleMaster").GetComponent<TitleMaster>();
        if (tm.curPalette == 2 || tm.curPalette == 3 || tm.curPalette == 5) {
            bgFill.GetComponent<Renderer>().material.SetColor("_Color", tm.gRed);
        } else {
            bgFill.GetComponent<Renderer>().material.SetColor("_Color", tm.gGreen);
        }
        bgFill.transform.position = new Vector3(-5.5f, bgFill.transform.position.y, 0f);
        sound = GetComponent<AudioSource>();

        MenuMaster mm = GameObject.Find("MenuMaster").GetComponent<MenuMaster>();
        mm.lockButtons = true;
    }

    IEnumerator TurnOff() {
        sound.Play();

        flash.SetActive(true);
        // The buttons unlock and this object deactivates only after the flash has shown for 0.15
        // seconds.
        yield return new WaitForSeconds(0.15f);
        MenuMaster mm = GameObject.Find("MenuMaster").GetComponent<MenuMaster>();
        mm.lockButtons = false;
        gameObject.SetActive(false);
    }

    void Update() {
        // TurnOff activates flash at once, so this check stops the coroutine from starting again
        // on later frames.
        if (!flash.activeInHierarchy) {
            // At 3 units per second, the fill reaches x = 0 in about 1.8 seconds.
            bgFill.transform.position += Vector3.right * Time.deltaTime * 3;
            if (bgFill.transform.position.x > 0) {
                StartCoroutine(TurnOff());
            }
            else if (Input.GetMouseButtonDown(0)) {
                StartCoroutine(TurnOff());
            }
        }
    }
}
