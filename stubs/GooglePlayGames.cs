// Stand-in for the Play Games plug-in: Activate makes it Social's platform; Authenticate signs in
// a local player; achievements reported while signed in are kept, and ShowAchievementsUI prints
// them. The types that src/Com/Google/Android/Gms/Common/Api/GPGSIDs.cs names are declared, empty.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {
	/// <summary>
	/// Authenticate sets the flag and reports success at once, whereas the real plug-in signs in
	/// through Google and can fail; ReportProgress ignores progress, so any value counts as
	/// unlocking.
	/// </summary>
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser {
		public static PlayGamesPlatform Instance { get; private set; } = new PlayGamesPlatform();
		bool signedIn;
		readonly List<string> achievements = new List<string>();

		public static PlayGamesPlatform Activate() {
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser => this;

		public void Authenticate(Action<bool> callback) {
			signedIn = true;
			Debug.Log("Play Games: signed in");
			callback(true);
		}

		public bool IsAuthenticated() => signedIn;

		public void SignOut() {
			signedIn = false;
			Debug.Log("Play Games: signed out");
		}

		public void ReportProgress(string id, double progress, Action<bool> callback) {
			if (signedIn && !achievements.Contains(id)) {
				achievements.Add(id);
				Debug.Log("Play Games: achievement " + id + " reported");
			}
			callback(signedIn);
		}

		public void ShowAchievementsUI() => Debug.Log("Play Games achievements: " + string.Join(", ", achievements));

		internal static void Reset() => Instance = new PlayGamesPlatform();
	}
}

namespace GooglePlayGames.Native.PInvoke { public class PlatformConfiguration { } }
namespace GooglePlayGames.BasicApi { public enum ResponseStatus { } }
namespace GooglePlayGames.BasicApi.Events { public interface IEvent { } }
namespace GooglePlayGames.BasicApi.Multiplayer { public class Invitation { } public class TurnBasedMatch { } }
namespace GooglePlayGames.BasicApi.Nearby { public struct EndpointDetails { } }
namespace GooglePlayGames.BasicApi.SavedGame { public struct SavedGameMetadataUpdate { } }
namespace Com.Google.Android.Gms.Common.Api { public class Status { } }
