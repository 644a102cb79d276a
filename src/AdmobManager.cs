/*
 * Shows an AdMob banner and interstitial through the AdMobPlugin on this object, turning the
 * plugin's static load events into flags that Update reads each frame. OnEnable and OnDisable
 * attach and detach the handlers, and Start creates and requests the banner. Update shows the
 * banner once per load event and requests an interstitial when none is pending.
 */
using UnityEngine;
public class AdmobManager : MonoBehaviour {
	
	private const string AD_UNIT_ID_BANNER                 =   "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
	private const string AD_UNIT_ID_TOP_BANNER             =   "ca-app-pub-XXXXXXXXXXXXXXXX/YYYYYYYYYY";
	
	
	
	private AdMobPlugin admob;
	
	private bool isAdLoaded;
	private bool isInterstitialLoad;
	/// <summary>
	/// Set once an interstitial is requested so that Update asks only once; ShowInterstitialAd
	/// clears it after showing, so the next frame requests a new one.
	/// </summary>
	private bool isInterstitialRequested;
	
	public bool isBackInterActive = true;
	
	void Start () 
	{
		admob = GetComponent<AdMobPlugin> ();
		if(admob != null) 
		{
			admob.CreateBanner(AD_UNIT_ID_BANNER, AdMobPlugin.AdSize.BANNER, true, AD_UNIT_ID_TOP_BANNER, false);
			admob.RequestAd();
		} 
	}
	void Update()
	{
		// ShowInterstitialAd does nothing unless an interstitial has loaded, so the Menu scene
		// loads either way.
		if(Input.GetKey(KeyCode.Escape) && isBackInterActive)
		{
			ShowInterstitialAd();
			Application.LoadLevel("Menu");
			return ;
		}
		if (isAdLoaded) {
			admob.ShowBanner();

			isAdLoaded = false;
		}
		
		if (!isInterstitialRequested) {
			admob.RequestInterstitial();
			isInterstitialRequested = true;
		}
	}
	
	void OnEnable() {
		AdMobPlugin.InterstitialLoaded += AdMobPlugin_InterstitialLoaded;
		AdMobPlugin.AdLoaded += AdMobPlugin_AdLoaded;

	}
	
	void AdMobPlugin_AdLoaded () {
		isAdLoaded = true;	
	}
	void AdMobPlugin_InterstitialLoaded () {
		isInterstitialLoad = true;
	}
	
	void OnDisable() {
		AdMobPlugin.InterstitialLoaded -= AdMobPlugin_InterstitialLoaded;
		AdMobPlugin.AdLoaded -= AdMobPlugin_AdLoaded;

	}
	
	public void ShowInterstitialAd()
	{
		if(isInterstitialLoad)
		{
			isInterstitialLoad = false;
			isInterstitialRequested = false;
			admob.ShowInterstitial();
		}
	}
}
