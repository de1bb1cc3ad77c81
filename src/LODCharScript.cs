/*
 * Each frame, shows the child skinned mesh only while the Player-tagged object is closer than
 * renderDist units, and hides it at or beyond that distance.
 */
using UnityEngine;

public class LODCharScript : MonoBehaviour {


	public SkinnedMeshRenderer myRenderer;
	public Transform target;
	public int renderDist = 30;
	private float distanceToPlayer;
	
	void Start () {
		myRenderer = (SkinnedMeshRenderer) GetComponentInChildren(typeof(SkinnedMeshRenderer));
		
		target = GameObject.FindWithTag("Player").transform;
	}
	
	void Update () {

		distanceToPlayer = Vector3.Distance (transform.position, target.position);
		
		if(distanceToPlayer < renderDist){
			myRenderer.enabled = true;
		}else{
			myRenderer.enabled = false;
		}
	}
}
