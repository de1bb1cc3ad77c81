using UnityEngine;

[System.Serializable]
public class barricade : MonoBehaviour {

	private bool done;

	// Use this for initialization
	public void Start () {
		renderer.enabled=false;
		collider.enabled=false;
		done = false;
	}
	
	// Update is called once per frame
	public void Update () {
		if (!done && Boss.begin) {
			renderer.enabled=true;
			collider.enabled=true;
			done = true;
		} else if (Boss.defeated) {
			Destroy(gameObject);
		}
	}
}
