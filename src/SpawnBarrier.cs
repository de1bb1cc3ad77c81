/*
 * Sets the shared start flag when the player enters this trigger; each Start clears it again.
 */
using UnityEngine;

public class SpawnBarrier : MonoBehaviour {

	[System.NonSerialized]
	public static bool start = false;

	// Use this for initialization
	void Start () {
		start = false;
	}

	void OnTriggerEnter (Collider other) {
		if (other.gameObject.tag == "Player")
			start = true;
	}
}
