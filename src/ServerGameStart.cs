/*
 * Asks GameStart.php to start a stage for a uid with act, stage and difficulty, and reports the
 * outcome through onResponse. Success reports (true, false), and lack of energy reports (false,
 * true). Other results and transport errors only show a native message and never call onResponse.
 */
using UnityEngine;
using System;
using I2.Loc.SimpleJSON;

public class ServerGameStart : ServerCommon
{
	public delegate void OnResponse(bool success, bool energyLack, JSONNode node);
	public OnResponse onResponse;
		
	// Use this for initialization
	void Start ()
	{
	}	
	
	public void RequestGameStart(string uid, string actID, string stageID, string difficulty)
	{
		if (Pairing) return;
		
		UnityLog.log("ServerGameStart Start");
		Func.ShowPreloader (string.Empty, string.Empty);
		
		WWWForm www = new WWWForm();
		www.AddField("uid", uid);
		www.AddField("actid", actID);
		www.AddField ("stageid", stageID);
		www.AddField ("difficulty", difficulty);
		
		WWWLoad ("GameStart.php", www, JoinRespone);
	}
	
	void JoinRespone(WWW www){		
		Func.HidePreloader ();
		UnityLog.log("ServerGameStart Finished");
		if (www.error == null)
		{
			JSONNode N = JSON.Parse(www.text.Trim());									  
			string result = N["result"];	

			if (result == "success")
			{				
				if (onResponse != null) onResponse(true, false, N);
			}
			else if (result == "energylack")
			{				
				// energylack is the only failure the listener hears about, and no message is shown
				// for it here.
				if (onResponse != null) onResponse(false, true, N);
			}
			else
			{								
				// Any other result shows its localized text and leaves the listener uncalled.
				new MobileNativeMessage(string.Empty, I2.Loc.ScriptLocalization.Get(result));
			}			
		}
		else
		{
			new MobileNativeMessage(string.Empty, www.error);
		}
	}
}
