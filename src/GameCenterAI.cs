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
	
	}
	
	public void onSubmitScore (int id,int score) {
	
	}
	
}
