/*
 * Drives a melee enemy that spots the player, runs at them, charges in a straight line to where
 * the player stood, tires, and reacts to taunts and pushes. Update is a per-frame state machine
 * over the flags running, tired, targetReached, contCharging, hitPlayer and taunt, with startTime
 * as the one clock for the run, charge and rest phases. CanSeePlayer reads distanceToPlayer, which
 * Update refreshes just before calling it. It also stores rayDirection, which Death uses to throw
 * the ragdoll.
 */
using System;
using UnityEngine;

[Serializable]
public class Meathead : MonoBehaviour
{
    private Transform target;
    public int moveSpeed = 8;
    public int sprintSpeed = 12;
    public int rotationSpeed = 3;
    public int health = 2000;
    [NonSerialized]
    public static int dmgToLose;

    private Transform myTransform;
    private bool running;
    private bool tired;
    private bool playerDetected;
    private bool targetReached;
    private bool contCharging;
    private bool hitPlayer;
    private bool taunt;
    public bool special;
    public bool pushed;
    private float startTime;
    private int restSeconds;
    private int roundedRestSeconds;
    private int tauntTime;
    private float lastTaunt;

    public AudioClip dieSound;
    public Transform deadReplacement;
    public AudioClip[] die;
    public AudioClip[] hit;
    public AudioClip[] hitLad;
    public AudioClip[] roar;
    public AudioClip[] taunts;
    private float fieldOfViewRange = 90;
    private float minPlayerDetectDistance = 5;
    private float rayRange = 25;
    private Vector3 rayDirection = Vector3.zero;
    private float distanceToPlayer;
    private Vector3 directTarget = Vector3.zero;

    public void Awake()
    {
        myTransform = transform;

        running = false;
        tired = false;
        targetReached = false;
        contCharging = false;
        // Health is set here to 500, or to 10 for a special enemy, replacing whatever the field
        // initializer or inspector held.
        health = 500;
        if (special == true)
            health = 10;
    }

    public void Start()
    {
        // FindWithTag returns null when nothing has the Player tag, so the scene must contain one
        // when this runs.
        target = GameObject.FindWithTag("Player").transform;
        playerDetected = false;
        tauntTime = 3 + UnityEngine.Random.Range(2, 15);
        // Higher layers override lower ones, so hit reactions (3) sit over the charge (2), and
        // taunts and the pushed pose (5) sit over both.
        animation["hitPlayer"].layer = 3;
        animation["hitWall"].layer = 3;
        animation["charge"].layer = 2;
        animation["taunt1"].layer = 5;
        animation["taunt2"].layer = 5;
        animation["pushed"].layer = 5;
    }

