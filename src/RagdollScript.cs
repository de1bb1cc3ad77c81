using UnityEngine;

[System.Serializable]
public class RagdollScript : MonoBehaviour {

	public float startTime;
	public float destroyTime = 10;

	// Use this for initialization
	public void Start () {
		startTime = Time.time;
	}
	
	// Update is called once per frame
	public void Update () {
		if (Time.time - startTime > destroyTime) {
			Destroy(gameObject);
		}
	}
}
