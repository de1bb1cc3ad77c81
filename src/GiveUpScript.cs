using UnityEngine;

public class GiveUpScript : MonoBehaviour {
	
	
	void OnTriggerEnter(Collider other){
		// Only the Nerd-tagged collider counts: the nerd trips and stops following his path.
		if (other.gameObject.tag == "Nerd") {
			((NerdScript) other.gameObject.GetComponent(typeof(NerdScript))).giveUp = true; 	
			((Seeker) other.gameObject.GetComponent(typeof(Seeker))).enabled = false;
		}
	}
}
