/*
 * Grows a screech sphere while the static charge flag is set, keeping the player paralysed, and
 * pops it through ScreechSphere.Pop once stopCharge is raised; both flags and startTime are
 * written from outside.
 */
using UnityEngine;

[System.Serializable]
public class Screech : MonoBehaviour {

	[System.NonSerialized]
	public static bool charge = false;
	[System.NonSerialized]
	public static bool stopCharge = false;
	[System.NonSerialized]
	public static float startTime;
	public GameObject spherePrefab;
	
	private bool sphereStart = false;
	
	private GameObject sphere;
	
	private float scale;
	public float scaleSpeed;

	public float maxSize;
	
	// Use this for initialization
	public void Start () {
	}
	
	// Update is called once per frame
	public void Update () {

		if (stopCharge) {
			charge = false;
			stopCharge = false;
			sphereStart = false;
			PlayerMovementScript.paralysed = false;
			ScreechSphere sphereController = (ScreechSphere)sphere.GetComponent(typeof(ScreechSphere));
			sphereController.Pop();
		}
		else if (charge) {
			PlayerMovementScript.paralysed = true;
			if (!sphereStart) {
				sphereStart = true;
				sphere = (GameObject)Instantiate(spherePrefab, transform.position, transform.rotation);
			}
			
			
			// Size grows linearly with the time since startTime and is capped at maxSize: with
			// scaleSpeed 2 after 3 s the scale is 6, clipped to 5 if maxSize is 5.
			scale = (Time.time-startTime)*scaleSpeed;
			if (scale < maxSize) {
				sphere.transform.localScale = new Vector3(scale, scale, scale);
			} else {
				sphere.transform.localScale = new Vector3(maxSize, maxSize, maxSize);
			}
		}
	}
}
