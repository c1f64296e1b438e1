/*
 * Handles web-shop purchases. Alipay passes the shop page URL for this device ID and item number
 * to the CreateWebBrowser callback, and records a pending purchase with today's date in
 * PlayerPrefs. When the browser closes, or the app resumes with a purchase pending, readWWW polls
 * the shop's order check up to four times and credits each returned item ID through the store.
 */
using System;
using System.Collections;
using UnityEngine;

public class ZFB : MonoBehaviour
{
	public UISprite blackBoard;

	public StoreFunction sf;

	public string shopURL = "http://game.shop-service.example/";

	public static string userName;

	private float qureyTime = -1f;

	public Action<int, int, string> CreateWebBrowser;

	public static Action WP8CloseWebBrowser;

	private void Start()
	{
		userName = SystemInfo.deviceUniqueIdentifier;
		WP8CloseWebBrowser += CloseWebBrowser;
	}

	private void OpenWebBrowser(string url)
	{
		if (CreateWebBrowser != null)
		{
			CreateWebBrowser(Screen.width, Screen.height, url);
		}
	}

	private void CloseWebBrowser()
	{
		StartCoroutine(readWWW());
	}

	public void Alipay(string number)
	{
		string parameter = "GID=1&UID=" + userName + "&IID=" + number;
		OpenWebBrowser(shopURL + "service/webservice.php?" + parameter);
		PlayerPrefs.SetString("B", "Y");
		PlayerPrefs.SetString("D", DateTime.Today.ToString());
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		if (!pauseStatus && PlayerPrefs.GetString("B") == "Y")
		{
			// A resume within half a second of the last one only updates the timestamp, so a burst
			// of pause events starts one query.
			if (Time.time - qureyTime < 0.5f)
			{
				qureyTime = Time.time;
				return;
			}
			qureyTime = Time.time;
			StartCoroutine(readWWW());
		}
	}

	public IEnumerator readWWW()
	{
		WWW www = null;
		if (string.IsNullOrEmpty(userName))
		{
			Start();
		}
		int pid = UnityEngine.Random.Range(100, 999);
		string param = "GID=1&UID=" + userName + "&PID=" + pid;
		string data = null;
		int counter = 0;
		// Stops at the first non-empty reply. After four empty replies, data stays empty and
		// nothing is credited.
		while (counter < 4)
		{
			www = new WWW(shopURL + "CheckOrder.php?" + param);
			yield return www;

		    data = www.text;
			if (data != null && data != string.Empty)
			{
				break;
			}
			counter++;
		}
		string[] datas = null;
		if (!string.IsNullOrEmpty(data))
		{
			if (data.Contains(","))
			{
				datas = data.Split(',');
			}
			else
			{
				datas = new string[1]
				{
					data
				};
			}
			// A reply of "1,3" credits products 1 and 3. A reply of "-1" keeps the pending flag
			// until the stored purchase date is before today.
			if (datas[0] != "-1")
			{
				string[] array = datas;
				foreach (string iapId in array)
				{
					sf.OnIAPPurchaseSucceeded(iapId);
					PlayerPrefs.SetString("B", "N");
				}
			}
			else
			{
				DateTime recodeTime = default(DateTime);
				if (DateTime.TryParse(PlayerPrefs.GetString("D"), out recodeTime) && DateTime.Compare(DateTime.Today, recodeTime) > 0)
				{
					PlayerPrefs.SetString("B", "N");
				}
			}
		}
	}
}
