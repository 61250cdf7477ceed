using UnityEngine;
using Xunit;

public class MissileTests : SceneTest
{
	[Fact]
	public void MissileBallFliesAtItsSpeedAndExplodesPastItsRange()
	{
		MissileBall missile = Add<MissileBall>();
		missile.speed = 10f;
		missile.range = 25f;
		missile.ExploPtcl = EngineLoop.Prefab("Explosion");
		missile.ExploPtcl.tag = "Explosion";

		Scene.Run(1f);
		Assert.Equal(10f, missile.transform.position.z, 3);

		Scene.Run(1.5f);
		Assert.True(missile == null);
		Assert.True(GameObject.FindWithTag("Explosion") != null);
	}
}
