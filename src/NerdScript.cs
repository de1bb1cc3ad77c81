/*
 * Simulates a bullied character that waits for rescue and then runs to a bus. Update picks one
 * state per frame in a fixed priority: giveUp, then runningToBus, then not rescued, then rescued.
 * While not rescued, it cowers as long as a line-of-sight check finds an object tagged "Laddy",
 * then turns to wave at the player. When the player comes within 2 units, it plays queued
 * reactions, adds 100 health and, once those animations end, asks the Seeker for a path to the
 * bus. OnPathComplete stores that path, and FixedUpdate walks it until the character is within 8
 * units of the bus and is destroyed.
 */
using UnityEngine;
using Pathfinding;

[System.Serializable]
public class NerdScript : MonoBehaviour
{
	private int rayRange = 50;
	public bool bulliesInRoom;
	public bool rescued;
	public bool runningToBus;
	public bool cutscene;
	private Transform target;
	private Transform myTransform;
	public Vector3 busTarget;
	private Seeker seeker;
	private CharacterController controller;
	private Path path;
	private float nextWaypointDistance;
	private int currentWaypoint;
	public float speed = 10;
	public int rotationSpeed = 5;
	private float delay = 0.3f;
	private float lastTime;
	public bool giveUp;
	private int hits;
	
	public AudioClip[] annoyed;
	public AudioClip[] bullied;
	public AudioClip[] shrug;
	public AudioClip[] thanks;
	public AudioClip[] wave;
	
	public float bulliedTime;
	public float lastBullied;
	
	public float waveTime;
	public float lastWave;
	
	public int booleanCount;
		
	// Use this for initialization
	void Start ()
	{
		//get components
		myTransform = transform;
		
		//in cutscene, dont set to true, quick fix, actual fix is to set values in cs
		if(!cutscene)
			bulliesInRoom = true;
		
		//find objects
		target = GameObject.FindWithTag("Player").transform;
		busTarget = GameObject.FindWithTag("Bus").transform.position;
		
		rescued = false;
		runningToBus = false;
		nextWaypointDistance = 1.45f;
		
		// Random.Range with ints excludes its upper bound, so the first bullied cooldown is 5 to 8
		// seconds and the first wave cooldown is 4 to 6 seconds.
		bulliedTime = 3 + Random.Range(2,6);
		waveTime = 3 + Random.Range(1,4);
		
		//get path components
		seeker = (Seeker)gameObject.GetComponent(typeof(Seeker));
		controller = (CharacterController)gameObject.GetComponent(typeof(CharacterController));
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(!giveUp)
		{
			if(runningToBus)
			{
				animation.CrossFade("run");
				if(Vector3.Distance(myTransform.position, busTarget) < 8)
				{
					Destroy(gameObject);
		
				}
			}
			else if(!rescued)
			{
				// The field bulliesInRoom is only set true in Start, so once it is cleared the
				// character never goes back to cowering, even if the raycast sees a Laddy again.
				if(BulliesInRoom() && bulliesInRoom)
				{
					animation.CrossFade("bullied1");
					//if player within distance and time past threshold, play bullied sound
					if(Vector3.Distance(target.position, myTransform.position) < 30 && Time.time - lastBullied > bulliedTime)
					{
						lastBullied = Time.time;
						
						float result = Random.value;
						
						if(result < 0.4f)
						{
							// When a line plays, the next cooldown is re-rolled to 5 to 16
							// seconds; 60% of eligible checks stay silent but still restart the
							// timer.
							bulliedTime = 3 + Random.Range(2,14);
							audio.clip = bullied[Random.Range(0,bullied.Length)];
							audio.Play();
						}
				}
				}
				else if(bulliesInRoom)
				{
					// This branch runs only once, on the first frame with no Laddy in sight,
					// because it clears the flag that lets it run.
					bulliesInRoom = false;
					animation.CrossFade("waving");
					transform.LookAt(target.transform);
				}
				else
				{
					
					if(Time.time - lastWave > waveTime)
					{
						lastWave = Time.time;
						
						// Later wave cooldowns are 5 to 7 seconds.
						waveTime = 3 + Random.Range(2,5);
						
						
						audio.clip = wave[Random.Range(0,wave.Length)];
						audio.Play();
						
					}
					
					RotateToPlayer();
					
					if(Vector3.Distance(target.transform.position, myTransform.position) < 2)
					{
						// Setting rescued keeps this block from running again, so the health bonus
						// is granted only once.
						rescued = true;
						//show thanks reaction
						animation.Stop();
						animation["thanks"].wrapMode = WrapMode.Once;
						animation["shrug"].wrapMode = WrapMode.Once;
						animation["annoyed"].wrapMode = WrapMode.Once;
						
						//always says thanks then shrugs then looks annoyed
						animation.CrossFadeQueued("thanks");
						animation.CrossFadeQueued("shrug");
						animation.CrossFadeQueued("annoyed");
						
						PlayerHealth.originalHealth += 100;
					}
				}
			}
			else //he's been rescued
			{
				
				
				//once the reaction has finished, run to the bus
				//diplaying a helpful message to direct him towards the bus
				if(!animation.isPlaying)
				{
					PlayerHealth.displayText = true;
					// Setting runningToBus sends the next Update into the first branch, so the
					// path is requested only once.
					runningToBus = true;
					rigidbody.isKinematic = false;
					
					
					seeker.StartPath (myTransform.position, busTarget, OnPathComplete);
				}
				else RotateToPlayer();
					
				
				
			}
			
			// Each time the audio source goes quiet after the rescue, the next clip in the thanks,
			// shrug, annoyed sequence plays; after three clips booleanCount is 3 and this stops.
			if(rescued && !audio.isPlaying && booleanCount < 3)
			{
				if(booleanCount == 0)
				{
					audio.clip = thanks[Random.Range(0,thanks.Length)];
					audio.Play();
				}
				else if(booleanCount == 1)
				{
					audio.clip = shrug[Random.Range(0,shrug.Length)];
					audio.Play();
				}
				else if(booleanCount == 2)
				{
					audio.clip = annoyed[Random.Range(0,annoyed.Length)];
					audio.Play();
				}
				
				booleanCount++;	
			}
		}
		else
		{
			//crash and play trip anim
			//stop and disable bits
			animation.CrossFade("trip");
			rigidbody.isKinematic = true;
		}
	}
	
