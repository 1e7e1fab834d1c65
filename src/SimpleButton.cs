/*
 * Dispatches button and screen behaviour for UI objects, with Start choosing a setup by the
 * object's own name. On the level-failed screen it totals the score with the fruit bonuses and
 * posts it and each fruit count to leaderboards through the sibling adsBtn. It may also show an
 * interstitial ad, then uses timed Invoke calls to add each fruit bonus into the on-screen score
 * one at a time. The remaining handlers pause and resume play, reload or switch scenes, toggle
 * sound and slide the info panel.
 */
using UnityEngine;

public class SimpleButton : MonoBehaviour {
	GameObject sc;
	/// <summary>
	/// Counts level failures across scenes to space out ads; Start cycles it 0,1,2,3,4,5 and back
	/// to 0, showing an ad at 0 and at 3.
	/// </summary>
	public static float adCycle = 0;
	// Use this for initialization
	void Start () {
		// The menu waits one second before asking for an interstitial.
		if (gameObject.name == "fonMenu") {
			Invoke("onShowChart",1);
		}
		// Only this branch sets sc, and onApple, onPear, onPeach and onStrawberry all read it, so
		// they work only on the level-failed screen.
		if (gameObject.name == "levelFailed(Clone)") {
			sc = GameObject.Find("scoreTXT");
			tk2dTextMesh text = (tk2dTextMesh)sc.GetComponent("tk2dTextMesh");
			int myscore = int.Parse(text.text);
			// Each fruit count is worth 1000 points; for example a shown score of 500 with
			// appleXrate 2 and pearXrate 1 posts 3500.
			myscore = myscore + (fruitAI.appleXrate * 1000) + (fruitAI.pearXrate * 1000) + (fruitAI.peachXrate * 1000) + (fruitAI.strawberryXrate * 1000);
			
			adsBtn aBtn = (adsBtn)gameObject.GetComponent("adsBtn");

			// Board 4 gets the total, and boards 2, 1, 0 and 3 get the raw apple, strawberry,
			// peach and pear counts, not the 1000-point values.
			aBtn.postScoreToLeaderBoard(4,myscore);
			aBtn.postScoreToLeaderBoard(2,fruitAI.appleXrate);
			aBtn.postScoreToLeaderBoard(1,fruitAI.strawberryXrate);
			aBtn.postScoreToLeaderBoard(0,fruitAI.peachXrate);
			aBtn.postScoreToLeaderBoard(3,fruitAI.pearXrate);

			// Traced from 0, the first failure shows the first ad set and goes to 1, two quiet
			// failures reach 3, the next shows the second set and goes to 4, then 5 wraps to 0.
			if (adCycle == 0 || adCycle ==  3) {	
				if (adCycle == 0) {
					adCycle = 1;
					aBtn.onRevMob();
					
				}
				else {
					adCycle = 4;
					aBtn.onChartBoost();
					aBtn.onShowAndroidChartBoost();
				}
			}
			else {
				if (adCycle > 4) {
					adCycle = 0;
				}
				else {
					adCycle++;
				}
			}
			
			
			GameObject appleS = GameObject.Find("appleS");
			GameObject pearS = GameObject.Find("pearS");
			GameObject peachS = GameObject.Find("peachS");
			GameObject strawberryS = GameObject.Find("strawberryS");
			tk2dTextMesh appleT = (tk2dTextMesh)appleS.GetComponent("tk2dTextMesh"); 
			tk2dTextMesh pearT = (tk2dTextMesh)pearS.GetComponent("tk2dTextMesh");
			tk2dTextMesh peachT = (tk2dTextMesh)peachS.GetComponent("tk2dTextMesh");
			tk2dTextMesh strawberryT = (tk2dTextMesh)strawberryS.GetComponent("tk2dTextMesh");
			// The bonus labels are filled at once, while the score label keeps its base value
			// until the delayed calls below add to it.
			appleT.text = (fruitAI.appleXrate * 1000).ToString();
			pearT.text = (fruitAI.pearXrate * 1000).ToString();
			peachT.text = (fruitAI.peachXrate * 1000).ToString();
			strawberryT.text = (fruitAI.strawberryXrate * 1000).ToString();
			// One fruit per second, from 2 to 5 seconds, so each bonus pops and is added in turn.
			Invoke("onApple",2);
			Invoke("onPear",3);
			Invoke("onPeach",4);
			Invoke("onStrawberry",5);
			Debug.Log ("commit");
		}
		
		// Makes the sound button show the current state when the scene loads, without changing the
		// volume.
		if (gameObject.name == "sound") {
			updateMute();
		}
	}
	
