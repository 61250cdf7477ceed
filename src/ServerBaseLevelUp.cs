/*
 * Posts uid and type to BaseLevelUp.php and hands the raw outcome to onResponse without
 * interpreting it. It shows no message itself.
 */
using UnityEngine;
using I2.Loc.SimpleJSON;

public class ServerBaseLevelUp : ServerCommon
{
	public delegate void OnResponse(string result, JSONNode node);
	public OnResponse onResponse;
	
	void Start()
	{
		
	}
	
	public void RequestBaseLevelUp(string uid, string type)
	{
		if (Pairing) return;
		
		UnityLog.log("ServerBaseLevelUp Start");
		Func.ShowPreloader (string.Empty, string.Empty);
		WWWForm www = new WWWForm();
		www.AddField("uid", uid);
		www.AddField ("type", type);
		WWWLoad ("BaseLevelUp.php", www, JoinRespone);
	}
	
	void JoinRespone(WWW www){		
		Func.HidePreloader ();
		UnityLog.log("ServerBaseLevelUp Finished");
		if (www.error == null)
		{
			JSONNode N = JSON.Parse(www.text.Trim());									  
			string result = N["result"];	
			
			// The result string is forwarded unchanged, so the listener decides what counts as
			// success.
			if (onResponse != null) onResponse(result, N);
		}
		else
		{
			// On a transport error, the error text fills the result slot and the node is null.
			if (onResponse != null) onResponse(www.error, null);
		}
	}
}
