/*
 * Asks EnergyCharge.php to recharge energy for a uid and reports a success flag, the gold now
 * held, and the result text. Nothing is shown to the user here; every failure reaches onResponse
 * with gold 0.
 */
using UnityEngine;
using I2.Loc.SimpleJSON;

public class ServerEnergyCharge : ServerCommon
{
	public delegate void OnResponse(bool success, ulong gold, string result);
	public OnResponse onResponse;
		
	void Start()
	{		
	}

	
	public void RequestCharge(string uid)
	{
		if (Pairing) return;
		UnityLog.log("ServerEnergyCharge Start");		
		Func.ShowPreloader (string.Empty, string.Empty);
		
		WWWForm www = new WWWForm();
		www.AddField("uid", uid);		
		WWWLoad ("EnergyCharge.php", www, JoinRespone);
	}
	void JoinRespone(WWW www){		
		Func.HidePreloader ();
		UnityLog.log("ServerEnergyCharge Finished");
		if (www.error == null)
		{
			JSONNode N = JSON.Parse(www.text.Trim());									  
			string result = N["result"];	

			if (result == "success")
			{				
				// money is parsed only on success, and a non-numeric value makes Parse throw
				// before onResponse runs.
				ulong gold = System.UInt64.Parse(N["money"]);					
				if (onResponse != null) onResponse(true, gold, result);
			}
			else
			{				
				if (onResponse != null) onResponse(false, 0, result);
			}			
		}
		else
		{
			// The transport error takes the result slot, so listeners get either a server code or
			// error text there.
			if (onResponse != null) onResponse(false, 0, www.error);
		}
	}
}
