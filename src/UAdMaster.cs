/*
 * Singleton that persists across scenes and counts plays until the next ad, saving the count under
 * the PlayerPrefs key "Next Ad". DecAdCount lowers the count and, once it reaches zero with an ad
 * ready, sets the retry button to show an ad. CheckIfShowAd shows the ad and draws a new count.
 */
using UnityEngine;
using System;
using UnityEngine.Advertisements;

public class UAdMaster : MonoBehaviour {
	static UAdMaster instance = null;
	public int countToNextAd = 0;
	private RetryButton retryButton;
	private TitleMaster tm;
	
	
	public static UAdMaster Instance{
		get{
			return instance;
		}
	}
	
	void Awake () {
	
			// A second copy destroys its own object, so only the first instance is kept across
			// scene loads.
			if(instance != null && instance != this)
			{
				Destroy (this.gameObject);
				return;
			}
			else
			{
				instance = this;
			}
			
			DontDestroyOnLoad(this.gameObject);
	}
	
	void Start(){
		tm = GameObject.Find("TitleMaster").GetComponent<TitleMaster>();
		
			InitAds();
	}
	
	public void InitAds(){

		if(PlayerPrefs.HasKey("Next Ad")){
			countToNextAd = PlayerPrefs.GetInt("Next Ad");
		}else{
			countToNextAd = 5;
			PlayerPrefs.SetInt("Next Ad", countToNextAd);
		}
	}
	
	public void CheckIfShowAd(){
		if(countToNextAd <= 0){
			ShowAd();
			ResetAdCount();
		}
	}
	public void ShowAd(){
		if(Advertisement.IsReady()){
			Advertisement.Show();
		}
	}
	
	public void ResetAdCount(){
		int levelNum = tm.curLevel/2;
		// The integer form of Random.Range excludes its upper bound: level 4 gives levelNum 2 and
		// a count from 4 to 7.
		countToNextAd = UnityEngine.Random.Range(4,6+levelNum);
		PlayerPrefs.SetInt("Next Ad", countToNextAd);
	}
	
	public void DecAdCount(){
		countToNextAd--;
		PlayerPrefs.SetInt("Next Ad", countToNextAd);
		
		if(countToNextAd <= 0){
			if(Advertisement.IsReady()){
				GameObject retryGO = GameObject.Find("RetryButton");
				if(retryGO != null){
					retryButton = retryGO.GetComponent<RetryButton>();
					retryButton.SetToShowAd(true);
				}
			}


		}
	}
}
