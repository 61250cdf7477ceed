/*
 * Checks missile flight, pause and hit rules, the effect-based missiles and the range trigger that
 * collects targets, using tanks made by BattleTests.Tank and hits sent through their Body
 * colliders. Effect missiles are hit with CollisionInfo values passed to their EffectSettings,
 * with no physics. Destroyed objects are checked after a frame or a short Scene.Run.
 */
using System.Linq;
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
		// At speed 10 the missile is at z = 10 after 1 s.
		Assert.Equal(10f, missile.transform.position.z, 3);

		// By 2.5 s in total it has flown its 25 range, is destroyed and leaves the tagged
		// explosion.
		Scene.Run(1.5f);
		Assert.True(missile == null);
		Assert.True(GameObject.FindWithTag("Explosion") != null);
	}

	[Fact]
	public void MissileBallHoldsWhilePausedAndHitsOnlyItsTargetTankOrABase()
	{
		TankBasic target = BattleTests.Tank(5, "Enemy"), other = BattleTests.Tank(6, "Enemy"), own = BattleTests.Tank(5, "OurArmy");
		MilitaryBase enemyBase = Scene.Base("Enemy");
		MissileBall tankMissile = Add<MissileBall>(), baseMissile = Add<MissileBall>();
		BattleTime.Pause();
		Scene.Run(1f);
		// A missile does not move while battle time is paused.
		Assert.Equal(0f, tankMissile.transform.position.z);
		BattleTime.Resume();
		tankMissile.SetMissileInfo(5, 30f, "OurArmy");
		baseMissile.SetMissileInfo(0, 30f, "OurArmy");
		// Set for target 5 from OurArmy, the missile ignores its own side's tank 5 and the enemy
		// tank 6, and deals 30 to the enemy tank 5 (100 → 70).
		foreach (TankBasic t in new[] { own, other, target }) tankMissile.gameObject.SendMessage("OnTriggerEnter", BattleTests.Body(t));
		// Given id 0, the missile damages the enemy base instead: 600 − 30 = 570.
		baseMissile.gameObject.SendMessage("OnTriggerEnter", enemyBase.GetComponent<Collider>());
		Assert.Equal(new[] { 70f, 100f, 100f }, new[] { target.Health, other.Health, own.Health });
		Assert.Equal("570/600", enemyBase.labelHP.text);
		EngineLoop.Step(Scene.Frame);
		Assert.True(tankMissile == null && baseMissile == null);
	}

	[Fact]
	public void EffectMissilesCountTheirHitsStopOnTheFirstEnemyOrHide()
	{
		TankBasic target = BattleTests.Tank(5, "Enemy"), own = BattleTests.Tank(6, "OurArmy");
		GameObject prefab = EngineLoop.Prefab("Active");
		// The count is set on the prefab, so the instance made from it starts with
		// collisionEventCount 2.
		Effect<CollisionActiveMissile>(prefab, target).collisionEventCount = 2;
		CollisionActiveMissile active = ((GameObject)Object.Instantiate(prefab)).GetComponent<CollisionActiveMissile>();
		CollisionSiegeMissile siege = Effect<CollisionSiegeMissile>(new GameObject("Siege"), target);
		siege.speed = 10f;
		EngineLoop.Step(Scene.Frame);
		active.SetMissileInfo(5, 10f, "OurArmy");
		siege.SetMissileInfo(5, 10f, "OurArmy");
		// The own tank is skipped, and of three hits on the target only two count: 100 − 2 × 10 =
		// 80.
		foreach (TankBasic t in new[] { own, target, target, target }) Hit(active, t);
		Assert.Equal(80f, target.Health);
		// A hit on the own tank leaves the siege missile's speed unchanged.
		Hit(siege, own);
		Assert.Equal(10f, siege.speed);
		Hit(siege, target);
		Hit(siege, target);
		float z = siege.transform.position.z;
		Scene.Run(1f);
		// Both siege hits count (80 → 60), its MoveSpeed is now 0 and it stays in place, and
		// neither missile is destroyed.
		Assert.Equal((60f, 0f, z), (target.Health, siege.GetComponent<EffectSettings>().MoveSpeed, siege.transform.position.z));
		Assert.True(active != null && siege != null);

		GameObject hidden = EngineLoop.Prefab("Deactive");
		hidden.AddComponent<CollisionDeactiveMissile>().effectSettings = hidden.AddComponent<EffectSettings>();
		hidden = (GameObject)Object.Instantiate(hidden);
		// With no hit transform it stays active, and any hit transform, even an own tank's, hides
		// it.
		Hit(hidden.transform, null);
		Assert.True(hidden.activeSelf);
		Hit(hidden.transform, own);
		Assert.False(hidden.activeSelf);
	}

	static T Effect<T>(GameObject go, TankBasic target) where T : Component
	{
		go.AddComponent<EffectSettings>().Target = target.gameObject;
		return go.AddComponent<T>();
	}

	static void Hit(Component missile, TankBasic tank)
	{
		Transform hit = tank == null ? null : BattleTests.Body(tank).transform;
		// Builds the collision the effect would report, with the Body transform or null as the
		// hit.
		missile.GetComponent<EffectSettings>().OnCollisionHandler(new CollisionInfo { Hit = new RaycastHit { transform = hit } });
	}

	[Fact]
	public void MissileRangeKeepsTheObjectsInRangePerLayer()
	{
		GameObject owner = new GameObject("Owner") { tag = "OurArmy" };
		MissileRange range = Scene.Child<SphereCollider>(owner, "Range").gameObject.AddComponent<MissileRange>();
		MissileRange box = Scene.Child<BoxCollider>(owner, "Box").gameObject.AddComponent<MissileRange>();
		TankBasic near = BattleTests.Tank(5, "Enemy"), far = BattleTests.Tank(6, "Enemy"), mine = BattleTests.Tank(7, "OurArmy");
		Collider enemyBase = Add<BoxCollider>("Base"), rock = Add<BoxCollider>("Rock");
		enemyBase.tag = rock.tag = "Enemy";
		int tankLayer = LayerMask.NameToLayer("TankBody"), baseLayer = enemyBase.gameObject.layer = LayerMask.NameToLayer("MilitaryBase");
		EngineLoop.Step(Scene.Frame);
		// The list holds both enemy tanks, the own tank, the base, the rock on the default layer
		// and a repeat of the first tank.
		foreach (Collider c in new[] { BattleTests.Body(near), BattleTests.Body(far), BattleTests.Body(mine), enemyBase, rock, BattleTests.Body(near) })
			range.gameObject.SendMessage("OnTriggerEnter", c);
		// Objects are kept per layer in order of entry, without the own tank, without the repeat
		// and without the default-layer rock.
		Assert.Equal(new[] { near, far }, range.GetObjects(tankLayer).Select(go => go.transform.parent.GetComponent<TankBasic>()));
		Assert.Equal(new[] { enemyBase.gameObject }, range.GetObjects(baseLayer));
		// targetChange moves far to the front of the tank list.
		range.targetChange(far);
		Assert.Equal(new[] { far, near }, range.GetObjects(tankLayer).Select(go => go.transform.parent.GetComponent<TankBasic>()));
		Object.Destroy(far.gameObject);
		range.gameObject.SendMessage("OnTriggerExit", enemyBase);
		Scene.Run(0.1f);
		// The destroyed tank is dropped within 0.1 s and the exit removes the base.
		Assert.Equal(new[] { BattleTests.Body(near).gameObject }, range.GetObjects(tankLayer));
		Assert.Empty(range.GetObjects(baseLayer));
		range.SetMissileRange(7f);
		box.SetMissileRange(8f);
		// A sphere range sets the radius; a box range sets length 8 with center 4, half the
		// length.
		Assert.Equal((7f, 8f, 4f), (range.GetComponent<SphereCollider>().radius, box.GetComponent<BoxCollider>().size.z, box.GetComponent<BoxCollider>().center.z));
	}
}