    public void Update()
    {
        // Destroy inside Death takes effect only at the end of the frame, so the rest of Update
        // still runs once after this.
        if (health <= 0)
            Death();

        // The flag is cleared at the end of this branch, so it must be set again each frame for
        // the enemy to keep losing 2 health and drifting forward at half a unit per second while
        // turning to the player.
        if (pushed)
        {
            animation.CrossFade("pushed");
            health -= 2;
            myTransform.rotation = Quaternion.Slerp(
              myTransform.rotation, Quaternion.LookRotation(target.position - myTransform.position),
              rotationSpeed * Time.deltaTime
            );
            myTransform.position += myTransform.forward * .5f * Time.deltaTime;
            pushed = false;
        }
        else
        {
            // Stop with no argument stops every clip; the branches below start the next one.
            if (animation.IsPlaying("pushed"))
                animation.Stop();

            if (hitPlayer)
            {
                // One of two taunts is picked with equal odds; taunt then holds until both clips
                // have finished, which clears hitPlayer and returns control to the chase logic.
                if (taunt == false)
                {
                    if (UnityEngine.Random.value <= 0.5f)
                    {
                        animation.CrossFade("taunt1");
                        taunt = true;
                    }
                    else
                    {
                        animation.CrossFade("taunt2");
                        taunt = true;
                    }
                }
                else
                {
                    if (!animation.IsPlaying("taunt1") && !animation.IsPlaying("taunt2"))
                    {
                        taunt = false;
                        hitPlayer = false;
                    }
                }
            }
            else
            {
                // Arriving within 1 unit of the charge spot ends the aimed charge once. If over 3
                // seconds have passed since the run began, the enemy tires at once. Otherwise it
                // keeps going straight until the window closes: a run starting at t=10 that
                // reaches the spot at t=12 keeps charging until t=13.
                if (Vector3.Distance(directTarget, myTransform.position) < 1 && !targetReached)
                {
                    targetReached = true;
                    if (Time.time - startTime > 3)
                    {
                        running = false;
                        tired = true;
                        animation.CrossFade("tired");
                    }
                    else
                        contCharging = true;
                }

                distanceToPlayer = Vector3.Distance(transform.position, target.position);
                // Vector3.zero marks no charge spot. While a spot is set and not reached, the
                // enemy faces it and moves at sprintSpeed, ignoring where the player is now.
                if (directTarget != Vector3.zero && !targetReached)
                {
                    myTransform.rotation = Quaternion.LookRotation(directTarget - myTransform.position);
                    myTransform.position += myTransform.forward * sprintSpeed * Time.deltaTime;
                    animation.Blend("charge", 1, 0.2f);
                }
                else if (contCharging)
                {
                    if (Time.time - startTime > 3)
                    {
                        running = false;
                        tired = true;
                        contCharging = false;
                        animation.Blend("charge", 0, 0.3f);
                    }
                    else
                    {
                        myTransform.position += myTransform.forward * sprintSpeed * Time.deltaTime;
                        animation.Blend("charge", 1, 0.2f);
                    }
                }
                else if (CanSeePlayer())
                {
                    // Once set, playerDetected stays true, so CanSeePlayer keeps reporting the
                    // player within 15 units and the enemy keeps turning toward them when unseen.
                    playerDetected = true;
                    if (!running && !tired)
                    {
                        running = true;
                        startTime = Time.time;
                    }

                    if (running)
                    {
                        // After 3 seconds of running the enemy tires, and startTime is reset to
                        // time the 5-second rest.
                        if (Time.time - startTime > 3)
                        {
                            running = false;
                            startTime = Time.time;
                            tired = true;
                            animation.CrossFade("tired");
                            animation.Blend("run", 0, 0.2f);
                        }
                        else if (
                          distanceToPlayer < 10
                        )
                        {
                            // Within 10 units the enemy roars and fixes the player's current
                            // position as the charge spot. The spot is taken only once, so later
                            // frames do not steer the charge.
                            audio.clip = roar[UnityEngine.Random.Range(0, roar.Length)];
                            audio.Play();
                            if (directTarget == Vector3.zero)
                                directTarget = target.position;
                        }

                        else
                        {
                            myTransform.rotation = Quaternion.Slerp(
                              myTransform.rotation,
                              Quaternion.LookRotation(target.position - myTransform.position),
                              rotationSpeed * Time.deltaTime
                            );

                            myTransform.position += myTransform.forward * moveSpeed * Time.deltaTime;
                            animation.CrossFade("run");
                        }
                    }

                    if (tired)
                    {
                        // After 5 seconds of rest all charge state is cleared and a new run
                        // starts. The cycle is therefore 3 seconds of running and charging, then 5
                        // of rest, during which the enemy only turns.
                        if (Time.time - startTime > 5)
                        {
                            tired = false;
                            startTime = Time.time;
                            running = true;
                            targetReached = false;
                            directTarget = Vector3.zero;
                            animation.Blend("charge", 0, 0.3f);
                            animation.Blend("run", 0, 0.2f);
                        }

                        myTransform.rotation = Quaternion.Slerp(
                          myTransform.rotation,
                          Quaternion.LookRotation(target.position - myTransform.position),
                          rotationSpeed * Time.deltaTime
                        );
                        animation.CrossFade("tired");
                        animation.Blend("run", 0, 0.2f);
                    }
                }
                else
                {
                    running = false;
                    tired = false;

                    animation.Blend("tired", 0, 0.3f);
                    if (playerDetected)
                        myTransform.rotation = Quaternion.Slerp(
                           myTransform.rotation,
                           Quaternion.LookRotation(target.position - myTransform.position),
                           rotationSpeed * Time.deltaTime
                         );

                    animation.CrossFade("idle");
                }
            }

            if (
              animation.IsPlaying("taunt1") ||
              animation.IsPlaying("taunt2")
            )
            {
                running = false;
                contCharging = false;
            }
        }

        // Pitch and roll are zeroed so the body stays upright whatever the steps above did.
        myTransform.eulerAngles = new Vector3(0, myTransform.eulerAngles.y, 0);
    }

