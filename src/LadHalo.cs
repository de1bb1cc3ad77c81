/*
 * Keeps the object facing the MainCamera-tagged object, then turns it 90° about its own Y axis so
 * its side faces the camera.
 */
using System;
using UnityEngine;

[System.Serializable]
public class LadHalo : MonoBehaviour
{
	private GameObject player;

	public float angleBetween;

	public virtual void Start()
	{
		player = GameObject.FindWithTag("MainCamera");
	}

	public virtual void Update()
	{
		transform.LookAt(player.transform);
		transform.Rotate(0, 90, 0, Space.Self);
	}
}
