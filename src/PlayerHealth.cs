using UnityEngine;

public class PlayerHealth : MonoBehaviour {

	//how dark the screen is, 0 clear to 1 black
	[System.NonSerialized]
	public static float alpha = 0;
	[System.NonSerialized]
	public static bool instShown = false;
	//number of the instruction picture shown, 0 for none
	[System.NonSerialized]
	public static int showInstruct = 0;
	[System.NonSerialized]
	public static int originalHealth = 100;
	[System.NonSerialized]
	public static bool displayText = false;

	//a level's player starts it: time running, the screen clear, no text from the last level
	void Awake () {
		Time.timeScale = 1;
		alpha = 0;
		displayText = false;
	}

	// Use this for initialization
	void Start () {
		//instruction 1 comes before the first pull, so only where the player has the pull
		showInstruct = GetComponentInChildren(typeof(forcePull)) ? 1 : 0;
	}

	void OnGUI () {
		if (showInstruct > 0) {
			GUI.DrawTexture(new Rect(Screen.width - 330, 10, 320, 180), (Texture2D) Resources.Load("GUI/instruction" + showInstruct, typeof(Texture2D)));
			instShown = true;
		}
		if (displayText)
			GUI.Label(new Rect(Screen.width / 2 - 150, 40, 300, 40), "The nerd is off to the bus!");
	}

	public void fadeOutCam () {
		alpha = Mathf.Clamp(alpha + Time.deltaTime, 0, 1);
	}

	public void fadeInCam () {
		alpha = Mathf.Clamp(alpha - Time.deltaTime, 0, 1);
	}

	public void darkCam () {
		alpha = 1;
	}

	//loads the next level in build order
	public void loadLevel () {
		Application.LoadLevel(Application.loadedLevel + 1);
	}
}
