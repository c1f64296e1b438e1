/*
 * Builds a share title and passes it, with the ddd texture encoded as PNG, to the SendImageMessage
 * callback; nothing is sent when no callback is assigned. The big-level title includes the display
 * name for grassland, glacier or forest, and any other level leaves that part empty. The
 * small-level title is fixed.
 */
using UnityEngine;

public class ShareToWeixin : MonoBehaviour
{

	public System.Action<string, string, string, byte[]> SendImageMessage;
	public OnPlayData usedOnPlayData;

	public Texture2D ddd;

	void CaptureScreen (bool isBig)
	{
		string title = string.Empty;
		string description = string.Empty;

		if (isBig) {
			switch (usedOnPlayData.usedGameData._currentLevel) {
			case "grassland":
				description = "林茵草原";  
				break;
			case "glacier":
				description = "宝石冰川";  
				break;
			case "forest":
				description = "玛沙森林";  
				break;
			}
			title = "我在用手机玩《芒果英雄》，我运用聪明智慧轻松完成了" + description + "！玩芒果英雄，我为自己带盐~";
		} else {
			title = "我在用手机玩《芒果英雄》，成功击败BOSS，你也来试试吧！";
		}
		Debug.Log ("size:" + ddd.EncodeToPNG ().Length);
		if (SendImageMessage != null)
			SendImageMessage ("芒果英雄", title, "http://www.game-share.example/link/game", ddd.EncodeToPNG ());
	}

	public void SendToWeixinBigLevel ()
	{
		CaptureScreen (true);
	}

	public void SendToWeixinSmallLevel ()
	{
		CaptureScreen (false);
	}
}
