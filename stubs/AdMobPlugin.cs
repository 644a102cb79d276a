// Stand-in for the AdMob plug-in (an ad service): no network, a request loads at once and raises its
// event, a show only marks the ad shown.
using System;
using UnityEngine;

public class AdMobPlugin : MonoBehaviour {
	public enum AdSize { BANNER }

	public static event Action AdLoaded, InterstitialLoaded;

	public string bannerUnitId, topBannerUnitId;
	public bool bannerShown, interstitialShown;

	public void CreateBanner (string unitId, AdSize size, bool isTop, string topUnitId, bool isTesting) {
		bannerUnitId = unitId;
		topBannerUnitId = topUnitId;
	}

	public void RequestAd () { AdLoaded?.Invoke(); }
	public void ShowBanner () { bannerShown = true; }
	public void RequestInterstitial () { InterstitialLoaded?.Invoke(); }
	public void ShowInterstitial () { interstitialShown = true; }
}
