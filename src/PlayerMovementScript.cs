/*
 * Pauses the game on Escape, checks for ground under the player and walks the player with WASD
 * along the camera's yaw, sharing its state through static flags. Escape sets isPaused, stops
 * time, disables the mouse look and opens PauseScreen. When isPaused is false while
 * PauseScreen.showCalib is still set, the next Update hides that screen and restarts time. Walking
 * is skipped while paralysed, paused or while MouseLookScript.rugbyHit is set.
 */
using UnityEngine;

public class PlayerMovementScript : MonoBehaviour {

	public float walkSpeed = 6;

	[System.NonSerialized]
	public static bool paralysed = false;
	[System.NonSerialized]
	public static bool grounded = false;
	[System.NonSerialized]
	public static bool isPaused = false;

	MouseLookScript mouseLook;

	// Use this for initialization
	void Start () {
		mouseLook = (MouseLookScript) GetComponentInChildren(typeof(MouseLookScript));
		isPaused = false;
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape) && !isPaused) {
			isPaused = true;
			Time.timeScale = 0;
			mouseLook.enabled = false;
			PauseScreen.showCalib = true;
		} else if (!isPaused && PauseScreen.showCalib) { //resumed from the pause screen
			PauseScreen.showCalib = false;
			Time.timeScale = 1;
		}

		RaycastHit hit;
		// Ground within 1.1 units below the pivot counts as standing; this check runs even when
		// the player cannot move.
		grounded = Physics.Raycast(transform.position, Vector3.down, out hit, 1.1f);

		if (!paralysed && !isPaused && !MouseLookScript.rugbyHit) {
			transform.eulerAngles = new Vector3(0, mouseLook.currentYRotation, 0);
			Vector3 move = Vector3.zero;
			if (Input.GetKey(KeyCode.W))
				move += transform.forward;
			if (Input.GetKey(KeyCode.S))
				move -= transform.forward;
			if (Input.GetKey(KeyCode.D))
				move += transform.right;
			if (Input.GetKey(KeyCode.A))
				move -= transform.right;
			// Normalised so diagonals are no faster: W with D still gives length 1, which is 6
			// units per second at walkSpeed 6.
			transform.position += move.normalized * walkSpeed * Time.deltaTime;
		}
	}

	//pauses the game and opens the pause screen on its credits
	public static void ShowCredits () {
		isPaused = true;
		Time.timeScale = 0;
		((MouseLookScript) GameObject.Find("Main Camera").GetComponent(typeof(MouseLookScript))).enabled = false;
		PauseScreen.showCalib = true;
		PauseScreen.showCredits = true;
	}
}
