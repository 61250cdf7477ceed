/*
 * Upgrades a tank group on the server and syncs the player's state from the reply. A request posts
 * the uid and group type to TankLevelUp.php. A successful reply rewrites the level of every listed
 * tank group and the gold total, then calls onResponse(true). A non-success result shows a
 * localized message and does not call onResponse, so listeners only ever hear of success.
 * Transport errors show the raw error text.
 */
using UnityEngine;
using I2.Loc;

public class ServerTankLevelUp : ServerCommon
{
	public delegate void OnResponse(bool result);
	public OnResponse onResponse;
	//===============================================
	// # Lyfe Cycles
	//===============================================
	private void Start()
	{
		
	}
	
	public void RequestTankLevelUp(string uid, string type)
	{
        // Ignored while a request is pending.
        if (Pairing) return;
		
		UnityLog.log("ServerTankLevelUp Start");
        // The preloader is hidden at the start of JoinRespone.
        Func.ShowPreloader(string.Empty, string.Empty);
        WWWForm form = new WWWForm();
        form.AddField("uid", uid);
        form.AddField("type", type);
        WWWLoad("TankLevelUp.php", form, JoinRespone);
    }
	
	private void JoinRespone(WWW www)
	{
        Func.HidePreloader();
        UnityLog.log("ServerTankLevelUp Finished");
		if (www.error == null)
		{
			string data = www.text.Trim();
			I2.Loc.SimpleJSON.JSONNode c_node = I2.Loc.SimpleJSON.JSON.Parse(data);
			string result = c_node["result"];
			// Without a listener the reply is discarded and no level or gold changes.
			if (onResponse != null)
			{
				if (result == "success")
				{
					// Server levels are 1-based and stored 0-based, so "basic":"3" sets the Basic
					// slot to 2. Each value goes through int.Parse, so a non-numeric value throws
					// and leaves the earlier slots already overwritten.
					AccountInfo.singleton.tankLevels[(int)eTankGroup.Basic] = int.Parse(c_node["basic"]) - 1;
					AccountInfo.singleton.tankLevels[(int)eTankGroup.Guard] = int.Parse(c_node["guard"]) - 1;
				    AccountInfo.singleton.tankLevels[(int)eTankGroup.Speed] = int.Parse(c_node["speed"]) - 1;
				    AccountInfo.singleton.tankLevels[(int)eTankGroup.Sniper] = int.Parse(c_node["sniper"]) - 1;
				    AccountInfo.singleton.tankLevels[(int)eTankGroup.AttackSpeed] = int.Parse(c_node["attackspeed"]) - 1;
				    AccountInfo.singleton.tankLevels[(int)eTankGroup.Cure] = int.Parse(c_node["cure"]) - 1;
				    AccountInfo.singleton.tankLevels[(int)eTankGroup.Rush] = int.Parse(c_node["rush"]) - 1;
				    AccountInfo.singleton.tankLevels[(int)eTankGroup.Absorb] = int.Parse(c_node["absorb"]) - 1;
				    AccountInfo.singleton.tankLevels[(int)eTankGroup.Siege] = int.Parse(c_node["siege"]) - 1;
				    AccountInfo.singleton.tankLevels[(int)eTankGroup.AttackBuff] = int.Parse(c_node["attackbuff"]) - 1;
				    AccountInfo.singleton.tankLevels[(int)eTankGroup.DefenseBuff] = int.Parse(c_node["defensebuff"]) - 1;
				    AccountInfo.singleton.tankLevels[(int)eTankGroup.MoveBuff] = int.Parse(c_node["movebuff"]) - 1;
				    AccountInfo.singleton.tankLevels[(int)eTankGroup.RangeBuff] = int.Parse(c_node["rangebuff"]) - 1;
				    AccountInfo.singleton.tankLevels[(int)eTankGroup.CoolTimeBuff] = int.Parse(c_node["cooltimebuff"]) - 1;
				    AccountInfo.singleton.tankLevels[(int)eTankGroup.AttackDeBuff] = int.Parse(c_node["attackdebuff"]) - 1;
				    AccountInfo.singleton.tankLevels[(int)eTankGroup.DefenseDeBuff] = int.Parse(c_node["defensedebuff"]) - 1;
				    AccountInfo.singleton.tankLevels[(int)eTankGroup.MoveDeBuff] = int.Parse(c_node["movedebuff"]) - 1;
				    AccountInfo.singleton.tankLevels[(int)eTankGroup.RangeDeBuff] = int.Parse(c_node["rangedebuff"]) - 1;
				    AccountInfo.singleton.tankLevels[(int)eTankGroup.CoolTimeDeBuff] = int.Parse(c_node["cooltimedebuff"]) - 1;
				    AccountInfo.singleton.tankLevels[(int)eTankGroup.PoisonBuff] = int.Parse(c_node["poisonbuff"]) - 1;
				    // Gold is replaced by the server total after the levels and just before the
				    // listener runs.
				    AccountInfo.singleton.gold = ulong.Parse(c_node["money"]);
					onResponse(true);
				}
				else
				{
                    // Shows a failure notice only; onResponse is not called with false.
                    OnMessageClose(result);
				}
			}
		}
		else
		{
			// Shown whether or not a listener is set, and no callback follows.
			new MobileNativeMessage("", www.error);
		}
	}
	
    /// <summary>
    /// Treats result as a localization key for the message body.
    /// </summary>
    private void OnMessageClose(string result)
	{
        new MobileNativeMessage("", ScriptLocalization.Get(result));
	}
}
