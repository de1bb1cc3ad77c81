using UnityEngine;

[System.Serializable]
public class forcePull : MonoBehaviour {

	public float distance = 30; // max distance we can peform our action
	public float radius = 2.5f;
	[System.NonSerialized]
	public static float pullForce = 1; // the force that will be propagated
	
	[System.NonSerialized]
	public static Rigidbody grabbedObj;
	[System.NonSerialized]
	public static bool hasObj; // true iff the player is holding onto an Object	
	[System.NonSerialized]
	public static bool toPull;

	public Material transMaterial;
	private bool firstPull;

	public GameObject lightPrefab;

	public void Start() {
		hasObj = false;
		firstPull = false;
	}
	

	// Update is called once per frame
	// Raycast to actuate actions upon
	public void Update () {
		Debug.DrawRay(transform.position, transform.forward*distance, Color.white);
		RaycastHit hit;
		if (toPull && !hasObj) {
			if (Physics.Raycast(transform.position, transform.forward, out hit, distance)) {
	            GameObject ragGo = hit.collider.gameObject;
	
	            if (ragGo.transform.root.tag == "Laddy") {
	                LadAIS stunLaddy = (LadAIS)
	                    ragGo.transform.root.GetComponent(typeof(LadAIS));

	                stunLaddy.MeleePull(pullForce);
	            } 

				try {
					HoldObj(hit.collider.attachedRigidbody);
					hit.collider.attachedRigidbody.AddForce((-1)*transform.forward*pullForce, ForceMode.Impulse);
				} catch (System.Exception e) {
					print (e);
					// the case where its not a Rigidbody is only printed
				}
			}
			
			toPull = false;
		}
	}
	
	// hold an object in from of the player
	public void HoldObj(Rigidbody rb) {
		if (Vector3.Distance(transform.position, rb.transform.position) < radius &&
			rb.tag != "Laddy" && rb.tag != "Rugby" && rb.tag != "large" && rb.tag != "Nerd" &&
			rb.tag != "Wall" && rb.tag != "Bus" && rb.tag != "DLad" && rb.tag != "DNerd" &&
			!rb.name.Contains("Ragdoll")) {

			// ADD BLUELIGHT
			PulledObject script = (PulledObject)
				rb.transform.root.gameObject.AddComponent("PulledObject");
			script.lightPrefab = lightPrefab;

			rb.isKinematic = true;
			rb.transform.parent = transform;
			grabbedObj = rb;
			hasObj = true;

			if (PlayerHealth.instShown && !firstPull) {
				firstPull = true;
				PlayerHealth.showInstruct = 2;
			}
		}
	}
}
