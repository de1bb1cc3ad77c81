/*
 * Builds a camera under a player body and checks walking, the mouse look's joints and turning, and
 * the animation choices for keys, buttons, ground and rugby hits. It also covers the two preview
 * scripts and the nerd's rescue, run to the bus and trip at the give-up trigger. Most of the state
 * read here is static, such as PlayerMovementScript.grounded and paralysed,
 * MouseLookScript.rugbyHit and PlayerHealth's fields.
 */
using UnityEngine;
using Xunit;

// the nerd, the player's movement, look and animation, the previews
public class PlayerTests : SceneTest
{
	readonly GameObject cam, player;

	public PlayerTests()
	{
		cam = Scene.Player(new Vector3(0, 1, 0));
		// The camera's parent is the body that walks and turns.
		player = cam.transform.parent.gameObject;
	}

	[Fact]
	public void MovementWalksOnTheLookYawUnlessParalysedAndKnowsTheGround()
	{
		Scene.Look(cam);
		player.With<PlayerMovementScript>();
		Scene.Body("ground", new Vector3(0, -100, 0), "Ground", "Ground", 100);
		Host.SetKey(KeyCode.W, true);
		Host.Run(0.5f);
		// Half a second of W moves the player 3 units along z, about 6 a second, and the ground
		// below counts as grounded.
		Assert.Equal(3, player.transform.position.z, 1);
		Assert.True(PlayerMovementScript.grounded);
		PlayerMovementScript.paralysed = true;
		Host.Run(0.5f);
		Assert.Equal(3, player.transform.position.z, 1);
		player.transform.position = new Vector3(0, 5, 0);
		Host.Frame();
		Assert.False(PlayerMovementScript.grounded);
	}

	[Fact]
	public void MouseLookWaitsThenBendsTheJointsAndTurnsThePlayer()
	{
		MouseLookScript look = Scene.Look(cam);
		player.With<PlayerMovementScript>();
		Host.SetAxis("Mouse Y", -5);
		Host.SetAxis("Mouse X", 1);
		Host.Run(0.4f);
		// For 0.4 s the joints stay untouched; by 0.9 s joint1 is at -72 degrees (288), joint2 at
		// 18, and the body is yawed 30 to 40 degrees.
		Assert.Equal(Quaternion.identity, look.joint1.localRotation);
		Host.Run(0.5f);
		Assert.Equal(360 - 72, look.joint1.localRotation.eulerAngles.z, 1);
		Assert.Equal(18, look.joint2.localRotation.eulerAngles.z, 1);
		Assert.InRange(player.transform.eulerAngles.y, 30, 40);
		look.mouseEnabled = false;
		Host.SetAxis("Mouse Y", 5);
		Host.Run(0.5f);
		// With mouseEnabled off, reversing Mouse Y must leave joint2 at 18.
		Assert.Equal(18, look.joint2.localRotation.eulerAngles.z, 1);
	}

	[Fact]
	public void PlayerAnimationFollowsKeysButtonsGroundAndTheBall()
	{
		player.With<Animation>();
		player.With<PlayerAnimScript>();
		PlayerMovementScript.grounded = true;
		Host.SetKey(KeyCode.W, true);
		Host.Frame();
		Assert.True(player.animation.IsPlaying("run"));
		Host.SetKey(KeyCode.A, true);
		Host.SetMouseButton(0, true);
		Host.Frame();
		// Running while strafing left picks runFL, and the left button adds pull on top.
		Assert.True(player.animation.IsPlaying("runFL") && player.animation.IsPlaying("pull"));
		PlayerMovementScript.grounded = false;
		Host.Frame();
		Assert.True(player.animation.IsPlaying("airborne"));
		Host.Collide(player, Scene.Make("ball", Vector3.zero, "Rugby"), Vector3.forward);
		Host.Frame();
		Assert.True(MouseLookScript.rugbyHit && player.animation.IsPlaying("flying"));
		Host.Run(1.1f);
		// rugbyHit clears within 1.1 s.
		Assert.False(MouseLookScript.rugbyHit);

		Host.SetLevel(2, "School");
		GameObject falling = Scene.Make("falling", Vector3.zero);
		falling.With<Animation>();
		falling.With<PlayerAnimScript>();
		Host.Frame();
		// A new PlayerAnimScript in level 2, "School", must start in flying.
		Assert.True(falling.animation.IsPlaying("flying"));
	}

