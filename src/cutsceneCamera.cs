using UnityEngine;

[System.Serializable]
public class cutsceneCamera : MonoBehaviour {

	public cutsceneCamera() {
		
	}
	
	public override void Start() {
		gameObject.active = false;
	}
	
	
	public override void Update() {
	
	}
}
