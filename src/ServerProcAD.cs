/*
 * Asks ProcAD.php for an ad reward for a uid and passes success along with the server's money
 * value to onResponse. It shows no preloader or message and leaves any change to AccountInfo to
 * the listener.
 */
using UnityEngine;
using I2.Loc;

public class ServerProcAD : ServerCommon
{
    public delegate void OnResponse(bool success, ulong money );
    public OnResponse onResponse;

    //===============================================
    // #라이프사이클
    //===============================================
    private void Start()
    {

    }
	
	public void RequestFreeGold(string uid)
	{
		// Repeat calls are dropped while a request is pending.
		if (Pairing) return;

        WWWForm form = new WWWForm();
		form.AddField("uid", uid);
		WWWLoad("ProcAD.php", form, JoinRespone);
	}
	
	private void JoinRespone(WWW www)
	{
		if (www.error == null)
		{
			string data = www.text.Trim();
			I2.Loc.SimpleJSON.JSONNode c_node = I2.Loc.SimpleJSON.JSON.Parse(data);
			string result = c_node["result"];
			
            if(onResponse != null)
            {
                // money is passed only on success; every failure, including a transport error,
                // passes 0.
                if (result == "success")
                {
                    ulong money = ulong.Parse(c_node["money"]);
                    onResponse.Invoke(true, money);
                }
                else
                    onResponse.Invoke(false, 0);
            }
		}
		else if(onResponse != null)
		{
			onResponse.Invoke(false, 0);
		}
	}
}
