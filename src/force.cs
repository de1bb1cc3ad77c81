using UnityEngine;

[System.Serializable]
public class force : MonoBehaviour {

	public float distance = 80; // max distance we can peform our action

	[System.NonSerialized]
	public static float pushForce = 20; // the force that will be propagated

	[System.NonSerialized]
	public static float maxForce = 0;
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

	// set static ignore collisions
	public void Start() {
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Sphere"), LayerMask.NameToLayer("Obstacles"));
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Sphere"), LayerMask.NameToLayer("Ground"));
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Sphere"), LayerMask.NameToLayer("large"));
	}
	
	// Raycast to actuate actions upon
	public void Update () {
		Debug.DrawRay(transform.position, transform.forward*distance, Color.white);

		if (toPush && !forcePull.hasObj) { // IF PUSH PLAYER

			// SPAWN SPHERE ONLY IF NOT FIGHTING THE BOSS
			if (toSphere) {
				// CANNOT SPAWN SPHERE IF THE PLAYER IS TRYING TO PUSH THE BOSS
				if (Boss.begin && !Boss.defeated) {
				} else {
					if (lastTime == 0 || Time.time - lastTime > sphereLife) {
						GameObject go = (GameObject)Instantiate(spherePrefab, transform.position+transform.forward, transform.rotation);
						((Rigidbody)go.GetComponent(typeof(Rigidbody))).AddForce(transform.forward*pushForce*5, ForceMode.VelocityChange);
						iTween.FadeTo(go, 0, sphereLife);
						Destroy(go, sphereLife);
						lastTime = (int)Time.time;
					}
				}
			} else {
				// FORCE PUSH
				RaycastHit forcePushHit = new RaycastHit();
				if (Physics.Raycast(transform.position, transform.forward, out forcePushHit, distance)) {
					try {
						if (forcePushHit.collider.gameObject.tag == "Ground" && PlayerMovementScript.grounded && forcePushHit.distance <= feetDistance) {
							// GROUND AT THE FEET IS NOT PUSHED
						} else if (Physics.Raycast(transform.position, transform.forward, out forcePushHit, distance)) {
							// IF BARREL
							if (forcePushHit.collider.attachedRigidbody) forcePushHit.collider.attachedRigidbody.AddForce(transform.forward*pushForce, ForceMode.Impulse);
						} 
					
						// Calculate the distance between raycast player and object
						GameObject hitRagGo = forcePushHit.collider.gameObject;

						// IF HIT SOMETHING CLOSE ENOUGH (ONLY ONE HIT)
						if (forcePushHit.distance < 8) {
							if (hitRagGo.transform.root.tag == "Laddy") {
								// HIT LADDY AND STUN
								LadAIS stunLaddy = (LadAIS)hitRagGo.transform.root.GetComponent(typeof(LadAIS));
								stunLaddy.pushed = true;
							} else if (hitRagGo.transform.root.tag == "Rugby") {
								// HIT MEATHEAD AND STUN
								Meathead stunMH = (Meathead)hitRagGo.transform.root.GetComponent(typeof(Meathead));
								stunMH.pushed = true;
							} else if (hitRagGo.transform.root.tag == "Boss") {
								// HIT SPINNER, start angry, apply force, deplete health
								Boss angerSpinner = (Boss)hitRagGo.transform.root.GetComponent(typeof(Boss));
								angerSpinner.GetPushed(pushForce, maxForce);
							}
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
		int pushMult;

		if (rb.gameObject.tag == "light" || rb.gameObject.tag == "bullet") {
			pushMult = 5;
		} else if (rb.gameObject.tag == "medium") {
			pushMult = 11;
		} else if (rb.gameObject.tag == "heavy") {
			pushMult = 20;
		} else {
			pushMult = 10;
		}

		// UNSET perks
		forcePull.grabbedObj = null;
		forcePull.hasObj = false;
		rb.isKinematic = false;
		rb.AddForce (transform.forward * pushForce*pushMult, ForceMode.Impulse);
		rb.renderer.material.color = Color.grey;
		rb.transform.parent = null;
		lastTime = (int)(Time.time + 1);
	}


}
