// Stand-in for the Appodeal ad SDK, which is not to be had here: no ad network is called, each
// request is reported as a line of text.
namespace AppodealAds.Unity.Api {

	public static class Appodeal {
		public static void initialize(string appKey, int adTypes) { UnityEngine.Reported.lines.Add("ads initialised, types " + adTypes); }
		public static void show(int adTypes) { UnityEngine.Reported.lines.Add("ad shown, types " + adTypes); }
	}
}

namespace AppodealAds.Unity.Common {}
