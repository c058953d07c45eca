using UnityEngine;
using System;
using System.Collections;
using GooglePlayGames;
namespace Soomla.Store{
	/// <summary>
	/// Persistent singleton that sets up Soomla and Play Games login, and restarts the game once
	/// the remove-ads item is owned.
	/// </summary>
	public class InitAdsAndIAP : MonoBehaviour {
		private static InitAdsAndIAP instance = null;
		public static InitAdsAndIAP Instance { get { return instance; } }
		public bool enableAds = true;
		public bool adsInitialized= false;
		bool deleting = false;
		GameObject ce;
		GameObject se;
		void Awake()//called first
		{
			// A second copy, from a scene reload, destroys itself so the store is initialised only
			// once.
			if(instance != null && instance != this)
			{
				Destroy (this.gameObject);
				return;
			}else 
			{
				instance = this;
			}
			DontDestroyOnLoad (this.gameObject);
			StartCoroutine (InitAdsAndStore ());
		}
		void GooglePlayLogin()
		{
			if (Application.platform == RuntimePlatform.Android) {//if not logged in and is android
				// Login is tried only while the key is absent; after one attempt, pass or fail,
				// the key is set and it is never tried again.
				if (!(PlayerPrefs.HasKey ("Google Logged In"))) {
					PlayGamesPlatform.Activate ();
					Social.localUser.Authenticate ((bool success) => {//if succeed
						if(success)
							PlayerPrefs.SetInt ("Google Logged In", 1);//logged in!
						else
							PlayerPrefs.SetInt ("Google Logged In", 0);
					});
				}
			}
		}
		IEnumerator InitAdsAndStore()
		{
			if (!SoomlaStore.Initialized) {//start soomla for in app purchases
				SoomlaStore.Initialize(new SoomlaAssets());
			}

			// Store calls such as GetItemBalance need an initialised store, so login and the ads
			// check wait here.
			while (!SoomlaStore.Initialized) {//wait till ready for transactions
					// Do nothing... :)
				yield return null;
			}
			GooglePlayLogin ();
			enableAds = true;

			//For some reason events are thrown away when menu switches,
			//but not OnTransactionCompleted
			//ie:	Prevent Events from being destroyed to prevent double initializing ads
			ce = GameObject.Find("CoreEvents");
			DontDestroyOnLoad (ce);
			se = GameObject.Find("StoreEvents");
			DontDestroyOnLoad (se);

			CheckIAPStatus ();

		}
		void CheckIAPStatus()
		{
			if (StoreInventory.GetItemBalance("remove_ads_item_id") >=1)//check if item has been purchased on default init
			{
				enableAds = false;
			}

		}
		public void RemoveAds()
		{
			bool success=true;
			MenuMaster mm = GameObject.Find("MenuMaster").GetComponent<MenuMaster>();
			// Menu 11 is shown while the purchase is pending; any exception drops back to menu 0
			// with an error message.
			mm.GoToMenu (11, true);
			try{
				Debug.Log("attempt to purchase");
				StoreInventory.BuyItem("remove_ads_item_id");
				}catch(Exception e)
				{
					Debug.Log("SOOMLA/UNITY" + e.Message);
					mm.GoToMenu (0, true);
					TitleMaster tm = GameObject.Find ("TitleMaster").GetComponent<TitleMaster>();
					tm.DisplayMessage ("COULDN'T REMOVE ADS.\nTRY AGAIN LATER.", 10.0f, new Vector3 (0.0f, 4.2f));
					success = false;
				}
			if(success)
			{
				StartCoroutine (WaitForPurchaseThenRestart ());
			}
		}
		IEnumerator WaitForPurchaseThenRestart()
		{
			float time = 0.0f;
			// Polls the item balance for up to 10 seconds of frame time, since the purchase result
			// arrives later.
			while (StoreInventory.GetItemBalance("remove_ads_item_id") == 0 && time < 10.0f) {//if they don't have ads removed and hasn't waited too long
				time += Time.deltaTime;
				yield return null;
			}
			TitleMaster tm = GameObject.Find("TitleMaster").GetComponent<TitleMaster>();
			if(StoreInventory.GetItemBalance("remove_ads_item_id") == 0)
			{
				MenuMaster mm = GameObject.Find("MenuMaster").GetComponent<MenuMaster>();
				mm.GoToMenu (0, true);
				tm.DisplayMessage ("COULDN'T REMOVE ADS.\nTRY AGAIN LATER.", 10.0f, new Vector3 (0.0f, 4.2f));
				yield return null;
			}else 
			{
				tm.DisplayMessage ("SUCCESS! RESTARTING GAME", 1.0f, new Vector3 (0, 0, 0));
				StartCoroutine (DeleteAllAndRestart ());
			}
		}
		public void RestorePurchases()//restptrans with no callback
		{
			bool success=true;
			MenuMaster mm = GameObject.Find("MenuMaster").GetComponent<MenuMaster>();
			mm.GoToMenu (11, true);
			try{
				Debug.Log("attempting to restore purchases");
				SoomlaStore.RestoreTransactions();
			}catch(Exception e)
			{
				Debug.Log("SOOMLA/UNITY" + e.Message);
					mm.GoToMenu (0, true);
					TitleMaster tm = GameObject.Find ("TitleMaster").GetComponent<TitleMaster>();
					success = false;
			}
			if(success)
			{
				StartCoroutine (WaitForPurchaseThenRestart ());

			}
		}
		public void CheckForPurchasedRemoveAds()//called in blkscrolls menu loader
		{
			// The deleting flag stops a second restart while one is already running. enableAds is
			// still true only before the restart has picked up the purchase.
			if(StoreInventory.GetItemBalance("remove_ads_item_id") != 0&&enableAds&&!deleting)
			{
				StartCoroutine(DeleteAllAndRestart());
			}
		}
		public IEnumerator DeleteAllAndRestart()
		{
			deleting = true;
			yield return new WaitForSeconds (1.0f);
			//purge the level
			foreach (GameObject g in FindObjectsOfType<GameObject> ()) {
				// This object, the main camera and the Soomla event objects are kept. Everything
				// else is destroyed, so the reloaded scene starts with no leftover state.
				if (g != this.gameObject && g != Camera.main.gameObject && g!=ce && g!=se) {
					Destroy (g);//does nested destroy too
				}
			}
			//read level anew, but with updated ad values
			Application.LoadLevel (0);
			// Runs initialisation again so CheckIAPStatus turns enableAds off from the bought
			// item.
			StartCoroutine (InitAdsAndStore ());
		}

	}
}
