/*
 * Picks the background clip from the boss and barrier state. Start enables play only when the
 * loaded level is School. bossFight plays once Boss.begin is set until the boss is defeated,
 * dummyPart plays while SpawnBarrier.start is set before that, and bgm plays otherwise.
 */
using UnityEngine;

public class BGM : MonoBehaviour {

	public AudioClip bgm;
	public AudioClip dummyPart;
	public AudioClip bossFight;
	public bool play = false;

	// Use this for initialization
	public virtual void Start () {
		if (Application.loadedLevelName == "School") {
			play = true;
		}
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if (play) {
			// Each branch first checks the current clip, so a track is only stopped and restarted
			// when the wanted clip changes, not every frame.
			if(!Boss.defeated && audio.clip != bossFight && Boss.begin){
				audio.Stop();
				audio.clip = bossFight;
				audio.Play();
			} else if (!Boss.defeated && audio.clip != dummyPart && !Boss.begin && SpawnBarrier.start){
				audio.Stop();
				audio.clip = dummyPart;
				audio.Play();
			} else if (((audio.clip != bgm && Boss.defeated) || (audio.clip != bgm && !Boss.begin && !SpawnBarrier.start))){
				audio.Stop();
				audio.clip = bgm;
				audio.Play();
			}
		}
	}
}
