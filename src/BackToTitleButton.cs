/*
 * A Button whose click either starts the remove-ads purchase or records the score and returns to
 * the title. Which of the two it does depends on the mode and label set by SetToRemoveAds.
 */
using UnityEngine;

public class BackToTitleButton : Button {
	
	private bool removeAds = false;
	
	protected override void Start () {
		base.Start();
		removeAds = false;
	}
	
	public void SetToRemoveAds(bool setToRemove){
		if(setToRemove){
			bt.text = "REMOVE\nADS";
			removeAds = true;
		}else{
			bt.text = "LEVEL\nSELECT";
			removeAds = false;
		}
	}
	
	protected override void GetClicked(){
		if(removeAds){
			// Any connection value other than 1 counts as offline and only shows the message.
			if(tm.sm.isInternetConnected != 1){
				tm.DisplayMessage("NO CONNECTION. TRY AGAIN LATER.",2f,new Vector3(0f,4.5f,0f));
			}else{
				tm.iap.RemoveAds();
			}
		}else{
			tm.sm.analyticsFinalScore = tm.curScore;
			tm.StartCoroutine(tm.GoBackToTitle());
		}
	}
	
}
