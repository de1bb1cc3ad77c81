using UnityEngine;

public class PullDoor : MonoBehaviour {

	[System.NonSerialized]
	public static bool opened = false;

	// Use this for initialization
	void Start () {
		opened = false;
	}

	// the door is open once a pull has set it moving
	void Update () {
		if (!opened && rigidbody.velocity != Vector3.zero)
			opened = true;
	}
}
