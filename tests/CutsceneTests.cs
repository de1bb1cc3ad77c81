/*
 * Builds each cutscene piece on its own and advances run time to check when it fades, draws or
 * asks for the next level. The fade is read from the static PlayerHealth.alpha, not from a
 * component.
 */
using UnityEngine;
using Xunit;

// the cutscenes
public class CutsceneTests : SceneTest
{
	[Fact]
	public void LoadingScreenLoadsSchoolAfterThreeSeconds()
	{
		Scene.Make("loading", Vector3.zero).With<loading1>();
		Host.Run(2.9f);
		Assert.Empty(Host.loadRequests);
		// Nothing is requested at 2.9 s, and by 3.1 s level 2 has been requested.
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
		// GameObject.Find only returns active objects, so deactivating the camera is enough to
		// make it null.
		Assert.Null(GameObject.Find("cutscene camera"));
	}

	static GameObject Actor(string clip, float length)
	{
		GameObject g = Scene.Make("actor", Vector3.zero);
		g.With<Animation>().AddClip(Scene.Anim(clip, length), clip);
		g.With<PlayerHealth>();
		return g;
	}

	[Fact]
	public void FirstCutsceneFadesOutInItsLastSecondAndLoadsTheNextLevel()
	{
		// as the pause menu's level select leaves it: time stopped, instruction 2 and the bus text on
		Time.timeScale = 0;
		PlayerHealth.showInstruct = 2;
		PlayerHealth.displayText = true;
		Host.SetLevel(3, "Dream");
		Actor("Cutscene1", 3).With<PlayerCutscene1>();
		Host.Run(1.9f);
		Assert.Equal(0, PlayerHealth.alpha);
		Assert.Empty(Host.drawn);
		Host.Run(0.7f);
		// The 3 s clip keeps alpha at 0 until 1.9 s and is near 0.6 at 2.6 s, even though
		// timeScale starts at 0.
		Assert.InRange(PlayerHealth.alpha, 0.5f, 0.7f);
		Assert.Empty(Host.loadRequests);
		Host.Run(0.2f);
		// Level 3 leads to a request for level 4 between 2.6 s and 2.8 s.
		Assert.Equal(4, Host.loadRequests[0]);
	}

	[Fact]
	public void SecondCutsceneStartsDarkFadesInThenOutAndLoadsTheNextLevel()
	{
		Host.SetLevel(6, "Cutscene2");
		Actor("Cutscene2", 5).With<PlayerCutscene2>();
		Host.Frame();
		Assert.Equal(1, PlayerHealth.alpha);
		Host.Run(1);
		Assert.InRange(PlayerHealth.alpha, 0.55f, 0.65f);
		Host.Run(1);
		// On a 5 s clip the fade starts at 1, is near 0.6 after 1 s and clear by 2 s, then fades
		// out again in its last second.
		Assert.Equal(0, PlayerHealth.alpha);
		Host.Run(2.6f);
		Assert.InRange(PlayerHealth.alpha, 0.5f, 0.7f);
		Assert.Empty(Host.loadRequests);
		Host.Run(0.2f);
		Assert.Equal(7, Host.loadRequests[0]);
		Assert.False(Scene.Drew("instruction1"));

		Host.SetLevel(7, "School");
		Scene.Make("player", Vector3.zero).With<PlayerHealth>();
		Host.Frame();
		// A fresh player in level 7 must bring the shared alpha back to 0 on its first frame.
		Assert.Equal(0, PlayerHealth.alpha);
	}

	[Fact]
	public void FadeBoxShowsTheDarknessWithItsSound()
	{
		GameObject box = Scene.Make("box", Vector3.zero);
		box.With<Renderer>();
		box.With<AudioSource>();
		box.With<PlayerBoxAlpha>();
		// Alphas 0.7, 0.4 and 0.1 must show as 1, 0.4 and 0, with the audio volume matching the
		// shown value.
		float[] alphas = { 0.7f, 0.4f, 0.1f }, shown = { 1, 0.4f, 0 };
		for (int i = 0; i < 3; i++)
		{
			PlayerHealth.alpha = alphas[i];
			Host.Frame();
			Assert.Equal(shown[i], box.renderer.material.color.a);
			Assert.Equal(shown[i], box.audio.volume);
		}
	}
}
