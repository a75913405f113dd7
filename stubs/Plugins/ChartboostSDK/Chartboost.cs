// Stand-in for the Chartboost SDK's Chartboost class: only the static calls ChartboostAdsManager makes.
// No ad network here, so caching gives a blank ad and showing prints what it would show.
using UnityEngine;

namespace ChartboostSDK {
	public class Chartboost {
		public static void cacheInterstitial(CBLocation location) {
			Debug.Log("[chartboost] interstitial cached at " + location);
		}

		public static void showInterstitial(CBLocation location) {
			Debug.Log("[chartboost] interstitial shown at " + location);
		}

		public static void cacheRewardedVideo(CBLocation location) {
			Debug.Log("[chartboost] rewarded video cached at " + location);
		}

		public static void showRewardedVideo(CBLocation location) {
			Debug.Log("[chartboost] rewarded video shown at " + location);
		}
	}
}
