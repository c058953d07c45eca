/*
 * Toggles the shared mode in tm between normal and flip, staying hidden and ignoring clicks until
 * the flip unlockable reaches the unlocked state. Start derives selection from the current mode
 * and finds the LevelNodeButton, which each accepted click notifies after saving the mode.
 */
using UnityEngine;

public class FlipModeButton : Button {
    private bool locked;
    private LevelNodeButton lnb;
	// Use this for initialization
	protected override void Start () {
        base.Start();

        if (tm.curMode == TitleMaster.MODE_FLIP) {
            isSelected = true;
        }
        else {
            isSelected = false;
        }

        SetColor();
        SetDestAngle();

        curAngle = destAngle;

        locked = false;

        //ONLY IF IT'S NOT UNLOCKED
        if (tm.unlockableStates[TitleMaster.UL_FLIPMODEBUTTON] != TitleMaster.BS_UNLOCKED) {
            // Locked stays true until GetUnlocked runs, which also records the unlocked state
            // through tm.
            locked = true;
            ShowSelf(false);
        }

        lnb = GameObject.Find("LevelNodeButton").GetComponent<LevelNodeButton>();
	}
	
    protected override void GetUnlocked() {
        base.GetUnlocked();

        //UNLOCK FLIP
        tm.SetUnlockableState(TitleMaster.UL_FLIPMODEBUTTON, TitleMaster.BS_UNLOCKED);
        locked = false;
    }

    protected override void GetClicked() {
        if (!locked) {
            // Any mode other than normal, not only flip, switches back to normal.
            if (tm.curMode == TitleMaster.MODE_NORM) {
                tm.curMode = TitleMaster.MODE_FLIP;
            }
            else {
                tm.curMode = TitleMaster.MODE_NORM;
            }

            PlayerPrefs.SetInt("Current Mode", tm.curMode);

            lnb.SetFlipMode();

            base.GetClicked();
        }
    }

    // Update is called once per frame
    void Update () {
        base.Update();
	}
}
