/*
 * Plays a slow-motion view of an enemy ragdoll: for slowMoTime seconds of scaled game time it runs
 * at half speed, with the camera on the ragdoll, mouse look off and 200 solver iterations. Then
 * speed climbs back and those settings are restored.
 */
using System;
using UnityEngine;

[Serializable]
public class MeatheadSlowMo : MonoBehaviour
{
    public float slowMoTime = 2;
    public float startTime;
    public bool done;
    public GameObject player;
    public Transform ragdoll;
    public bool complete;
    public GameObject camera;

    public void Start()
    {
        player = GameObject.FindWithTag("Player");
        SmoothLookAt.target = ragdoll;
        ((MouseLookScript)player.GetComponentInChildren(typeof(MouseLookScript))).mouseEnabled = false;
        startTime = Time.time;
        Physics.solverIterationCount = 200;
    }

    public void LateUpdate()
    {
        if (!complete)
            if (Time.time - startTime < slowMoTime)
                Time.timeScale = .5f;
            else
            if (Time.timeScale < 1 && !done)
                Time.timeScale += 0.01f;
            else
            {
                done = true;
                Time.timeScale = 1;
                Physics.solverIterationCount = 50;
                SmoothLookAt.target = null;
                ((MouseLookScript)player.GetComponentInChildren(typeof(MouseLookScript))).mouseEnabled = true;
                complete = true;
            }
    }
}
