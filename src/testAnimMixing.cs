/*
 * Toggles an armed state on each left click and cross-fades clips whose names end in "Armed" or
 * "Unarmed".
 */
using UnityEngine;

[System.Serializable]
public class testAnimMixing : MonoBehaviour {
	
	public Transform root=null;
	
	public bool armed=false;
	public string @string;
	
	public void Start() 
{
		
		
		@string = "Unarmed";
		animation.Play("idle"+@string);
	}

    public void Update()
	{	
		if (Input.GetMouseButtonDown(0)) { 
			{
				armed = !armed;
				if (armed)
					@string = "Armed";
				else
					@string = "Unarmed";
			}
					 
		}
  
		// Idle is requested every frame, and a held movement key issues a later CrossFade, with D
		// checked last.
		animation.CrossFade("idle"+@string);
		
		if (Input.GetKey(KeyCode.W)) animation.CrossFade("run"+@string);
		if (Input.GetKey(KeyCode.A)) animation.CrossFade("strafeLeft"+@string);
		if (Input.GetKey(KeyCode.D)) animation.CrossFade("strafeRight"+@string);
    }
}
