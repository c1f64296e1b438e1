/*
 * Opens an analytics session on Start, with the device ID as an anonymous account, and ends the
 * session on destroy.
 */
using UnityEngine;

public class TalkingDataAnylizse : MonoBehaviour
{
	private void Start()
	{
		string ChannelId = "ChinaMobile";
		TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", ChannelId);
		TDGAAccount account = TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
		account.SetAccountType(AccountType.ANONYMOUS);
	}

	private void OnDestroy()
	{
		TalkingDataGA.OnEnd();
	}
}
