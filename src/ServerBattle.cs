/*
 * Reports the end of a battle stage to GameEnd.php and applies the server's reward to AccountInfo.
 * StageClear and StageFail build the same form and differ only in completion; each records the
 * outcome in clear before sending. JoinRespone forwards the parsed reply through onResponse, to
 * which Start subscribes OnBattleResponse. That handler copies level, exp, gold and energy only
 * for a clear, then resets clear and re-enables the buttons. A transport error skips the handler
 * and re-enables the buttons directly.
 */
using UnityEngine;
using System.Security.Cryptography;
using System;
using I2.Loc.SimpleJSON;

public class ServerBattle : ServerCommon
{
	public delegate void OnResponse (JSONNode node);
	public OnResponse onResponse;
		
	public TankManager manager;
	public UIButton[] buttons;
	
	int clear = -1; // -1 = not connect, 1 = clear, 0 = fail
	
	void Start()
	{
		// OnBattleResponse runs on every forwarded reply along with any external subscribers.
		// OnDestroy removes it.
		onResponse += OnBattleResponse;
	}
	
	void OnDestroy()
	{
		onResponse -= OnBattleResponse;
	}
	
	void OnBattleResponse(JSONNode inStream)
	{
		if (clear == 0)  // clear = 0 when game is failed
		{					
		}
		else if (clear == 1) // clear =1 when game is clear
		{
			// The level is stored one lower than sent; for example, a reply level of 3 becomes
			// accountLevel 2. Each Parse throws if its field is not numeric.
			SingletonMonoBehaviour<AccountInfo>.singleton.accountLevel = Int32.Parse (inStream["level"]) - 1;
			SingletonMonoBehaviour<AccountInfo>.singleton.exp = UInt32.Parse(inStream["exp"]);
			SingletonMonoBehaviour<AccountInfo>.singleton.gold = UInt64.Parse(inStream["money"]);
			SingletonMonoBehaviour<AccountInfo>.singleton.energy = Int32.Parse(inStream["currenergy"]);
			SingletonMonoBehaviour<AccountInfo>.singleton.timeEnergy = Int32.Parse(inStream["timeenergy"]);
			SingletonMonoBehaviour<AccountInfo>.singleton.UpdateTankByLevel();
		}
		else
		{
			// Reached for any non-success reply, because JoinRespone resets clear to -1 before
			// forwarding.
			UnityEngine.Debug.LogError("ServerBattle : 1");
		}
		
		// After this reset, a second reply for the same request would land in the logging branch.
		clear = -1;
		ActiveButtons ();
	}
	
	public void StageClear()
	{
		if (Pairing) return;
		WWWForm www = new WWWForm();
		
		// currentStageIndex is one-based: stage 1 reads stageAct[0].
		int index = SingletonMonoBehaviour<GameInfo>.singleton.currentStageIndex -1;
		var stageActInfo = SingletonMonoBehaviour<GameInfo>.singleton.stageAct[index];
		
		
		www.AddField("uid", SingletonMonoBehaviour<AccountInfo>.singleton.uid);
		www.AddField("actid", stageActInfo.elAct.ToString());
		www.AddField("stageid", stageActInfo.elStage.ToString());
		// Difficulty is looked up by currentStageLine, separately from the stage index.
		www.AddField("difficulty", SingletonMonoBehaviour<AccountInfo>.singleton.stageDifficult[SingletonMonoBehaviour<GameInfo>.singleton.currentStageLine].ToString());
		www.AddField ("completion", "1");
		www.AddField ("crushtank", manager.brokenEnemyTank.ToString());		

		// clear is set before sending so that the reply handler knows which outcome was reported.
		clear = 1;
		WWWLoad ("GameEnd.php", www, JoinRespone);
		UnityLog.log("ServerBattle Clear Start");
		Func.ShowPreloader (string.Empty, string.Empty);
	}
	
	public void StageFail()
	{
		if (Pairing) return;
		WWWForm www = new WWWForm();
		
		int index = SingletonMonoBehaviour<GameInfo>.singleton.currentStageIndex -1;
		var stageActInfo = SingletonMonoBehaviour<GameInfo>.singleton.stageAct[index];
		
		
		www.AddField("uid", SingletonMonoBehaviour<AccountInfo>.singleton.uid);
		www.AddField("actid", stageActInfo.elAct.ToString());
		www.AddField("stageid", stageActInfo.elStage.ToString());
		www.AddField("difficulty", SingletonMonoBehaviour<AccountInfo>.singleton.stageDifficult[SingletonMonoBehaviour<GameInfo>.singleton.currentStageLine].ToString());
		www.AddField ("completion", "0");
		www.AddField ("crushtank", manager.brokenEnemyTank.ToString());
		
		clear = 0;
		WWWLoad ("GameEnd.php", www, JoinRespone);
		Func.ShowPreloader (string.Empty, string.Empty);
		UnityLog.log("ServerBattle Fail Start");
	}
	

	void JoinRespone(WWW www){		
		Func.HidePreloader ();
		UnityLog.log("ServerBattle **** Finished");
		if (www.error == null)
		{
			JSONNode N = JSON.Parse(www.text.Trim());									  
			string result = N["result"];	

			if (result == "success")
			{
				if (onResponse != null) onResponse(N);
			}
			else
			{	
				// Resetting here sends a failed result to the logging branch of OnBattleResponse
				// instead of applying rewards.
				clear = -1;
				if (onResponse != null) onResponse(N);
			}			
		}
		else
		{
			// No handler runs on a transport error, so the buttons are re-enabled here directly.
			clear = -1;
			ActiveButtons ();
		}
	}
		
	void ActiveButtons()
	{
		// Nothing in this class disables the buttons; this only turns each one back on.
		for (int i=0;i<buttons.Length;i++) 
		{
			buttons[i].isEnabled = true;
		}
	}
}