	void onShowChart () {
		adsBtn aBtn = (adsBtn)gameObject.GetComponent("adsBtn");
		
		aBtn.onChartBoost();
		aBtn.onShowAndroidChartBoost();
	}
	
	/// <summary>
	/// Pops the apple label and the score label, then adds the label's parsed value to the score
	/// text; with score "2500" and appleXrate 1, the new text is "3500". The pear, peach and
	/// strawberry handlers repeat this for their own fruit.
	/// </summary>
	void onApple () {
		GameObject appleS = GameObject.Find("appleS");
		tk2dTextMesh appleT = (tk2dTextMesh)appleS.GetComponent("tk2dTextMesh"); 
		appleT.text  = (fruitAI.appleXrate * 1000).ToString();
		appleT.Commit();
		// The second tween waits 0.5 s, the length of the first, so the label grows to 1.3 and
		// then settles back to 1.
		iTween.ScaleTo(appleS,iTween.Hash("scale",new Vector3(1.3f,1.3f,1.3f),"time",0.5f,"easetype","easeOutElastic"));
		iTween.ScaleTo(appleS,iTween.Hash("scale",new Vector3(1f,1f,1f),"time",0.5f,"delay",0.5f));
		
		iTween.ScaleTo(sc,iTween.Hash("scale",new Vector3(1.3f,1.3f,1.3f),"time",0.5f,"easetype","easeOutElastic"));
		iTween.ScaleTo(sc,iTween.Hash("scale",new Vector3(1f,1f,1f),"time",0.5f,"delay",0.5f));
		
		int myscore;
		tk2dTextMesh text = (tk2dTextMesh)sc.GetComponent("tk2dTextMesh");
		myscore = int.Parse(text.text) + int.Parse(appleT.text);
		text.text = myscore.ToString();
		text.Commit();
	}
	
	void onPear () {
		Debug.Log ("onPear");
		GameObject pearS = GameObject.Find("pearS");
		tk2dTextMesh pearT = (tk2dTextMesh)pearS.GetComponent("tk2dTextMesh");
		pearT.text  = (fruitAI.pearXrate * 1000).ToString();
		pearT.Commit();
		iTween.ScaleTo(pearS,iTween.Hash("scale",new Vector3(1.3f,1.3f,1.3f),"time",0.5f,"easetype","easeOutElastic"));
		iTween.ScaleTo(pearS,iTween.Hash("scale",new Vector3(1f,1f,1f),"time",0.5f,"delay",0.5f));
		
		iTween.ScaleTo(sc,iTween.Hash("scale",new Vector3(1.3f,1.3f,1.3f),"time",0.5f,"easetype","easeOutElastic"));
		iTween.ScaleTo(sc,iTween.Hash("scale",new Vector3(1f,1f,1f),"time",0.5f,"delay",0.5f));
		int myscore;
		tk2dTextMesh text = (tk2dTextMesh)sc.GetComponent("tk2dTextMesh");
		myscore = int.Parse(text.text) + int.Parse(pearT.text);
		text.text = myscore.ToString();
		text.Commit();
		
	}
	
