/*
 * Plays "Cutscene2" and times camera effects from its start. The camera is darkened at once, fades
 * in from 0.6 s until 2 s before the clip ends, fades out during the last second, and calls
 * loadLevel in the last 0.3 s. Each call repeats every frame while its window is open.
 */
using UnityEngine;

[System.Serializable]
public class PlayerCutscene2 : MonoBehaviour 
{
	
	public float startTime;
	public float currentTime;
	
	// Use this for initialization
	void Start () 
	{
		animation.Play("Cutscene2");
		
		startTime = Time.time;
		
		((PlayerHealth)GetComponent(typeof(PlayerHealth))).darkCam();
	}
	
	// Update is called once per frame
	void Update () 
	{
		currentTime = Time.time - startTime;
		
		if(currentTime > 0.6f && currentTime < animation["Cutscene2"].length - 2)
			((PlayerHealth)GetComponent(typeof(PlayerHealth))).fadeInCam();

		if(currentTime > animation["Cutscene2"].length - 1)
			((PlayerHealth)GetComponent(typeof(PlayerHealth))).fadeOutCam();

		if(currentTime > animation["Cutscene2"].length - 0.3f)
			((PlayerHealth)GetComponent(typeof(PlayerHealth))).loadLevel();
	}
}
