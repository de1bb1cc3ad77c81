/*
 * Runs an opening charge by one enemy. It taunts once, then charges the player in slow motion
 * until something tagged Sphere strikes it. It then plays its lose clip and becomes a ragdoll
 * thrown toward the player. Within this class, health changes only on that collision, and Death
 * restores normal game speed.
 */
using System;
using UnityEngine;

[Serializable]
public class MeatheadStart : MonoBehaviour
{
    private Transform myTransform;
    public int sprintSpeed = 5;
    public int rotationSpeed = 3;
    public float health = 20;
    private bool taunt;
    private Transform target;
    public AudioClip[] taunts;
    public AudioClip[] die;
    public Transform deadReplacement;

    public void Start()
    {
        myTransform = transform;
        target = GameObject.FindWithTag("Player").transform;
        animation["taunt1"].layer = 10;
        taunt = false;
    }

    public void Update()
    {
        myTransform.rotation = Quaternion.Slerp(
           myTransform.rotation, Quaternion.LookRotation(target.position - myTransform.position),
           rotationSpeed * Time.deltaTime
         );

        if (!taunt)
        {
            animation.CrossFade("taunt1");
            audio.clip = taunts[UnityEngine.Random.Range(0, taunts.Length)];
            // The delay counts samples at 44.1 kHz, so the taunt sound starts about one second
            // after the clip.
            audio.Play(44100);
            taunt = true;
        }

        // While the taunt clip plays neither branch runs, so the enemy only turns. Afterwards,
        // each frame of the charge sets PlayerHealth.showInstruct to 4.
        if (health > 0 && !animation.IsPlaying("taunt1"))
        {
            PlayerHealth.showInstruct = 4;
            myTransform.position += myTransform.forward * sprintSpeed * Time.deltaTime;
            animation.CrossFade("charge");
        }
        else if (!animation.IsPlaying("taunt1"))
        {
            animation.CrossFade("lose");
            Death();
        }

        myTransform.eulerAngles = new Vector3(0, myTransform.eulerAngles.y, 0);
    }

    public void LateUpdate()
    {
        // Held at 0.2 on every frame after the taunt unless paused; only Death sets it back to 1.
        if (!PlayerMovementScript.isPaused && !animation.IsPlaying("taunt1"))
            Time.timeScale = .2f;
    }

    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Sphere")
            health = 0;
    }

    public void Death()
    {
        Vector3 toPlayer = target.position - myTransform.position;

        Rigidbody[] rigidbodies = GetComponentsInChildren<Rigidbody>();

        audio.clip = die[UnityEngine.Random.Range(0, die.Length)];
        // Played from the spot, as this object and its audio source go at the end of the frame.
        AudioSource.PlayClipAtPoint(audio.clip, myTransform.position);

        Time.timeScale = 1;
        Destroy(gameObject);

        if (deadReplacement)
        {
            var clone = (Transform)Instantiate(deadReplacement, myTransform.position, myTransform.rotation);
            Rigidbody[] newRagdoll = clone.GetComponentsInChildren<Rigidbody>();
            for (int i = 0; i < newRagdoll.Length; i++)
            {
                newRagdoll[i].transform.position = rigidbodies[i + 1].transform.position;
                newRagdoll[i].transform.rotation = rigidbodies[i + 1].transform.rotation;
                // Each ragdoll part gets 30 units per second toward the player, along the
                // direction taken before Destroy.
                if (newRagdoll[i] != null)
                    newRagdoll[i].AddForce(toPlayer.normalized * 30, ForceMode.VelocityChange);
            }
        }
    }
}
