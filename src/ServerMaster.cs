using UnityEngine;
using System.Collections;

/// <summary>
/// Network calls for scores, names, analytics and the reachability test. Each signed request sends
/// an MD5 of selected fields plus secretKey as the hash parameter.
/// </summary>
public class ServerMaster : MonoBehaviour {
	
	private TitleMaster  tm;
	
	//Let's vibrate and stuff.
	public bool cantReachServer;
	public int isInternetConnected;
	public bool queryingNameDatabase;
	
	//And analytics now too.
	public int analyticsNumAttempts;
	public float analyticsLowFPS;
	public float analyticsAvgFPS;
	public int analyticsAvgScore;
	public int analyticsHighScore;
	public int analyticsTotalScore;
	public int analyticsFinalScore;
	public int analyticsAdsWatched;
	
	private string secretKey = "YOUR_SECRET_KEY";
	private string addScoreURL = "http://highscores.example/game/addscore.php";
	private string addNameURL = "http://highscores.example/game/addname.php";
	private string addLevelAnalyticsURL = "http://highscores.example/game/addlevelanalytics.php";
	
	void Start () {
		//Just a ref.
		tm = GameObject.Find("TitleMaster").GetComponent<TitleMaster>();
	}
	
	//BEGIN INTERNET STUFF!
	//---------------------
	//Looking up records from the macroanalytics database, if the player transitions to that special area.
	public IEnumerator PostRecordAnalytics (string suite) {
		//We want to count the lookups as total attempts to see and tinker with the leaderboards.
		
		//Pieces to save.
		string hash = Utility.Md5Sum(tm.userName + secretKey);
		//We want to use the level name as the basis for this request.
		string levelString = "Got recs for " + suite;
		
		//For some reason, the servers need a breath knee knee.
		yield return new WaitForSeconds(1);
		
		//Build the URL.
		string post_url = addLevelAnalyticsURL + "?name=" + WWW.EscapeURL(tm.userName) + "&devicemodel=" + WWW.EscapeURL(SystemInfo.deviceModel) + "&levelname=" + WWW.EscapeURL (levelString) + "&numattempts=" + "" + "&lowfps=" + "" + "&avgfps=" + "" + "&mode=" + "" + "&avgscore=" + "" + "&totalscore=" + "" + "&finalscore=" + "" + "&adswatched=" + "" + "&hash=" + hash;
		
		//Export time, and do a bad error-check.
		WWW hs_post = new WWW(post_url);
		yield return hs_post;
		if (hs_post.error != null) {
			print ("There was an error posting analytics " + hs_post.error);
		}
	}
	
		
	//Translator.
	private string ConvertLevelName (int num) {
		string final = "l" + (num+1).ToString();
		if (tm.curMode == TitleMaster.MODE_FLIP) {
			final += "f";
		}
		return final;
	}
	
	//And a scorepost - needs some more thinkin', this - needs SEPARATE low, mid, and hard levels - if we're doing hi scores by stage, this could be a gorram nightmare to keep trackin'! AAAAAAAAH!
	public IEnumerator PostScore (string name, int level, int score) {
		//Only do the action if the first character isn't a space!
		if (name[0] != ' ') {
			
			//Convert to the server-local level name
			string levelStr = ConvertLevelName(level);
		
			//Because we can't post game objects to databases, we have to disassemble using strings and whatnot, like here, and transmit that over the pipe!
			string hash = Utility.Md5Sum(name + score + levelStr + secretKey);

			//I'm going to post everything we're using to build the score array, and get it on over to the database. easy-peesy, lemon squeezy.
			string post_url = addScoreURL + "?name=" + WWW.EscapeURL(name) + "&score=" + score + "&suite=" + WWW.EscapeURL (levelStr) + "&hash=" + hash;
			
			//And finally, export it all!!!
			WWW hs_post = new WWW(post_url);
			//Hope it goes well.
			yield return hs_post;
		
			//But if it doesn't, that's nice too. Let the user know somethin' was wrong.
			if (hs_post.error != null) {
				print ("There was an error posting the high score: " + hs_post.error);
			}
		}
	}
	
