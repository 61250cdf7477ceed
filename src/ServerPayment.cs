/*
 * Reports a payment to Payment.php with the receipt and amounts. On success it sets the player's
 * gold to the server's total and tells the listener. Each reply path does its work only when
 * onResponse is set.
 */
using UnityEngine;
using I2.Loc;

public class ServerPayment : ServerCommon
{
	public delegate void OnResponse(bool success);
	public OnResponse onResponse;

    //===============================================
    // # Lyfe Cycles
    //===============================================
    private void Start()
    {

    }
	
	public void RequestFreeGold(string uid, string recipe, string payment, ulong totalmoney, int price, int type)
	{
		// While a request is pending the call returns at once, so no preloader is shown.
		if (Pairing) return;
		
		Func.ShowPreloader(string.Empty, string.Empty);
		
		WWWForm form = new WWWForm();
		form.AddField("uid", uid);
		// recipe is sent as the certification field.
		form.AddField("certification", recipe);
		form.AddField("money", payment);
		form.AddField("totalmoney", totalmoney.ToString());
		form.AddField("price", price.ToString());
		form.AddField("type", type.ToString());
		Debug.Log("uid : " + uid 
		          + " money : " + payment
		          + " totalmoney : " + totalmoney
		          + " price : " + price
                  + " type : " + type  );
		WWWLoad("Payment.php", form, JoinRespone);
	}
	
	private void JoinRespone(WWW www)
	{
        // The preloader is hidden before the onResponse check, so it closes even when there is no
        // listener.
        Func.HidePreloader();

        if (www.error == null)
		{
			string data = www.text.Trim();
			I2.Loc.SimpleJSON.JSONNode c_node = I2.Loc.SimpleJSON.JSON.Parse(data);
			string result = c_node["result"];

			// With no listener, gold stays the same and no message appears.
			if(onResponse != null)
			{
				if (result == "success")
				{
					ulong money = ulong.Parse(c_node["money"]);
					AccountInfo.singleton.gold = money;
					onResponse(true);
				}
				else
				{
					onResponse(false);
					// The result text is shown as is, not used as a localization key.
					new MobileNativeMessage("", result);
				}
			}
		}
		else if(onResponse != null)
		{
			onResponse(false);
			new MobileNativeMessage("", www.error);
		}
	}
}
