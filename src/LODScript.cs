using UnityEngine;

public class LODScript : MonoBehaviour {
	//a group of meshes for the object; from bottom scaling up to highest scale
	public Mesh[] meshGroup;
	public Transform target;
	
	//the scaleDistances for how far the objec will get before changing lods, with the before being the first value
	public float[] scaleDist;
	public MeshFilter myMeshFilter;
	private float distanceToPlayer;
	
	// Use this for initialization
	void Start () {
		target = GameObject.FindWithTag("MainCamera").transform;
		myMeshFilter = (MeshFilter) GetComponent(typeof(MeshFilter));
	}
	
	// Update is called once per frame
	void Update () {
		
		distanceToPlayer = Vector3.Distance (transform.position, target.position);
		
		// Re-shows the object within 60 units, whatever scaleDist holds.
		if (distanceToPlayer <= 60){
			this.renderer.enabled = true;
		}
		
		if(distanceToPlayer <= scaleDist[0]){
			myMeshFilter.mesh = meshGroup[0];
		} else if(distanceToPlayer <= scaleDist[1]){
			myMeshFilter.mesh = meshGroup[1];
		} else if(distanceToPlayer <= scaleDist[2]){
			myMeshFilter.mesh = meshGroup[2];
		}else if (distanceToPlayer > 60){
			this.renderer.enabled = false;
		}
	}
}
