using UnityEngine;

[System.Serializable]
public class loading1 : MonoBehaviour {

	public float startTime;

	public loading1() {
	}
	// Use this for initialization
	public override void Start () {
		startTime = Time.time;
	}
	
	// Update is called once per frame
	public override void Update () {
		
		if (Time.time - startTime > 3)
			Application.LoadLevel(2);
	}
}
