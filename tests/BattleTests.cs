/*
 * Drives a full battle scene through its public components and checks the results, from the tank
 * production queue and enemy purchases to damage on tanks and bases, the air strike, buffs, retry,
 * front detection and debugger range markers. Build unlocks the listed tank kinds, builds the
 * battle and advances one frame. Tank and Body make single tanks without a battle, and
 * MissileTests reuses them. Time is moved with Scene.Run or single EngineLoop.Step frames, and a
 * destroyed object is only seen as null after the next step. Several checks read static counters
 * on AutoTankFactory.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : SceneTest
{
	/// <summary>
	/// Setting a kind's level to 0 unlocks it, so Build(0, 2) gives a tank list with orders tank0
	/// and tank2; one frame is stepped so the returned battle has already run once.
	/// </summary>
	static Battle Build(params int[] kinds)
	{
		foreach (int kind in kinds) AccountInfo.singleton.tankLevels[kind] = 0;
		Battle battle = Scene.BuildBattle();
		EngineLoop.Step(Scene.Frame);
		return battle;
	}

	/// <summary>
	/// Both the root and its Body child get the tag, so a check on either side sees the tank's
	/// team; the tank is a level-0 Basic on the center lane with the given id.
	/// </summary>
	internal static TankBasic Tank(int id, string tag)
	{
		GameObject go = (GameObject)Object.Instantiate(Scene.Tank("Basic"));
		go.tag = tag;
		TankBasic tank = go.AddComponent<TankBasic>();
		Body(tank).tag = tag;
		tank.Initialize(id, new TankParts(eTankKind.Basic, 0, "", null, eWayType.Center), new TankRepository());
		return tank;
	}

	/// <summary>
	/// Missiles, planes and ranges are hit in these tests by sending this Body collider in trigger
	/// messages.
	/// </summary>
	internal static Collider Body(Component tank)
	{
		return tank.transform.FindChild("Body").GetComponent<Collider>();
	}

	/// <summary>
	/// DontRequireReceiver means a click on an object with no OnClick handler is silently ignored.
	/// </summary>
	static void Click(Component button)
	{
		button.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Keeps the enemy repository's order, which is the order the enemies were bought.
	/// </summary>
	static List<TankBasic> Enemies(Battle battle)
	{
		return battle.factory.tankEnemyRepository.GetList().Select(go => go.GetComponent<TankBasic>()).ToList();
	}

	/// <summary>
	/// The tests tag the bomb's airplane "Finish", so this waits for the strike to be launched and
	/// fails the test if it never appears.
	/// </summary>
	static AirPlaneCollider Plane()
	{
		Assert.True(Scene.WaitFor(() => GameObject.FindWithTag("Finish") != null));
		return GameObject.FindWithTag("Finish").GetComponentInChildren<AirPlaneCollider>();
	}

	[Fact]
	public void OrderingATankFromTheListBuildsItThroughTheProductionQueue()
	{
		Battle b = Build(0, 2);
		Assert.Equal(new[] { "tank0", "tank2" }, b.tankList.gameObject.GetComponentsInChildren<PartsOrder>().Select(o => o.name));
		// The lane chosen before ordering decides the queue label ("L") and the line the tank is
		// given, lines[1].
		b.manager.wayType = eWayType.Left;
		int silver = b.silver.Silver;
		b.tankList.OnTutorialTank();
		// OnTutorialTank stores the tutorial-complete flag as 1; it is read here, then cleared and
		// saved again so the stored value is back to not complete.
		int saved = PlayerPrefs.GetInt(Constants.KEY_TUTORIAL_COMPLETE, 0);
		AccountInfo.singleton.tutorialComplete = false;
		AccountInfo.singleton.SaveLocalUserInfo();
		// The tutorial order costs the usual 50 silver.
		Assert.Equal((1, silver - 50), (saved, b.silver.Silver));
		PartsProcess item = b.factory.grid.gameObject.GetComponentInChildren<PartsProcess>();
		Assert.Equal("L", item.label.text);
		// Half filled after 1 s and still nothing built, then built by 2.1 s, so one build takes
		// about 2 s; the finished entry leaves the grid.
		Scene.Run(1f);
		Assert.Equal(0.5f, item.GetComponent<UISprite>().fillAmount, 2);
		Assert.Empty(b.factory.tankRepository.GetList());
		Scene.Run(1.1f);
		TankBasic tank = Assert.Single(b.factory.tankRepository.GetList()).GetComponent<TankBasic>();
		Assert.Equal(("our Basic", "OurArmy", 100f), (tank.name, tank.tag, tank.Health));
		Assert.Same(b.manager.lines[1], tank.parts.line);
		Assert.Equal(0, b.factory.grid.transform.childCount);
	}

	[Fact]
	public void AnOrderIsRefusedWithoutSilverOrWhenTheQueueIsFull()
	{
		Battle b = Build(0);
		Transform order = b.tankList.transform.GetChild(0);
		// 49 is one short of the 50 price, so the click is refused and nothing is spent.
		b.silver.Silver = 49;
		Click(order);
		Assert.Equal(49, b.silver.Silver);
		b.silver.Silver = 1000;
		// Four clicks with 1000 silver: three are accepted (1000 − 3 × 50 = 850) and the fourth is
		// refused because the queue already holds three.
		for (int i = 0; i < 4; i++) Click(order);
		Assert.Equal((850, 3), (b.silver.Silver, b.factory.grid.transform.childCount));
	}

	[Fact]
	public void TheEnemyBuysEachUnlockedKindOnceOnLanesCenterLeftRight()
	{
		Battle b = Build(0, 1, 2);
		// A collider tagged Enemy that enters all three left-lane sorties makes them busy, so the
		// left lane cannot be used.
		Collider busy = Add<BoxCollider>();
		busy.tag = "Enemy";
		for (int i = 0; i < 3; i++)
		{
			b.enemyManager.leftLine.Sorties.Add(Add<SortieLine>());
			b.enemyManager.leftLine.Sorties[i].tag = "Enemy";
			b.enemyManager.leftLine.Sorties[i].gameObject.SendMessage("OnTriggerEnter", busy);
		}
		Scene.Run(3f);
		// After 3 s only one enemy exists and the lane index has moved to 1, so buying waits on
		// the blocked lane instead of skipping it.
		Assert.Equal((1, 1), (b.factory.tankEnemyRepository.GetList().Count, AutoTankFactory.currentIndexLine));
		// Emptying the sortie list frees the lane, and buying goes on until three enemies exist.
		b.enemyManager.leftLine.Sorties.Clear();
		Assert.True(Scene.WaitFor(() => b.factory.tankEnemyRepository.GetList().Count == 3));
		List<TankBasic> enemies = Enemies(b);
		// Lanes are used in the order Center, Left, Right, and three distinct parts indexes show
		// each unlocked kind was bought once.
		Assert.Equal(new[] { eWayType.Center, eWayType.Left, eWayType.Right }, enemies.Select(t => t.parts.wayType));
		Assert.Equal(3, enemies.Select(t => t.parts.index).Distinct().Count());
		foreach (TankBasic t in enemies)
		{
			Assert.Equal(("enemy " + t.parts.index, "Enemy", "Enemy", 2), (t.name, t.tag, Body(t).tag, t.GetComponent<NJGMapItem>().type));
			// Enemy tanks face −z.
			Assert.Equal(-1f, t.transform.forward.z, 3);
		}
		Assert.Equal((1, 1, 1), (AutoTankFactory.CenterEnemy, AutoTankFactory.LeftEnemy, AutoTankFactory.RightEnemy));
		// Each lane counter goes up per bought enemy and down when one dies; −1000 kills all
		// three.
		enemies.ForEach(t => t.OnColliderMissileMessage(-1000f));
		Assert.Equal((0, 0, 0), (AutoTankFactory.CenterEnemy, AutoTankFactory.LeftEnemy, AutoTankFactory.RightEnemy));
	}

	[Fact]
	public void GroupLineDealsEachPathOncePerRoundAndSkipsBusySorties()
	{
		GroupLine line = Scene.Lane(eWayType.Center);
		for (int round = 0; round < 2; round++)
			Assert.Equal(line.lineList, Enumerable.Range(0, 3).Select(i => line.GetOnceLinePath()).OrderBy(p => p.name));
		Collider enemy = Add<BoxCollider>(), ours = Add<BoxCollider>();
		enemy.tag = "Enemy";
		ours.tag = "OurArmy";
		for (int i = 0; i < 3; i++)
		{
			line.Sorties.Add(Add<SortieLine>());
			line.Sorties[i].tag = "Enemy";
			line.Sorties[i].gameObject.SendMessage("OnTriggerEnter", enemy);
		}
		// With every sortie held by an Enemy collider no path is free and null comes back.
		Assert.Null(line.GetOnceLinePath());
		line.Sorties[1].gameObject.SendMessage("OnTriggerExit", enemy);
		// Sortie 1 now holds only an own-army collider, which does not make it busy, so the path
		// at index 1 is handed out.
		line.Sorties[1].gameObject.SendMessage("OnTriggerEnter", ours);
		Assert.Same(line.lineList[1], line.GetOnceLinePath());
	}

	[Fact]
	public void AnEnemyTankShowsItsDamageAndDiesBelowOneHealth()
	{
		Battle b = Build(0);
		// An extra frame is stepped so the health bar exists and is parented to the HUD root.
		EngineLoop.Step(Scene.Frame);
		TankBasic tank = Enemies(b)[0];
		GameObject bar = tank.GetComponent<TankHealthBar>().child;
		Assert.Same(HUDRoot.go.transform, bar.transform.parent);
		tank.OnColliderMissileMessage(-30f);
		tank.OnColliderMissileMessage(10f);
		tank.OnColliderMissileMessage(0f);
		// Negative values are damage shown in red, positive values heal in green, and zero is
		// shown in white.
		Assert.Equal(new (object, Color)[] { (-30f, Color.red), (10f, Color.green), (0f, Color.white) }, bar.GetComponent<HUDText>().added);
		// 100 − 30 + 10 = 80 health, shown as 80 / 100 = 0.8 on the slider.
		Assert.Equal((80f, 0.8f), (tank.Health, bar.GetComponentInChildren<UISlider>().value));
		int center = AutoTankFactory.CenterEnemy;
		// 80 − 79.5 leaves 0.5, which is below 1, so the tank dies: the center counter drops and
		// brokenEnemyTank counts it.
		tank.OnColliderMissileMessage(-79.5f);
		Assert.Equal((center - 1, 1), (AutoTankFactory.CenterEnemy, b.manager.brokenEnemyTank));
		EngineLoop.Step(Scene.Frame);
		Assert.True(tank == null);
	}

	[Fact]
	public void TheEnemyBaseLosesHealthAndItsFallClearsTheStageOnce()
	{
		// A server account is needed because the fall of the base sends the clear to the server.
		NewAccount();
		Battle b = Build(0);
		MilitaryBase enemyBase = b.enemyBase;
		Assert.Equal("600/600", enemyBase.labelHP.text);
		enemyBase.OnColliderMissileMessage(-150f);
		// 600 − 150 = 450, slider 450 / 600 = 0.75, and the fire emission rate rises to 2.5.
		Assert.Equal(("450/600", 0.75f, 2.5f), (enemyBase.labelHP.text, enemyBase.slider.value, enemyBase.particleFire.emissionRate));
		b.manager.brokenEnemyTank = 2;
		// brokenEnemyTank is set first because the clear reports it; the fall logs the clear
		// request and pauses battle time.
		Assert.Contains("ServerBattle Clear Start", Logged(() => enemyBase.OnColliderMissileMessage(-500f)));
		Assert.True(BattleTime.isPaused());
		Assert.True(Scene.WaitFor(() => b.serverBattle.buttons[0].isEnabled));
		// Gold and experience are taken from the server's answer to the clear.
		Assert.Equal((1110UL, 12U), (AccountInfo.singleton.gold, AccountInfo.singleton.exp));
		// Hits after the fall start no new request, so the clear runs only once.
		Assert.DoesNotContain("ServerBattle", Logged(() => enemyBase.OnColliderMissileMessage(-50f)));
	}

	[Fact]
	public void OurBaseTakesItsHealthFromTheBaseLevelAndItsFallFailsTheStage()
	{
		// Base level 1 gives 700 HP, and DataTests shows level 3 giving 900, a step of 100 per
		// level.
		AccountInfo.singleton.baseHpLevel = 1;
		Battle b = Build(0);
		Assert.Equal("700/700", b.ourBase.labelHP.text);
		// 700 − 699.5 leaves 0.5, shown as 0/700, and that already counts as a fall, which starts
		// the fail request.
		Assert.Contains("ServerBattle Fail Start", Logged(() => b.ourBase.OnColliderMissileMessage(-699.5f)));
		Assert.Equal(("0/700", true), (b.ourBase.labelHP.text, BattleTime.isPaused()));
		Assert.True(Scene.WaitFor(() => b.serverBattle.buttons[0].isEnabled));
	}

	[Fact]
	public void TheAirStrikeChargesSilverCoolsDownAndHitsAtMostMaxHitEnemies()
	{
		Battle b = Build(0);
		ButtonBomb bomb = b.bomb;
		UISprite sprite = bomb.GetComponent<UISprite>();
		BoxCollider box = bomb.GetComponent<BoxCollider>();
		// Tagged so that Plane can find the airplane once it is launched.
		bomb.airplane.tag = "Finish";
		Scene.Run(1f);
		// After 1 s the strike is ready: the label shows the 100 price, the cooldown sprite is
		// full and the collider is enabled.
		Assert.Equal(("100", 1f, true), (bomb.label.text, sprite.fillAmount, box.enabled));
		int silver = b.silver.Silver;
		Click(bomb);
		// Firing spends 100 silver, empties the cooldown sprite, disables the collider and moves
		// the battle view to z = −15.
		Assert.Equal((silver - 100, 0f, false, -15f), (b.silver.Silver, sprite.fillAmount, box.enabled, b.manager.battleView.position.z));
		AirPlaneCollider plane = Plane();
		Assert.Equal((100f, 3), (plane.damage, plane.maxHit));
		List<TankBasic> enemies = Enemies(b);
		// More than three enemies are needed so that the maxHit cap of 3 can be seen.
		Assert.True(enemies.Count > 3);
		enemies.ForEach(t => plane.gameObject.SendMessage("OnTriggerEnter", Body(t)));
		EngineLoop.Step(Scene.Frame);
		// All enemies are sent into the plane's trigger, but only three are destroyed.
		Assert.Equal(3, enemies.Count(t => t == null));
		Scene.Run(9f);
		// Half filled after 9 s and full again by 19.2 s in total, when the collider and the color
		// tween are back on.
		Assert.Equal(0.5f, sprite.fillAmount, 1);
		Scene.Run(10.2f);
		Assert.Equal((1f, true, true), (sprite.fillAmount, box.enabled, bomb.tweenColor.enabled));
		silver = b.silver.Silver;
		Click(bomb);
		Assert.Equal(silver - 100, b.silver.Silver);
	}

	[Fact]
	public void TheAirStrikeRefusesWhilePausedCoolingOrShortAndFollowsTheGameLevel()
	{
		Battle b = Build(0);
		b.bomb.airplane.tag = "Finish";
		// 99 is short of the 100 price, so the click is refused.
		b.silver.Silver = 99;
		Click(b.bomb);
		BattleTime.Pause();
		b.silver.Silver = 500;
		// A click while battle time is paused is refused even with 500 silver.
		Click(b.bomb);
		BattleTime.Resume();
		Assert.Equal(500, b.silver.Silver);
		Click(b.bomb);
		// The first click spends 100 and the second is refused during the cooldown, leaving 400.
		Click(b.bomb);
		Assert.Equal(400, b.silver.Silver);
		// Five level-ups leave inGameLevel at 4, where the price is 300.
		for (int i = 0; i < 5; i++) b.manager.GameLevelUp();
		Assert.Equal((4, "300"), (b.manager.inGameLevel, b.bomb.label.text));
		// OnSilverUp enables the collider again, and the next click is accepted at the new price:
		// 400 − 300 = 100.
		b.bomb.OnSilverUp();
		Assert.True(b.bomb.GetComponent<BoxCollider>().enabled);
		Click(b.bomb);
		Assert.Equal(100, b.silver.Silver);
		AirPlaneCollider plane = Plane();
		// At game level 4 the plane deals 220 damage and hits up to 7 enemies.
		Assert.Equal((220f, 7), (plane.damage, plane.maxHit));
	}

	[Fact]
	public void BuffsChangeTheStatsByTheBaseTimesTheirValueAndBack()
	{
		TankBasic tank = Tank(2, "OurArmy");
		eTankKind[] kinds = { eTankKind.AttackBuff, eTankKind.CooltimeDebuff, eTankKind.DefenseBuff, eTankKind.MoveDebuff, eTankKind.RangeBuff };
		List<Ability> abilities = kinds.Select(kind => { Ability a = Add<Ability>(); a.kind = kind; a.value = 0.2f; return a; }).ToList();
		abilities.ForEach(tank.AddBuff);
		// Each buff adds base × value and each debuff subtracts it, with value 0.2: attack 20 →
		// 24, cooltime 1.5 → 1.2, defense 5 → 6, speed 3 → 2.4 and range 10 → 12.
		Assert.Equal(new[] { 24f, 1.2f, 6f, 2.4f, 12f }, Stats(tank));
		// Removing four abilities restores their stats exactly, and only the attack buff stays.
		abilities.Skip(1).ToList().ForEach(tank.RemoveBuff);
		Assert.Equal(new[] { 24f, 1.5f, 5f, 3f, 10f }, Stats(tank));
		// Changing the kind first makes this ability add a second attack buff.
		abilities[1].kind = eTankKind.AttackBuff;
		tank.AddBuff(abilities[1]);
		tank.AddBuff(abilities[2]);
		// Destroyed abilities are taken off within 0.1 s, which leaves one attack buff: 20 + 20 ×
		// 0.2 = 24.
		Object.Destroy(abilities[0]);
		Object.Destroy(abilities[2]);
		Scene.Run(0.1f);
		Assert.Equal(new[] { 24f, 1.5f, 5f, 3f, 10f }, Stats(tank));
	}

	static float[] Stats(EntityWar e)
	{
		// Values are rounded to three decimals so float error, as in 1.5 × 0.8, does not break
		// exact array checks.
		return new[] { e.Attack, e.Cooltime, e.Defense, e.Speed, e.Range }.Select(v => System.MathF.Round(v, 3)).ToArray();
	}

	[Fact]
	public void GameStartAfterAFailWipesBothSidesHealsOurBaseAndResumesTheBattle()
	{
		Battle b = Build(0);
		// The retry component's references are set by hand because it is not part of the built
		// battle.
		ServerGameRetry retry = Add<ServerGameRetry>();
		retry.manager = b.manager;
		retry.enemyManager = b.enemyManager;
		retry.ourBase = b.ourBase;
		retry.textFX = Add<TextFx.TextFxNGUI>();
		retry.textFX.text = "Go";
		Click(b.tankList.transform.GetChild(0));
		// 2.2 s is enough for one 2-s build, so there is one own tank to be wiped along with the
		// enemies.
		Scene.Run(2.2f);
		Assert.Single(b.factory.tankRepository.GetList());
		List<GameObject> tanks = b.factory.tankRepository.GetList().Concat(b.factory.tankEnemyRepository.GetList()).ToList();
		b.ourBase.OnColliderMissileMessage(-1000f);
		// GameStart after the base has fallen destroys every tank on both sides, heals the base to
		// 600, plays the text effect and keeps time paused for a countdown that ends within 3.1 s.
		retry.GameStart();
		EngineLoop.Step(Scene.Frame);
		Assert.All(tanks, t => Assert.True(t == null));
		Assert.True(Scene.WaitFor(() => retry.textFX.AnimationManager.Playing));
		Assert.Equal(("600/600", true), (b.ourBase.labelHP.text, BattleTime.isPaused()));
		Scene.Run(3.1f);
		Assert.False(BattleTime.isPaused());
	}

	[Fact]
	public void DetectFrontKeepsTheSameLayerObjectsInFront()
	{
		GameObject tank = new GameObject("Tank") { layer = LayerMask.NameToLayer("TankBody") };
		DetectFront front = Scene.Child<DetectFront>(tank, "Front");
		GameObject ally = new GameObject("Ally") { layer = tank.layer };
		// Only objects on the tank's own layer are recorded; the Wall is on the default layer and
		// is ignored.
		front.gameObject.SendMessage("OnCollisionEnter", new Collision(ally));
		front.gameObject.SendMessage("OnCollisionEnter", new Collision(new GameObject("Wall")));
		Assert.Equal(new[] { ally }, front.collisionList);
		front.gameObject.SendMessage("OnCollisionExit", new Collision(ally));
		Assert.Empty(front.collisionList);
		// The tank's layer is added to approveLayer, and the ally on that layer is still recorded.
		front.approveLayer.AddRange(new[] { LayerMask.NameToLayer("Missile"), tank.layer });
		front.gameObject.SendMessage("OnCollisionEnter", new Collision(ally));
		Assert.Equal(new[] { ally }, front.collisionList);
	}

	[Fact]
	public void DebuggerTankShowsOneRangeMarkerSizedToItsMissile()
	{
		// The box and circle markers have one ring each and the siege marker has three.
		GameInfo.singleton.RadarBox = Radar(1);
		GameInfo.singleton.RadarCicle = Radar(1);
		GameInfo.singleton.RadarCicleSiegeTank = Radar(3);
		DebuggerTank debugger = Add<DebuggerTank>();
		debugger.missile = new GameObject("Missile");
		debugger.missile.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 10f);
		debugger.ClickMessage();
		// A box missile of length 10 sets the renderer's lengthScale to 9.24.
		Assert.Equal(9.24f, Markers(debugger)[0].particle.GetComponent<ParticleSystemRenderer>().lengthScale, 3);
		debugger.missile = new GameObject("Missile");
		debugger.missile.AddComponent<SphereCollider>().radius = 5f;
		debugger.ClickMessage();
		EngineLoop.Step(Scene.Frame);
		// A sphere of radius 5 gives size 10, twice the radius, and the marker from the earlier
		// click is gone, so one marker remains.
		Assert.Equal(new[] { 10f }, Markers(debugger).Select(p => p.particle.startSize));
		debugger.siegeTank = true;
		debugger.ClickMessage();
		EngineLoop.Step(Scene.Frame);
		// The siege marker sets its rings to 1, 2 and 3 times the diameter.
		Assert.Equal(new[] { 10f, 20f, 30f }, Markers(debugger).Select(p => p.particle.startSize));
	}

	static ParticleRadarSize[] Markers(Component tank)
	{
		return tank.gameObject.GetComponentsInChildren<ParticleRadarSize>();
	}

	/// <summary>
	/// The first ring sits on the prefab root and later rings on children named Ring; each ring
	/// gets a renderer and a ParticleRadarSize that points to its particle system.
	/// </summary>
	static GameObject Radar(int rings)
	{
		GameObject radar = EngineLoop.Prefab("Radar");
		for (int i = 0; i < rings; i++)
		{
			ParticleSystem particle = i == 0 ? radar.AddComponent<ParticleSystem>() : Scene.Child<ParticleSystem>(radar, "Ring");
			particle.gameObject.AddComponent<ParticleSystemRenderer>();
			particle.gameObject.AddComponent<ParticleRadarSize>().particle = particle;
		}
		return radar;
	}
}
