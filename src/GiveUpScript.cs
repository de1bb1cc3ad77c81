using UnityEngine;

public class GiveUpScript : MonoBehaviour {
	
	
	void OnTriggerEnter(Collider other){
		// Only the Player-tagged collider counts. That object needs both NerdScript and Seeker, or
		// the casts yield null.
		if (other.gameObject.tag == "Player") {
			((NerdScript) other.gameObject.GetComponent(typeof(NerdScript))).giveUp = true; 	
			((Seeker) other.gameObject.GetComponent(typeof(Seeker))).enabled = false;
		}
	}
}
