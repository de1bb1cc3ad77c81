using UnityEngine;

[System.Serializable]
public class simpleBarrier : MonoBehaviour {

	// Use this for initialization
	public override void Start () {
		
	}
	
	// Update is called once per frame
	public override void Update () {
		if (PullDoor.opened) {
			Destroy(gameObject);
		}
	}
}
