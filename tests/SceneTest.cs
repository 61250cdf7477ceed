/*
 * Base class for every scene test. Its constructor and Dispose reset the shared engine, battle
 * time and sound state, and it starts one GameServer on first use and points the game at its port.
 * Tests are not run in parallel because all this state is static. Helpers add components, build a
 * medal list, make a server account and capture console output.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene, with the server setting pointed at the server stand-in on this machine.
public abstract class SceneTest : IDisposable
{
	/// <summary>
	/// Created on first use and shared by all tests; it is made with 0, so callers take its Port
	/// property rather than a fixed number.
	/// </summary>
	static GameServerStub.GameServer server;

	protected static GameServerStub.GameServer Server
	{
		get
		{
			if (server == null)
			{
				server = new GameServerStub.GameServer(0);
				server.Start();
			}
			return server;
		}
	}

	protected SceneTest()
	{
		EngineLoop.Clear();
		BattleTime.Resume();
		SoundManager.sources.Clear();
		SoundManager.MuteMusic(false);
		SoundManager.MuteSFX(false);
		Scene.SetServer("127.0.0.1:" + Server.Port);
	}

	public void Dispose()
	{
		EngineLoop.Clear();
	}

	protected static T Add<T>(string name = null) where T : Component
	{
		return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
	}

	protected static MedalManager Medals()
	{
		GameObject prefab = EngineLoop.Prefab("Medal");
		// Sets up the item prefab with its labels and button so the manager can fill its grid with
		// copies.
		MedalItem item = prefab.AddComponent<MedalItem>();
		item.medalTitle = Scene.Child<UILabel>(prefab, "Title");
		item.desc = Scene.Child<UILabel>(prefab, "Desc");
		item.countText = Scene.Child<UILabel>(prefab, "Count");
		item.button = Scene.Child<UIButton>(prefab, "Button");
		MedalManager manager = Add<MedalManager>();
		manager.itemPrefab = prefab;
		manager.grid = Scene.Child<UIGrid>(manager.gameObject, "Grid");
		return manager;
	}

	protected static string NewAccount()
	{
		string uid = null;
		ServerCreateAccount join = Add<ServerCreateAccount>();
		// The callback stores the uid from the answer, and the wait fails the test if none
		// arrives.
		join.onResponse = (success, node) => uid = node["uid"];
		join.ServerLogin(Guid.NewGuid().ToString(), "guest", string.Empty);
		Assert.True(Scene.WaitFor(() => uid != null));
		AccountInfo.singleton.uid = uid;
		return uid;
	}

	protected static string Logged(Action action)
	{
		StringWriter writer = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(writer);
		try
		{
			action();
		}
		finally
		{
			// Console output is restored even if the action throws.
			Console.SetOut(console);
		}
		return writer.ToString();
	}
}
