using UnityEngine;

public class ColorNodeButton : NodeButton {
	
	// Use this for initialization
	void Start () {
		base.Start();
		// Runs after base.Start, which sets tm.
		SetSelection(tm.curPalette);
	}
	
	protected override bool ShouldIShow(){
		// Slot 19 marks the colour selector as unlocked; slots 20 and up hold each node.
		if(tm.unlockableStates[19] == 1)
			return true;
		else
			return false;
	}
	
	protected override void GetUnlocked(){
		base.GetUnlocked();
		tm.SetUnlockableState(19,1);
	}
	
	protected override void TellTitleMasterIUnlockedNode(int which){
		tm.SetUnlockableState(20+which,1);
	}
	
	protected override void SetNodeLocks(){
		for(int i = 0; i < nodeCount; i++){
			if(tm.unlockableStates[20+i] == 1){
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
