/*
 * Drives camera, tank, minimap, scroll view, option, popup, medal, text effect and scene-loading
 * components through the stepped engine loop of SceneTest and asserts what they produce. Input is
 * faked by writing into the static Input fields before each EngineLoop.Step, so each test builds
 * its objects first, then sets input, then steps frames. The helpers at the top build a pressed
 * war view and feed it a two-point drag that several tests reuse.
 */
using System.Collections.Generic;
using TextFx;
using UnityEngine;
using Xunit;

public class ViewTests : SceneTest
{
	/// <summary>
	/// DontRequireReceiver lets the message pass silently when nothing handles it, so a missing
	/// handler shows up in the assertion that follows, not as an exception.
	/// </summary>
	static void Send(Component c, string message)
	{
		c.gameObject.SendMessage(message, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Builds a war view with a camera ten units up looking straight down and presses it, so screen
	/// movement maps onto the ground plane; lockX is written on the prefab before it is
	/// instantiated.
	/// </summary>
	static CameraWarView PressedWarView(bool lockX)
	{
		CameraWarView prefab = EngineLoop.Prefab("WarView").AddComponent<CameraWarView>();
		prefab.LockXAsxis = lockX;
		CameraWarView view = (CameraWarView)Object.Instantiate(prefab);
		view.target = new GameObject("Target");
		view.camera3D = Add<Camera>();
		view.camera3D.transform.position = new Vector3(0f, 10f, 0f);
		view.camera3D.transform.eulerAngles = new Vector3(90f, 0f, 0f);
		view.gameObject.SendMessage("OnPress", true);
		return view;
	}

	/// <summary>
	/// Fakes one frame of primary contact at (x, y) for both mouse and touch, so the same drag
	/// works whichever input the component reads; start marks the first frame as mouse-down and
	/// touch Began.
	/// </summary>
	static void Point(float x, float y, bool start)
	{
		Input.mouseHeld[0] = true;
		Input.mouseDown[0] = start;
		Input.mousePosition = new Vector3(x, y, 0f);
		Input.touches.Clear();
		Input.touches.Add(new Touch { position = new Vector2(x, y), phase = start ? TouchPhase.Began : TouchPhase.Moved });
		EngineLoop.Step(Scene.Frame);
	}

	/// <summary>
	/// The drag moves 50 px right and 100 px up; the expected target of (-1, 0, -2) is that
	/// movement reversed and divided by fifty, -50/50 on x and -100/50 on z.
	/// </summary>
	static Vector3 Drag(CameraWarView view)
	{
		Point(10f, 10f, true);
		Point(60f, 110f, false);
		return view.target.transform.position;
	}

	[Fact]
	public void WarViewMouseDragWhileGroundPressedMovesTargetAgainstTheDrag()
	{
		CameraWarView view = PressedWarView(false);
		Assert.Equal(new Vector3(-1f, 0f, -2f), Drag(view));

		// Once the press is released a second drag leaves the target where it was, so dragging
		// without a press moves nothing.
		view.gameObject.SendMessage("OnPress", false);
		Assert.Equal(new Vector3(-1f, 0f, -2f), Drag(view));
	}

	[Fact]
	public void WarViewWithLockedXDragsAlongZOnly()
	{
		// With X locked only the vertical part of the drag reaches the target, as -2 on z.
		Assert.Equal(new Vector3(0f, 0f, -2f), Drag(PressedWarView(true)));
	}

	[Fact]
	public void WarViewTouchDragOnMobileMovesTargetOnlyWhenTheTouchHitsACollider()
	{
		// On mobile the drag comes from touches and needs a hit; with no collider in the scene the
		// target stays at the origin.
		Application.isMobilePlatform = true;
		CameraWarView view = PressedWarView(false);
		Assert.Equal(Vector3.zero, Drag(view));

		// A 1000 by 1000 ground box under the camera catches the touch, so the same drag now moves
		// the target.
		Add<BoxCollider>("Ground").size = new Vector3(1000f, 1f, 1000f);
		Assert.Equal(new Vector3(-1f, 0f, -2f), Drag(view));
	}

	[Fact]
	public void SmoothFollowDriftsAlongXOrClosesInOnTheTargetsFollowedAxes()
	{
		CameraSmoothFollow2D follow = Add<CameraSmoothFollow2D>();
		follow.cameraFreeWalk = Add<Camera>();
		// With no target the follower only drifts along x, half a unit in this one second.
		Scene.Run(1f);
		Assert.Equal(0.5f, follow.transform.position.x, 3);

		follow.OnlyMoving = false;
		follow.cameraTarget = new GameObject("Target");
		follow.cameraTarget.transform.position = new Vector3(10f, 4f, -6f);
		// Two seconds are enough to reach the target on all three axes, compared at two decimals
		// by ToString.
		Scene.Run(2f);
		Assert.Equal("(10.00, 4.00, -6.00)", follow.transform.position.ToString());

		// With Y following off, y keeps its earlier 4 while x and z move to the new target.
		follow.cameraFollowY = false;
		follow.cameraTarget.transform.position = new Vector3(1f, 9f, 1f);
		Scene.Run(2f);
		Assert.Equal("(1.00, 4.00, 1.00)", follow.transform.position.ToString());
	}

	[Fact]
	public void HorizontalAxisWidensOrNarrowsTheViewAndZoomInStopsAtTheMinimum()
	{
		CameraSmoothFollow2D follow = Add<CameraSmoothFollow2D>();
		Camera camera = follow.cameraFreeWalk = Add<Camera>();
		// An axis of 0.5 gives 70 and a following -1 gives 50, i.e. 20 per unit of axis starting
		// from 60.
		Input.axes["Horizontal"] = 0.5f;
		EngineLoop.Step(Scene.Frame);
		Assert.Equal(70f, camera.fieldOfView, 3);
		Input.axes["Horizontal"] = -1f;
		EngineLoop.Step(Scene.Frame);
		Assert.Equal(50f, camera.fieldOfView, 3);

		// ZoomIn takes 2.5 off the field of view, but from 11 it stops at the minimum of 10
		// instead of reaching 8.5.
		follow.ZoomIn();
		Assert.Equal(47.5f, camera.fieldOfView, 3);
		camera.fieldOfView = 11f;
		follow.ZoomIn();
		Assert.Equal(10f, camera.fieldOfView);
	}

	[Fact]
	public void TankAIArrowKeysAccelerateBrakeAndTurn()
	{
		MoveTankAI tank = Add<MoveTankAI>();
		// One second of Up moves the tank 2.625 along z; one second of Down afterwards still
		// carries it on to 5, so braking slows it without reversing within that time.
		Input.keysHeld.Add(KeyCode.UpArrow);
		Scene.Run(1f);
		Assert.Equal(2.625f, tank.transform.position.z, 3);
		Input.keysHeld.Clear();
		Input.keysHeld.Add(KeyCode.DownArrow);
		Scene.Run(1f);
		Assert.Equal(5f, tank.transform.position.z, 3);
		Input.keysHeld.Clear();

		// Turning on the spot keeps z at 5 and swings forward.x to -0.5, a 30 degree turn; adding
		// Down while turning brings forward.x back to 0.
		Input.keysHeld.Add(KeyCode.LeftArrow);
		Scene.Run(1f);
		Assert.Equal(5f, tank.transform.position.z, 3);
		Assert.Equal(-0.5f, tank.transform.forward.x, 3);
		Input.keysHeld.Add(KeyCode.DownArrow);
		Scene.Run(1f);
		Assert.Equal(0f, tank.transform.forward.x, 3);
	}

	[Fact]
	public void TankAISpaceFiresFromTheSpawnPointAndTheReboundShakesItBack()
	{
		MoveTankAI tank = Add<MoveTankAI>();
		tank.spawnPoint = new GameObject("Spawn").transform;
		tank.spawnPoint.parent = tank.transform;
		tank.spawnPoint.localPosition = new Vector3(0f, 0f, 2f);
		(tank.fireEffect = EngineLoop.Prefab("Fire")).tag = "Fire";
		(tank.bulletObject = EngineLoop.Prefab("Bullet")).tag = "Bullet";
		// Space fires on the frame it is pressed, placing both the tagged fire effect and the
		// bullet at the spawn point two units ahead.
		Input.keysDown.Add(KeyCode.Space);
		EngineLoop.Step(Scene.Frame);
		Assert.Equal(new Vector3(0f, 0f, 2f), GameObject.FindWithTag("Fire").transform.position);
		Assert.Equal(new Vector3(0f, 0f, 2f), GameObject.FindWithTag("Bullet").transform.position);

		// After a 42 degree turn the next frame displaces the tank along the spawn point's forward
		// direction, and one more second returns it to the origin.
		tank.transform.Rotate(new Vector3(0f, -42f, 0f));
		EngineLoop.Step(Scene.Frame);
		Assert.Equal(tank.spawnPoint.forward.x, tank.transform.position.normalized.x, 3);
		Assert.Equal(tank.spawnPoint.forward.z, tank.transform.position.normalized.z, 3);
		Scene.Run(1f);
		Assert.Equal(Vector3.zero, tank.transform.position);
	}

	[Fact]
	public void FloorCameraIsDraggedBetweenDragStartAndDragEnd()
	{
		FloorCamera floor = Add<FloorCamera>();
		// The drag flag is set only between the two messages.
		Send(floor, "OnDragStart");
		Assert.True(floor.isDrag);
		Send(floor, "OnDragEnd");
		Assert.False(floor.isDrag);
	}

	[Fact]
	public void MinimapRangeFollowsTheTargetsZWithinTheOverlayRange()
	{
		UIMiniMap map = Add<UIMiniMap>();
		map.target = new GameObject("Tank").transform;
		Add<NJGMap>();
		SpriteMinimapRange range = Add<SpriteMinimapRange>();
		range.transform.localPosition = new Vector3(5f, 0f, 0f);
		// A z of 9 places the sprite at 120, while 30 and -3 land on the 240 and 0 ends of the
		// range; x keeps its 5 throughout.
		float[] expected = { 120f, 240f, 0f };
		float[] z = { 9f, 30f, -3f };
		for (int i = 0; i < 3; i++)
		{
			map.target.position = new Vector3(0f, 50f, z[i]);
			EngineLoop.Step(Scene.Frame);
			Assert.Equal(new Vector3(5f, expected[i], 0f), range.transform.localPosition);
		}
	}

	[Fact]
	public void ClickingAnItemSpringsTheScrollViewToCentreIt()
	{
		UIDragScrollView view = Add<UIDragScrollView>();
		CenterOnObject item = Scene.Child<CenterOnObject>(view.gameObject, "Item");
		item.view = view;
		item.transform.localPosition = new Vector3(300f, 0f, 0f);
		// One frame after the click the view has started moving left toward -300 without arriving;
		// after two seconds the item sits at the world origin.
		Send(item, "OnClick");
		EngineLoop.Step(Scene.Frame);
		Assert.InRange(view.transform.localPosition.x, -299f, -1f);
		Scene.Run(2f);
		Assert.Equal(Vector3.zero, item.transform.position);
	}

	/// <summary>
	/// Puts a UIToggle on the object before the option component, so the toggle already shows the
	/// stored setting right after the option is added.
	/// </summary>
	static T Option<T>(out UIToggle toggle) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		toggle = go.AddComponent<UIToggle>();
		return go.AddComponent<T>();
	}

	[Fact]
	public void OptionsTickTheMatchingToggleAndButtonsStoreTheChoiceAndMute()
	{
		// Music on and effects off, with mute flags to match, give the two toggles opposite
		// expected values.
		AccountInfo account = AccountInfo.singleton;
		account.BGM = true;
		account.SoundEffects = false;
		SoundManager.musicMuted = false;
		SoundManager.sfxMuted = true;
		UIToggle bgmToggle, sfxToggle;
		OptionBGM bgm = Option<OptionBGM>(out bgmToggle);
		OptionSoundEffect sfx = Option<OptionSoundEffect>(out sfxToggle);
		Assert.True(bgmToggle.value);
		Assert.False(sfxToggle.value);

		// The music option's field is set false before its button, which stores it and mutes
		// music, while the untouched effects option turns effects on and unmutes them.
		bgm.BGM = false;
		bgm.OnButton();
		sfx.OnButton();
		Assert.False(account.BGM);
		Assert.True(SoundManager.musicMuted);
		Assert.True(account.SoundEffects);
		Assert.False(SoundManager.sfxMuted);
	}

	[Fact]
	public void PopupShowsTheMessageCancelStaysAndOkClosesAfterHalfASecond()
	{
		PopupWindow popup = Add<PopupWindow>();
		popup.label = Scene.Child<UILabel>(popup.gameObject, "Label");
		List<bool> answers = new List<bool>();
		popup.onResponse = ok => answers.Add(ok);
		popup.SetMessage("Not enough gold");
		Assert.Equal("Not enough gold", popup.label.text);

		// Cancel answers false and keeps the popup; OK answers true and destroys it between 0.4
		// and 0.6 seconds later.
		popup.OnCancel();
		Scene.Run(1f);
		Assert.True(popup != null);
		popup.OnOk();
		Scene.Run(0.4f);
		Assert.True(popup != null);
		Scene.Run(0.2f);
		Assert.True(popup == null);
		Assert.Equal(new[] { false, true }, answers);
	}

	[Fact]
	public void MedalListShowsEachMedalByItsStateAndClaimingDisablesItsButton()
	{
		// Medal 0 has progress 2 of its 5, medal 1 is claimable and medal 2 claimed; in-progress
		// medals show count text, the others a button.
		List<stMedal> medals = GameInfo.singleton.medalList;
		medals[0].elCurrentQuantity = 2;
		medals[1].clear = (int)GameInfo.EN_STATE_MEDAL.NON_COMPLETE;
		medals[2].clear = (int)GameInfo.EN_STATE_MEDAL.COMPLETE;
		MedalManager manager = Medals();
		EngineLoop.Step(Scene.Frame);

		MedalItem[] items = manager.grid.gameObject.GetComponentsInChildren<MedalItem>();
		Assert.Equal(3, items.Length);
		Assert.Equal("Stage Clearer", items[0].medalTitle.text);
		Assert.Equal("Clear 5 stages.", items[0].desc.text);
		Assert.Equal("2 / 5", items[0].countText.text);
		Assert.False(items[0].button.gameObject.activeSelf);
		Assert.True(items[0].countText.gameObject.activeSelf);
		Assert.True(items[1].button.gameObject.activeSelf && items[1].button.isEnabled);
		Assert.False(items[1].countText.gameObject.activeSelf);
		Assert.False(items[2].button.isEnabled);

		// Claiming index 1 marks it COMPLETE in GameInfo and disables that same item's button in
		// place.
		manager.OnUpdateButton(1);
		Assert.Equal((int)GameInfo.EN_STATE_MEDAL.COMPLETE, medals[1].clear);
		Assert.False(items[1].button.isEnabled);
	}

	[Fact]
	public void TextFxLabelFadesItsCharactersInKeepsTheLastFrameAndSetTextResets()
	{
		TextFxNGUI label = Add<TextFxNGUI>();
		label.text = "GO GO";
		EngineLoop.Step(Scene.Frame);
		// Four vertices per visible character with none for spaces: "GO GO" gives 16, "GO GO GO!"
		// later 28 and "WIN" 12.
		Assert.Equal(16, label.geometryVerts.size);

		label.AnimationManager.PlayAnimation(0f, 0);
		EngineLoop.Step(Scene.Frame);
		byte early = label.geometryCols[0].a;
		Scene.Run(0.5f);
		byte later = label.geometryCols[0].a;
		// The first character's alpha rises between frames while fading in and is still below full
		// after half a second.
		Assert.True(0 < early && early < later && later < 255);
		Scene.Run(1f);
		// A second later the last vertex is fully opaque, so the finished animation keeps its last
		// frame.
		Assert.Equal(255, label.geometryCols[15].a);
		label.text = "GO GO GO!";
		EngineLoop.Step(Scene.Frame);
		label.MarkAsChanged();
		EngineLoop.Step(Scene.Frame);
		Assert.Equal(28, label.geometryVerts.size);

		label.AnimationManager.PlayAnimation(0f, 0);
		Scene.Run(0.5f);
		// SetText during a running animation resets it: the rebuild logs nothing and the new text
		// shows fully opaque.
		label.SetText("WIN");
		Scene.Run(0.2f);
		label.MarkAsChanged();
		Assert.Empty(Logged(() => EngineLoop.Step(Scene.Frame)));
		Assert.Equal(12, label.geometryVerts.size);
		Assert.Equal(255, label.geometryCols[0].a);
	}

	[Fact]
	public void OpeningAndLoadButtonLoadTheirLevelAndAnEmptyNameLoadsNothing()
	{
		AddtiveSceneOpening opening = Add<AddtiveSceneOpening>();
		opening.sceneName = "Lobby";
		opening.OnFinishedOpening();
		Assert.Equal("Lobby", Application.loadedLevelName);

		LoadLevelOnClickExtend button = Add<LoadLevelOnClickExtend>();
		// With no levelName set the button loads nothing and Lobby stays loaded.
		button.LoadScene();
		Assert.Equal("Lobby", Application.loadedLevelName);
		button.levelName = "Battle";
		button.LoadScene();
		Assert.Equal("Battle", Application.loadedLevelName);
	}

	[Fact]
	public void TestOffsetBlinksEveryTenthOfASecond()
	{
		testoffset blink = Add<testoffset>();
		Renderer renderer = blink.target = blink.gameObject.AddComponent<Renderer>();
		List<bool> shown = new List<bool>();
		// Two steps of Scene.Frame make up a tenth of a second here, so eight frames read on, on,
		// off, off twice.
		for (int i = 0; i < 8; i++)
		{
			EngineLoop.Step(Scene.Frame);
			shown.Add(renderer.enabled);
		}
		Assert.Equal(new[] { true, true, false, false, true, true, false, false }, shown);
	}

	[Fact]
	public void TestAnimationLogsWhatEntersItsTrigger()
	{
		testanimation trigger = Add<testanimation>();
		Collider missile = Add<BoxCollider>("Missile");
		// The collider is passed as the message argument, and its name must appear in what the
		// trigger logs.
		Assert.Contains("Missile", Logged(() => trigger.gameObject.SendMessage("OnTriggerEnter", missile)));
	}
}
