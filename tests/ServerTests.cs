/*
 * Calls each server-request component against the local GameServer and checks what reaches its
 * onResponse, the account and MobileNativeMessage.lastMessage. After each request Done waits for
 * Pairing to drop, since a component ignores calls while one is pending. New accounts start with
 * 1000 gold and 5 energy; Unlock and Broke spend it through real requests. lastMessage is reset
 * per test so only this test's messages are seen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ServerTests : SceneTest
{
	public ServerTests()
	{
		MobileNativeMessage.lastMessage = null;
	}

	/// <summary>
	/// Pairing stays true while a request is pending, so this returns once the answer has been
	/// handled.
	/// </summary>
	static void Done(ServerCommon server)
	{
		Assert.True(Scene.WaitFor(() => !server.Pairing));
	}

	static void Unlock(string uid, params int[] kinds)
	{
		ServerTankLevelUp up = Add<ServerTankLevelUp>();
		up.onResponse = success => { };
		// Requests are sent one after another because a second call while pairing is ignored.
		foreach (int kind in kinds)
		{
			up.RequestTankLevelUp(uid, kind.ToString());
			Done(up);
		}
	}

	/// <summary>
	/// Each charge costs 500 gold, so two charges take a new account from 1000 to 0.
	/// </summary>
	static void Broke(string uid)
	{
		ServerEnergyCharge charge = Add<ServerEnergyCharge>();
		for (int i = 0; i < 2; i++)
		{
			charge.RequestCharge(uid);
			Done(charge);
		}
	}

	static UIPlayTween Tween()
	{
		UIPlayTween play = Add<UIPlayTween>();
		play.tweenTarget = new GameObject("Target");
		play.tweenTarget.AddComponent<TweenColor>().enabled = false;
		return play;
	}

	static bool Playing(UIPlayTween play)
	{
		return play.tweenTarget.GetComponent<TweenColor>().enabled;
	}

	static GameObject Tagged(string tag, string layer)
	{
		GameObject go = new GameObject(tag + " " + layer);
		go.tag = tag;
		go.layer = LayerMask.NameToLayer(layer);
		return go;
	}

	static ServerGameRetry Retry()
	{
		// Placed under a UIRoot because the no-gold popup is added to the retry's parent.
		ServerGameRetry retry = Scene.Child<ServerGameRetry>(Add<UIRoot>().gameObject, "Retry");
		retry.failWindow = Tween();
		EngineLoop.Step(Scene.Frame);
		return retry;
	}

	[Fact]
	public void CreateAccountAnswersSuccessThenDuplicationWithTheSameUidAndIgnoresCallsWhilePairing()
	{
		ServerCreateAccount join = Add<ServerCreateAccount>();
		List<string> got = new List<string>();
		join.onResponse = (success, node) => got.Add(success + " " + (string)node["result"] + " " + (string)node["uid"]);
		string id = Guid.NewGuid().ToString();
		join.ServerLogin(id, "guest", string.Empty);
		// The second login is sent while the first is pending and is ignored; no second answer
		// arrives within 1 s.
		join.ServerLogin(Guid.NewGuid().ToString(), "guest", string.Empty);
		Done(join);
		Assert.False(Scene.WaitFor(() => got.Count > 1, 1f));
		// The same id again answers duplication with the uid of the first login.
		join.ServerLogin(id, "guest", string.Empty);
		Done(join);
		string uid = got[0].Split(' ')[2];
		Assert.Equal(new[] { "True success " + uid, "True duplication " + uid }, got);
	}

	[Fact]
	public void GameLoginAcceptsAKnownUidAndShowsTheMessageForAnUnknownOne()
	{
		string uid = NewAccount();
		ServerGameLogin login = Add<ServerGameLogin>();
		List<string> got = new List<string>();
		login.onResponse = (success, node) => got.Add(success + " " + (string)node["uid"] + " " + (string)node["money"]);
		login.ServerLogin(uid, "1.0.0");
		Done(login);
		login.ServerLogin("0", "1.0.0");
		Done(login);
		// An unknown uid answers false with empty fields and shows the message.
		Assert.Equal(new[] { "True " + uid + " 1000", "False  " }, got);
		Assert.Equal("The account was not found.", MobileNativeMessage.lastMessage);
	}

	[Fact]
	public void InfoRequestsAnswerWithTheAccountsData()
	{
		string uid = NewAccount();
		// Unlocking kind 1 costs 200 gold, so money is 800 and the tanks answer shows guard at
		// level 1 and basic at 0.
		Unlock(uid, 1);
		List<string> got = new List<string>();
		ServerBaseInfo baseInfo = Add<ServerBaseInfo>();
		baseInfo.onResponse = (success, node) => got.Add(success + " " + (string)node["hplevel"] + " " + (string)node["money"]);
		baseInfo.RequestBaseInfo(uid);
		Done(baseInfo);
		ServerSkillInfo skill = Add<ServerSkillInfo>();
		skill.onResponse = (success, node) => got.Add(success + " " + (string)node["coollevel"]);
		skill.RequestSkillInfo(uid);
		Done(skill);
		ServerStageInfo stage = Add<ServerStageInfo>();
		stage.onResponse = (success, node) => got.Add(success + " " + (string)node["clearcount"]);
		stage.RequestStage(uid);
		Done(stage);
		ServerTanksInfo tanks = Add<ServerTanksInfo>();
		tanks.onResponse = (success, node) => got.Add(success + " " + (string)node["guard"] + " " + (string)node["basic"]);
		tanks.RequestTanks(uid);
		Done(tanks);
		Assert.Equal(new[] { "True 1 800", "True 1", "True 0", "True 1 0" }, got);
	}

	[Fact]
	public void LevelUpsRaiseTheLevelAndSpendGold()
	{
		string uid = NewAccount();
		List<string> got = new List<string>();
		ServerBaseLevelUp baseUp = Add<ServerBaseLevelUp>();
		baseUp.onResponse = (result, node) => got.Add(result + " " + (string)node["queuelevel"] + " " + (string)node["money"]);
		baseUp.RequestBaseLevelUp(uid, "1");
		Done(baseUp);
		ServerSkillLevelUp skillUp = Add<ServerSkillLevelUp>();
		skillUp.onResponse = (result, node) => got.Add(result + " " + (string)node["damagelevel"] + " " + (string)node["money"]);
		skillUp.RequestSkillLevelUp(uid, "1");
		Done(skillUp);
		AccountInfo account = AccountInfo.singleton;
		for (int i = 0; i < 20; i++) account.tankLevels[i] = 5;
		ServerTankLevelUp tankUp = Add<ServerTankLevelUp>();
		tankUp.onResponse = success => got.Add(success.ToString());
		tankUp.RequestTankLevelUp(uid, "3");
		Done(tankUp);
		// Base and skill level-ups cost 100 each (1000 → 900 → 800) and the tank level-up 200 (→
		// 600).
		Assert.Equal(new[] { "success 2 900", "success 2 800", "True" }, got);
		// The tank answer replaces the local levels, so the 5s set above are lost and only kind 3
		// is at 0.
		Assert.Equal(Enumerable.Range(0, 20).Select(kind => kind == 3 ? 0 : -1), account.tankLevels);
		Assert.Equal(600UL, account.gold);
	}

	[Fact]
	public void LevelUpsWithoutTheGoldFail()
	{
		string uid = NewAccount();
		Broke(uid);
		List<string> got = new List<string>();
		ServerBaseLevelUp baseUp = Add<ServerBaseLevelUp>();
		baseUp.onResponse = (result, node) => got.Add(result);
		baseUp.RequestBaseLevelUp(uid, "0");
		Done(baseUp);
		ServerSkillLevelUp skillUp = Add<ServerSkillLevelUp>();
		skillUp.onResponse = (result, node) => got.Add(result);
		skillUp.RequestSkillLevelUp(uid, "0");
		Done(skillUp);
		ServerTankLevelUp tankUp = Add<ServerTankLevelUp>();
		tankUp.onResponse = success => got.Add(success.ToString());
		tankUp.RequestTankLevelUp(uid, "0");
		Done(tankUp);
		// Base and skill answer nomoney; the tank level-up makes no callback, only shows the
		// message, and leaves the level at −1.
		Assert.Equal(new[] { "nomoney", "nomoney" }, got);
		Assert.Equal("Not enough gold.", MobileNativeMessage.lastMessage);
		Assert.Equal(-1, AccountInfo.singleton.tankLevels[0]);
	}

	[Fact]
	public void GameStartSpendsEnergyThenAnswersEnergyLack()
	{
		string uid = NewAccount();
		List<string> got = new List<string>();
		ServerGameStart start = Add<ServerGameStart>();
		start.onResponse = (success, lack, node) => got.Add(success + " " + lack + " " + (string)node["currenergy"]);
		for (int i = 0; i < 6; i++)
		{
			start.RequestGameStart(uid, "1", "1", "0");
			Done(start);
		}
		start.RequestGameStart(uid, "-1", "1", "0");
		Done(start);
		// Five starts use the five energy (4 … 0), the sixth answers energy lack, and the stage
		// "−1" request makes no callback and shows the message instead.
		Assert.Equal(new[] { "True False 4", "True False 3", "True False 2", "True False 1", "True False 0", "False True 0" }, got);
		Assert.Equal("The request could not be handled.", MobileNativeMessage.lastMessage);
	}

	[Fact]
	public void FreeGoldAdRewardAndEnergyChargeReportTheGold()
	{
		string uid = NewAccount();
		List<string> got = new List<string>();
		ServerFreeGold free = Add<ServerFreeGold>();
		free.onResponse = (success, money, time) => got.Add(success + " " + money + " " + time);
		ServerProcAD ad = Add<ServerProcAD>();
		ad.onResponse = (success, money) => got.Add(success + " " + money);
		ServerEnergyCharge charge = Add<ServerEnergyCharge>();
		charge.onResponse = (success, gold, result) => got.Add(success + " " + gold + " " + result);
		free.RequestFreeGold(uid);
		Done(free);
		ad.RequestFreeGold(uid);
		Done(ad);
		ad.RequestFreeGold("0");
		Done(ad);
		for (int i = 0; i < 3; i++)
		{
			charge.RequestCharge(uid);
			Done(charge);
		}
		free.RequestFreeGold(uid);
		Done(free);
		// Free gold adds 200 (1200, with 600 returned as the time), the ad adds 100 (1300), the
		// unknown uid gets false, charges take 500 each to 800 and 300, and the third answers
		// nomoney; the last free-gold request makes no callback.
		Assert.Equal(new[] { "True 1200 600", "True 1300", "False 0", "True 800 success", "True 300 success", "False 0 nomoney" }, got);
		Assert.Equal("s5600", MobileNativeMessage.lastMessage);
	}

	[Fact]
	public void PaymentIsRefusedAsUnpaidUnlessTheServerAccepts()
	{
		string uid = NewAccount();
		AccountInfo.singleton.gold = 1000;
		List<bool> got = new List<bool>();
		ServerPayment pay = Add<ServerPayment>();
		pay.onResponse = got.Add;
		pay.RequestFreeGold(uid, "receipt", "500", 1500, 5, 0);
		Done(pay);
		// A refused payment leaves the gold as it was and shows unpaid.
		Assert.Equal(1000UL, AccountInfo.singleton.gold);
		Assert.Equal("unpaid", MobileNativeMessage.lastMessage);
		Server.acceptPayment = true;
		try
		{
			pay.RequestFreeGold(uid, "receipt", "500", 1500, 5, 0);
			Done(pay);
		}
		finally
		{
			// The flag is reset because the server is shared by all tests.
			Server.acceptPayment = false;
		}
		Assert.Equal(new[] { false, true }, got);
		// An accepted payment sets the gold to the 1500 passed in.
		Assert.Equal(1500UL, AccountInfo.singleton.gold);
	}

	[Fact]
	public void MedalInfoClickFillsTheMedalListAndPlaysTheTween()
	{
		string uid = NewAccount();
		Unlock(uid, 0, 1, 2);
		// Every value is set to −1 first so the check shows they were filled from the answer.
		foreach (stMedal medal in GameInfo.singleton.medalList) medal.clear = medal.elQuantity = medal.elCurrentQuantity = -1;
		ServerMedalInfo info = Add<ServerMedalInfo>();
		info.tween = Tween();
		AccountInfo.singleton.uid = "0";
		info.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Done(info);
		Assert.Equal("The account was not found.", MobileNativeMessage.lastMessage);
		// An unknown uid shows the message and does not play the tween.
		Assert.False(Playing(info.tween));
		AccountInfo.singleton.uid = uid;
		info.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Done(info);
		Assert.Equal(new[] { "0 5 0", "0 50 0", "1 3 3" }, GameInfo.singleton.medalList.Select(m => m.clear + " " + m.elQuantity + " " + m.elCurrentQuantity));
		Assert.True(Playing(info.tween));
	}

	[Fact]
	public void MedalRewardSetsTheGoldAndDisablesTheItemsButton()
	{
		string uid = NewAccount();
		Unlock(uid, 0, 1, 2);
		MedalManager manager = Medals();
		ServerMedalReward reward = Add<ServerMedalReward>();
		reward.manager = manager;
		EngineLoop.Step(Scene.Frame);
		reward.OnRequestReward(2);
		Done(reward);
		// Gold is set from the answer, and the rewarded item's button is disabled.
		Assert.Equal(800UL, AccountInfo.singleton.gold);
		Assert.False(manager.grid.transform.GetChild(2).GetComponent<MedalItem>().button.isEnabled);
		// A second claim of the same reward is refused with a message.
		reward.OnRequestReward(2);
		Done(reward);
		Assert.Equal("This reward has already been taken.", MobileNativeMessage.lastMessage);
	}

	[Fact]
	public void StageClearSetsTheAccountFromTheAnswerAndBothEndsEnableTheButtons()
	{
		NewAccount();
		AccountInfo account = AccountInfo.singleton;
		Battle battle = Scene.BuildBattle();
		ServerBattle server = battle.serverBattle;
		battle.manager.brokenEnemyTank = 100;
		EngineLoop.Step(Scene.Frame);
		// −1 on both energy fields shows that the clear answer sets them.
		account.energy = account.timeEnergy = -1;
		server.StageClear();
		Done(server);
		Assert.Equal("1 10 1600 5 600", account.accountLevel + " " + account.exp + " " + account.gold + " " + account.energy + " " + account.timeEnergy);
		Assert.True(server.buttons[0].isEnabled);
		server.buttons[0].isEnabled = false;
		account.gold = 7;
		server.StageFail();
		Done(server);
		Assert.Equal(7UL, account.gold);
		// A fail leaves the gold unchanged and still enables the buttons.
		Assert.True(server.buttons[0].isEnabled);
		account.uid = "0";
		// With an unknown uid, and then with nothing listening on port 1, the clear changes no
		// gold and still enables the buttons.
		foreach (string address in new[] { "127.0.0.1:" + Server.Port, "127.0.0.1:1" })
		{
			Scene.SetServer(address);
			server.buttons[0].isEnabled = false;
			server.StageClear();
			Done(server);
			Assert.Equal((7UL, true), (account.gold, server.buttons[0].isEnabled));
		}
	}

	[Fact]
	public void GoldRetryRevivesAndDestroysOnlyEnemyMissiles()
	{
		NewAccount();
		AccountInfo.singleton.gold = 1000;
		GameObject missile = Tagged("Enemy", "Missile"), ours = Tagged("OurArmy", "Missile"), tank = Tagged("Enemy", "TankBody");
		ServerGameRetry retry = Retry();
		retry.RetryGoldType();
		Done(retry);
		Assert.True(Playing(retry.failWindow));
		// A paid retry plays the fail window's tween and destroys the enemy missile only, leaving
		// own missiles and enemy tanks.
		Assert.True(missile == null);
		Assert.True(ours != null && tank != null);
	}

	[Fact]
	public void GoldRetryWithoutTheGoldShowsTheNoMoneyPopupOrTheServersRefusal()
	{
		string uid = NewAccount();
		AccountInfo.singleton.gold = 299;
		GameObject popup = EngineLoop.Prefab("Popup");
		popup.AddComponent<PopupWindow>().label = Scene.Child<UILabel>(popup, "Label");
		GameInfo.singleton.popWindowPrefab = popup;
		ServerGameRetry retry = Retry();
		retry.RetryGoldType();
		// 299 is below the 300 price, so no request is sent and a local popup says not enough
		// gold.
		Assert.False(retry.Pairing);
		Assert.Equal("Not enough gold.", retry.transform.parent.gameObject.GetComponentInChildren<PopupWindow>().label.text);
		Broke(uid);
		AccountInfo.singleton.gold = 300;
		// With 300 gold locally but none on the server, the server refuses and the window is not
		// played.
		retry.RetryGoldType();
		Done(retry);
		Assert.Equal("Not enough gold.", MobileNativeMessage.lastMessage);
		Assert.False(Playing(retry.failWindow));
	}

	[Fact]
	public void AdRetryRevivesAfterTheAd()
	{
		NewAccount();
		AccountInfo.singleton.gold = 0;
		GameObject missile = Tagged("Enemy", "Missile");
		ServerGameRetry retry = Retry();
		string log = Logged(() =>
		{
			retry.RetryAdvertisingType();
			Done(retry);
		});
		// An ad retry works with no gold; the ad helper only logs, and the revive follows as with
		// gold.
		Assert.Contains("UnityAdsHelper", log);
		Assert.True(Playing(retry.failWindow));
		Assert.True(missile == null);
	}

	[Fact]
	public void ResultMessageReportsErrorCodesToGameEnd()
	{
		ServerCommon common = Add<ServerCommon>();
		// A fresh code makes the wait match only this call's report.
		string code = "2" + Guid.NewGuid().ToString("N");
		// A code starting with 2 returns false and is reported to the server; 1000 returns true
		// and 3000 false.
		Assert.False(common.ResultMessage(code, "test"));
		Assert.True(Scene.WaitFor(() => Server.errorReports.Contains(code)));
		Assert.True(common.ResultMessage("1000", "test"));
		Assert.False(common.ResultMessage("3000", "test"));
	}

	[Fact]
	public void WithNoServerTheErrorIsLoggedShownAndToldAndTheComponentIsFreeAgain()
	{
		string uid = NewAccount();
		ServerBaseInfo info = Add<ServerBaseInfo>();
		List<bool> got = new List<bool>();
		info.onResponse = (success, node) => got.Add(success);
		Scene.SetServer("127.0.0.1:1");
		string log = Logged(() =>
		{
			info.RequestBaseInfo(uid);
			Done(info);
		});
		// With no server the callback gets false, the preloader is hidden and the error is logged
		// with the shown message.
		Assert.Equal((false, false), (got.Single(), MobileNativePreloader.visible));
		Assert.Contains("Error: " + MobileNativeMessage.lastMessage + " : ", log);
		Scene.SetServer("127.0.0.1:" + Server.Port);
		// Once the address is restored the same component answers again, so the failed request did
		// not leave it pairing.
		info.RequestBaseInfo(uid);
		Done(info);
		Assert.Equal(new[] { false, true }, got);
	}
}
