/*
 * Fetches the player's medal progress once and shows it. A click posts the uid to MedalInfo.php,
 * the reply is copied into GameInfo's medal list, and the tween plays. After the first success,
 * later clicks only replay the tween and do not contact the server. Failures show a native message
 * box.
 */
using UnityEngine;

public class ServerMedalInfo : ServerCommon
{
    public delegate void OnResponse(bool success, bool energyLack, I2.Loc.SimpleJSON.JSONNode node);
    public OnResponse       onResponse;
    public UIPlayTween      tween;
    private bool            medalRefresh;
    //===============================================
    // # Lyfe Cycles
    //===============================================
    private void Start()
    {
    }
    
    /*-MouseEvent--------------------------------*/
    private void OnClick()
    {
        // Clicks are ignored while a request from this component is in flight.
        if (Pairing) return;

        // 이미 받아왔다면 재생
        if (medalRefresh == true)
        {
            // medalRefresh is set only on a successful reply, so after a failure the next click
            // asks the server again.
            tween.Play(true);
            return;
        }

        UnityLog.log("ServerMedalInfo Start");
        // The preloader stays up until JoinRespone hides it.
        Func.ShowPreloader(string.Empty, string.Empty);

        WWWForm form = new WWWForm();
        form.AddField("uid", AccountInfo.singleton.uid);
        WWWLoad("MedalInfo.php", form, JoinRespone);
    }

    public void ResponseMedal(I2.Loc.SimpleJSON.JSONNode inMedal)
    {
        for( int i = 0; i < inMedal.Count; i++ )
        {
            // Server medal ids start at 1 and the list starts at 0, so mid 3 updates medalList[2].
            int id = inMedal[i]["mid"].AsInt - 1;
            GameInfo.singleton.medalList[id].clear = inMedal[i]["finish"].AsInt;
            GameInfo.singleton.medalList[id].elQuantity = inMedal[i]["maxquantity"].AsInt;
            GameInfo.singleton.medalList[id].elCurrentQuantity = inMedal[i]["quantity"].AsInt;
        }
        
        tween.Play(true);
    }
    
    /*-Response----------------------------------*/
    private void JoinRespone(WWW www)
    {
        // The preloader is hidden first, so it closes on both success and failure.
        Func.HidePreloader();
        UnityLog.log("ServerMedalInfo Finished");

        if (www.error == null)
        {
            string data = www.text.Trim();
            I2.Loc.SimpleJSON.JSONNode c_node = I2.Loc.SimpleJSON.JSON.Parse(data);
            string result = c_node["result"];

            if (result == "success")
            {
                I2.Loc.SimpleJSON.JSONNode l_node = c_node["MedalList"];
                medalRefresh = true;
                ResponseMedal(l_node);
            }
            else
            {
                // Any other result string is used as a localization key for the message text.
                new MobileNativeMessage(string.Empty, I2.Loc.ScriptLocalization.Get(result));
            }
        }
        else
        {
            // Transport errors are shown as raw text.
            new MobileNativeMessage(string.Empty, www.error);
        }
    }
}
