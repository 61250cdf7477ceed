// The start: does the engine's part for the scripts in src/ (makes what a scene would hold, runs frames) and plays one stage.
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

/// <summary>
/// Holds the components BuildBattle creates so Main can click them and read their results after the
/// run; it has no behavior of its own.
/// </summary>
public class Battle
{
	public TankManager manager;
	public SilverPricesRise silver;
	public TankFactoryBasic factory;
	public ServerBattle serverBattle;
	public TankEnemyManager enemyManager;
	public SilverPricesRise enemySilver;
	public MilitaryBase ourBase;
	public MilitaryBase enemyBase;
	public ButtonBomb bomb;
	public UIWrapContentBattleTank tankList;
}

public static class Scene
{
	/// <summary>
	/// The fixed step in seconds given to EngineLoop.Step; Run(1f) therefore steps 20 times (20 ×
	/// 0.05).
	/// </summary>
	public const float Frame = 0.05f;

	/// <summary>
	/// Writes the address to PlayerPrefs and saves at once; Main calls this before it creates any
	/// server component.
	/// </summary>
	public static void SetServer(string address)
	{
		PlayerPrefs.SetString(Constants.KEY_SERVER_ADDRESS, address);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Steps the engine itself, so responses delivered during a frame can flip the flag; the limit
	/// is wall-clock time on a Stopwatch, not frame time, and the 1 ms sleep yields the thread
	/// between frames.
	/// </summary>
	public static bool WaitFor(Func<bool> done, float seconds = 10f)
	{
		Stopwatch clock = Stopwatch.StartNew();
		while (!done())
		{
			if (clock.Elapsed.TotalSeconds > seconds) return false;
			EngineLoop.Step(Frame);
			Thread.Sleep(1);
		}
		return true;
	}

	public static void Run(float seconds)
	{
		// The 1e-4 margin keeps float rounding of the summed steps from adding a 21st step for one
		// second; there is no sleep, so simulated time runs as fast as the machine allows.
		for (float t = 0f; t < seconds - 1e-4f; t += Frame) EngineLoop.Step(Frame);
	}

	/// <summary>
	/// Makes a new named GameObject under parent and returns the component added to it, for scripts
	/// that expect a child carrying that component.
	/// </summary>
	public static T Child<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	/// <summary>
	/// The tank gets a map item, a health bar aimed at itself with our and enemy bar prefabs, and a
	/// "Body" child collider on the TankBody layer.
	/// </summary>
	public static GameObject Tank(string name)
	{
		GameObject tank = EngineLoop.Prefab(name);
		tank.AddComponent<NJGMapItem>();
		TankHealthBar healthBar = tank.AddComponent<TankHealthBar>();
		healthBar.prefabOur = HealthBar("HealthBarOur");
		healthBar.prefabEnemy = HealthBar("HealthBarEnemy");
		healthBar.target = tank.transform;
		BoxCollider body = Child<BoxCollider>(tank, "Body");
		body.gameObject.layer = LayerMask.NameToLayer("TankBody");
		return tank;
	}

	static GameObject HealthBar(string name)
	{
		GameObject bar = EngineLoop.Prefab(name);
		bar.AddComponent<HUDText>();
		Child<UISlider>(bar, "Slider");
		return bar;
	}

	/// <summary>
	/// The tag is the side's name ("OurArmy" or "Enemy" in BuildBattle), matching the strings
	/// Func.isEnemy compares.
	/// </summary>
	public static MilitaryBase Base(string tag)
	{
		GameObject go = new GameObject(tag + " Base");
		go.tag = tag;
		go.layer = LayerMask.NameToLayer("MilitaryBase");
		go.AddComponent<BoxCollider>().size = new Vector3(4f, 4f, 4f);
		MilitaryBase militaryBase = go.AddComponent<MilitaryBase>();
		militaryBase.hud = new GameObject(tag + " HUD");
		militaryBase.hud.AddComponent<HUDText>();
		militaryBase.targetHUD = go.transform;
		militaryBase.slider = Child<UISlider>(go, "Slider");
		militaryBase.labelHP = Child<UILabel>(go, "HP");
		militaryBase.particleFire = Child<ParticleSystem>(go, "Fire");
		militaryBase.particleSparkle = Child<ParticleSystem>(go, "Sparkle");
		militaryBase.clipFire = new AudioClip { name = "fire" };
		militaryBase.clipDie = new AudioClip { name = "die" };
		return militaryBase;
	}

	/// <summary>
	/// Three paths per lane, named after the way type: Lane(eWayType.Left) makes "Left path 0" to
	/// "Left path 2".
	/// </summary>
	public static GroupLine Lane(eWayType wayType)
	{
		GroupLine line = new GroupLine { wayType = wayType, lineList = new SWS.PathManager[3] };
		for (int i = 0; i < 3; i++) line.lineList[i] = new GameObject(wayType + " path " + i).AddComponent<SWS.PathManager>();
		return line;
	}

	public static Battle BuildBattle()
	{
		Battle battle = new Battle();
		// The HUD root is created before any object that shows HUD text.
		new GameObject("HUD Root").AddComponent<HUDRoot>();

		GameObject player = new GameObject("TankManager");
		// PartsOrder, TankBasic and TankEnemyManager find this object by the "TankManager" tag, so
		// the tag must be set before they look it up.
		player.tag = "TankManager";
		battle.manager = player.AddComponent<TankManager>();
		battle.silver = player.AddComponent<SilverPricesRise>();
		battle.factory = player.AddComponent<TankFactoryBasic>();
		battle.serverBattle = player.AddComponent<ServerBattle>();
		battle.serverBattle.manager = battle.manager;
		battle.serverBattle.buttons = new UIButton[] { new GameObject("Next").AddComponent<UIButton>() };
		// The Next button starts disabled.
		battle.serverBattle.buttons[0].isEnabled = false;
		// Indexed by eWayType number, as PartsOrder reads manager.lines[(int)manager.wayType].
		for (int i = 0; i < 3; i++) battle.manager.lines[i] = new GameObject("our path " + i).AddComponent<SWS.PathManager>();
		battle.manager.battleView = new GameObject("Battle View").transform;

		GameObject parts = EngineLoop.Prefab("Parts");
		parts.AddComponent<UISprite>();
		parts.AddComponent<PartsProcess>().label = Child<UILabel>(parts, "Lane");
		battle.factory.partsPrefab = parts;
		battle.factory.scrollView = new GameObject("Production").AddComponent<UIScrollView>();
		battle.factory.grid = Child<UIGrid>(battle.factory.scrollView.gameObject, "Grid");
		battle.factory.tankPrefab = new GameObject[20];
		// The prefab index equals the eTankKind number, and each prefab is named after that kind's
		// ToString.
		for (int kind = 0; kind < 20; kind++) battle.factory.tankPrefab[kind] = Tank(((eTankKind)kind).ToString());

		GameObject enemy = new GameObject("TankEnemyManager");
		battle.enemyManager = enemy.AddComponent<TankEnemyManager>();
		battle.enemySilver = enemy.AddComponent<SilverPricesRise>();
		battle.enemyManager.leftLine = Lane(eWayType.Left);
		battle.enemyManager.centerLine = Lane(eWayType.Center);
		battle.enemyManager.rightLine = Lane(eWayType.Right);

		battle.ourBase = Base("OurArmy");
		// TankManager.SetStageOver treats "OurArmy" as failure and any other tag as a clear.
		battle.enemyBase = Base("Enemy");

		GameObject bombButton = new GameObject("ButtonBomb");
		bombButton.AddComponent<UISprite>();
		bombButton.AddComponent<BoxCollider>();
		battle.bomb = bombButton.AddComponent<ButtonBomb>();
		battle.bomb.label = Child<UILabel>(bombButton, "Cost");
		battle.bomb.tweenColor = bombButton.AddComponent<TweenColor>();
		// The colour tween starts disabled.
		battle.bomb.tweenColor.enabled = false;
		battle.bomb.clipSiren = new AudioClip { name = "siren" };
		battle.bomb.airplane = EngineLoop.Prefab("AirPlane");
		// The plane's "Hit" child carries AirPlaneCollider, which damages tanks tagged "Enemy".
		Child<SphereCollider>(battle.bomb.airplane, "Hit").gameObject.AddComponent<AirPlaneCollider>();

		GameObject tankListView = new GameObject("Tank List");
		tankListView.AddComponent<UIScrollView>();
		GameObject tankListGrid = new GameObject("Tank Grid");
		tankListGrid.transform.parent = tankListView.transform;
		tankListGrid.AddComponent<UIGrid>();
		battle.tankList = tankListGrid.AddComponent<UIWrapContentBattleTank>();
		battle.tankList.tankPrefab = EngineLoop.Prefab("Tank Order");
		// Main finds these PartsOrder components under the tank list after the first frame and
		// clicks them.
		battle.tankList.tankPrefab.AddComponent<PartsOrder>();
		return battle;
	}
}

public static class Program
{
	public static int Main(string[] args)
	{
		// Defaults are a local address and 60 s; seconds are parsed with the invariant culture, so
		// "30.5" reads the same on every locale.
		string address = args.Length > 0 ? args[0] : "127.0.0.1:8080";
		float seconds = args.Length > 1 ? float.Parse(args[1], System.Globalization.CultureInfo.InvariantCulture) : 60f;
		Scene.SetServer(address);

		new GameObject("Start").AddComponent<SingletonEnsure>();
		new GameObject("Checker").AddComponent<SmartGameInfoChecker>();
		// Creates the account singleton if none exists yet; its Awake loads the uid kept in
		// PlayerPrefs.
		AccountInfo account = AccountInfo.singleton;
		GameObject server = new GameObject("Server");

		bool answered = false;
		ServerCreateAccount join = server.AddComponent<ServerCreateAccount>();
		// answered follows success, so a failed reply keeps WaitFor stepping until its 10 s limit.
		join.onResponse = (success, node) => { answered = success; if (success) account.uid = node["uid"]; };
		join.ServerLogin("example-device", "guest", string.Empty);
		if (!Scene.WaitFor(() => answered)) return Fail("no answer to Join from " + address);

		answered = false;
		ServerGameLogin login = server.AddComponent<ServerGameLogin>();
		login.onResponse = (success, node) =>
		{
			answered = success;
			// The server's level is 1-based and the account's 0-based: "3" becomes 2; these fields
			// are parsed even when success is false.
			account.accountLevel = int.Parse(node["level"]) - 1;
			account.gold = ulong.Parse(node["money"]);
			account.energy = int.Parse(node["energy"]);
		};
		login.ServerLogin(account.uid, GameInfo.singleton.Version);
		if (!Scene.WaitFor(() => answered)) return Fail("login failed");

		answered = false;
		ServerTankLevelUp tankLevelUp = server.AddComponent<ServerTankLevelUp>();
		tankLevelUp.onResponse = success => answered = success;
		// Guard's kind number is sent as a string.
		tankLevelUp.RequestTankLevelUp(account.uid, ((int)eTankKind.Guard).ToString());
		if (!Scene.WaitFor(() => answered)) return Fail("tank level-up failed");
		// After the level-up, unlocks each kind whose table opens at or below the account level.
		account.UpdateTankByLevel();

		answered = false;
		int energyBefore = account.energy;
		// currentStageIndex is 1-based, so the default 1 reads row 0.
		stStageAct stage = GameInfo.singleton.stageAct[GameInfo.singleton.currentStageIndex - 1];
		ServerGameStart gameStart = server.AddComponent<ServerGameStart>();
		// Energy is taken from "currenergy" whatever success says.
		gameStart.onResponse = (success, energyLack, node) => { answered = success; account.energy = int.Parse(node["currenergy"]); };
		// The difficulty sent is that of the first stage line.
		gameStart.RequestGameStart(account.uid, stage.elAct.ToString(), stage.elStage.ToString(), account.stageDifficult[0].ToString());
		if (!Scene.WaitFor(() => answered)) return Fail("stage start failed");

		Battle battle = Scene.BuildBattle();
		// One frame runs before the lookup below, so the tank list has had a frame to create its
		// PartsOrder buttons.
		EngineLoop.Step(Scene.Frame);
		PartsOrder[] orders = battle.tankList.gameObject.GetComponentsInChildren<PartsOrder>();
		int bombCost = 0;
		int clicks = 0;
		for (float t = 0f; t < seconds; t += 1f)
		{
			// Each simulated second picks lane clicks % 3 (0, 1, 2, 0, ...) and clicks the order
			// buttons in turn.
			battle.manager.wayType = (eWayType)(clicks % 3);
			orders[clicks++ % orders.Length].gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			if (bombCost == 0)
			{
				int before = battle.silver.Silver;
				battle.bomb.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				// The cost is the silver drop: 500 before and 300 after gives 200; while a click
				// spends nothing the cost stays 0, and the bomb is tried again the next second.
				bombCost = before - battle.silver.Silver;
			}
			Scene.Run(1f);
		}

		Console.WriteLine("account: uid " + account.uid + ", level " + account.accountLevel + ", gold " + account.gold + ", tanks unlocked " + string.Join(",", account.tankLevels));
		Console.WriteLine("energy: " + energyBefore + " before the stage, " + account.energy + " after its start");
		Console.Write("our tanks built:");
		// GetList drops destroyed tanks, so only tanks still alive are listed.
		foreach (GameObject tank in battle.factory.tankRepository.GetList())
			Console.Write(" " + tank.name + " (" + tank.GetComponent<TankBasic>().parts.wayType + ")");
		Console.WriteLine();
		Console.WriteLine("enemy tanks built: " + battle.factory.tankEnemyRepository.GetList().Count + " (center " + AutoTankFactory.CenterEnemy + ", left " + AutoTankFactory.LeftEnemy + ", right " + AutoTankFactory.RightEnemy + ")");
		Console.WriteLine("silver after " + seconds + " s: ours " + battle.silver.Silver + ", enemy " + battle.enemySilver.Silver);
		Console.WriteLine("air strike: cost " + bombCost + ", next cost " + battle.bomb.label.text + ", cool-down fill " + battle.bomb.GetComponent<UISprite>().fillAmount.ToString("0.00"));
		return 0;
	}

	/// <summary>
	/// Prints the reason and returns exit code 1 for Main to return.
	/// </summary>
	static int Fail(string message)
	{
		Console.WriteLine("example failed: " + message);
		return 1;
	}
}
