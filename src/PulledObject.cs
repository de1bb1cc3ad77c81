using UnityEngine;

[System.Serializable]
public class PulledObject : MonoBehaviour {

	// SPAWN LIGHT ON PULLED OBJECT
	public GameObject lightPrefab;
	private GameObject light0;
	
	// RELEASE TIMER
	private float delay = 0;
	private bool timeSet = false;

	// Use this for initialization
	public void Start () {
		light0 = (GameObject) Instantiate(lightPrefab, transform.position, transform.rotation);
		light0.transform.parent = transform;
	}
	
	// Update is called once per frame
	public void Update () {
		// IF FIRST FROZEN
		if (!timeSet && light0 == null) {
			light0 = (GameObject) Instantiate(lightPrefab, transform.position, transform.rotation);
			light0.transform.parent = transform;
		}
		// IF FIRST RELEASED, SET TIMER
		if (!timeSet && transform.parent == null) {
			delay = Time.time;
			timeSet = true;
			Destroy(light0);
		} 

		// AFTER TIME, DESTROY
		if (timeSet && Time.time - delay > 1) {
			Destroy(this);
		}
	}
}
