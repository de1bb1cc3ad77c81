/*
 * Drives a simpler ranged enemy with 1500 health. Update applies the shared queued damage, and if
 * CanSeePlayer succeeds it turns toward the player and then backs off under retreatDistance, runs
 * the throw cycle up to viewDistance, or advances; otherwise it idles. Each collision subtracts
 * its relative speed from health, and ThrowBullet spawns the projectile prefab.
 */
using System;
using UnityEngine;

[System.Serializable]
public class LadAIS2 : MonoBehaviour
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

	public int viewDistance;

	public int retreatDistance;

	/// <summary>
	/// Static, so every LadAIS2 shares it; the first instance to update applies it and clears it.
	/// </summary>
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

	public LadAIS2()
	{
		moveSpeed = 5;
		throwSpeed = 10;
		rotationSpeed = 5;
		health = 1500;
		fireSpeed = 15.0f;
		viewDistance = 8;
		retreatDistance = 4;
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
		if (dmgToLose != 0)
		{
			health -= dmgToLose;
			dmgToLose = 0;
		}
		// CanSeePlayer reads this value, so it must be set first.
		distanceToPlayer = Vector3.Distance(transform.position, target.position);
		if (CanSeePlayer())
		{
			myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(target.position - myTransform.position), rotationSpeed * Time.deltaTime);
			// With the defaults it backpedals under 4 units, holds and throws from 4 to 8, and
			// runs in beyond 8.
			if (distanceToPlayer < viewDistance)
				if (distanceToPlayer < retreatDistance)
				{
					myTransform.position -= myTransform.forward * moveSpeed * Time.deltaTime;
					animation.CrossFade("backpedal");
				}
				else
				{
					// Each throw resets the cooldown to 1, and it drains at fireSpeed per second,
					// about 1/15 s at the default.
					if (waitTillNextFire <= 0)
					{
						animation.CrossFade("throw1New");
						waitTillNextFire = 1;
					}
					else if (!animation.IsPlaying("throw1New"))
						animation.CrossFade("idle");
					waitTillNextFire -= Time.deltaTime * fireSpeed;
				}
			else
			{
				myTransform.position += myTransform.forward * moveSpeed * Time.deltaTime;
				animation.CrossFade("run");
			}
		}
		else
			animation.CrossFade("idle");
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		print("Velo " + collision.relativeVelocity.magnitude);
		// Every contact costs its relative speed, truncated: a hit at 3.7 takes 1500 to 1496.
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
		// && binds tighter than ||: either an unlimited ray hits the player within 5 units, or the
		// player lies within 90° of forward and a ray up to 20 units hits something; the final tag
		// test then reads whichever ray ran last.
		return (Physics.Raycast(transform.position, rayDirection, out rayHit) && rayHit.transform.tag == "Player" && distanceToPlayer <= minPlayerDetectDistance || Vector3.Angle(rayDirection, transform.forward) < fieldOfViewRange && Physics.Raycast(transform.position, rayDirection, out rayHit, rayRange)) && rayHit.transform.tag == "Player";
	}

	public virtual void OnDrawGizmos()
	{
		Gizmos.color = Color.magenta;
		Gizmos.DrawRay(transform.position, transform.forward * rayRange);
		Gizmos.color = Color.yellow;
		Gizmos.DrawRay(transform.position, transform.forward * -minPlayerDetectDistance);
	}

	public virtual void ThrowBullet()
	{
		GameObject bullet2 = (GameObject)Instantiate(bullet, bulletSpawn.transform.position, bulletSpawn.transform.rotation);
		bullet2.rigidbody.AddForce(bullet2.transform.forward * throwSpeed);
	}
}
