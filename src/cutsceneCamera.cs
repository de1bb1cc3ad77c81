/*
 * Switches its own GameObject off as soon as it starts.
 */
using UnityEngine;

[System.Serializable]
public class cutsceneCamera : MonoBehaviour {

	public void Start() {
		gameObject.active = false;
	}
	
	
	public void Update() {
	
	}
}
