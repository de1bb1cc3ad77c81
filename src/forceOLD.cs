/*
 * Handles push requests signalled through its static flags: it launches a timed sphere, lifts the
 * player off ground at its feet, impulses a rigidbody hit by a raycast, or throws the object
 * forcePull is holding. The flags are cleared at the end of every Update, so each request lasts
 * one frame.
 */
using UnityEngine;

[System.Serializable]
public class forceOLD : MonoBehaviour {

	public float distance = 40; // max distance we can peform our action

	[System.NonSerialized]
	public static float pushForce = 20; // the force that will be propagated

	[System.NonSerialized]
	public static bool toPush = false;

	[System.NonSerialized]
	public static bool toSphere = false;

	public GameObject spherePrefab;
	public Material originalMat;

	private float feetDistance = 1.8f;
	private int jumpVelocity = 21;

	private int sphereLife = 1;
	private int lastTime = 0;

	public void Start() {
	}

	// Raycast to actuate actions upon
	public void Update () {
		Debug.DrawRay(transform.position, transform.forward*distance, Color.white);

		if (toPush && !forcePull.hasObj) { // IF PUSH PLAYER
			if (toSphere) {
				// FIRST CALL ONLY STARTS THE TIMER
				if (lastTime == 0) {
					// lastTime is an int, so a first call at 3.6 s stores 3, and the first sphere
					// can follow at 4.01 s.
					lastTime = (int)Time.time;
				} else if (Time.time - lastTime > sphereLife) {
					GameObject go = (GameObject)Instantiate(spherePrefab, transform.position+transform.forward, transform.rotation);
					((Rigidbody)go.GetComponent(typeof(Rigidbody))).AddForce(transform.forward*pushForce*5, ForceMode.VelocityChange);
					Destroy(go, sphereLife);
					lastTime = (int)Time.time;
				}
			} else {
				// FORCE PUSH
				RaycastHit forcePushHit = new RaycastHit();
				if (Physics.Raycast(transform.position, transform.forward, out forcePushHit, distance)) {
					// Any exception thrown while applying force is discarded and the frame
					// continues.
					try {
						// Ground within 1.8 units while grounded pushes the parent upward by 21 *
						// pushForce, which is 420 with the default of 20.
						if (forcePushHit.collider.gameObject.tag == "Ground" && PlayerMovementScript.grounded && forcePushHit.distance <= feetDistance) {
							// IF JUMP
							((Rigidbody)transform.parent.gameObject.GetComponent(typeof(Rigidbody))).AddForce(0, jumpVelocity*pushForce, 0);
						} else if (Physics.Raycast(transform.position, transform.forward, out forcePushHit, distance)) {
							// IF BARREL
							forcePushHit.collider.attachedRigidbody.AddForce(transform.forward*pushForce, ForceMode.Impulse);
						}
					} catch (System.Exception) {
					}
				}
			}
		} else if (toPush && forcePull.hasObj) {
			// FORCE PUSH OBJECT
			PushCurrentObj(forcePull.grabbedObj);
		}

		toPush = false;
		toSphere = false;
	}

	// apply the force to the pulled objects
	public void PushCurrentObj(Rigidbody rb) {
		// UNSET perks
		forcePull.grabbedObj = null;
		forcePull.hasObj = false;
		rb.isKinematic = false;
		rb.AddForce (transform.forward * pushForce*10, ForceMode.Impulse);
		rb.renderer.material.color = Color.grey;
		rb.transform.parent = null;
		// Moves the sphere timer ahead: at 5.7 s this stores 6, so no sphere fires before 7 s.
		lastTime = (int)(Time.time + 1);
	}
}
