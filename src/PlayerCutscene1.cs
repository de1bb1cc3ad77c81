using UnityEngine;

[System.Serializable]
public class PlayerCutscene1 : MonoBehaviour 
{
	
	public float startTime;
	
	// Use this for initialization
	void Start () 
	{
		animation.Play ("Cutscene1");
		
		startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Time.time - startTime > animation["Cutscene1"].length - 1)
		{
			//fade out
			((PlayerHealth)GetComponent(typeof(PlayerHealth))).fadeOutCam();
		}
		if(Time.time - startTime > animation["Cutscene1"].length - 0.3f)
			((PlayerHealth)GetComponent(typeof(PlayerHealth))).loadLevel();
	}
}
