/*
 * Drives the player's animations from mouse buttons, WASD keys, the force flags and the grounded
 * state. The actions pull, pushLow, pushHigh and screech run on layer 1 and are mixed only from
 * animJoint down, on top of layer-0 movement clips. Flying runs on layer 10, so it overrides both.
 * In the "School" level, Start clears initialFall so that the first Update blends in flying once.
 */
using UnityEngine;

[System.Serializable]
public class PlayerAnimScript : MonoBehaviour
{
	public Transform animJoint;
	bool initialFall;
	
	public PlayerAnimScript()
	{
		initialFall = true;
	}
	// Use this for initialization
	void Start ()
	{
		animation.Play ("idle");
		
		animation["pull"].layer = 1;
		animation["pushLow"].layer = 1;
		animation["screech"].layer = 1;
		animation["pushHigh"].layer = 1;
		animation["flying"].layer = 10;
		
		animation["pull"].AddMixingTransform(animJoint);
		animation["pushLow"].AddMixingTransform(animJoint);
		animation["pushHigh"].AddMixingTransform(animJoint);
		animation["screech"].AddMixingTransform(animJoint);
		if(Application.loadedLevelName == "School")
			initialFall = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(initialFall == false)
		{
			initialFall = true;
			animation.Blend("flying", 0.3f, 0.3f);
		}
		
		// Left mouse takes priority over right, and both take priority over pushing; with none of
		// them active, every upper-body action fades to weight 0 over 0.3 s.
		if(Input.GetMouseButton(0))
		{
			animation.CrossFade("pull");
		}
		else if(Input.GetMouseButton(1))
		{
			animation.CrossFade("screech");
		}
		else if(force.toPush == true)
			{
				//for pushing the box
					
			
				//don't blend too quickly!
				animation.Blend("pushLow", 0.7f, 0.2f);
				
				if(force.toSphere == true)
					animation.Blend("pushHigh", 1f, 0.1f);
			
			}
		else
		{
			animation.Blend("pull", 0, 0.3f);
			animation.Blend("pushLow", 0, 0.3f);
			animation.Blend("pushHigh", 0, 0.3f);
			animation.Blend("screech", 0, 0.3f);
		}
		
		if(Input.GetKey(KeyCode.W))
		{
			
			if(Input.GetKey(KeyCode.A))
			{
				animation.CrossFade("runFL");
			}
			else if(Input.GetKey(KeyCode.D))
			{
				animation.CrossFade("runFR");
			}
			else
			{
				animation.CrossFade("run");
			}
		}
		else if(Input.GetKey(KeyCode.S))
		{
			if(Input.GetKey(KeyCode.A))
			{
				animation.CrossFade("backpedalL");
			}
			else if(Input.GetKey(KeyCode.D))
			{
				animation.CrossFade("backpedalR");
			}
			else
			{
				animation.CrossFade("backpedal");
			}
		
		}
		else if(Input.GetKey(KeyCode.A))
		{
			animation.CrossFade("stepL");
		}
		else if(Input.GetKey(KeyCode.D))
		{
			animation.CrossFade("stepR");
		}
		else
		{
			animation.CrossFade ("idle");
		}
		
		
		
		// This comes after the movement crossfade in the same frame, so being airborne overrides
		// the walk or run choice.
		if(PlayerMovementScript.grounded == false)
		{
			animation.CrossFade("airborne");
		}
		
		//need this always so that the animation plays to completion
		//due to lag and fast speed, the flying animation can be skipped
		if(animation.IsPlaying("flying") == false)
		{
			MouseLookScript.rugbyHit = false;
		}
	}
	

	
	void OnCollisionEnter(Collision collision)
	{
		//if the player collides with a ball
		if(collision.gameObject.tag == "Rugby")
		{
			//pause movement
			MouseLookScript.rugbyHit = true;
			animation.CrossFade("flying");
		}
		
	}
	
}
