using UnityEngine;

public class MouseLookScript : MonoBehaviour
{
	// THIS IS THE PORT OF MouseLookScriptFPV with minor adjustments for
	//planetary rugby.
	
	//This script will produce rotations on the main camera similar to first person shooters
	//It also has features to make rotations smooth over time
	//(meaning it is even less accurate, in theory)
	//It also has a class to accomodate for player zoom
	
	//for rugby, this will limit pitch to 90 degrees
	public float lookSensitivity = 2f;
	[HideInInspector]
	public float yRotation;
	[HideInInspector]
	public float xRotation;
	[HideInInspector]
	public float currentXRotation;
	[HideInInspector]
	public float currentYRotation;
	[HideInInspector]
	public float yRotationV;
	[HideInInspector]
	public float xRotationV;
	public float lookSmoothDamp = 0.025f;
	
	[HideInInspector]
	public float currentAimRatio = 1f;
	public float defaultCameraAngle = 60f;
	public float currentTargetCameraAngle = 60f;
	
	public float ratioZoom = 1f;
	public float ratioZoomV;
	public float zoomSpeed = 0.05f;
	
	//designate transforms to have players holding the ball at ~45 degrees
	//instead of 90.
	public Transform joint1;
	public Transform joint2;
	public GameObject player;
	
	public static bool rugbyHit = false;
	
	//trying a second route to limit mouse control
	public bool mouseEnabled = true;
	public bool lookingDown;
	
	private float delay = 0.5f; //very imperfect, but tune to needs
	private float lastTime;
	private bool canStart;
	
	public void Start ()
	{
		currentXRotation = 0.0f;
		currentYRotation = 0.0f;
		lastTime = Time.time;
		canStart = false;
	}
	
	public void LateUpdate ()
	{
		//delay to get around isGrabbing
		if(canStart){
			//ZOOM
			if(currentAimRatio == 1)
				ratioZoom = Mathf.SmoothDamp(ratioZoom, 1.0f, ref ratioZoomV, zoomSpeed);
			else
				ratioZoom = Mathf.SmoothDamp(ratioZoom, 0.0f, ref ratioZoomV, zoomSpeed);
	
	
			//LOOK
			camera.fieldOfView = Mathf.Lerp(currentTargetCameraAngle, defaultCameraAngle, ratioZoom);
			//Gets figures for X and Y axis look ,and dependency on player keeping eyes on ball.
			yRotation += Input.GetAxis("Mouse X") * lookSensitivity * currentAimRatio;
			xRotation -= Input.GetAxis("Mouse Y") * lookSensitivity * currentAimRatio;
			xRotation = Mathf.Clamp(xRotation, -90.0f, 90.0f);
			if(xRotation > 65 && xRotation <= 90)
				lookingDown = true;
			else
				lookingDown = false;
			currentXRotation = Mathf.SmoothDamp(currentXRotation, xRotation, ref xRotationV, lookSmoothDamp);
			currentYRotation = Mathf.SmoothDamp(currentYRotation, yRotation, ref yRotationV, lookSmoothDamp);
			//Set current rotation for camera like a FPS
			
			if(mouseEnabled) {
				joint1.localRotation = Quaternion.Euler(0.0f, 0.0f, -currentXRotation*4/5);
	    		//Joint 2 just moves a bit relative to Joint1, with it's child being the camera
	    		joint2.localRotation = Quaternion.Euler(0.0f, 0.0f, currentXRotation/5);
			}
			
			
			
		}
		else if(Time.time - lastTime > delay)
			canStart = true;
	}

}
