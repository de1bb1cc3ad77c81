using UnityEngine;

public class MouseLookScriptFPS : MonoBehaviour
{
	// THIS IS THE PLAYER VERSION.  Not an FPS version, but a port
	//of a script used to produce FRV in an FPS.
	
	//This script will produce rotations on the main camera similar to first person shooters
	//It also has features to make rotations smooth over time
	//(meaning it is even less accurate, in theory)
	//It also has a class to accomodate for player zoom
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
	
	public void Update ()
	{
		//ZOOM
		if(currentAimRatio == 1)
			ratioZoom = Mathf.SmoothDamp(ratioZoom, 1.0f, ref ratioZoomV, zoomSpeed);
		else
			ratioZoom = Mathf.SmoothDamp(ratioZoom, 0.0f, ref ratioZoomV, zoomSpeed);


		//LOOK
		camera.fieldOfView = Mathf.Lerp(currentTargetCameraAngle, defaultCameraAngle, ratioZoom);
		//Gets figures for X and Y axis look
		yRotation += Input.GetAxis("Mouse X") * lookSensitivity * currentAimRatio;
		xRotation -= Input.GetAxis("Mouse Y") * lookSensitivity * currentAimRatio;
		xRotation = Mathf.Clamp(xRotation, -90.0f, 90.0f);
		currentXRotation = Mathf.SmoothDamp(currentXRotation, xRotation, ref xRotationV, lookSmoothDamp);
		currentYRotation = Mathf.SmoothDamp(currentYRotation, yRotation, ref yRotationV, lookSmoothDamp);
		//Set current rotation for camera like a FPS
		transform.rotation = Quaternion.Euler(currentXRotation, currentYRotation, 0.0f);
		
	}
}
