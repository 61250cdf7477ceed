/*
 * Posts a skill level-up request for a uid and type to SkillLevelUp.php and hands the raw outcome
 * to the listener. The listener gets the server's result string with the whole parsed reply, or
 * the transport error text with a null node.
 */
using UnityEngine;
using I2.Loc;

public class ServerSkillLevelUp : ServerCommon
{
    public delegate void OnResponse(string result, I2.Loc.SimpleJSON.JSONNode node);
    public OnResponse onResponse;

    //===============================================
    // # Lyfe Cycles
    //===============================================
    private void Start()
    {

    }

    public void RequestSkillLevelUp(string uid, string type)
    {
        // Concurrent requests are refused while one is pending.
        if (Pairing) return;

        UnityLog.log("ServerSkillLevelUp Start");
        Func.ShowPreloader(string.Empty, string.Empty);

        WWWForm form = new WWWForm();
        form.AddField("uid", uid);
        form.AddField("type", type);
        WWWLoad("SkillLevelUp.php", form, JoinRespone);
    }
	
	private void JoinRespone(WWW www)
	{
        Func.HidePreloader();
        UnityLog.log("ServerSkillLevelUp Finished");

        if (www.error == null)
		{
			string data = www.text.Trim();
			I2.Loc.SimpleJSON.JSONNode c_node = I2.Loc.SimpleJSON.JSON.Parse(data);
			string result = c_node["result"];

            if(onResponse != null)
            {
                // There is no check for "success" here, so the listener compares result itself.
                onResponse(result, c_node);
            }
        }
        else if(onResponse != null)
        {
            onResponse(www.error, null);
        }
	}
}
