/*
 * NodeButton for choosing a palette. It shows only once TitleMaster marks the colour button
 * unlocked, and it maps node i's lock to the unlockable slot UL_COLORNODE1 plus i. A selection is
 * applied by passing its index to TitleMaster.ChangeColor.
 */
using UnityEngine;

public class ColorNodeButton : NodeButton {
	
	// Use this for initialization
	void Start () {
		base.Start();
		// Passes the current palette index so the selection starts on the palette already in use.
		SetSelection(tm.curPalette);
	}
	
	protected override bool ShouldIShow(){
		if(tm.unlockableStates[TitleMaster.UL_COLORBUTTON] == TitleMaster.BS_UNLOCKED)
			return true;
		else
			return false;
	}
	
	protected override void GetUnlocked(){
		base.GetUnlocked();
		tm.SetUnlockableState(TitleMaster.UL_COLORBUTTON,TitleMaster.BS_UNLOCKED);
	}
	
	protected override void TellTitleMasterIUnlockedNode(int which){
		tm.SetUnlockableState(TitleMaster.UL_COLORNODE1+which,TitleMaster.BS_UNLOCKED);
	}
	
	protected override void SetNodeLocks(){
		for(int i = 0; i < nodeCount; i++){
			if(tm.unlockableStates[TitleMaster.UL_COLORNODE1+i] == TitleMaster.BS_UNLOCKED){
				nodes[i].SetUnlock(true);
			}else{
				nodes[i].SetUnlock(false);
			}
		}
	}
	
	protected override void DoSelection(){
		tm.ChangeColor(selected);
	}
	
	// Update is called once per frame
	void Update () {
		base.Update();
	}
}
