using UnityEngine;

public class GameCenterAI : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Kept alive across scene loads, so one instance persists for the whole session.
		DontDestroyOnLoad(gameObject.transform);	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void onShowLeaderBoard () {
		Social.ShowLeaderboardUI();
	}
	
	/// <summary>
	/// id is the board.
	/// </summary>
	public void onSubmitScore (int id,int score) {
		Social.ReportScore(score,id.ToString(),(bool success) => {
			Debug.Log ("score " + score + (success ? " posted to board " : " refused by board ") + id);
		});
	}
	
}
