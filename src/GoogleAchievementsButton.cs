/*
 * Mirrors the Play Games sign-in state as the button's selected state. When clicked, it opens the
 * achievements UI, or asks the player to sign in if they are not authenticated.
 */
using UnityEngine;

public class GoogleAchievementsButton : Button
{
	protected override void Start ()
	{
		base.Start ();
		if (GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
		{
			isSelected = true;
		}
		else
		{
			isSelected = false;
		}
		SetColor ();

		SetDestAngle ();
		// Snapping curAngle to destAngle skips the turn animation at start-up.
		curAngle = destAngle;
	}
	protected override void GetClicked ()
	{
		
		if (!GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated ())
		{
			tm.DisplayMessage ("PLEASE SIGN IN\nTO ENABLE ACHIEVEMENTS", 5f, new Vector3(0f, 4f,0f));
		}
		else
		{
			Social.ShowAchievementsUI();
		}

	}
	protected override void Update ()
	{
		base.Update ();
		// Authentication is polled every frame. Each branch fires only on a change of state, so
		// the flash and angle update run once per sign-in or sign-out.
		if (GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated ()	&& !isSelected)
		{
			isSelected = true;
			SetColor ();
			StartCoroutine (FlashWhite ());

			SetDestAngle ();
		}
		if (!GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated() && isSelected)
		{
			isSelected = false;
			SetColor ();
			StartCoroutine(FlashWhite ());

			SetDestAngle ();
		}
	}
}
