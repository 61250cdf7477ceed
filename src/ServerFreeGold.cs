/*
 * Claims free gold for a uid from FreeCoin.php and, on success, passes the new money and the
 * remaining wait time to onResponse. Failures never reach onResponse; they only show an error
 * message.
 */
using UnityEngine;
using I2.Loc.SimpleJSON;

public class ServerFreeGold : ServerCommon
{
	public delegate void OnResponse(bool success, ulong money, int time);
	public OnResponse onResponse;
		
	void Start()
	{		
	}

	
	public void RequestFreeGold(string uid)
	{
		if (Pairing) return;
		UnityLog.log("ServerFreeGold Start");		
		Func.ShowPreloader (string.Empty, string.Empty);
		
		WWWForm www = new WWWForm();
		www.AddField("uid", uid);		
		WWWLoad ("FreeCoin.php", www, JoinRespone);
	}
	void JoinRespone(WWW www){		
		Func.HidePreloader ();
		UnityLog.log("ServerFreeGold Finished");
		
		if (www.error == null)
		{
			JSONNode N = JSON.Parse(www.text.Trim());			
			string result = N["result"];	

			// The failure message sits inside this check, so with no listener attached a failed
			// result shows nothing.
			if (onResponse != null)
			{
				if (result == "success")
				{
					ulong money = System.UInt64.Parse(N["money"]);
					// Both money and remainfreecointime must parse, or Parse throws before
					// onResponse runs.
					int time = System.Int32.Parse(N["remainfreecointime"]);					
					onResponse(true, money, time);
				}
				else
				{
					// The server's result is ignored here, and the same fixed text is shown for
					// every failure.
					new MobileNativeMessage("Error", "s5600");
				}
			}
		}
		else
		{
			new MobileNativeMessage("Error", www.error);
		}
	}
}
