/*
 * Handles continuing a failed battle, paid for with gold or an advert, and the reset that follows.
 * Each Retry method posts to GameRetry.php with a type and remembers it. On success, OnGameRetry
 * either revives at once for gold or shows an ad that revives when it completes or is skipped.
 * OnRevival plays the fail window tween and removes enemy missiles. GameStart asks both tank
 * managers and the base to reset, and each Complete method sets a flag. Once all three flags are
 * set, a text animation plays and RetryGame follows three seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System;
using I2.Loc.SimpleJSON;

public class ServerGameRetry : ServerCommon
{
	public delegate void OnResponse (bool success);
	public OnResponse onResponse;
		
	public TankManager manager;
	public TankEnemyManager enemyManager;
	public string zoneID = "battleRetry";

	/// <summary>
	/// This field is -1 until a Retry call sets it: 0 means gold and 1 means advert. OnGameRetry
	/// reads it to choose the revival path.
	/// </summary>
	int type = -1;
	PopupWindow window;
	/// <summary>
	/// The reset finishes only when all three flags are true, whatever order they arrive in.
	/// </summary>
	bool allDiedEnemy;
	bool allDiedOur;
	bool maxHP;
	
	public UIPlayTween failWindow;
	public MilitaryBase ourBase;
	public TextFx.TextFxNGUI textFX;
	
	void Start()
	{
		// OnGameRetry runs on every reply, alongside any external subscribers.
		onResponse += OnGameRetry;
	}
	
	void OnDestroy()
	{
		onResponse -= OnGameRetry;
	}
			
	public void RetryGoldType()
	{
		if (Pairing) return;
		
		// When gold is short, a popup explains it and no request is sent, so onResponse never
		// fires.
		if (SingletonMonoBehaviour<AccountInfo>.singleton.gold < TankManager.mContinuePlayGold)
		{
			UIRoot uiRoot = NGUITools.FindInParents<UIRoot>(gameObject);
			GameObject go = NGUITools.AddChild(uiRoot.gameObject, SingletonMonoBehaviour<GameInfo>.singleton.popWindowPrefab);
			window = go.GetComponent<PopupWindow>();
			window.SetMessage(I2.Loc.LocalizationManager.GetTermTranslation ("nomoney", false));
			return;
		}		
						
		WWWForm www = new WWWForm();
		type = 0;
		www.AddField("uid", SingletonMonoBehaviour<AccountInfo>.singleton.uid);
		www.AddField ("type", "0");
		
		WWWLoad ("GameRetry.php", www, JoinRespone);				
		UnityLog.log("ServerGameRetry Start");
		Func.ShowPreloader (string.Empty, string.Empty);
	}
	
	public void RetryAdvertisingType()
	{		
		if (Pairing) return;
		
		WWWForm www = new WWWForm();
		type = 1;
		www.AddField("uid", SingletonMonoBehaviour<AccountInfo>.singleton.uid);
		www.AddField ("type", "1");
		
		WWWLoad ("GameRetry.php", www, JoinRespone);			
		Func.ShowPreloader (string.Empty, string.Empty);
		UnityLog.log("ServerGameRetry Finished");
	}
	
	void JoinRespone(WWW www){		
		Func.HidePreloader ();
		if (www.error == null)
		{
			JSONNode N = JSON.Parse(www.text.Trim());									  
			string result = N["result"];	
			
			if (result == "success")
			{				
				if (onResponse != null) onResponse(true);
				
			}
			else
			{	
				if (onResponse != null) onResponse(false);
				new MobileNativeMessage(string.Empty, I2.Loc.ScriptLocalization .Get(result));
			}			
		}
		else
		{
			if (onResponse != null) onResponse(false);
			new MobileNativeMessage(string.Empty, www.error);
		}
	}
	
	void OnGameRetry(bool success)
	{
		// Flags are cleared on every reply, success or not, so each reset starts fresh. A failed
		// reply does nothing more.
		allDiedEnemy = false;
		maxHP = false;
		allDiedOur = false;
		
		
		if (success && type == 0)
			OnRevival();
		else if (success && type == 1)
			UnityAdsHelper.ShowAd(zoneID, RewardUserAndUpdateCooldownTime, OnSkipped);
	}
	
	/// <summary>
	/// Finishing the ad and skipping it both revive in the same way.
	/// </summary>
	void RewardUserAndUpdateCooldownTime()
	{
		OnRevival();
	}
	
	void OnSkipped()
	{
		OnRevival();
	}
	
	void OnRevival()
	{
		failWindow.Play (true);
		
		// Only objects tagged Enemy on the Missile layer are destroyed; other Enemy objects are
		// left alone.
		GameObject[] bullets = GameObject.FindGameObjectsWithTag("Enemy");
		for (int i=0;i<bullets.Length;i++)
		{
			if (bullets[i].layer == LayerMask.NameToLayer("Missile"))
			{
				Destroy (bullets[i]);
			}
		}
	}
	
	/// <summary>
	/// Passes this gameObject to each reset call. The Complete methods below set the flags that
	/// gate the restart.
	/// </summary>
	public void GameStart()
	{
		enemyManager.AllTankDie (gameObject);
		manager.AllTankDie (gameObject);
		ourBase.OnMaxHP (gameObject);
	}	
	
	void CompleteAllDieEnemy()
	{
		allDiedEnemy = true;
		// Whichever of the three completions arrives last triggers FinishiComplete.
		if (maxHP && allDiedEnemy && allDiedOur)
			FinishiComplete ();
	}
	
	void CompleteAllDieOur()
	{
		allDiedOur = true;
		if (maxHP && allDiedEnemy && allDiedOur)
			FinishiComplete ();
	}
	
	void CompleteMaxHP()
	{
		maxHP = true;
		if (maxHP && allDiedEnemy && allDiedOur)
			FinishiComplete ();
	}
	
	void FinishiComplete()
	{
		textFX.AnimationManager.PlayAnimation (0.0f,  0);
		StartCoroutine (AnimationEnd ());
	}
	
	IEnumerator AnimationEnd()
	{
		// RetryGame runs a fixed three seconds after the text effect starts.
		yield return new WaitForSeconds (3.0f);
		manager.RetryGame ();
	}
}
