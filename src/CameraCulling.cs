using UnityEngine;

public class CameraCulling : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// One entry per layer (32). Layers left at 0 use the camera's far clip plane.
		float[] distances = new float[32];
		
		//layer 10
		distances[10] = 24;
		//layer 11
		distances[11] = 30;
		//layer 13
		distances[13] = 50;
		//layer 14
		distances[14] = 25;
		
		camera.layerCullDistances = distances;

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
