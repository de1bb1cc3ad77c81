using UnityEngine;

[System.Serializable]
public class bulletScript : MonoBehaviour {

	public float initialTime;
	public float currentTime;
	public int lifeSpan = 10;

	// Use this for initialization
	public void Start () {
		initialTime = Time.time;
	}
	
	// Update is called once per frame
	public void Update () {
		currentTime = Time.time - initialTime;
		if (currentTime >= lifeSpan)
			Destroy(gameObject);
	}
}
