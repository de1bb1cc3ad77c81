/*
 * Plays impact sounds for collisions that happen within 30 units of the player, choosing the clip
 * by the strength of the impact and the other object's tag. A relative speed above 10 counts as a
 * hard hit and above 5 as a soft one. Hits on world objects play from hitObject or hitSoft, while
 * hits on "Laddy" or "Rugby" objects also play from hitObject. Collisions farther away disable the
 * AudioSource, and the next nearby collision enables it again.
 */
using UnityEngine;

[System.Serializable]
public class ObjectSounds : MonoBehaviour
{

	public AudioClip[] hitObject;
	public AudioClip[] hitSoft;
	public AudioClip[] hitPerson;
	public float defaultVol;
	
	public float distance;
	
	public GameObject player;
	
	// Use this for initialization
	void Start ()
	{
		audio.volume = defaultVol;
		player = GameObject.FindWithTag("Player");
	}
	
	void OnCollisionEnter(Collision collision)
	{
		
		distance = Vector3.Distance(transform.position, player.transform.position);
		
		if(distance < 30)
		{
			audio.enabled = true;
			
			float speed = collision.relativeVelocity.magnitude;
			
			//hard hit
			if(speed > 10)
			{
				if(collision.gameObject.tag == "light" || collision.gameObject.tag == "medium" 
					|| collision.gameObject.tag == "large" || collision.gameObject.tag == "heavy"
					|| collision.gameObject.tag == "Ground" || collision.gameObject.tag == "Wall")
				
					audio.PlayOneShot(hitObject[Random.Range(0,hitObject.Length)]);
				
				else if(collision.gameObject.tag == "Laddy" || collision.gameObject.tag == "Rugby")
				{
					if(speed > 10)
					{
						// Volume is raised to 1 for the person clip and then set back to
						// defaultVol.
						audio.volume = 1;
						audio.PlayOneShot(hitPerson[Random.Range(0,hitPerson.Length)]);
						audio.volume = defaultVol;
					}
				
					audio.PlayOneShot(hitObject[Random.Range(0,hitObject.Length)]);
				}
			}
			//soft hit
			else if(speed > 5)
			{
				if(collision.gameObject.tag == "light" || collision.gameObject.tag == "medium" 
					|| collision.gameObject.tag == "large" || collision.gameObject.tag == "heavy"
					|| collision.gameObject.tag == "Ground" || collision.gameObject.tag == "Wall")
				
				audio.PlayOneShot(hitSoft[Random.Range(0,hitSoft.Length)]);
				
				else if(collision.gameObject.tag == "Laddy" || collision.gameObject.tag == "Rugby")
				{
					if(speed > 10)
					{
						audio.volume = 1;
						audio.PlayOneShot(hitPerson[Random.Range(0,hitPerson.Length)]);
						audio.volume = defaultVol;
					}
				
					audio.PlayOneShot(hitObject[Random.Range(0,hitObject.Length)]);
				}
				
			}
		
		}
		else audio.enabled = false;
	}
	
}
