/*
 * Holds the sound-effect clips and plays one on request through this object's AudioSource;
 * PlayOneShot lets effects overlap rather than cut each other off.
 */
using UnityEngine;

public class MusicAI : MonoBehaviour {

	public AudioClip grass;
	public AudioClip lava;
	public AudioClip spider;
	public AudioClip food;
	public AudioClip stone;
	public AudioClip fail;
	/// <summary>
	/// Shared by every scene; SimpleButton.onMute sets listener volume to 0 when this is false, so
	/// true means sound is on.
	/// </summary>
	public static bool mute = true;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void onPlayGrass () {
		audio.PlayOneShot(grass);
	}
	
	public void onPlayLava () {
		audio.PlayOneShot(lava);
	}
	
	public void onPlaySpider () {
		audio.PlayOneShot(spider);
	}
	
	public void onPlayFood () {
		audio.PlayOneShot(food);
	}
	
	public void onPlayStone () {
		audio.PlayOneShot(stone);
	}
	
	public void onPlayFail () {
		audio.PlayOneShot(fail);
	}
}
