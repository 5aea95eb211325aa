// Stand-in for the ad service (not its SDK): no ad is shown here; each call prints that an
// interstitial would show.
using UnityEngine;

public class AdsManager
{
	public static AdsManager Instance = new AdsManager ();

	public void showInterstitialAdsInCounter ()
	{
		Debug.Log ("AdsManager.showInterstitialAdsInCounter: an interstitial would show");
	}

	public void showChartBoostInterstitial ()
	{
		Debug.Log ("AdsManager.showChartBoostInterstitial: an interstitial would show");
	}
}