	void RotateToPlayer()
	{
		myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(target.position - myTransform.position), rotationSpeed*Time.deltaTime);		
	}
	
	bool BulliesInRoom()
	{
		bool inRoom = false;
		
		GameObject[] laddies;
		
		RaycastHit hit = new RaycastHit();
		Vector3 rayStart = myTransform.position + new Vector3(0,1,0);
		// Four layers are combined into one mask and then inverted, so the ray passes through
		// those layers and can hit anything else.
		int layerMask = 1<<LayerMask.NameToLayer("medium") | 1<<LayerMask.NameToLayer("heavy") | 1<<LayerMask.NameToLayer("Ignore Raycast") | 1<<LayerMask.NameToLayer("Door");
		layerMask = ~layerMask;
		
		laddies = GameObject.FindGameObjectsWithTag("Laddy");
		
		foreach (GameObject laddy in laddies)
		{
			Vector3 laddyPos = laddy.transform.position;
			
			
			// Only Laddies within 50 units are tested; the ray starts 1 unit above the character's
			// position.
			if (Vector3.Distance(laddyPos, myTransform.position) < rayRange)
			{
				Vector3 toLaddy = laddyPos - rayStart;
			
				if (Physics.Raycast(rayStart, toLaddy, out hit, rayRange, layerMask))
				{

					// The first thing the ray hits must itself be a Laddy, so a wall or another
					// object in between hides it.
					if(hit.transform.tag == "Laddy")
					{	
						inRoom = true;
						break;
					}

				}
			}
		}
		
		return inRoom;
		
	}
	
		//called when seeker returns a path
		public void OnPathComplete (Path p)
		{
			Debug.Log ("Yey, we got a path back. Did it have an error? "+p.error);
			if (!p.error) {
				path = p;
				//Reset the waypoint counter
				currentWaypoint = 0;
			}
		}
		
			
		public void FixedUpdate ()
		{
			if (path == null) {
				//We have no path to move after yet
				return;
			}
			
			
			// Movement stops at the last waypoint; despawning at the bus is handled by the
			// distance check in Update.
			if (currentWaypoint >= path.vectorPath.Length) {
				Debug.Log ("End Of Path Reached");
				return;
			}
			
			if(!giveUp)
			{
				Vector3 dir = (path.vectorPath[currentWaypoint] - myTransform.position).normalized;
				
				myTransform.rotation = Quaternion.LookRotation(dir);
			
				myTransform.position = myTransform.position + dir * speed * Time.deltaTime;
				
				// The rotation is reduced to yaw only, so the character stays upright when a
				// waypoint is higher or lower than its position.
				myTransform.eulerAngles = new Vector3(0,this.transform.eulerAngles.y,0);
				
				
				
				if (Vector3.Distance (transform.position,path.vectorPath[currentWaypoint]) < nextWaypointDistance)
				{
					currentWaypoint++;
					lastTime = Time.time;
				}
				//skip the waypoint if it takes too long to reach
				if (Time.time - lastTime > delay)
				{
					currentWaypoint++;
					lastTime = Time.time;
				}
			}
		}
}
