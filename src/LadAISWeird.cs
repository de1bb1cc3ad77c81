/*
 * Drives an enemy that destroys itself at zero health. Update applies the shared queued damage,
 * and when CanSeePlayer succeeds it turns toward the player; within 8 units it fires a projectile
 * each time the cooldown runs out, and farther away it runs closer. When the player is unseen it
 * idles, and every collision subtracts its relative speed from health.
 */
using System;
using UnityEngine;

[System.Serializable]
public class LadAISWeird : MonoBehaviour
{
	private Transform target;

	public int moveSpeed;

	public int throwSpeed;

	public int rotationSpeed;

	public int health;

	public GameObject bullet;

	public GameObject bulletSpawn;

	public float fireSpeed;

	public float waitTillNextFire;

	[NonSerialized]
	public static int dmgToLose;

	private Transform myTransform;

	private bool running;

	private bool throwing;

	private bool playerDetected;

	private object startTime;

	private int restSeconds;

	private int roundedRestSeconds;

	private float fieldOfViewRange;

	private float minPlayerDetectDistance;

	private float rayRange;

	private Vector3 rayDirection;

	private float distanceToPlayer;

	private Vector3 directTarget;

	public LadAISWeird()
	{
		moveSpeed = 5;
		throwSpeed = 10;
		rotationSpeed = 5;
		health = 1500;
		fireSpeed = 15.0f;
		fieldOfViewRange = 90.0f;
		minPlayerDetectDistance = 5.0f;
		rayRange = 20.0f;
		rayDirection = Vector3.zero;
		directTarget = Vector3.zero;
	}

	public virtual void Awake()
	{
		myTransform = transform;
	}

	public virtual void Start()
	{
		animation.Play("idle");
		target = GameObject.FindWithTag("Player").transform;
		playerDetected = false;
	}

	public virtual void Update()
	{
		// The health check comes before queued damage, so damage applied here is acted on in the
		// next frame.
		if (health <= 0)
			Destroy(gameObject);
		if (dmgToLose != 0)
		{
			health -= dmgToLose;
			dmgToLose = 0;
		}
		distanceToPlayer = Vector3.Distance(transform.position, target.position);
		if (CanSeePlayer())
			if (distanceToPlayer < 8)
			{
				myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(target.position - myTransform.position), rotationSpeed * Time.deltaTime);
				if (waitTillNextFire <= 0)
				{
					animation.CrossFade("throw1");
					// The projectile is spawned here together with the throw animation and pushed
					// forward, with throwSpeed as the force.
					GameObject bullet2 = (GameObject)Instantiate(bullet, bulletSpawn.transform.position, bulletSpawn.transform.rotation);
					bullet2.rigidbody.AddForce(bullet2.transform.forward * throwSpeed);
					waitTillNextFire = 1;
				}
				// The cooldown of 1 drains at fireSpeed per second, about 1/15 s at the default of
				// 15.
				waitTillNextFire -= Time.deltaTime * fireSpeed;
			}
			else
			{
				myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(target.position - myTransform.position), rotationSpeed * Time.deltaTime);
				myTransform.position += myTransform.forward * moveSpeed * Time.deltaTime;
				animation.CrossFade("run");
			}
		else
			animation.CrossFade("idle");
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		print("Velo " + collision.relativeVelocity.magnitude);
		// Each contact costs its relative speed, truncated to int.
		health = (int)(health - collision.relativeVelocity.magnitude);
		running = false;
		if (collision.gameObject.tag == "Player")
		{
			running = false;
			throwing = true;
		}
	}

	public virtual bool CanSeePlayer()
	{
		RaycastHit rayHit;
		rayDirection = target.position - myTransform.position;
		// The player counts as seen either within 5 units through an unlimited ray or within 90°
		// of forward through a 20-unit ray, and in both cases the last ray must hit the player.
		return (Physics.Raycast(transform.position, rayDirection, out rayHit) && rayHit.transform.tag == "Player" && distanceToPlayer <= minPlayerDetectDistance || Vector3.Angle(rayDirection, transform.forward) < fieldOfViewRange && Physics.Raycast(transform.position, rayDirection, out rayHit, rayRange)) && rayHit.transform.tag == "Player";
	}

	public virtual void OnDrawGizmos()
	{
		Gizmos.color = Color.magenta;
		Gizmos.DrawRay(transform.position, transform.forward * rayRange);
		Gizmos.color = Color.yellow;
		Gizmos.DrawRay(transform.position, transform.forward * -minPlayerDetectDistance);
	}
}
