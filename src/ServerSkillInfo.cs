/*
 * Fetches skill data for a uid from SkillInfo.php and passes the parsed JSON to onResponse. Only
 * success reports true. Other results report false with the node and show localized text, while a
 * transport error reports false with a null node and shows the error.
 */
using UnityEngine;
using System.Security.Cryptography;
using System;
using I2.Loc.SimpleJSON;

public class ServerSkillInfo : ServerCommon
{
	public delegate void OnResponse(bool success, JSONNode node);
	public OnResponse onResponse;
	
	
	void Start()
	{
		
	}
	
	public void RequestSkillInfo(string uid)
	{
		if (Pairing) return;
		UnityLog.log("ServerSkillInfo Start");
		// This preloader label stays until HidePreloader runs at the top of JoinRespone.
		Func.ShowPreloader ("Login.....", string.Empty);
		
		WWWForm www = new WWWForm();
		www.AddField("uid", uid);
		WWWLoad ("SkillInfo.php", www, JoinRespone);
	}
	void JoinRespone(WWW www){		
		Func.HidePreloader ();
		
		UnityLog.log("ServerSkillInfo Finished");
		if (www.error == null)
		{
			JSONNode N = JSON.Parse(www.text.Trim());									  
			string result = N["result"];	

			if (result == "success")
			{
				if (onResponse != null) onResponse(true, N);
			}
			else
			{	
				if (onResponse != null) onResponse(false, N);
				new MobileNativeMessage(string.Empty, I2.Loc.ScriptLocalization.Get(result));
			}			
		}
		else
		{
			if (onResponse != null) onResponse(false, null);
			new MobileNativeMessage(string.Empty, www.error);
		}
	}
}
