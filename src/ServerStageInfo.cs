/*
 * Fetches stage data for a uid from StageInfo.php and passes the parsed JSON to onResponse. Only
 * success reports true. Other results report false with the node and show localized text, while a
 * transport error reports false with a null node and shows the error.
 */
using UnityEngine;
using System.Security.Cryptography;
using System;
using I2.Loc.SimpleJSON;

public class ServerStageInfo : ServerCommon
{
	public delegate void OnResponse(bool success, JSONNode node);
	public OnResponse onResponse;
	
	
	void Start()
	{
		
	}
	
	public void RequestStage(string uid)
	{		
		// While Pairing is set, nothing is sent and onResponse is never called.
		if (Pairing) return;
		UnityLog.log("ServerStageInfo Start");
		Func.ShowPreloader ("Login........", string.Empty);
		
		WWWForm www = new WWWForm();
		www.AddField("uid", uid);
		WWWLoad ("StageInfo.php", www, JoinRespone);
	}

	void JoinRespone(WWW www){		
		Func.HidePreloader ();		
		UnityLog.log("ServerStageInfo Finished");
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
				new MobileNativeMessage(string.Empty, I2.Loc.ScriptLocalization .Get(result));
			}			
		}
		else
		{
			if (onResponse != null) onResponse(false, null);
			new MobileNativeMessage(string.Empty, www.error);
		}
	}
}
