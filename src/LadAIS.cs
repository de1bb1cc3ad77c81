/*
 * Drives one enemy in one of two modes chosen by ladType: 0 throws projectiles from range and 1
 * fights up close with a shield. Each frame Update applies queued damage, measures the distance to
 * the player, asks CanSeePlayer and IsLaddyNearby, and then picks one branch: react to a push,
 * engage when another Laddy is within 15 units, flee when seen while alone, or idle. Collisions
 * and MeleePull change health, shieldHP and beingPulled between frames, and Update turns those
 * into death, shield loss or a paused melee approach. Death swaps in a ragdoll posed like the live
 * body, and LateUpdate strips pitch after all movement.
 */
using System;
using UnityEngine;

[System.Serializable]
public class LadAIS : MonoBehaviour
{
	/// <summary>
	/// Never assigned, so it keeps the default 0, and ladType 0 selects the ranged thrower.
	/// </summary>
	private int LADDY_RANGE;

	private int LADDY_MELEE;

	private Transform target;

	public Transform animJoint;

	public int moveSpeed;

	public int runAwaySpeed;

	public int throwSpeed;

	public int rotationSpeed;

	public int health;

	public int ladType;

	private bool hasShield;

	public float shieldHP;

	public GameObject[] bullet;

	public int projectile;

	public GameObject bulletSpawn;

	public GameObject shieldObj;

	public bool isArmed;

	/// <summary>
	/// Pull budget for MeleePull: it starts at 20, each pull subtracts its amount, and below zero
	/// the weapon-loss animation plays.
	/// </summary>
	private float shieldThresh;

	public float fireSpeed;

	/// <summary>
	/// Fire cooldown: each throw or swing resets it to 1, and it drains by deltaTime times
	/// fireSpeed, so at the default 15 it lasts about 1/15 s (four frames at 60 fps).
	/// </summary>
	public float waitTillNextFire;

	public float whackDistance;

	private int throwDistance;

	private int retreatDistance;

	private int laddyMaxDist;

	/// <summary>
	/// Static, so every LadAIS shares one value; the first instance whose Update sees it nonzero
	/// subtracts it from its own health and clears it.
	/// </summary>
	[NonSerialized]
	public static int dmgToLose;

	public Transform deadReplacement;

	public AudioClip dieSound;

	public AudioClip[] hitSoundLight;

	public AudioClip[] hitSoundHeavy;

	public AudioClip retreatSound;

	public AudioClip spottedSound;

	public AudioClip[] taunts;

	public AudioClip[] scared;

	private Transform myTransform;

	private bool running;

	private bool throwing;

	private bool playerDetected;

	public bool pushed;

	/// <summary>
	/// MeleePull sets it and the end of every Update clears it, so a pull holds off LadMeleeAction
	/// for one frame only.
	/// </summary>
	private bool beingPulled;

	private object startTime;

	private int restSeconds;

	private int roundedRestSeconds;

	private int tauntTime;

	private float lastTaunt;

	/// <summary>
	/// Also serves as the timestamp of the last scared clip; starting at 3.0, the first clip plays
	/// once Time.time passes 6 to 10 seconds.
	/// </summary>
	private float scaredTime;

	public float tauntFrequency;

	/// <summary>
	/// Compared with Vector3.Angle, so 90 admits anything in front of the body, which makes a 180°
	/// cone.
	/// </summary>
	private float fieldOfViewRange;

	private float minPlayerDetectDistance;

	public float rayRange;

	private Vector3 rayDirection;

	private float distanceToPlayer;

	private Vector3 directTarget;

	public LadAIS()
	{
		LADDY_MELEE = 1;
		moveSpeed = 5;
		runAwaySpeed = 10;
		throwSpeed = 10;
		rotationSpeed = 5;
		ladType = LADDY_RANGE;
		hasShield = true;
		shieldThresh = 20f;
		fireSpeed = 15.0f;
		whackDistance = 2.5f;
		throwDistance = 10;
		retreatDistance = 3;
		laddyMaxDist = 15;
		scaredTime = 3.0f;
		tauntFrequency = 3.0f;
		fieldOfViewRange = 90.0f;
		minPlayerDetectDistance = 5.0f;
		rayRange = 20.0f;
		rayDirection = Vector3.zero;
		directTarget = Vector3.zero;
	}

