/*
 * Bridges the in-game store to a payment service in the Android activity through calls on
 * UnityPlayer.currentActivity. Start initialises that service, mmBuy asks the activity to order a
 * product code, and the result later arrives in PayFinish as a '*'-separated string. On success
 * the product code becomes a store product number that credits mangoes. A charge request is then
 * logged to analytics with the trade ID, and the success is logged two seconds later.
 */
using System;
using UnityEngine;

public class sample_pay_mm : MonoBehaviour
{
	private const string propCode_1 = "30000815180701";

	private const string propCode_2 = "30000815180702";

	private const string propCode_3 = "30000815180703";

	private const string propCode_4 = "30000815180704";

	public StoreFunction storeFunction;

	private string tradeID = string.Empty;

	private void Start()
	{
		// The fourth value matches the name of the PayFinish callback method below.
		string[] initSmsParams = new string[4]
		{
			"YOUR_MM_APP_ID",
			"YOUR_MM_APP_KEY",
			"SMS",
			"PayFinish"
		};
		// Each using block disposes its Java handle, releasing the JNI reference once the call
		// returns.
		using (AndroidJavaClass androidClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject androidObject = androidClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{
                androidObject.Call("initSMS", initSmsParams);
			}
		}
	}

	public void mmBuy(int id)
	{
		string proCode = string.Empty;
		string proName = string.Empty;
		string targetIconNmae = string.Empty;
		string price = string.Empty;
		// An id outside 1 to 4 leaves proCode empty, and that empty code is still sent to the
		// activity.
		switch (id)
		{
		case 1:
			proCode = "30000815180701";
			proName = string.Empty;
			targetIconNmae = "一堆芒果";
			price = "4";
			break;
		case 2:
			proCode = "30000815180702";
			proName = "140224024877";
			targetIconNmae = "一袋芒果";
			price = "8";
			break;
		case 3:
			proCode = "30000815180703";
			proName = "140224024878";
			targetIconNmae = "一筐芒果";
			price = "16";
			break;
		case 4:
			proCode = "30000815180704";
			proName = "140224024879";
			targetIconNmae = "一箱芒果";
			price = "30";
			break;
		}
		using (AndroidJavaClass agent = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject androidObject = agent.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				androidObject.Call("callOrder", proCode);
			}
		}
	}

	private void PayFinish(string arg)
	{
		if (arg != null)
		{
			// A Succeed message must carry at least three parts: status, product code and trade
			// ID. Any other status is ignored.
			string[] StrInfo = arg.Split('*');
			if (StrInfo[0] == "Succeed")
			{
				// Mangoes are credited first. The analytics request then stores the trade ID that
				// the delayed success call reads two seconds later.
				Handler_PaySucceed(StrInfo[1]);
				Handler_PayRequestInfo(StrInfo[1], StrInfo[2]);
				Invoke("Handler_PaySuccessInfo", 2f);
			}
		}
	}

	private void Handler_PaySucceed(string info)
	{
		// Maps each product code to the store's product number 1 to 4. An unknown code credits
		// nothing.
		switch (info)
		{
		case "30000815180701":
			storeFunction.OnIAPPurchaseSucceeded("1");
			break;
		case "30000815180702":
			storeFunction.OnIAPPurchaseSucceeded("2");
			break;
		case "30000815180703":
			storeFunction.OnIAPPurchaseSucceeded("3");
			break;
		case "30000815180704":
			storeFunction.OnIAPPurchaseSucceeded("4");
			break;
		}
	}

	private void Handler_PayFailed(string info)
	{
	}

	/// <summary>
	/// Logs the charge in CNY with the same virtual amount the store credits for that product, for
	/// example the first code: 4 CNY for 4800 mangoes.
	/// </summary>
	private void Handler_PayRequestInfo(string payId, string tradeId)
	{
		tradeID = tradeId;
		string payChannel = string.Empty;
		payChannel = "YDMM";
		switch (payId)
		{
		case "30000815180701":
			TDGAVirtualCurrency.OnChargeRequest(tradeId, "一堆芒果", 4.0, "CNY", 4800.0, payChannel);
			break;
		case "30000815180702":
			TDGAVirtualCurrency.OnChargeRequest(tradeId, "一袋芒果", 8.0, "CNY", 11800.0, payChannel);
			break;
		case "30000815180703":
			TDGAVirtualCurrency.OnChargeRequest(tradeId, "一筐芒果", 16.0, "CNY", 28800.0, payChannel);
			break;
		case "30000815180704":
			TDGAVirtualCurrency.OnChargeRequest(tradeId, "一箱芒果", 30.0, "CNY", 68800.0, payChannel);
			break;
		}
	}

	private void Handler_PaySuccessInfo()
	{
		// Reads the trade ID saved by Handler_PayRequestInfo, so that method must run first.
		TDGAVirtualCurrency.OnChargeSuccess(tradeID);
	}
}
