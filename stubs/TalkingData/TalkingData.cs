// Stand-in for the TalkingData Game Analytics SDK (TalkingDataGA, TDGAAccount, TDGAItem,
// TDGAVirtualCurrency). An analytics service sends events away; this one prints each event as one line
// "TalkingData <Event>: <values>" to standard output.
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Prints each analytics call as one line on standard output instead of sending it to the service.
/// GetDeviceId hashes the machine and user names into 32 lowercase hex digits and keeps that value
/// for the process.
/// </summary>
public enum AccountType
{
	ANONYMOUS = 0,
	REGISTERED = 1,
	SINA_WEIBO = 2,
	QQ = 3,
}

public static class TalkingDataGA
{
	static string sDeviceId;

	internal static void Report(string eventName, params object[] values)
	{
		var parts = new string[values.Length];
		for (int i = 0; i < values.Length; i++)
			parts[i] = Convert.ToString(values[i], CultureInfo.InvariantCulture);
		Console.WriteLine("TalkingData " + eventName + (parts.Length > 0 ? ": " + string.Join(", ", parts) : ""));
	}

	public static void OnStart(string appId, string channelId)
	{
		Report("OnStart", appId, channelId);
	}

	public static void OnEnd()
	{
		Report("OnEnd");
	}

	/// <summary>A stable id for this machine (a hash of its name and user).</summary>
	public static string GetDeviceId()
	{
		if (sDeviceId == null)
		{
			string seed = Environment.MachineName + "/" + Environment.UserName;
			byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(seed));
			sDeviceId = Convert.ToHexString(hash, 0, 16).ToLowerInvariant();
		}
		return sDeviceId;
	}
}

public class TDGAAccount
{
	public string accountId { get; private set; }
	public AccountType accountType { get; private set; }

	TDGAAccount(string accountId) { this.accountId = accountId; }

	public static TDGAAccount SetAccount(string accountId)
	{
		TalkingDataGA.Report("SetAccount", accountId);
		return new TDGAAccount(accountId);
	}

	public void SetAccountType(AccountType type)
	{
		accountType = type;
		TalkingDataGA.Report("SetAccountType", accountId, type);
	}
}

public static class TDGAItem
{
	public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
	{
		TalkingDataGA.Report("OnPurchase", item, itemNumber, priceInVirtualCurrency);
	}
}

public static class TDGAVirtualCurrency
{
	public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType,
		double virtualCurrencyAmount, string paymentType)
	{
		TalkingDataGA.Report("OnChargeRequest", orderId, iapId, currencyAmount, currencyType, virtualCurrencyAmount, paymentType);
	}

	public static void OnChargeSuccess(string orderId)
	{
		TalkingDataGA.Report("OnChargeSuccess", orderId);
	}

	public static void OnReward(double virtualCurrencyAmount, string reason)
	{
		TalkingDataGA.Report("OnReward", virtualCurrencyAmount, reason);
	}
}
