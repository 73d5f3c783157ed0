/*
 * Loads an interstitial ad at start and counts ShowInter calls in the saved Pokaz pref. Once the
 * count reaches three and an ad is loaded, the next call shows the ad, resets the count and
 * requests a fresh one. Quitting shows a ready ad under the same rule.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class InterstitAd : MonoBehaviour {

	private InterstitialAd interstitial;
			string adId="ca-app-pub-0000000000000000/0000000000";
		int pokazi;
	
	void Start () {
		
		pokazi=PlayerPrefs.GetInt("Pokaz");
	
		interstitial = new InterstitialAd(adId);
		AdRequest request = new AdRequest.Builder().Build();
		interstitial.LoadAd(request);
		
	}
	
	
	
public void ShowInter()
{
	if  ((interstitial.IsLoaded())&&(pokazi>=3)){
		
		interstitial.Show();
		pokazi=0;
		PlayerPrefs.SetInt("Pokaz",pokazi);
		
		AdRequest request = new AdRequest.Builder().Build();
		interstitial.LoadAd(request);
		
		
	} else {
		pokazi++;
		PlayerPrefs.SetInt("Pokaz",pokazi);
	}
	

}

/// <summary>
/// Releases the ad object when this component is destroyed.
/// </summary>
void OnDestroy()
{
	interstitial.Destroy();

}

void OnApplicationQuit()
{
	if  ((interstitial.IsLoaded())&&(pokazi>=3)){
		
		interstitial.Show();
		pokazi=0;
		PlayerPrefs.SetInt("Pokaz",pokazi);
	}

interstitial.Destroy();

}
}
