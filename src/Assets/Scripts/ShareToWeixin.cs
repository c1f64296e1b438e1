using UnityEngine;
using System.Collections.Generic;

public class ShareToWeixin : MonoBehaviour
{

	static Dictionary<string, int> dict;
	public System.Action<string, string, string, byte[]> SendImageMessage;
	public OnPlayData usedOnPlayData;

	public Texture2D ddd;

	void CaptureScreen (bool isBig)
	{
		string title = string.Empty;
		string description = string.Empty;

		if (isBig) {
			string level = usedOnPlayData.usedGameData._currentLevel;
			if (level != null) {
				if (dict == null) {
					dict = new Dictionary<string, int> (3);
					dict.Add ("grassland", 0);
					dict.Add ("glacier", 1);
					dict.Add ("forest", 2);
				}
				int value;
				if (dict.TryGetValue (level, out value)) {
					switch (value) {
					case 0:
						description = "林茵草原";  
						break;
					case 1:
						description = "宝石冰川";  
						break;
					case 2:
						description = "玛沙森林";  
						break;
					}
				}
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
