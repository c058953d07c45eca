// Stand-in for UnityEngine.Advertisements (the advert service): an advert is always ready, and
// showing one prints that it was shown.
namespace UnityEngine.Advertisements {
	public static class Advertisement {
		public static bool IsReady() => true;
		public static void Show() => Debug.Log("Advertisement shown");
	}
}
