using UnityEngine;

public class Boss : MonoBehaviour {
	
	Transform myTransform;
	Transform target;
	Vector3 rayDirection = Vector3.zero;
	
	float distanceToPlayer;
	float fieldOfViewRange = 68;
	float minPlayerDetectDistance = 5;
	float rayRange = 25;

	public int sprintSpeed = 7, backSpeed = 10;
	bool tired, charging, dead;
	float tiredTime;
	public bool pushed;
	public Material material;
	
	//variables that determine what the boss is doing
	[System.NonSerialized]
	public static bool begin = false, defeated = false;
	bool playerSeen = false;

	float slowMoTime = 0.5f, lastSlowMo;
	bool slowMoDone = false;
	public AudioClip taunt, die;
	public AudioClip[] roars;
	
	// Use this for initialization
	public virtual void Start () {
		//boss' animation playback settings
		animation ["pushed"].layer = 9;
		animation ["taunt1"].layer = 8;
		animation ["taunt2"].layer = 8;
		animation ["tired"].layer = 9;
		animation ["lose"].layer = 11;
		myTransform = transform;
		target = GameObject.FindWithTag("Player").transform;
		begin = false;
		slowMoDone = false;
		defeated = false;
		dead = false;
		playerSeen = false;
	}
	
	// Update is called once per frame
	public virtual void Update () {
		//detaches the rigidbody from its parent
		rigidbody.transform.parent = null;

		if (!dead) {
			if(charging){ //when the boss is charging towards the player
				myTransform.position += myTransform.forward*sprintSpeed*Time.deltaTime;

				animation.Blend("charge",1,.2f);
				
				if(!audio.isPlaying && Random.value < .01f){
					audio.clip = roars[Random.Range(0,roars.Length)];
					audio.Play();
				}

			} else if (tired) { //when player has dodged the boss
				
				animation.CrossFade("tired");
				
				if(Time.time - tiredTime > 2.5f){ //boss is no longer tired
					tired = false;
					charging = true;
				}
				
			} else if(playerSeen) {
				if(!audio.isPlaying && Random.value < .05f){
					audio.clip = taunt;
					audio.Play(44100);
				}
				myTransform.position += myTransform.forward*sprintSpeed*Time.deltaTime;
				animation.Blend("charge",1,.2f);
				charging = true;
				
			} else if (!playerSeen && CanSeePlayer()) { //reveals boss
				playerSeen = true;
				begin = true;
			}
		} else if(dead && playerSeen){
             //slow down when defeated
			if (!slowMoDone && (Time.time - lastSlowMo) > slowMoTime){
				Time.timeScale += .01f;
			} else if (!slowMoDone){
				Time.timeScale = .2f;
			}
			
			if(Time.timeScale > 1){
				Time.timeScale = 1;
				slowMoDone = true;
				PlayerHealth.showInstruct = 5;
				Destroy(gameObject, 2);
				PlayerMovementScript.ShowCredits();
			}
		}
		
		
	}
	
	public virtual void LateUpdate ()
	{
	}
	
	//sees if the boss can see the player
	public virtual bool CanSeePlayer(){
		RaycastHit hit = new RaycastHit();

		rayDirection = target.position - myTransform.position;
		distanceToPlayer = rayDirection.magnitude;

		if((Physics.Raycast (myTransform.position, rayDirection, out hit) && hit.transform.tag == "Player" && distanceToPlayer <= minPlayerDetectDistance)
						   || ((Vector3.Angle (rayDirection, myTransform.forward) < fieldOfViewRange) && Physics.Raycast(myTransform.position, rayDirection, out hit, rayRange) && hit.transform.tag == "Player")){
			return true;
		} else {
			return false;
		}
			
	}

	//collisions with the boss
	public virtual void OnCollisionEnter(Collision collision)
	{
		//was evaded, tired state
		if (collision.gameObject.tag == "Player") {
			animation.CrossFade("taunt2");
			charging = false;
			tired = true;
			tiredTime = Time.time;
		}
		
		//collides with boss barrier to kill him, slow down time
		if (collision.gameObject.tag == "BossBarrier"){
			animation.Stop();
			Time.timeScale = .2f;
			animation.CrossFade("lose");
		
			charging = false;
			tired = false;
			dead = true;
			defeated = true;
			
			myTransform.position -= myTransform.forward*150*Time.deltaTime;
			Destroy(collision.gameObject);
			lastSlowMo = Time.time;
			
			audio.Stop();
			audio.clip = die;
			audio.Play();
		}

	}
	
	public virtual void GetPushed(float amount, float max)
	{
		float percent = amount / max;
		if (percent>=.7f)
			myTransform.position -= myTransform.forward*sprintSpeed*(percent+0.35f)*Time.deltaTime;
		else if (percent>=.5f)
			myTransform.position -= myTransform.forward*sprintSpeed*(percent+0.1f)*Time.deltaTime;
		animation.CrossFade("pushed");
	}
}
