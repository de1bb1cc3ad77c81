/*
 * Puts the push, pull and screech powers on the player camera and checks how each acts on bodies
 * tagged by weight, on enemies, on the boss and on the door that clears the barrier. The powers
 * are started through static flags, such as force.toPush, forcePull.toPull and Screech.charge, set
 * just before a frame. The held object is shared through forcePull.hasObj and grabbedObj.
 */
using UnityEngine;
using Xunit;

// the powers and the pulled door
public class PowerTests : SceneTest
{
	readonly GameObject cam;

	public PowerTests()
	{
		cam = Scene.Player(new Vector3(0, 1, 0));
	}

	/// <summary>
	/// Clones need a collider, rigidbody and renderer so they can be hit, moved and faded.
	/// </summary>
	static GameObject Prefab(string name, string tag = "Untagged")
	{
		GameObject p = Host.Prefab(name);
		p.tag = tag;
		p.AddComponent<Collider>();
		p.AddComponent<Rigidbody>();
		p.AddComponent<Renderer>();
		return p;
	}

	void Push(float amount)
	{
		force.pushForce = amount;
		// Each push sets its amount with maxForce fixed at 10 and lasts one frame.
		force.maxForce = 10;
		force.toPush = true;
		Host.Frame();
	}

	[Fact]
	public void PushMovesBodiesStunsEnemiesAndDrivesTheBossBack()
	{
		force push = cam.With<force>();
		Rigidbody barrel = Scene.Body("barrel", new Vector3(0, 1.6f, 5), "medium", "medium");
		Push(10);
		// A medium barrel 5 units ahead takes velocity 10, the push amount.
		Assert.Equal(10, barrel.velocity.z, 3);
		barrel.gameObject.SetActive(false);

		LadAIS lad = Scene.Body("laddy", new Vector3(0, 1.6f, 6), "Laddy").gameObject.With<LadAIS>();
		lad.enabled = false;
		Push(10);
		Assert.True(lad.pushed);
		lad.transform.position = new Vector3(0, 1.6f, 9);
		lad.pushed = false;
		Push(10);
		// A laddy is stunned at 6 units but not at 9, so the push reaches somewhere between.
		Assert.False(lad.pushed);
		lad.gameObject.SetActive(false);

		Meathead meathead = Scene.Body("meathead", new Vector3(0, 1.6f, 6), "Rugby").gameObject.With<Meathead>();
		meathead.enabled = false;
		Push(10);
		Assert.True(meathead.pushed);
		meathead.gameObject.SetActive(false);

		GameObject boss = Scene.Body("boss", new Vector3(0, 1.6f, 6), "Boss").gameObject;
		boss.transform.rotation = Quaternion.Euler(0, 180, 0);
		boss.With<Animation>();
		boss.With<Boss>().enabled = false;
		Push(4);
		Assert.Equal(6, boss.transform.position.z, 3);
		Push(8);
		// The boss is not moved by a push of 4, but a push of 8 drives him back and plays pushed.
		Assert.True(boss.transform.position.z > 6);
		Assert.True(boss.animation.IsPlaying("pushed"));
	}

	[Fact]
	public void LoudPushFiresOneFadingSphereASecond()
	{
		force push = cam.With<force>();
		push.spherePrefab = Prefab("sphere", "Sphere");
		Host.Run(2);
		force.toSphere = true;
		Push(10);
		GameObject sphere = GameObject.Find("sphere(Clone)");
		// The loud push launches one sphere at 50 along z, starting fully transparent.
		Assert.Equal(50, sphere.rigidbody.velocity.z, 3);
		Assert.Equal(0, sphere.renderer.material.color.a);
		Host.Run(0.4f);
		force.toSphere = true;
		Push(10);
		// A second loud push 0.4 s later adds none, and the sphere is gone 1.4 s after launch.
		Assert.Single(Host.Scene, g => g.name == "sphere(Clone)");
		Host.Run(1);
		Assert.Null(GameObject.Find("sphere(Clone)"));
		Assert.True(Physics.GetIgnoreLayerCollision(LayerMask.NameToLayer("Sphere"), LayerMask.NameToLayer("Ground")));
		Assert.True(Physics.GetIgnoreLayerCollision(LayerMask.NameToLayer("Sphere"), LayerMask.NameToLayer("large")));
		Assert.True(Physics.GetIgnoreLayerCollision(LayerMask.NameToLayer("Sphere"), LayerMask.NameToLayer("Obstacles")));
	}

	[Fact]
	public void PushThrowsTheHeldObjectByItsWeight()
	{
		cam.With<force>();
		Rigidbody held = Scene.Body("box", cam.transform.position + Vector3.forward, "heavy", "heavy");
		held.gameObject.With<Renderer>();
		held.isKinematic = true;
		held.transform.parent = cam.transform;
		forcePull.hasObj = true;
		forcePull.grabbedObj = held;
		Push(2);
		// A push of 2 throws the held heavy box at 40 along z, unparents it, clears hasObj and
		// turns it grey.
		Assert.Equal(40, held.velocity.z, 3);
		Assert.Null(held.transform.parent);
		Assert.False(forcePull.hasObj);
		Assert.Equal(Color.grey.r, held.renderer.material.color.r);
	}

	[Fact]
	public void OldPushJumpsOffTheGroundAtTheFeet()
	{
		cam.With<forceOLD>();
		cam.transform.rotation = Quaternion.Euler(90, 0, 0);
		Scene.Body("ground", new Vector3(0, -100, 0), "Ground", "Ground", 100).isKinematic = true;
		Rigidbody player = cam.transform.parent.rigidbody;
		player.isKinematic = false;
		PlayerMovementScript.grounded = true;
		forceOLD.toPush = true;
		Host.Frame();
		// With the camera pitched 90 degrees down and the player grounded, the old push sends the
		// body up at 8.4.
		Assert.Equal(8.4f, player.velocity.y, 3);
	}

