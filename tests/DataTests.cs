/*
 * Checks GameInfo's data rows and AccountInfo's stored state: stage rows, tank rows, level lookup,
 * start-up singletons, local saving and base HP. Each test starts from a cleared scene, and
 * EngineLoop.Clear in the middle of a test makes both singletons load again. Changes to shared
 * rows are checked after a clear so later tests see fresh data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DataTests : SceneTest
{
	/// <summary>
	/// Singletons made at start-up keep the default Untagged tag, so they are looked for among
	/// those objects.
	/// </summary>
	static bool Exists<T>() where T : Component
	{
		return Array.Exists(GameObject.FindGameObjectsWithTag("Untagged"), go => go.GetComponent<T>() != null);
	}

	[Fact]
	public void StageRowFillsListsInColumnOrderAndDeepCopyRenewsOnlyTanksAndTimes()
	{
		stStageAct stage = GameInfo.singleton.stageAct[2];
		// The numbered tank, time and level columns of the row are gathered into lists in column
		// order.
		Assert.Equal(new[] { 1, 2, 3 }, stage.TanksNo);
		Assert.Equal(new[] { 4f, 8f, 10f }, stage.timesNo);
		Assert.Equal(new[] { 2, 3 }, stage.elTankLevels);
		Assert.Equal(1000, stage.elEnemyBaseHP);

		// Changing the copy's tank and time columns leaves the original's lists at three entries,
		// while the level list is the same instance in both.
		stStageAct copy = stage.DeepCopy();
		copy.elTankNo1 = 7;
		copy.elTimeNo1 = 7f;
		copy.elTankLevel = "7";
		Assert.Equal(3, stage.TanksNo.Count);
		Assert.Equal(3, stage.timesNo.Count);
		Assert.Same(stage.elTankLevels, copy.elTankLevels);
	}

	[Fact]
	public void TankRowKeepsOpenLevelMinusOneTacticAndBuffClassWide()
	{
		GameInfo info = GameInfo.singleton;
		stTankData basic = info.GetTankData(eTankKind.Basic, 0);
		// openLevel is the column minus one, so the Basic row reads 0 here.
		Assert.Equal(0, basic.openLevel());
		Assert.Equal(eTactic.MissileAggro, info.GetTankData(eTankKind.Guard, 0).functionNo());
		Assert.Equal(eAbility.CooltimeDebuff, info.GetTankData(eTankKind.CooltimeDebuff, 0).buffNo());

		stTankGuard guard = (stTankGuard)info.GetTankData(eTankKind.Guard, 2);
		// These fields are shared by every row of the type: setting them on level 2 changes levels
		// 0 and 1, and the out-of-range values 9 and −1 read as Unknown.
		guard.elFunctionNo = 9;
		guard.elBuffNo = -1;
		Assert.Equal(eTactic.Unknown, info.GetTankData(eTankKind.Guard, 0).functionNo());
		Assert.Equal(eAbility.Unknown, info.GetTankData(eTankKind.Guard, 1).buffNo());

		((stTankBasic)info.GetTankData(eTankKind.Basic, 2)).elOpenLevel = 5;
		// Open level 5 set on any Basic row gives 5 − 1 = 4 on the level-0 row.
		Assert.Equal(4, basic.openLevel());

		// Clearing reloads the rows, so the shared values are back to their loaded defaults.
		EngineLoop.Clear();
		Assert.Equal(0, GameInfo.singleton.GetTankData(eTankKind.Basic, 0).openLevel());
		Assert.Equal(eTactic.MissileAggro, GameInfo.singleton.GetTankData(eTankKind.Guard, 0).functionNo());
	}

	[Fact]
	public void GetTankDataFollowsTheAccountsTankLevel()
	{
		List<int> levels = AccountInfo.singleton.tankLevels;
		levels[(int)eTankKind.Sniper] = 2;
		// GetTankData without a level uses the account's level: Sniper attack is 46 at level 2 and
		// 40 at level 1.
		Assert.Equal(46, GameInfo.singleton.GetTankData(eTankKind.Sniper).elAttack);
		levels[(int)eTankKind.Sniper] = 1;
		Assert.Equal(40, GameInfo.singleton.GetTankData(eTankKind.Sniper).elAttack);
		levels[(int)eTankKind.Sniper] = -1;
		// Level −1 means locked, and the lookup returns null.
		Assert.Null(GameInfo.singleton.GetTankData(eTankKind.Sniper));
	}

	[Fact]
	public void StartUpObjectsMakeBothSingletonsAndLogTheVersion()
	{
		string log = Logged(() =>
		{
			new GameObject("Start").AddComponent<SingletonEnsure>();
			new GameObject("Checker").AddComponent<SmartGameInfoChecker>();
			EngineLoop.Step(Scene.Frame);
		});
		Assert.True(Exists<AccountInfo>());
		Assert.True(Exists<GameInfo>());
		Assert.Contains("GameInfo Versing : 1.0.0", log);
	}

	[Fact]
	public void UpdateTankByLevelUnlocksOnlyKindsOpenAtTheAccountLevel()
	{
		AccountInfo account = AccountInfo.singleton;
		account.tankLevels[(int)eTankKind.Basic] = 2;
		account.accountLevel = 1;
		// At account level 1, Basic keeps its level 2, Guard and Speed open at 0, and the other
		// kinds of the 20 stay at −1.
		account.UpdateTankByLevel();

		int[] expected = new int[20];
		Array.Fill(expected, -1);
		expected[(int)eTankKind.Basic] = 2;
		expected[(int)eTankKind.Guard] = 0;
		expected[(int)eTankKind.Speed] = 0;
		Assert.Equal(expected, account.tankLevels);
	}

	[Fact]
	public void SavedLocalUserInfoIsReadBackByANewAccount()
	{
		AccountInfo account = AccountInfo.singleton;
		account.uid = "u-17";
		account.tutorialComplete = true;
		account.BGM = false;
		account.SoundEffects = false;
		account.SaveLocalUserInfo();
		// Clearing drops the singleton, so the next access builds a new one that reads the saved
		// values.
		EngineLoop.Clear();

		AccountInfo read = AccountInfo.singleton;
		try
		{
			Assert.NotSame(account, read);
			Assert.Equal("u-17", read.uid);
			Assert.True(read.tutorialComplete);
			Assert.False(read.BGM);
			Assert.False(read.SoundEffects);
		}
		finally
		{
			// The defaults are saved back even if an assertion fails, so the stored values do not
			// carry into other tests.
			read.uid = string.Empty;
			read.tutorialComplete = false;
			read.BGM = read.SoundEffects = true;
			read.SaveLocalUserInfo();
		}
	}

	[Fact]
	public void BasesTakeHpFromTheStageRowAndTheAccountsBaseLevel()
	{
		GameInfo.singleton.currentStageIndex = 2;
		AccountInfo.singleton.baseHpLevel = 3;
		MilitaryBase enemy = Scene.Base("Enemy");
		MilitaryBase ours = Scene.Base("OurArmy");
		EngineLoop.Step(Scene.Frame);
		// Stage index 2 gives the enemy base 800 HP, and base level 3 gives our base 900.
		Assert.Equal("800/800", enemy.labelHP.text);
		Assert.Equal("900/900", ours.labelHP.text);
	}
}
