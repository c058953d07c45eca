/*
 * Toggles Play Games sign-in. A click signs out when authenticated; otherwise it activates the
 * platform and starts authentication, showing a message with the result. UpdateText derives the
 * label, isSelected, colour and angle from the current auth state. Update polls that state, so the
 * button also follows sign-in changes made elsewhere.
 */
using UnityEngine;

public class GoogleSignInButton : Button {

	protected override void Start()
	{
		base.Start();
		
		UpdateText ();
		curAngle = destAngle;
	}

	void UpdateText()
	{
		if (GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
		{
			bt.text = "SIGN\nOUT";
			isSelected = true;

		}
		else
		{
			bt.text = "SIGN IN";
			isSelected = false;

		}
		SetColor ();

		SetDestAngle ();

	}


	protected override void GetClicked()
	{
		if (GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
		{
			GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
			tm.DisplayMessage ("SIGNED OUT\n(ACHIEVEMENTS OFF)", 5f, new Vector3(0f, 4f,0f));
		}
		else
		{
			GooglePlayGames.PlayGamesPlatform.Activate();
			// Authenticate reports through this callback, so the result message and
			// tm.CheckAchievements run whenever the callback fires.
			Social.localUser.Authenticate((bool success) => {
				if (success)
				{
					tm.DisplayMessage ("SIGNED IN\n(ACHIEVEMENTS ON)", 5f, new Vector3(0f, 4f,0f));
					tm.CheckAchievements ();
				}
				else
				{
					tm.DisplayMessage ("CAN'T SIGN IN", 5f, new Vector3(0f, 4f,0f));
				}
			});
		}
		// UpdateText reads the state as it is now; if authentication completes later, the poll in
		// Update refreshes the label.
		UpdateText ();
	}

	protected override void Update()
	{
		base.Update ();
		if (GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated()	&& !isSelected)
		{
			isSelected = true;
			UpdateText ();
			StartCoroutine(FlashWhite ());

			SetDestAngle ();
		}
		if (!GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated() && isSelected)
		{
			isSelected = false;
			UpdateText ();
			StartCoroutine(FlashWhite ());

			SetDestAngle ();
		}

	}
}
