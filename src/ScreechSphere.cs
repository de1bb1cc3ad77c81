/*
 * Records Laddy and Rugby enemies that touch the screech sphere and spawns a light at each one. On
 * Pop it blasts every nearby rigidbody, flings the recorded enemies away from the player and then
 * destroys itself. Enemies and lights are pushed in pairs, so index i of one matches index i of
 * the other.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class ScreechSphere : MonoBehaviour {
	
	public Array enemies;
	private Transform player;
	private int flyForce = 30;
	private int weakForce = 20;
	
	private float power = 1000;

	public Array lights;
	public GameObject lightPrefab;
	
	// find the player and reset the enemy lists
	public void Start () {
		player = GameObject.FindGameObjectWithTag("Player").transform;
		enemies = new Array();
		lights = new Array();
	}
	
	// Update is called once per frame
	public void Update () {
	}

	// identifies enemies that enter the sphere
	public void OnTriggerEnter(Collider other) {
		if (other.transform.root.gameObject != null) {
			GameObject go = other.transform.root.gameObject;	
			if ((go.tag == "Laddy" || go.tag == "Rugby")) {
				enemies.push(go);
				lights.push(Instantiate(lightPrefab, go.transform.position, go.transform.rotation));
			}
		}
	}

	// adds enemies that entered the sphere after it was activated
	public void AddEnemy(GameObject go) {
		enemies.push(go);
		lights.push(Instantiate(lightPrefab, go.transform.position, go.transform.rotation));
	}

	
	public void Pop() {
		Vector3 explosionPos = transform.position;
		// The blast radius is the sphere's x scale, which Screech keeps uniform.
		float explosionRadius = transform.localScale.x;
		Collider[] colliders = Physics.OverlapSphere(explosionPos, explosionRadius);
		foreach (Collider hit in colliders) {
			if (!hit) continue;
			if (hit.collider.attachedRigidbody) hit.collider.attachedRigidbody.AddExplosionForce(power, explosionPos, explosionRadius, 3.0f);
		}
		
		// pop sphere, add force to enemies
		for (var i = 0; i < enemies.length; i++) {
			GameObject go = (GameObject)enemies[i];
			Vector3 moveDirection = go.transform.position - player.position;
			// The 3-unit lift comes before normalising: an enemy 4 units ahead gives (4,3,0),
			// normalised to (0.8,0.6,0), so with flyForce 30 the velocity change is (24,18,0).
			moveDirection += new Vector3(0,3,0);
			moveDirection = moveDirection.normalized;

			Rigidbody rb = (Rigidbody)go.GetComponentInChildren(typeof(Rigidbody));
			if (go.tag == "Laddy" || go.tag == "Rugby") {
				rb.AddForce(moveDirection*flyForce, ForceMode.VelocityChange);
				if (go.tag == "Laddy")
					((LadAIS)go.GetComponent(typeof(LadAIS))).health -= 100;

				// Relies on the paired index to remove this enemy's own light.
				Destroy((UnityEngine.Object)lights[i]);
			}
		}

		// destroy sphere
		Destroy(gameObject);
	}
}
