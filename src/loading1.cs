using UnityEngine;

[System.Serializable]
public class loading1 : MonoBehaviour {

	public float startTime;

	// Use this for initialization
	public void Start () {
		startTime = Time.time;
	}
	
	// Update is called once per frame
	public void Update () {
		
		if (Time.time - startTime > 3)
			Application.LoadLevel(2);
	}
}
