using UnityEngine;

public class Cutscene1_Audio : MonoBehaviour {
	
	public AudioClip cutscene1Audio;


	// Use this for initialization
	void Start () {
		// Plays once on start through this object's AudioSource, which must be present.
		audio.PlayOneShot(cutscene1Audio);
	}
}
