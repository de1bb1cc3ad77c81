/*
 * Plays run or idle from the W key, and a held mouse button overrides this with throw1 or taunt1
 * because its CrossFade comes last.
 */
using UnityEngine;

[System.Serializable]
public class testAnim : MonoBehaviour {

	public bool stunned;

	public void Start()
	{
		animation.Play("idle");
	}

    public void Update()
	{		
		if (Input.GetKey(KeyCode.W))
		{
			animation.CrossFade("run");
		}
		else
		{
			animation.CrossFade("idle");
		}
		
		if (Input.GetMouseButton(0))
		{
			animation.CrossFade("throw1");
		}
		
		if (Input.GetMouseButton(1))
		{
			animation.CrossFade("taunt1");
		}
    }
}
