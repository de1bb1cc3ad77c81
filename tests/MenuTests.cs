/*
 * Drives the main menu, the pause menu and the old calibration overlay with synthetic mouse and
 * key input. It reads back the mic thresholds, level load requests, the quit flag and the pause
 * state. Clicks and drags are given in GUI coordinates, with y counted from the top.
 */
using UnityEngine;
using Xunit;

// the main menu, the pause menu and the old calibration overlay
public class MenuTests : SceneTest
{
	// drags with the left button from one GUI x to another at a GUI y
	static void Drag(float from, float to, float y)
	{
		// Input mouse positions count y from the bottom of the screen and GUI rectangles from the
		// top, so y is flipped.
		Host.SetMousePosition(from, Screen.height - y);
		Host.SetMouseButton(0, true);
		// The press, the move and the release each get their own frame.
		Host.Frame();
		Host.SetMousePosition(to, Screen.height - y);
		Host.Frame();
		Host.SetMouseButton(0, false);
		Host.Frame();
	}

	[Fact]
	public void MainMenuCalibratesSelectsLevelsStartsAndExits()
	{
		Scene.Make("menu", Vector3.zero).With<MainScreen>().guiSkin = new GUISkin();
		MicHandle.dbValue = -50;
		Host.Frame();
		// The slider is 300 wide from x 345, and dragging from 470 to 535 and then clicking
		// 800,610 must set minVol to -70 and close the mic background.
		Assert.Equal(new Rect(345, 242, 300, 80), Host.drawn.Find(d => d.content == "whiteText" && d.rect.x == 345).rect);
		Drag(470, 535, 250);
		Scene.Click(800, 610);
		Assert.Equal(-70, RealMicAnalysis.minVol);
		Assert.False(Scene.Drew("micBackground"));

		Scene.Click(100, 315);
		Drag(540, 600, 250);
		Scene.Click(650, 610);
		Scene.Click(800, 610);
		// A second calibration, with 650,610 clicked before 800,610, must leave minVol at -70.
		Assert.Equal(-70, RealMicAnalysis.minVol);

		Scene.Click(100, 355);
		Scene.Click(500, 310);
		Scene.Click(970, 310);
		Scene.Click(500, 650);
		Scene.Click(970, 650);
		Scene.Click(100, 265);
		// The four level-select buttons and then the button at 100,265 must request levels 1, 3,
		// 4, 2 and 3, in that order.
		Assert.Equal(new[] { 1, 3, 4, 2, 3 }, Host.loadRequests);
		Scene.Click(100, 520);
		Assert.True(Scene.Drew("Credits"));
		Scene.Click(100, 400);
		Assert.True(Host.quit);
	}

	[Fact]
	public void EscapePausesAndResumeCommitsTheSlidersAndUnpauses()
	{
		GameObject cam = Scene.Player(new Vector3(0, 1, 0));
		MouseLookScript look = Scene.Look(cam);
		cam.transform.parent.gameObject.With<PlayerMovementScript>();
		Scene.Make("pause", Vector3.zero).With<PauseScreen>().guiSkin = new GUISkin();
		Host.Frame();
		// Nothing is drawn before Escape, and the menu background only appears a frame after the
		// pause.
		Assert.Empty(Host.drawn);
		Host.SetKey(KeyCode.Escape, true);
		Host.Frame();
		Host.SetKey(KeyCode.Escape, false);
		Assert.True(PlayerMovementScript.isPaused);
		Assert.Equal(0, Time.timeScale);
		Assert.False(look.enabled);
		Host.Frame();
		Assert.True(Scene.Drew("menuBackground"));

		Scene.Click(100, 315);
		Assert.True(Scene.Drew("micBackground"));
		Drag(590, 535, 250);
		Scene.Click(100, 265);
		// Resume at 100,265 commits the dragged -70 and undoes the pause: look enabled, timeScale
		// 1, nothing drawn.
		Assert.Equal(-70, RealMicAnalysis.minVol);
		Assert.True(look.enabled);
		Assert.False(PlayerMovementScript.isPaused);
		Assert.Equal(1, Time.timeScale);
		Assert.Empty(Host.drawn);

		Host.SetKey(KeyCode.Escape, true);
		Host.Frame();
		Scene.Click(100, 355);
		Scene.Click(500, 310);
		Scene.Click(100, 435);
		// From the pause menu, the first level button requests level 1 and the button at 100,435
		// requests level 0.
		Assert.Equal(new[] { 1, 0 }, Host.loadRequests);
		Scene.Click(100, 480);
		Assert.True(Host.quit);

		Host.SetLevel(1, "Test");
		cam = Scene.Player(new Vector3(0, 1, 0));
		Scene.Look(cam);
		cam.transform.parent.gameObject.With<PlayerMovementScript>();
		cam.transform.parent.gameObject.With<PlayerHealth>();
		Scene.Make("pause", Vector3.zero).With<PauseScreen>().guiSkin = new GUISkin();
		Host.SetKey(KeyCode.W, true);
		Host.Frames(25);
		// In a fresh level-1 scene, 25 frames of W must move the player 3 units along z.
		Assert.Equal(3, cam.transform.position.z, 2);
	}

	[Fact]
	public void OldOverlayWritesItsSlidersOnResumeAndLoadsLevels()
	{
		MouseLookScript look = Scene.Look(Scene.Player(new Vector3(0, 1, 0)));
		look.enabled = false;
		PauseScreenOLD old = Scene.Make("old", Vector3.zero).With<PauseScreenOLD>();
		old.whiteTexture = (Texture2D)Resources.Load("whiteText", typeof(Texture2D));
		PauseScreenOLD.showCalib = PlayerMovementScript.isPaused = true;
		MicHandle.dbValue = -60;
		MicHandle.pitchValue = 500;
		Host.SetMousePosition(185, 600);
		Host.SetMouseButton(0, true);
		Host.Frame();
		Assert.Equal(new Rect(100, 100, 100, 40), Host.drawn[1].rect);
		Assert.True(Host.drawn.Exists(d => d.rect.Equals(new Rect(100, 300, 350, 20))));
		Host.SetMousePosition(150, 600);
		Host.Frame();
		Host.SetMouseButton(0, false);
		Host.Frame();
		Scene.Click(240, 410);
		// After the slider drag from 185 to 150 and the button at 240,410, the four thresholds
		// must read -120, 20, 135 and 190 and the pause must be lifted.
		Assert.Equal(new[] { -120, 20, 135, 190 }, new[] { RealMicAnalysis.minVol, RealMicAnalysis.maxVol, RealMicAnalysis.lowPitch, RealMicAnalysis.medPitch });
		Assert.True(look.enabled);
		Assert.False(PlayerMovementScript.isPaused);
		Scene.Click(240, 510);
		Scene.Click(440, 510);
		Assert.Equal(new[] { 1, 2 }, Host.loadRequests);
	}
}
