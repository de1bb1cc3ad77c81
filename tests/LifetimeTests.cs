/*
 * Checks that a projectile and a ragdoll are destroyed after their set lifetimes: lifeSpan 2 is
 * still there at 1.9 s and gone at 2.1 s, and destroyTime 3 is gone by 3.2 s.
 */
using UnityEngine;
using Xunit;

// lifetimes and props
public class LifetimeTests : SceneTest
{
	[Fact]
	public void ProjectilesAndRagdollsGoAfterTheirTime()
	{
		bulletScript bullet = Scene.Make("ball", Vector3.zero).With<bulletScript>();
		bullet.lifeSpan = 2;
		RagdollScript ragdoll = Scene.Make("ragdoll", Vector3.zero).With<RagdollScript>();
		ragdoll.destroyTime = 3;
		Host.Run(1.9f);
		Assert.True(bullet.gameObject);
		Host.Run(0.2f);
		Assert.False(bullet.gameObject);
		Assert.True(ragdoll.gameObject);
		Host.Run(1.1f);
		Assert.False(ragdoll.gameObject);
	}
}
