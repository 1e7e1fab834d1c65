/*
 * Forwards button actions to named scene objects: it asks the interstitial objects to show an ad
 * by SendMessage, and it sends scores or the leaderboard request to the GameCenterAI component.
 * Each call needs its target object to be active in the scene, or Find returns null.
 */
using UnityEngine;

public class adsBtn : MonoBehaviour {

	public void onRevMob () {
		Debug.Log ("RevMob");
		
		// This handler only logs and then shows the Android interstitial.
		onShowAndroidChartBoost();
	}
	
	public void onChartBoost () {
		Debug.Log ("onChartBoost");
		GameObject chObj = GameObject.Find("ChartBoost");
		chObj.SendMessage("showInterstitial");
	}
	
	void onLeaderBoard () {
		Debug.Log ("onLeaderBoard");
		GameObject gObj = GameObject.Find("GameCenter");
		GameCenterAI ai = (GameCenterAI)gObj.GetComponent("GameCenterAI");
		ai.onShowLeaderBoard();
	}
	public void postScoreToLeaderBoard (int id,int score) {
		GameObject gObj = GameObject.Find("GameCenter");
		GameCenterAI ai = (GameCenterAI)gObj.GetComponent("GameCenterAI");
		ai.onSubmitScore(id,score);
	}
	void onFaceBook () {
		Debug.Log ("faceBook");
	}
	
	public void onShowAndroidChartBoost () {
		Debug.Log ("onChartBoostAndroid");
		GameObject chObj = GameObject.Find("ChartBoostAndroid");
		chObj.SendMessage("showInterstitial");
	}
}