	public virtual void Awake()
	{
		myTransform = transform;
		health = 200;
		if (ladType == LADDY_MELEE)
			health = 200;
		// Armed enemies start with 300 shield points, and Update drops the shield once these reach
		// zero.
		shieldHP = 300;
		isArmed = true;
	}

	public virtual void Start()
	{
		animation.Play("idle");
		target = GameObject.FindWithTag("Player").transform;
		playerDetected = false;
		if (ladType == LADDY_RANGE)
		{
			// The int Random.Range excludes its upper bound, so with tauntFrequency 3 the first
			// taunt interval is 5 to 12 seconds.
			tauntTime = (int)(tauntFrequency + UnityEngine.Random.Range(2, 10));
			// Higher layers override lower ones, so stun beats push and push beats scared; scared
			// mixes only on animJoint and its children, so other animations still drive the rest
			// of the body.
			animation["toStun"].layer = 4;
			animation["pushed"].layer = 3;
			animation["scared"].layer = 2;
			animation["scared"].AddMixingTransform(animJoint);
		}
		else
		{
			tauntTime = (int)(tauntFrequency + UnityEngine.Random.Range(2, 10));
			animation["runArmed"].layer = 3;
			animation["pushed"].layer = 3;
			animation["attackArmed"].layer = 3;
			animation["backpedalArmed"].layer = 4;
			animation["block"].layer = 4;
			animation["hit"].layer = 4;
			animation["Lad2_loseWeapon"].layer = 10;
		}
	}