	[Fact]
	public void PullHoldsLightBodiesNearAndLetsThemGo()
	{
		forcePull pull = cam.With<forcePull>();
		pull.lightPrefab = Host.Prefab("blue light");
		PlayerHealth.instShown = true;
		Rigidbody large = Scene.Body("crate", new Vector3(0, 1.6f, 2), "large");
		forcePull.toPull = true;
		forcePull.pullForce = 3;
		Host.Frame();
		Assert.False(forcePull.hasObj);
		// A large crate is only tugged, at -3 for a pull force of 3, and not held.
		Assert.Equal(-3, large.velocity.z, 3);
		large.gameObject.SetActive(false);

		Rigidbody can = Scene.Body("can", new Vector3(0, 1.6f, 2), "light");
		can.gameObject.With<Renderer>();
		forcePull.toPull = true;
		Host.Frame();
		Assert.True(forcePull.hasObj);
		Assert.Same(can, forcePull.grabbedObj);
		Assert.True(can.isKinematic);
		// A light can is grabbed: it becomes grabbedObj, turns kinematic, is parented to the
		// camera and gets a PulledObject.
		Assert.Same(cam.transform, can.transform.parent);
		Assert.NotNull(can.GetComponent<PulledObject>());
		Host.Frame();
		Assert.Same(can.transform, GameObject.Find("blue light(Clone)").transform.parent);
		Assert.Equal(2, PlayerHealth.showInstruct);

		cam.With<force>();
		force.toPush = true;
		Host.Frames(2);
		// A push drops it: the blue light goes within two frames, and PulledObject is removed
		// after 1.1 s.
		Assert.Null(GameObject.Find("blue light(Clone)"));
		Host.Run(1.1f);
		Assert.Null(can.GetComponent<PulledObject>());
	}

	[Fact]
	public void PullNeverHoldsALaddy()
	{
		cam.With<forcePull>();
		Scene.Body("laddy", new Vector3(0, 1.6f, 2), "Laddy").gameObject.With<LadAIS>().enabled = false;
		forcePull.toPull = true;
		Host.Frame();
		Assert.False(forcePull.hasObj);
	}

	[Fact]
	public void ScreechGrowsASphereThatFlingsLaddiesWhenItPops()
	{
		GameObject prefab = Host.Prefab("screech");
		prefab.AddComponent<Collider>();
		prefab.AddComponent<ScreechSphere>().lightPrefab = Host.Prefab("marker");
		Screech screech = cam.With<Screech>();
		screech.spherePrefab = prefab;
		screech.scaleSpeed = 4;
		screech.maxSize = 6;
		Rigidbody lad = Scene.Body("laddy", new Vector3(0, 1, 3), "Laddy");
		lad.gameObject.With<LadAIS>().enabled = false;
		Rigidbody barrel = Scene.Body("barrel", new Vector3(3, 1.6f, 0));

		Screech.startTime = 0;
		Screech.charge = true;
		Host.Run(1);
		Assert.True(PlayerMovementScript.paralysed);
		GameObject sphere = GameObject.Find("screech(Clone)");
		// At scaleSpeed 4 the sphere is about 4 after 1 s; after 2 s it would be 8, so it stops at
		// the maxSize of 6.
		Assert.InRange(sphere.transform.localScale.x, 3.9f, 4.1f);
		Host.Run(1);
		Assert.Equal(6, sphere.transform.localScale.x);

		Host.Trigger(sphere, lad.collider);
		Assert.NotNull(GameObject.Find("marker(Clone)"));
		Rigidbody late = Scene.Body("late laddy", new Vector3(-3, 1, 3), "Laddy");
		late.gameObject.With<LadAIS>().enabled = false;
		// One laddy comes in through the trigger, which adds a marker, and another is added
		// directly through AddEnemy.
		sphere.GetComponent<ScreechSphere>().AddEnemy(late.gameObject);
		Screech.stopCharge = true;
		Host.Frame();
		Assert.False(PlayerMovementScript.paralysed);
		Assert.InRange(lad.velocity.magnitude, 30, 50);
		// On release the player is free again, and the laddy is flung at 30 to 50, up and away
		// along z, with 100 health left.
		Assert.True(lad.velocity.y > 0 && lad.velocity.z > 20);
		Assert.Equal(100, lad.GetComponent<LadAIS>().health);
		Assert.True(barrel.velocity.x > 0);
		Assert.Null(GameObject.Find("screech(Clone)"));
		// An untagged barrel 3 units to the side is pushed outward too, and the sphere and marker
		// are both gone.
		Assert.Null(GameObject.Find("marker(Clone)"));
	}

	[Fact]
	public void PullingTheDoorOpenRemovesTheBarrier()
	{
		cam.With<forcePull>();
		Rigidbody door = Scene.Body("door", new Vector3(0, 1.6f, 6), "Wall", "Door");
		door.gameObject.With<PullDoor>();
		GameObject barrier = Scene.Make("barrier", new Vector3(0, 0, 8));
		barrier.With<simpleBarrier>();
		Host.Frames(3);
		Assert.False(PullDoor.opened);
		forcePull.toPull = true;
		Host.Frames(3);
		// Three frames without pulling leave the door shut; three frames of pulling open it and
		// destroy the barrier.
		Assert.True(PullDoor.opened);
		Assert.False(barrier);
	}
}
