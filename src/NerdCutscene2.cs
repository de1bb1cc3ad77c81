using UnityEngine;

public class NerdCutscene2 : MonoBehaviour {
	
	
	//This script deals with the collision of the Nerd with the ground.
	//Audio goes here.
	
	
	public AudioClip[] hit;

	//Plays a randomly chosen sound bite on collision.
	public void OnCollisionEnter(Collision collision)
	{
		audio.PlayOneShot(hit[Random.Range(0, hit.Length)]);
	}
}
