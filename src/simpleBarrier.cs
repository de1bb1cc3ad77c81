using UnityEngine;

[System.Serializable]
public class simpleBarrier : MonoBehaviour {

	// Use this for initialization
	public void Start () {
		
	}
	
	// Update is called once per frame
	public void Update () {
		if (PullDoor.opened) {
			Destroy(gameObject);
		}
	}
}
