/*
 * Builds each enemy type in front of a player camera at (0,1,0) and steps the scene to check
 * movement, throwing, hit damage, death and the boss fight. Enemies are kinematic bodies turned to
 * face down negative z toward the player. Hits arrive through Host.Collide with a relative
 * velocity, and death is checked by the destroyed component comparing false.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// the enemies
public class EnemyTests : SceneTest
{
	readonly GameObject cam;

	public EnemyTests()
	{
		cam = Scene.Player(new Vector3(0, 1, 0));
	}

	static Vector3 At(float z) { return new Vector3(0, 1, z); }

	// an enemy facing the player, its body with a bone beneath
	static GameObject Enemy(string name, float z, string tag, string layer = "Default")
	{
		Rigidbody rb = Scene.Body(name, At(z), tag, layer, 1);
		rb.isKinematic = true;
		GameObject g = rb.gameObject;
		// The 180-degree turn points the enemy's forward at the player, and the boss test resets
		// it to identity so he looks away.
		g.transform.rotation = Quaternion.Euler(0, 180, 0);
		Scene.Make("bone", At(z), parent: g).With<Rigidbody>().isKinematic = true;
		g.With<Animation>();
		g.With<AudioSource>();
		return g;
	}

	static Transform Ragdoll(string name)
	{
		GameObject r = Host.Prefab(name);
		r.AddComponent<Rigidbody>();
		return r.transform;
	}

	static GameObject Ball(string name)
	{
		GameObject b = Host.Prefab(name);
		b.AddComponent<Rigidbody>();
		return b;
	}

	static LadAIS Laddy(float z, int type)
	{
		GameObject g = Enemy("laddy", z, "Laddy", "Laddy");
		LadAIS lad = g.With<LadAIS>();
		lad.ladType = type;
		lad.taunts = lad.scared = lad.hitSoundLight = lad.hitSoundHeavy = Scene.Clips("lad");
		lad.bulletSpawn = Scene.Make("hand", At(z - 1.5f), parent: g);
		lad.bullet = new[] { Ball("ball"), Ball("book") };
		lad.shieldObj = Scene.Make("shield", At(z - 1.2f), parent: g);
		lad.deadReplacement = Ragdoll("ragdoll");
		// The 0.6 s throw clip fires a ThrowBullet event at 0.3 s, the point where projectiles are
		// expected to appear.
		g.animation.AddClip(Scene.Anim("throw", 0.6f, eventName: "ThrowBullet", eventTime: 0.3f), "Lad1_throw1");
		return lad;
	}

	static float Distance(Component c) { return Vector3.Distance(c.transform.position, At(0)); }

	[Fact]
	public void RangedLaddyThrowsBackpedalsFleesAndTakesHits()
	{
		LadAIS lad = Laddy(6, 0);
		GameObject friend = Scene.Make("friend", new Vector3(5, 1, 8), "Laddy");
		Host.Run(4);
		Assert.NotNull(GameObject.Find("ball(Clone)"));
		Assert.NotNull(GameObject.Find("book(Clone)"));
		Assert.True(GameObject.Find("ball(Clone)").rigidbody.velocity.z < 0);
		// After 4 s both prefabs have been thrown, with the ball heading toward the player along
		// negative z, and the laddy is still 6 units away to two decimals.
		Assert.Equal(6, Distance(lad), 2);

		lad.transform.position = At(2.5f);
		Host.Run(0.2f);
		Assert.True(Distance(lad) > 2.9f);

		// With the only other Laddy-tagged object gone, he must flee past 4 units, facing away
		// from the player and playing scared.
		friend.SetActive(false);
		Host.Run(0.5f);
		Assert.True(Distance(lad) > 4);
		Assert.True(Vector3.Dot(lad.transform.forward, (lad.transform.position - At(0)).normalized) > 0.9f);
		Assert.True(lad.animation.IsPlaying("scared"));

		Host.Collide(lad.gameObject, Scene.Make("can", Vector3.zero, "light"), new Vector3(0, 0, 8));
		Assert.Equal(176, lad.health);
		Host.Collide(lad.gameObject, Scene.Make("chair", Vector3.zero), new Vector3(0, 0, 12));
		// The untagged chair at speed 12 costs 12 health, 176 to 164, after the light can at speed
		// 8 left 176.
		Assert.Equal(164, lad.health);
		lad.health = 0;
		Host.Frame();
		Assert.False(lad);
		// The replacing ragdoll must fly away from the player, along positive z.
		Assert.True(GameObject.Find("ragdoll(Clone)").rigidbody.velocity.z > 0);
	}

	[Fact]
	public void LaddySightSkipsThrownObjectsNotWallsAndEndsAt20()
	{
		LadAIS lad = Laddy(6, 0);
		Scene.Make("friend", new Vector3(5, 1, 8), "Laddy");
		// The box on the heavy layer sits on the sight line at y 1.85, and sight passes it; on
		// layer 0 it blocks.
		Rigidbody box = Scene.Body("box", new Vector3(0, 1.85f, 3), "heavy", "heavy");
		Host.Frame();
		Assert.True(lad.CanSeePlayer());
		box.gameObject.layer = 0;
		Host.Frame();
		Assert.False(lad.CanSeePlayer());
		box.gameObject.SetActive(false);
		// With the box gone, 21 units lies beyond the 20-unit sight range.
		lad.transform.position = At(21);
		Host.Frame();
		Assert.False(lad.CanSeePlayer());
	}

	[Fact]
	public void MeleeLaddyBlocksWithHisShieldUntilItFallsAndLosesHisGripWhenPulled()
	{
		LadAIS lad = Laddy(6, 1);
		Scene.Make("friend", new Vector3(5, 1, 8), "Laddy");
		Host.Run(0.2f);
		Assert.True(Distance(lad) < 5.2f);
		Assert.True(lad.animation.IsPlaying("runArmed"));
		Host.Collide(lad.gameObject, Scene.Make("can", Vector3.zero, "light"), new Vector3(0, 0, 8));
		Assert.Equal(276, lad.shieldHP);
		// With the shield up, the same speed-8 light hit lowers shieldHP to 276 and leaves health
		// at 200.
		Assert.Equal(200, lad.health);

		cam.With<forcePull>();
		// toPull and pullForce are set again before each frame: four pulls leave his grip, and the
		// fifth starts Lad2_loseWeapon without moving him.
		for (int i = 0; i < 4; i++) { forcePull.toPull = true; forcePull.pullForce = 5; Host.Frame(); }
		Assert.False(lad.animation.IsPlaying("Lad2_loseWeapon"));
		float held = Distance(lad);
		forcePull.toPull = true;
		Host.Frame();
		Assert.True(lad.animation.IsPlaying("Lad2_loseWeapon"));
		Assert.Equal(held, Distance(lad), 3);

		lad.transform.position = At(2);
		Host.Run(0.1f);
		Assert.True(lad.animation.IsPlaying("attackArmed"));
		lad.shieldHP = 0;
		Host.Frame();
		Assert.False(lad.isArmed);
		// Once shieldHP is 0 he is disarmed within a frame, and the shield comes loose from him as
		// a body of mass 3.
		Assert.Null(lad.shieldObj.transform.parent);
		Assert.Equal(3, lad.shieldObj.rigidbody.mass);
	}

	[Fact]
	public void LadAIS2KeepsBetween4And8AndThrows()
	{
		GameObject g = Enemy("lad2", 6, "Laddy");
		LadAIS2 lad = g.With<LadAIS2>();
		lad.bullet = Ball("ball");
		lad.bulletSpawn = Scene.Make("hand", At(5), parent: g);
		g.animation.AddClip(Scene.Anim("throw", 0.6f, eventName: "ThrowBullet", eventTime: 0.3f), "throw1New");
		Host.Run(0.5f);
		Assert.NotNull(GameObject.Find("ball(Clone)"));
		g.transform.position = At(3);
		Host.Run(0.2f);
		Assert.True(g.animation.IsPlaying("backpedal"));
		// At 3 units he backpedals past 3.9, and at 12 he closes to under 11.1, within 0.2 s each
		// time.
		Assert.True(Distance(g.transform) > 3.9f);
		g.transform.position = At(12);
		Host.Run(0.2f);
		Assert.True(Distance(g.transform) < 11.1f);
		Host.Collide(g, Scene.Make("chair", Vector3.zero), new Vector3(0, 0, 12.7f));
		Assert.Equal(1487, lad.health);
	}

	[Fact]
	public void LadAISWeirdThrowsNearAdvancesFarAndDies()
	{
		GameObject g = Enemy("weird", 12, "Laddy");
		LadAISWeird lad = g.With<LadAISWeird>();
		lad.bullet = Ball("ball");
		lad.bulletSpawn = Scene.Make("hand", At(11), parent: g);
		Host.Run(1);
		Assert.True(Distance(g.transform) < 8);
		Assert.NotNull(GameObject.Find("ball(Clone)"));
		lad.health = 0;
		Host.Frame();
		Assert.False(lad);
	}

	[Fact]
	public void MeatheadRunsChargesTiresRestsAndDies()
	{
		GameObject g = Enemy("meathead", 20, "Rugby");
		Meathead meathead = g.With<Meathead>();
		meathead.roar = Scene.Clips("roar");
		meathead.die = Scene.Clips("die");
		meathead.deadReplacement = Ragdoll("meat ragdoll");
		Host.Run(0.2f);
		Assert.True(g.animation.IsPlaying("run"));
		Assert.True(Distance(meathead) < 19);
		Host.Run(1.2f);
		Assert.True(Scene.Sounded(meathead.roar[0]));
		// Moving the player 3 units sideways mid-charge must leave his x at 0, so the charge keeps
		// its first line.
		cam.transform.parent.position = new Vector3(3, 1, 0);
		Host.Run(0.4f);
		Assert.Equal(0, g.transform.position.x, 3);
		Host.Run(1.4f);
		Assert.True(g.animation.IsPlaying("tired"));
		Vector3 resting = g.transform.position;
		Host.Run(1);
		// Once tired he holds still for a second, then moves again within two more.
		Assert.Equal(resting, g.transform.position);
		Host.Run(2);
		Assert.NotEqual(resting, g.transform.position);

		meathead.pushed = true;
		Host.Frame();
		// One frame with pushed set must bring his health to 498.
		Assert.Equal(498, meathead.health);
		meathead.health = 0;
		Host.Frame();
		Assert.False(meathead);
		// The AudioSource playing the die clip must outlive the destroyed meathead and still be
		// playing.
		AudioSource dying = Host.sounded.Last(s => s.Value == meathead.die[0]).Key;
		Assert.True(dying && dying.isPlaying);
		Assert.NotNull(GameObject.Find("meat ragdoll(Clone)"));
	}

	[Fact]
	public void MeatheadIntroTauntsChargesInSlowMotionAndFallsToASphere()
	{
		MouseLookScript look = Scene.Look(cam);
		cam.With<SmoothLookAt>();
		GameObject g = Enemy("meathead", 0, "Rugby");
		g.transform.position = new Vector3(10, 1, 10);
		MeatheadStart intro = g.With<MeatheadStart>();
		intro.taunts = Scene.Clips("roar");
		intro.die = Scene.Clips("die");
		GameObject ragdoll = Ragdoll("meat ragdoll").gameObject;
		ragdoll.AddComponent<MeatheadSlowMo>().ragdoll = ragdoll.transform;
		intro.deadReplacement = ragdoll.transform;
		Host.Frame();
		Assert.True(g.animation.IsPlaying("taunt1"));
		Assert.True(Scene.Sounded(intro.taunts[0]));
		Host.Run(1.1f);
		// After about a second of taunting he charges: instruction 4 shows, timeScale is 0.2 and
		// he moves toward negative x.
		Assert.Equal(4, PlayerHealth.showInstruct);
		Assert.Equal(0.2f, Time.timeScale);
		Vector3 before = g.transform.position;
		Host.Frame();
		Assert.True(g.transform.position.x < before.x);

		// A Sphere-tagged hit kills him within two frames, and his ragdoll must leave along x
		// faster than -20.
		Host.Collide(g, Scene.Make("sphere", Vector3.zero, "Sphere"), Vector3.forward);
		Host.Frames(2);
		Assert.False(g);
		AudioSource dying = Host.sounded.Last(s => s.Value == intro.die[0]).Key;
		Assert.True(dying && dying.isPlaying);
		Rigidbody body = GameObject.Find("meat ragdoll(Clone)").rigidbody;
		Assert.True(body.velocity.x < -20);
		// timeScale sits at 0.5 from the death for 1.9 s with the camera turned onto the ragdoll,
		// is 0.55 to 0.8 after 20 more frames, and is 1 after 45 more, when the mouse look is back
		// and SmoothLookAt.target is cleared.
		Assert.Equal(0.5f, Time.timeScale);
		Assert.False(look.mouseEnabled);
		Host.Run(1.9f);
		Assert.Equal(0.5f, Time.timeScale);
		Assert.True(Vector3.Dot(cam.transform.forward, (body.transform.position - cam.transform.position).normalized) > 0.95f);
		Host.Frames(20);
		Assert.InRange(Time.timeScale, 0.55f, 0.8f);
		Host.Frames(45);
		Assert.True(Time.timeScale > 0.999f);
		Assert.True(look.mouseEnabled);
		Assert.Null(SmoothLookAt.target);
	}

	[Fact]
	public void BossFightBeginsWhenSeenAndEndsAtTheBarrierWithTheCredits()
	{
		Scene.Look(cam);
		Scene.Make("pause", Vector3.zero).With<PauseScreen>();
		GameObject wall = Scene.Make("barricade", At(-5));
		wall.With<Renderer>();
		wall.With<Collider>();
		wall.With<barricade>();
		GameObject g = Enemy("boss", 20, "Boss");
		g.transform.rotation = Quaternion.identity;
		Boss boss = g.With<Boss>();
		boss.roars = Scene.Clips("roar");
		Host.Frames(2);
		Assert.False(Boss.begin);
		g.transform.rotation = Quaternion.Euler(0, 180, 0);
		Host.Frames(2);
		// Facing away he does not begin; turned toward the player he begins within two frames, and
		// the barricade's renderer and collider are switched on.
		Assert.True(Boss.begin);
		Assert.True(wall.renderer.enabled && wall.collider.enabled);
		Host.Run(1);
		Assert.InRange(Distance(boss), 12, 14);

		Host.Collide(g, cam.transform.parent.gameObject, Vector3.forward);
		float tired = Distance(boss);
		Host.Run(2.4f);
		// After touching the player he holds still for 2.4 s and is moving in again by 2.7 s.
		Assert.Equal(tired, Distance(boss), 3);
		Host.Run(0.3f);
		Assert.True(Distance(boss) < tired);

		Host.Collide(g, Scene.Make("barrier", Vector3.zero, "BossBarrier"), Vector3.forward);
		Assert.True(Boss.defeated);
		// Hitting a BossBarrier defeats him and sets timeScale to 0.2, and the barricade is
		// destroyed within two frames.
		Assert.Equal(0.2f, Time.timeScale);
		Host.Frames(2);
		Assert.False(wall);
		Host.Frames(250);
		Assert.Equal(5, PlayerHealth.showInstruct);
		Assert.True(PlayerMovementScript.isPaused);
		Assert.True(Scene.Drew("Credits"));
		// After 250 frames the credits are up and the game is paused, so timeScale is put back to
		// 1 here before 2.1 s of run time removes the boss.
		Time.timeScale = 1;
		Host.Run(2.1f);
		Assert.False(boss);
	}
}