	[Fact]
	public void PreviewsFollowTheirKeysAndTheArmedToggle()
	{
		GameObject a = Scene.Make("a", Vector3.zero), b = Scene.Make("b", Vector3.zero);
		a.With<Animation>();
		a.With<testAnim>();
		b.With<Animation>();
		testAnimMixing mixing = b.With<testAnimMixing>();
		Host.Frame();
		Assert.True(a.animation.IsPlaying("idle") && b.animation.IsPlaying("idleUnarmed"));
		Host.SetKey(KeyCode.W, true);
		Host.Frame();
		Assert.True(a.animation.IsPlaying("run") && b.animation.IsPlaying("runUnarmed"));
		Host.SetMouseButton(1, true);
		Host.Frame();
		Assert.True(a.animation.IsPlaying("taunt1"));
		Host.SetMouseButton(1, false);
		Host.SetMouseButton(0, true);
		Host.Frame();
		// The left button toggles armed on the mixing preview and makes the plain preview throw.
		Assert.True(mixing.armed && b.animation.IsPlaying("runArmed"));
		Assert.True(a.animation.IsPlaying("throw1"));
	}

	GameObject Nerd()
	{
		Scene.Make("bus", new Vector3(0, 1, 40), "Bus");
		Rigidbody body = Scene.Body("nerd", new Vector3(0, 1, 5), "Nerd");
		GameObject nerd = body.gameObject;
		nerd.With<Animation>();
		nerd.With<AudioSource>();
		nerd.With<Seeker>();
		NerdScript script = nerd.With<NerdScript>();
		script.annoyed = script.bullied = script.shrug = script.thanks = script.wave = Scene.Clips("nerd");
		return nerd;
	}

	[Fact]
	public void NerdIsRescuedFromTheBulliesAndRunsToTheBus()
	{
		GameObject nerd = Nerd();
		player.With<PlayerHealth>();
		cam.With<forcePull>();
		GameObject lad = Scene.Body("laddy", new Vector3(0, 1, 15), "Laddy", "Laddy").gameObject;
		// The Laddy-tagged body 10 units past the nerd is the bully; after 26 s the nerd is being
		// bullied with sounds playing.
		Host.Run(26);
		Assert.True(nerd.animation.IsPlaying("bullied1"));
		int sounds = Host.sounded.Count;
		Assert.True(sounds > 0);
		lad.SetActive(false);
		Host.Frames(2);
		Assert.True(nerd.animation.IsPlaying("waving"));
		// Removing the bully makes him wave within two frames, with exactly one new sound.
		Assert.Equal(sounds + 1, Host.sounded.Count);
		Host.Run(1);
		Assert.Equal(100, PlayerHealth.originalHealth);
		player.transform.position = new Vector3(0, 1, 3.5f);
		Host.Frame();
		// originalHealth only goes from 100 to 200 once the player is 1.5 units from him (z 3.5
		// against 5).
		Assert.Equal(200, PlayerHealth.originalHealth);
		Assert.True(nerd.animation.IsPlaying("thanks"));
		Host.Run(2.9f);
		Assert.False(PlayerHealth.displayText);
		Host.Run(0.2f);
		// displayText is off for the first 2.9 s of thanks and on by 3.1 s, by which time four
		// sounds have played since the bullying.
		Assert.True(PlayerHealth.displayText);
		Assert.Equal(sounds + 4, Host.sounded.Count);
		Host.Frame();
		Assert.True(Scene.Drew("The nerd is off to the bus!") && Scene.Drew("instruction1"));
		Host.Run(2.5f);
		// He passes z 25 on the way to the bus within 2.5 s and is gone a second later.
		Assert.True(nerd.transform.position.z > 25);
		Host.Run(1);
		Assert.False(nerd);
	}

	[Fact]
	public void GiveUpTriggerTripsTheNerdNotThePlayer()
	{
		GameObject nerd = Nerd();
		GameObject trap = Scene.Make("give up", new Vector3(0, 1, 5));
		trap.With<GiveUpScript>();
		Host.Frame();
		Host.Trigger(trap, player.collider);
		// The player entering the trigger must log no errors; only the nerd trips, with giveUp
		// set, Seeker disabled, trip playing and the body kinematic.
		Assert.Empty(Host.errors);
		Host.Trigger(trap, nerd.collider);
		Host.Frame();
		Assert.True(nerd.GetComponent<NerdScript>().giveUp);
		Assert.False(nerd.GetComponent<Seeker>().enabled);
		Assert.True(nerd.animation.IsPlaying("trip") && nerd.rigidbody.isKinematic);
	}
}
