using UnityEngine;
using UnityEngine.UI;

public class HUDFPS : MonoBehaviour
{
	// It calculates frames/second over each updateInterval,
	// so the display does not keep changing wildly.
	//
	// It is also fairly accurate at very low FPS counts (<10).
	// We do this not by simply counting frames per interval, but
	// by accumulating FPS for each frame. This way we end up with
	// correct overall FPS even if the interval renders something like
	// 5.5 frames.

	public float updateInterval = 0.5f;
	
	/// <summary>
	/// Time.timeScale/Time.deltaTime is summed per frame and then averaged. For example, frames of
	/// 0.02 s and 0.04 s at timeScale 1 add 50 and 25, giving 37.5 fps.
	/// </summary>
	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval

	TitleMaster tm;

	public float fps;
	/// <summary>
	/// Starts high so the first measured interval always becomes the low value.
	/// </summary>
	public float lowfps = 1000f;
	public float sumfps; 
	public int sumfpscount;
	Text FPSdisplay;

	/// <summary>
	/// While overrideFPS is set, the readout shows overrideContents instead. The frame totals still
	/// keep growing, because the interval reset only runs in the else branch.
	/// </summary>
	public static bool overrideFPS = false;
	public static string overrideContents;

	void Start()
	{
		tm = GameObject.Find("TitleMaster").GetComponent<TitleMaster>();

		timeleft = updateInterval;
		FPSdisplay = GameObject.Find ("FPSDisplay").GetComponent<Text>();
	}
	void OnDestroy()
	{
		// send analytics, once an interval has been measured
		if (sumfpscount > 0)
		{
			tm.sm.analyticsAvgFPS = sumfps / sumfpscount;
			tm.sm.analyticsLowFPS = lowfps;
		}
	}
	void Update()
	{
		timeleft -= Time.deltaTime;
		
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		if (overrideFPS)
		{
			FPSdisplay.text = overrideContents;
		}
		// Interval ended - update GUI text and start new interval
		else if( timeleft <= 0.0 )
		{
			// display two fractional digits (f2 format)
			fps = accum/frames;
			if (fps < lowfps)
				lowfps = fps;

			sumfps += fps;
			sumfpscount++;
			
			string format = string.Format("{0:F2}",fps);
			// Adds the ad countdown and the ad state from tm.adm and tm.iap to the readout.
			format += " next ad:" + tm.adm.countToNextAd + " ads init\'d:" + tm.iap.adsInitialized + " enabled: " + tm.iap.enableAds;

			FPSdisplay.text = format;
			FPSdisplay.color = tm.gGreen;
			
			// Intervals under 30 fps are shown in red.
			if (fps < 30)
				FPSdisplay.color = tm.gRed;
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
		
	}
}
