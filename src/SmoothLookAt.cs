/*
 * Each late update, turns this object toward the shared static target by a fraction of 6 ×
 * deltaTime, but only while a target is set.
 */
using UnityEngine;

public class SmoothLookAt : MonoBehaviour {

	[System.NonSerialized]
	public static Transform target;

	void LateUpdate () {
		if (target)
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(target.position - transform.position), 6 * Time.deltaTime);
	}
}
