/*
 * Checks the render helpers in a reset scene: each test builds objects, moves the camera, player
 * or object, runs a frame, then reads the mesh, renderer state, cull distances or facing the
 * scripts left.
 */
using UnityEngine;
using Xunit;

// the render helpers
public class RenderTests : SceneTest
{
	[Fact]
	public void LodPicksTheMeshByDistanceAndHidesPast60()
	{
		// The barrel at z 5 lies 5, 15, 75 and 25 units from the camera positions below, so the
		// test walks the 10, 20 and 40 thresholds and a hidden case.
		GameObject cam = Scene.Make("Main Camera", Vector3.zero, "MainCamera");
		GameObject barrel = Scene.Make("barrel", new Vector3(0, 0, 5));
		barrel.With<Renderer>();
		MeshFilter filter = barrel.With<MeshFilter>();
		LODScript lod = barrel.With<LODScript>();
		lod.meshGroup = new[] { new Mesh(), new Mesh(), new Mesh() };
		lod.scaleDist = new float[] { 10, 20, 40 };
		Host.Frame();
		Assert.Same(lod.meshGroup[0], filter.mesh);
		cam.transform.position = new Vector3(0, 0, -10);
		Host.Frame();
		Assert.Same(lod.meshGroup[1], filter.mesh);
		cam.transform.position = new Vector3(0, 0, -70);
		Host.Frame();
		Assert.False(barrel.renderer.enabled);
		// At 25 units, between 20 and 40, the barrel must show again with the third mesh, so
		// hiding is undone when the camera returns.
		cam.transform.position = new Vector3(0, 0, -20);
		Host.Frame();
		Assert.True(barrel.renderer.enabled);
		Assert.Same(lod.meshGroup[2], filter.mesh);
	}

	[Fact]
	public void CharacterIsHiddenFrom30()
	{
		Scene.Make("player", Vector3.zero, "Player");
		GameObject lad = Scene.Make("lad", new Vector3(0, 0, 29));
		SkinnedMeshRenderer mesh = Scene.Make("mesh", new Vector3(0, 0, 29), parent: lad).With<SkinnedMeshRenderer>();
		lad.With<LODCharScript>();
		Host.Frame();
		Assert.True(mesh.enabled);
		lad.transform.position = new Vector3(0, 0, 30);
		Host.Frame();
		Assert.False(mesh.enabled);
	}

	[Fact]
	public void CullDistancesAreSetByLayer()
	{
		Camera cam = Scene.Make("cam", Vector3.zero).With<Camera>();
		cam.gameObject.With<CameraCulling>();
		Host.Frame();
		// Layer 12 expects 0, which Unity reads as using the camera's far clip plane.
		Assert.Equal(new float[] { 24, 30, 0, 50, 25 }, new[] { cam.layerCullDistances[10], cam.layerCullDistances[11], cam.layerCullDistances[12], cam.layerCullDistances[13], cam.layerCullDistances[14] });
	}

	[Fact]
	public void HaloTurnsItsSideToTheCamera()
	{
		// The camera lies on +z, so a forward of +x turns the halo's side, not its face, toward
		// it.
		Scene.Make("Main Camera", new Vector3(0, 0, 10), "MainCamera");
		GameObject halo = Scene.Make("halo", Vector3.zero);
		halo.With<LadHalo>();
		Host.Frame();
		Assert.Equal(new Vector3(1, 0, 0), halo.transform.forward);
	}
}
