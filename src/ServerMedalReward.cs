/*
 * Claims a medal reward. OnRequestReward posts the uid and a 1-based medal id to MedalReward.php.
 * On success, the reply's money total replaces the player's gold and the manager refreshes that
 * medal's button. Failures show a native message.
 */
using UnityEngine;

public class ServerMedalReward : ServerCommon
{
    public delegate void OnResponse(bool success, bool energyLack, I2.Loc.SimpleJSON.JSONNode node);
    public OnResponse       onResponse;
    public MedalManager     manager;
    private int             mIndex;
    //===============================================
    // # Lyfe Cycles
    //===============================================
    private void Start()
    {

    }
    
    /*-MouseEvent--------------------------------*/
    public void OnRequestReward(int index)
    {
        // Only one request runs at a time, which also keeps mIndex matched to the reply being
        // handled.
        if (Pairing) return;

        UnityLog.log("ServerMedalReward Start");
        Func.ShowPreloader(string.Empty, string.Empty);

        // The 0-based index is kept for the button update, while the server gets index+1, so 4 is
        // sent as "5".
        mIndex = index;
        
        index++;
        WWWForm form = new WWWForm();
        form.AddField("uid", AccountInfo.singleton.uid);
        form.AddField("mid", index.ToString());
        WWWLoad("MedalReward.php", form, JoinRespone);
    }

    /*-Response----------------------------------*/
    private void JoinRespone(WWW www)
    {
        Func.HidePreloader();
        UnityLog.log("ServerMedalReward Finished");

        if (www.error == null)
        {
            string data = www.text.Trim();
            I2.Loc.SimpleJSON.JSONNode c_node = I2.Loc.SimpleJSON.JSON.Parse(data);
            string result = c_node["result"];

            if (result == "success")
            {
                // money is the new total and is assigned as is, not added to gold.
                ulong curMoney = ulong.Parse(c_node["money"]);
                ulong changeMoney = ulong.Parse(c_node["reward"]);
                AccountInfo.singleton.gold = curMoney;
                // Uses the 0-based index stored when the request was made.
                manager.OnUpdateButton(mIndex);
            }
            else
            {
                // Non-success results are looked up as localization keys.
                new MobileNativeMessage(string.Empty, I2.Loc.ScriptLocalization.Get(result));
            }
        }
        else
        {
            new MobileNativeMessage(string.Empty, www.error);
        }
    }
}
