// Stand-in for the ad service's plug-in: a component on the "ChartBoost" and "ChartBoostAndroid"
// objects that shows no ad and prints that an interstitial showed.
using UnityEngine;

public class ChartBoostAds : MonoBehaviour {
	public void showInterstitial () {
		Debug.Log("interstitial shown by " + gameObject.name);
	}
}
