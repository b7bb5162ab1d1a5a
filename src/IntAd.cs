/*
 * Shows one interstitial ad after a character dies or the level is cleared, and keeps an ad loaded
 * by requesting a new one on start and again each time an ad is closed.
 */
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;

public class IntAd : MonoBehaviour {

	private InterstitialAd adObj;
	bool canShowAd;
	
	// Use this for initialization
	void Start () {
		canShowAd = true;
		MobileAds.Initialize ("YOUR_ADMOB_APP_ID");
		
		GetNewAd (null, null);
		
	}
	
	// Update is called once per frame
	void Update () {
		if (BusterBunny.isDead == true || PluckyDuck.isDead == true || DizzyDevil.isDead == true || Furrball.isDead == true || Exit.levelCleared == true) {
			if (canShowAd == true) {
				// canShowAd is never set back to true, so this component starts the ad at most
				// once.
				StartCoroutine ("ShowAd");
				canShowAd = false;
			}
		}
		
	}
	
	
	IEnumerator ShowAd()
	{
		yield return new WaitForSeconds (1);
		while (!adObj.IsLoaded())
		{
			
			yield return null;
		}
		adObj.Show();
	}
	
	public void GetNewAd(System.Object sender, System.EventArgs args)
	{
		if(adObj != null)
		{
			adObj.Destroy();
		}
		adObj = new InterstitialAd("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
		adObj.OnAdClosed += GetNewAd;
		AdRequest request = new AdRequest.Builder().Build();
		adObj.LoadAd(request);
	}
}
