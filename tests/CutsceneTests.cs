using UnityEngine;
using Xunit;

// job 23: cutscenes
public class CutsceneTests
{
	public CutsceneTests() { Scene.Reset(); }

	[Fact]
	public void LoadingScreenLoadsSchoolAfterThreeSeconds()
	{
		Scene.Make("loading", Vector3.zero).With<loading1>();
		Host.Run(2.9f);
		Assert.Empty(Host.loadRequests);
		Host.Run(0.2f);
		Assert.Equal(2, Host.loadRequests[0]);
	}

	[Fact]
	public void CutsceneCameraHidesItself()
	{
		GameObject cam = Scene.Make("cutscene camera", Vector3.zero);
		cam.With<cutsceneCamera>();
		Host.Frame();
		Assert.False(cam.activeSelf);
		Assert.Null(GameObject.Find("cutscene camera"));
	}
}