	public virtual void Update()
	{
		// Health is checked before queued damage is applied, so damage that arrives here is acted
		// on at the next frame's check.
		if (health <= 0)
			Death();
		if (dmgToLose != 0)
		{
			health -= dmgToLose;
			dmgToLose = 0;
		}
		// LoseShield clears isArmed, so it runs only once.
		if (isArmed && shieldHP <= 0)
			LoseShield();
		if (ladType == LADDY_MELEE)
			animation.Blend("hit", 0, 0.6f);
		// CanSeePlayer and LadMeleeAction both read distanceToPlayer, so it must be set before
		// they run.
		distanceToPlayer = Vector3.Distance(myTransform.position, target.position);
		bool playerVisible = CanSeePlayer();
		bool laddyNearby = IsLaddyNearby();
		// The end of this branch clears pushed, so each time it is set costs one frame of push: 2
		// health, or 2 shieldHP for a shielded melee enemy, plus a backward slide of half a unit
		// per second.
		if (pushed)
		{
			if (ladType == LADDY_RANGE)
			{
				animation.CrossFade("pushed");
				health -= 2;
			}
			else if (ladType == LADDY_MELEE)
			{
				if (hasShield)
				{
					shieldHP -= 2;
					animation.CrossFade("pushed");
				}
				else
				{
					health -= 2;
					animation.CrossFade("pushed");
				}
			}
			myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(target.position - myTransform.position), rotationSpeed * Time.deltaTime);
			myTransform.position -= myTransform.forward * 0.5f * Time.deltaTime;
			pushed = false;
		}
		else if (playerVisible && laddyNearby)
		{
			// Engaging happens only when another Laddy is within 15 units, and the push and scared
			// layers are faded out first.
			animation.Blend("pushed", 0, 0.1f);
			if (ladType == LADDY_RANGE)
				animation.Blend("scared", 0, 0.5f);
			myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(target.position - myTransform.position), rotationSpeed * Time.deltaTime);
			// Ranged enemies back off under 3 units, hold and throw or taunt between 3 and 10, and
			// close in beyond 10; melee enemies hand off to LadMeleeAction.
			if (ladType == LADDY_RANGE)
				if (distanceToPlayer < throwDistance)
					if (distanceToPlayer < retreatDistance)
					{
						myTransform.position -= myTransform.forward * moveSpeed * Time.deltaTime;
						animation.CrossFade("backpedal");
					}
					else
					{
						// Every tauntTime seconds there is a 40% chance to taunt; a taunt rerolls
						// the interval to 5 to 17 seconds and stops any throw in progress.
						if (Time.time - lastTaunt > tauntTime)
						{
							lastTaunt = Time.time;
							if (UnityEngine.Random.value < 0.4f)
							{
								tauntTime = (int)(tauntFrequency + UnityEngine.Random.Range(2, 15));
								animation.CrossFade("taunt1");
								animation.Stop("Lad1_throw1");
								audio.clip = taunts[UnityEngine.Random.Range(0, taunts.Length)];
								audio.Play();
							}
						}
						else if (!animation.IsPlaying("taunt1"))
							if (waitTillNextFire <= 0)
							{
								// A throw starts only after the cooldown has run out.
								animation.CrossFade("Lad1_throw1");
								waitTillNextFire = 1;
							}
							else if (!animation.IsPlaying("Lad1_throw1"))
								animation.CrossFade("idle");
						waitTillNextFire -= Time.deltaTime * fireSpeed;
					}
				else
				{
					myTransform.position += myTransform.forward * moveSpeed * Time.deltaTime;
					if (ladType == LADDY_RANGE)
						animation.CrossFade("run");
					else
						animation.CrossFade("runArmed");
				}
			else
				LadMeleeAction();
		}
		else if (playerVisible)
		{
			// When seen while alone, it turns 180° away from the player and runs at runAwaySpeed.
			Quaternion targetRotation = Quaternion.LookRotation(target.position - myTransform.position);
			targetRotation *= Quaternion.Euler(0, 180, 0);
			myTransform.rotation = Quaternion.Slerp(myTransform.rotation, targetRotation, rotationSpeed * Time.deltaTime);
			myTransform.position += myTransform.forward * runAwaySpeed * Time.deltaTime;
			if (ladType == LADDY_RANGE)
			{
				animation.CrossFade("run");
				animation.CrossFade("scared");
				// Range(0, 5) yields 0 to 4, so scared clips play 3 to 7 seconds apart.
				if (Time.time - scaredTime > 3 + UnityEngine.Random.Range(0, 5))
				{
					audio.clip = scared[UnityEngine.Random.Range(0, scared.Length)];
					audio.Play();
					scaredTime = Time.time;
				}
			}
			else
				animation.CrossFade("runArmed");
		}
		else
		{
			if (ladType == LADDY_RANGE)
				animation.CrossFade("idle");
			else if (isArmed)
				animation.CrossFade("idleArmed");
			else
				animation.CrossFade("idleUnarmed");
			// Clears pitch and roll so the idle pose stands upright.
			myTransform.eulerAngles = new Vector3(0, myTransform.eulerAngles.y, 0);
		}
		beingPulled = false;
	}

	public virtual void LateUpdate()
	{
		// Runs after Update and animation, removing the pitch left by LookAt or Slerp each frame
		// while keeping yaw and roll.
		myTransform.eulerAngles = new Vector3(0, myTransform.eulerAngles.y, myTransform.eulerAngles.z);
	}

	public virtual void LadMeleeAction()
	{
		// A pull in the current frame freezes the melee enemy, so it neither attacks nor
		// approaches.
		if (!beingPulled)
			if (distanceToPlayer < whackDistance)
			{
				if (waitTillNextFire <= 0)
				{
					animation.CrossFade("attackArmed");
					waitTillNextFire = 1;
				}
				else if (!animation.IsPlaying("attackArmed"))
					animation.CrossFade("idle");
				waitTillNextFire -= Time.deltaTime * fireSpeed;
			}
			else
			{
				myTransform.position += myTransform.forward * moveSpeed * Time.deltaTime;
				if (isArmed)
					animation.CrossFade("runArmed");
				else if (ladType != LADDY_RANGE)
					animation.CrossFade("runArmed");
				else
					animation.CrossFade("runUnarmed");
			}
	}

	public virtual void MeleePull(float pullAmount)
	{
		// Example: pulls of 8, 8 and 8 take shieldThresh from 20 to 12, 4 and then -4, so the
		// third plays the weapon-loss clip once; later pulls cross-fade to it again.
		if (ladType == LADDY_MELEE && isArmed)
		{
			beingPulled = true;
			shieldThresh -= pullAmount;
			if (shieldThresh < 0)
			{
				animation["Lad2_loseWeapon"].wrapMode = WrapMode.Once;
				animation.CrossFade("Lad2_loseWeapon");
			}
		}
		else
			beingPulled = false;
	}

	public virtual void LoseShield()
	{
		transform.LookAt(target.transform);
		// Detaching the shield and giving it a Rigidbody of mass 3 lets it fall under physics
		// apart from the body.
		shieldObj.AddComponent(typeof(Rigidbody));
		shieldObj.transform.parent = null;
		shieldObj.rigidbody.mass = 3.0f;
		isArmed = false;
	}

	public virtual bool IsLaddyNearby()
	{
		GameObject[] laddies = GameObject.FindGameObjectsWithTag("Laddy");
		foreach (GameObject ladoo in laddies)
		{
			Vector3 ladPos = ladoo.transform.position;
			// The position inequality skips any Laddy at exactly this position, which includes
			// this object if it carries the tag.
			if (Vector3.Distance(ladPos, myTransform.position) < laddyMaxDist && ladPos != myTransform.position)
				return true;
		}
		return false;
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		float impactForce = collision.relativeVelocity.magnitude;
		// A Rugby hit sets health to 0, and Death follows on the next Update.
		if (collision.gameObject.tag == "Rugby")
			health = 0;
		if (impactForce > 6)
		{
			// Armed melee take hits on shieldHP: a light hit at speed 8 costs 24; other objects
			// only count above speed 10, at speed times mass (bare speed when they have no body).
			if (ladType == LADDY_MELEE && isArmed)
			{
				animation.CrossFade("block");
				if (collision.gameObject.tag == "light" || collision.gameObject.tag == "Sphere")
				{
					shieldHP -= impactForce * 3;
					audio.clip = hitSoundLight[UnityEngine.Random.Range(0, hitSoundLight.Length)];
					audio.Play();
				}
				else if (impactForce > 10)
				{
					shieldHP -= impactForce * (collision.rigidbody ? collision.rigidbody.mass : 1);
					audio.clip = hitSoundHeavy[UnityEngine.Random.Range(0, hitSoundHeavy.Length)];
					audio.Play();
				}
			}
			else
			{
				// Unshielded hits: light or Sphere costs 3 times the speed, heavy or medium costs
				// speed times mass, and anything else costs the bare speed above 10, all truncated
				// to int; for example, speed 8 from a medium body of mass 2 costs 16.
				if (ladType == LADDY_MELEE)
					animation.Blend("hit", 1, 0.2f);
				else
					animation.CrossFade("toStun");
				if (collision.gameObject.tag == "light" || collision.gameObject.tag == "Sphere")
				{
					health = (int)(health - (impactForce * 3));
					audio.clip = hitSoundLight[UnityEngine.Random.Range(0, hitSoundLight.Length)];
					audio.Play();
				}
				else if (collision.gameObject.tag == "heavy" || collision.gameObject.tag == "medium")
				{
					health = (int)(health - (impactForce * collision.rigidbody.mass));
					audio.clip = hitSoundHeavy[UnityEngine.Random.Range(0, hitSoundHeavy.Length)];
					audio.Play();
				}
				else if (impactForce > 10)
				{
					health = (int)(health - impactForce);
					audio.clip = hitSoundLight[UnityEngine.Random.Range(0, hitSoundLight.Length)];
					audio.Play();
				}
			}
			running = false;
			if (collision.gameObject.tag == "Player")
			{
				running = false;
				throwing = true;
			}
		}
	}

	public virtual bool CanSeePlayer()
	{
		Vector3 rayStart;
		// Eye height differs by type: 1.9 units for melee and 1.7 for ranged.
		if (ladType == LADDY_MELEE)
			rayStart = myTransform.position + new Vector3(0, 1.9f, 0);
		else
			rayStart = myTransform.position + new Vector3(0, 1.7f, 0);
		RaycastHit rayHit;
		rayDirection = target.position - rayStart;
		// Uses distanceToPlayer from the current Update, so nothing beyond rayRange (20) is ever
		// seen.
		if (distanceToPlayer > rayRange)
			return false;
		// Within throwDistance the ray ignores the medium, heavy and Ignore Raycast layers, so
		// objects on those layers do not block the view.
		int layerMask = 1 << LayerMask.NameToLayer("medium")
			| 1 << LayerMask.NameToLayer("heavy")
			| 1 << LayerMask.NameToLayer("Ignore Raycast");
		layerMask = ~layerMask;
		if (distanceToPlayer < throwDistance && Physics.Raycast(rayStart, rayDirection, out rayHit, rayRange, layerMask) && rayHit.transform.tag == "Player")
			return true;
		// Within 5 units the player is seen in any direction, but only when an unmasked ray
		// reaches them first.
		if (Physics.Raycast(rayStart, rayDirection, out rayHit) && rayHit.transform.tag == "Player" && distanceToPlayer <= minPlayerDetectDistance)
			return true;
		// Beyond that, the player must lie within 90° of forward and be the first thing the ray
		// hits.
		if (Vector3.Angle(rayDirection, transform.forward) < fieldOfViewRange && Physics.Raycast(rayStart, rayDirection, out rayHit, rayRange))
			return rayHit.transform.tag == "Player";
		return false;
	}

	public virtual void Death()
	{
		// This distance becomes the ragdoll's launch speed: a player 8 units away sends each part
		// off at 8 units per second, directed away from the player along the last view ray.
		float playerDistance = Vector3.Distance(myTransform.position, target.position);
		Rigidbody[] myRB = GetComponentsInChildren<Rigidbody>();
		// Destroy is deferred to the end of the frame, so myTransform and the rigidbodies can
		// still be read below.
		Destroy(gameObject);
		if (dieSound)
			AudioSource.PlayClipAtPoint(dieSound, myTransform.position);
		if (deadReplacement)
		{
			Transform theRagdoll = (Transform)Instantiate(deadReplacement, myTransform.position, myTransform.rotation);
			Rigidbody[] otherRB = theRagdoll.GetComponentsInChildren<Rigidbody>();
			for (int x = 0; x < otherRB.Length; x++)
			{
				// The ragdoll's x-th body takes the pose of this object's (x+1)-th body, so the
				// first rigidbody found here is skipped.
				otherRB[x].transform.position = myRB[x + 1].transform.position;
				otherRB[x].transform.rotation = myRB[x + 1].transform.rotation;
				if (otherRB[x] != null)
					otherRB[x].AddForce(rayDirection.normalized * -playerDistance, ForceMode.VelocityChange);
			}
		}
	}

	public virtual void OnDrawGizmos()
	{
		// In the Scene view, draws the forward view ray at rayRange and a short backward line of
		// length minPlayerDetectDistance.
		if (ladType == LADDY_MELEE)
		{
			Gizmos.color = Color.magenta;
			Gizmos.DrawRay(transform.position + new Vector3(0, 1.9f, 0), transform.forward * rayRange);
			Gizmos.color = Color.yellow;
			Gizmos.DrawRay(transform.position + new Vector3(0, 1.9f, 0), transform.forward * -minPlayerDetectDistance);
		}
		else
		{
			Gizmos.color = Color.magenta;
			Gizmos.DrawRay(transform.position + new Vector3(0, 0.7f, 0), transform.forward * rayRange);
			Gizmos.color = Color.yellow;
			Gizmos.DrawRay(transform.position + new Vector3(0, 0.7f, 0), transform.forward * -minPlayerDetectDistance);
		}
	}

	public virtual void ThrowBullet()
	{
		// Picks one prefab at random (Range excludes bullet.Length) and pushes it forward, with
		// throwSpeed as the force.
		projectile = UnityEngine.Random.Range(0, bullet.Length);
		GameObject thrownProj = (GameObject)Instantiate(bullet[projectile], bulletSpawn.transform.position, bulletSpawn.transform.rotation);
		thrownProj.rigidbody.AddForce(thrownProj.transform.forward * throwSpeed);
	}
}
