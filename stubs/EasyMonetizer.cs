// Stand-in for the ad SDK (RavenInteractive.EasyMonetizer), which no registry serves: a rewarded
// video is always ready and plays to its end at once; an interstitial is only logged.
using System;

namespace RavenInteractive.EasyMonetizer
{
	public class EasyMonetizer
	{
		public static EasyMonetizer Instance { get; } = new EasyMonetizer();
		public static event Action OnRewardedVideoCompleted;

		public bool IsRewardedVideoAvailable(int placement) => true;
		public void ShowRewardedVideoAd(int placement) => OnRewardedVideoCompleted?.Invoke();
	}

	public static class AdsManager
	{
		public static void ShowAdvertisement(int placement, string location) => UnityEngine.Debug.Log($"(interstitial ad {placement} at {location})");
	}
}