	void onPeach () {
		GameObject peachS = GameObject.Find("peachS");
		tk2dTextMesh peachT = (tk2dTextMesh)peachS.GetComponent("tk2dTextMesh");
		peachT.text = (fruitAI.peachXrate * 1000).ToString();
		peachT.Commit();
		iTween.ScaleTo(peachS,iTween.Hash("scale",new Vector3(1.3f,1.3f,1.3f),"time",0.5f,"easetype","easeOutElastic"));
		iTween.ScaleTo(peachS,iTween.Hash("scale",new Vector3(1f,1f,1f),"time",0.5f,"delay",0.5f));
		
		iTween.ScaleTo(sc,iTween.Hash("scale",new Vector3(1.3f,1.3f,1.3f),"time",0.5f,"easetype","easeOutElastic"));
		iTween.ScaleTo(sc,iTween.Hash("scale",new Vector3(1f,1f,1f),"time",0.5f,"delay",0.5f));
		
		int myscore;
		tk2dTextMesh text = (tk2dTextMesh)sc.GetComponent("tk2dTextMesh");
		myscore = int.Parse(text.text) + int.Parse(peachT.text);
		text.text = myscore.ToString();
		text.Commit();
	}
	
	void onStrawberry () {
		GameObject strawberryS = GameObject.Find("strawberryS");
		tk2dTextMesh strawberryT = (tk2dTextMesh)strawberryS.GetComponent("tk2dTextMesh");
		strawberryT.text = (fruitAI.strawberryXrate * 1000).ToString();
		strawberryT.Commit();
		iTween.ScaleTo(strawberryS,iTween.Hash("scale",new Vector3(1.3f,1.3f,1.3f),"time",0.5f,"easetype","easeOutElastic"));
		iTween.ScaleTo(strawberryS,iTween.Hash("scale",new Vector3(1f,1f,1f),"time",0.5f,"delay",0.5f));
		
		
		iTween.ScaleTo(sc,iTween.Hash("scale",new Vector3(1.3f,1.3f,1.3f),"time",0.5f,"easetype","easeOutElastic"));
		iTween.ScaleTo(sc,iTween.Hash("scale",new Vector3(1f,1f,1f),"time",0.5f,"delay",0.5f));
		int myscore;
		tk2dTextMesh text = (tk2dTextMesh)sc.GetComponent("tk2dTextMesh");
		myscore = int.Parse(text.text) + int.Parse(strawberryT.text);
		text.text = myscore.ToString();
		text.Commit();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void canShowTrue () {
		
		
	}
	
	void onTweenFailed () {
		
	}
	
	void onNext () {
		Debug.Log ("next");
		// The direction counter goes back to 1 so the reloaded level starts facing the same way as
		// a new one.
		UIControl.numPos = 1;
		GameObject deleteObj = GameObject.Find("game");
		
		if (deleteObj) {
			Destroy (deleteObj);	
		}
		Application.LoadLevel(Application.loadedLevel);
		UIControl.numPos = 1;
	
	}
	
	void onLoadNewGame () {
		GameObject gm = (GameObject)Instantiate(Resources.Load("game"));
		gm.name = "game";
		UIControl.numPos = 1;
	}
	
	/// <summary>
	/// Ignored after the level has failed; otherwise slides the sub-menu's parent up one unit in
	/// 0.3 s.
	/// </summary>
	void onPause () {
		if (gameDef.bLevelFailed == false) {
			GameObject parObj = GameObject.Find("subMenu");
			Debug.Log (parObj.name);
			Vector3 pos = parObj.transform.parent.gameObject.transform.localPosition;
			pos.y = pos.y + 1;
			// Time stops only in onStop, when the slide completes, so the slide is not frozen
			// halfway.
			iTween.MoveTo(parObj.transform.parent.gameObject,iTween.Hash("position",pos,"time",0.3f,"islocal",true,"easetype","linear","oncomplete","onStop","oncompletetarget",gameObject));
		}
		
	}
	
	void onStop () {
		Time.timeScale = 0;
	}
	
	void onRe () {
		// Time is restored before the slide back starts, so the tween can run.
		Time.timeScale = 1;
		GameObject parObj = GameObject.Find("subMenu");
		Debug.Log (parObj.name);
		Vector3 pos = parObj.transform.parent.gameObject.transform.localPosition;
		pos.y = pos.y - 1;
		iTween.MoveTo(parObj.transform.parent.gameObject,iTween.Hash("position",pos,"time",0.3f,"easetype","linear","islocal",true));
	}
	
	void onStartNewGame () {
		Debug.Log ("startNewGame");
		Application.LoadLevelAsync(1);
		// The async load runs in the background, and time is reset to 1 here in case play was
		// paused.
		Time.timeScale = 1;
	}
	
	void onLoadMenu () {
		Application.LoadLevel(0);	
		// Pause can leave timeScale at 0, so it is reset for the menu.
		Time.timeScale = 1;
	}
	
	/// <summary>
	/// Sets only the button's sprites for the current value of MusicAI.mute; onMute does the same
	/// and also sets the volume.
	/// </summary>
	void updateMute () {
		if (MusicAI.mute == false) {
			tk2dButton button = (tk2dButton)gameObject.GetComponent("tk2dButton");
			button.buttonDownSprite = "btn_sound_off";
			button.buttonPressedSprite = "btn_sound_off";
			button.buttonUpSprite = "btn_sound_off";
			button.UpdateSpriteIds();
			tk2dSprite mySprite = (tk2dSprite)gameObject.GetComponent("tk2dSprite");
			// Sprite ids 18 and 14 go with the "btn_sound_off" and "btn_sound" names set just
			// above.
			mySprite.SetSprite(18);
			mySprite.Build();
		}
		else {
			tk2dButton button = (tk2dButton)gameObject.GetComponent("tk2dButton");
			button.buttonDownSprite = "btn_sound";
			button.buttonPressedSprite = "btn_sound";
			button.buttonUpSprite = "btn_sound";
			button.UpdateSpriteIds();
			tk2dSprite mySprite = (tk2dSprite)gameObject.GetComponent("tk2dSprite");
			mySprite.SetSprite(14);
			mySprite.Build();
		}
	}
	
	void onMute () {
		// Flips the shared flag first, so the branch below applies the new state.
		MusicAI.mute = !MusicAI.mute;
		
		if (MusicAI.mute == false) {
			tk2dButton button = (tk2dButton)gameObject.GetComponent("tk2dButton");
			button.buttonDownSprite = "btn_sound_off";
			button.buttonPressedSprite = "btn_sound_off";
			button.buttonUpSprite = "btn_sound_off";
			button.UpdateSpriteIds();
			tk2dSprite mySprite = (tk2dSprite)gameObject.GetComponent("tk2dSprite");
			mySprite.SetSprite(18);
			mySprite.Build();
			// Sound is silenced through the global AudioListener, which affects every source in
			// the scene.
			AudioListener.volume = 0.0f;
		}
		else {
			tk2dButton button = (tk2dButton)gameObject.GetComponent("tk2dButton");
			button.buttonDownSprite = "btn_sound";
			button.buttonPressedSprite = "btn_sound";
			button.buttonUpSprite = "btn_sound";
			button.UpdateSpriteIds();
			tk2dSprite mySprite = (tk2dSprite)gameObject.GetComponent("tk2dSprite");
			mySprite.SetSprite(14);
			mySprite.Build();
			AudioListener.volume = 1.0f;
		}
	}
	
	void onInfo () {
		GameObject parObj = GameObject.Find("infoPodl");
		// Brings the info panel into view with a 2 s bounce; closeInfo moves it back up in 0.5 s.
		iTween.MoveTo(parObj,iTween.Hash("position",new Vector3(0,0.01F,-0.519f),"time",2,"easetype","easeOutBounce"));
	}
	
	void closeInfo () {
		GameObject parObj = GameObject.Find("infoPodl");
		iTween.MoveTo(parObj,iTween.Hash("position",new Vector3(0,4.84683F,-0.519f),"time",0.5f,"easetype","linear"));
		
	}
	
	void onFaceBook () {
		// Each of these three handlers opens an external page in the system browser.
		Application.OpenURL ("https://www.facebook.com/sampledev");	
	}
	
	void onHeart () {
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.snake");	
	}
	
	void onWWW () {
		Application.OpenURL ("http://sampledev.example");	
	}
}
