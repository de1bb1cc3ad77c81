/*
 * Feeds fixed mouse axes to the first-person look and checks its yaw rate and pitch clamp.
 */
using UnityEngine;
using Xunit;

// the mouse look
public class CameraTests : SceneTest
{
	[Fact]
	public void FpsLookTurnsTheCameraAndStopsPitchAt90()
	{
		GameObject cam = Scene.Make("cam", Vector3.zero);
		cam.With<Camera>();
		cam.With<MouseLookScriptFPS>();
		Host.SetAxis("Mouse X", 1);
		Host.Run(0.5f);
		// Mouse X at 1 for 0.5 s must give 45 to 50 degrees, about 90 to 100 degrees a second.
		Assert.InRange(cam.transform.eulerAngles.y, 45, 50);
		Host.SetAxis("Mouse X", 0);
		Host.SetAxis("Mouse Y", -10);
		Host.Run(1);
		// A Mouse Y of -10 held for a full second would overshoot, so this window checks that
		// pitch stops at 90.
		Assert.InRange(cam.transform.eulerAngles.x, 89.9f, 90.1f);
	}
}
