/*
 * Registers an account by posting platform id, platform type and email to Join.php, then reports
 * the JSON reply to onResponse. The preloader covers the request and is hidden first in
 * JoinRespone. A reply of success or duplication counts as success, so an already-registered
 * account proceeds like a new one. Other results and transport errors report false and show a
 * native message.
 */
using UnityEngine;
using System.Security.Cryptography;
using System;
using I2.Loc.SimpleJSON;

public class ServerCreateAccount : ServerCommon
{
	public delegate void OnResponse(bool success, JSONNode node);
	public OnResponse onResponse;
		
	// Use this for initialization
	void Start ()
	{
			
	}
	
	public void ServerLogin(string platformID, string platformType, string email)
	{		
		if (Pairing) return;
		UnityLog.log("ServerCreateAccount Start");
		Func.ShowPreloader (string.Empty, "Create Account");

		WWWForm www = new WWWForm();
		www.AddField("platformid", platformID);
		www.AddField ("platformtype", platformType);
		www.AddField ("email", email);
		
		WWWLoad ("Join.php", www, JoinRespone);	
	}
	
	void JoinRespone(WWW www){		
		Func.HidePreloader ();
		UnityLog.log("ServerCreateAccount Finished");
		if (www.error == null)
		{
			JSONNode N = JSON.Parse(www.text.Trim());	    
			
			string result = N["result"];	

			// duplication is passed on as success; listeners that need to tell the two apart must
			// read result from the node.
			if (result == "success" || result == "duplication")
			{
				if (onResponse != null) onResponse(true, N);
			}
			else
			{	
				if (onResponse != null) onResponse(false, N);
				// The result string doubles as the localization term for the message text.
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