	//Can the machine reach the server?
	private IEnumerator CheckInternetConnection () {
		//Connect.
		WWW www = new WWW("http://highscores.example/testconnection.php");
		
		//Check the time issue.
		float timeOut = Time.time + 5;
		bool connected = true;
		
		//Load.
		while (!www.isDone && connected) {
			yield return null;
			//Check time.
			if (Time.time > timeOut) {
				connected = false;
				print ("timed out");
				break;
			}
		}
		
		//Use 0 for failure.
		if (!connected) {
			isInternetConnected = 0;
		}
		else if (www.error != null || www.text != "connected") {
			isInternetConnected = 0;
		}
		//Use 1 for success.
		else {
			isInternetConnected = 1;
		}
	}

	//CALLER
	public void CheckInternet () {
		// Set to -1 before starting, so a caller can poll until it becomes 0 or 1.
		isInternetConnected = -1;
		StartCoroutine(CheckInternetConnection());
	}
	
	//RESET FUNCTION
	public void ResetAnalytics () {
		analyticsNumAttempts = 1;
		analyticsLowFPS = 60;
		analyticsAvgFPS = 0;
		analyticsAvgScore = 0;
		analyticsHighScore = 0;
		analyticsTotalScore = 0;
		analyticsFinalScore = 0;
		analyticsAdsWatched = 0;
	}
	
	//Postin' analytics about the level to the database.
	public IEnumerator PostLevelAnalytics (int level) {
		
		//We need a little breather, because something's firing off too quick.
		yield return new WaitForSeconds(0.1f);
		
		//Hash like normal!
		string hash = Utility.Md5Sum(tm.userName + secretKey);
		
		//Build all o' the post string.
		string post_url = addLevelAnalyticsURL + "?name=" + WWW.EscapeURL(tm.userName) + "&devicemodel=" + WWW.EscapeURL(SystemInfo.deviceModel) + "&levelname=" + WWW.EscapeURL (ConvertLevelName (level)) + "&numattempts=" + analyticsNumAttempts + "&lowfps=" + analyticsLowFPS + "&avgfps=" + analyticsAvgFPS + "&mode=" + tm.curMode +"&avgscore=" + analyticsAvgScore + "&highscore=" + analyticsHighScore + "&totalscore=" + analyticsTotalScore + "&finalscore=" + analyticsFinalScore + "&adswatched=" + analyticsAdsWatched + "&hash=" + hash;
		
		//Send it on along, and do a bad error check.
		WWW hs_post = new WWW(post_url);
		yield return hs_post;
		if (hs_post.error != null) {
			print ("There was an error posting analytics " + hs_post.error);
		}
	}
	
	//And finally, postin' a name to the server!
	public IEnumerator PostUsername (string name) {
		
		// True only while the request is in flight. It is cleared before any outcome is handled,
		// including a timeout.
		queryingNameDatabase = true;

		//Hash like normal!
		string hash = Utility.Md5Sum(name + secretKey);

		//Build all o' the post string.
		string post_url = addNameURL + "?name=" + WWW.EscapeURL(name) + "&hash=" + hash;
		
		//Show the "connecting" thingie.
		tm.DisplayMessage("CONNECTING...",5,new Vector3(0,-4,0));

		//Send it on along, and do a bad error check.
		WWW hs_post = new WWW(post_url);
		
		//Variables for the timer.
		float timeOut = Time.time + 5;
		bool connected = true;
		
		while (!hs_post.isDone && connected) {
			yield return null;
			//Check time.
			if (Time.time > timeOut) {
				connected = false;
				print ("timed out");
				break;
			}
		}
		
		queryingNameDatabase = false;
		
		if (connected) {
			//If the "DUPLICATE" message came back, kick em back!
			if (hs_post.text == "DUPLICATE") {
				tm.DisplayMessage("THAT NAME\nALREADY EXISTS",3,new Vector3(0,-4,0));
			}
			else if (hs_post.error != null || hs_post.text != "1") {
				tm.mm.GoToMenu(MenuMaster.MENU_NOCONNECTION,true);
			}
			//YEAH WE GOT THE DATA SON YEAH WE GOT THAT HATEFUL DATAAAAAAA WHOOOOOOO!!!!!! WHOOOOOOOO!!!!!!!!!!!!!!!!!!! (the time code took FOREVER to implement, argh).]
			else {
				tm.AssignUsername(name);
				tm.mm.GoToMenu(tm.nextMenu,true);
				tm.StartCoroutine(tm.HideMessage());
			}
		}
		else {
			// A timeout goes to the same no-connection menu as a failed reply.
			tm.mm.GoToMenu(MenuMaster.MENU_NOCONNECTION,true);
		}
	}
}