    /// <summary>
    /// True in three cases. An unmasked ray first hits the player within minPlayerDetectDistance
    /// (5). Or the player was seen before and is under 15 units away. Or the player lies within 90
    /// degrees of forward, a 180-degree cone, and a ray of up to 25 units that skips four named
    /// layers first hits the player.
    /// </summary>
    public bool CanSeePlayer()
    {
        var hit = new RaycastHit();
        rayDirection = target.position - myTransform.position;

        if (Physics.Raycast(myTransform.position, rayDirection, out hit) && hit.transform.tag == "Player" && distanceToPlayer <= minPlayerDetectDistance)
            return true;

        else if (playerDetected && distanceToPlayer < 15)
            return true;
        else
        {
            // Layers the sight ray passes through; inverting the mask turns it into the layers the
            // ray may hit.
            int mask = 1 << LayerMask.NameToLayer("medium")
                                        | 1 << LayerMask.NameToLayer("heavy")
                                        | 1 << LayerMask.NameToLayer("Laddy")
                                        | 1 << LayerMask.NameToLayer("Ignore Raycast");
            mask = ~mask;
            if (Vector3.Angle(rayDirection, myTransform.forward) < fieldOfViewRange &&
              Physics.Raycast(myTransform.position, rayDirection, out hit, rayRange, mask)
            )
            {
                if (hit.transform.tag == "Player")
                    return true;
                else return false;
            }
            else return false;
        }
    }

    public void Death()
    {
        Rigidbody[] rigidbodies = GetComponentsInChildren<Rigidbody>();

        audio.clip = die[UnityEngine.Random.Range(0, die.Length)];
        // Played from the spot, as this object and its audio source go at the end of the frame.
        AudioSource.PlayClipAtPoint(audio.clip, myTransform.position);

        // The transform and the bodies gathered above stay readable below, since destruction is
        // deferred to the end of the frame.
        Destroy(gameObject);

        if (deadReplacement)
        {
            var clone = (Transform)Instantiate(deadReplacement, myTransform.position, myTransform.rotation);
            Rigidbody[] newRagdoll = clone.GetComponentsInChildren<Rigidbody>();
            for (int i = 0; i < newRagdoll.Length; i++)
            {
                // The replacement's body i takes the pose of live body i + 1, so the first live
                // rigidbody found has no counterpart. Each part then gets an instant 10 units per
                // second away from the player, opposite rayDirection.
                newRagdoll[i].transform.position = rigidbodies[i + 1].transform.position;
                newRagdoll[i].transform.rotation = rigidbodies[i + 1].transform.rotation;
                if (newRagdoll[i] != null)
                    newRagdoll[i].AddForce(rayDirection.normalized * -10, ForceMode.VelocityChange);
            }
        }
    }

    public void OnDrawGizmos()
    {
        Gizmos.color = Color.magenta;
        Gizmos.DrawRay(transform.position, transform.forward * rayRange);

        Gizmos.color = Color.yellow;
        Gizmos.DrawRay(transform.position, transform.forward * -minPlayerDetectDistance);
    }
}
