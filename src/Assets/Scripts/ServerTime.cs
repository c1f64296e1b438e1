/*
 * When the scene starts, downloads the text at timeURL and logs it. SplitString then splits the
 * text at ';' into fields and each field at '=', logging every piece. Example: "a=1;b=2" logs a,
 * 1, b and 2.
 */
using UnityEngine;
using System.Collections;

public class ServerTime : MonoBehaviour {
    public string timeURL = "http://www.beijing-time.org/time.asp";

	// Use this for initialization  
	void Start () {
		Debug.Log("Start get web time");
		StartCoroutine(GetTime());  
	}  
	
	IEnumerator GetTime () {
		Debug.Log("Start get web time");
		WWW www = new WWW(timeURL);  	
		while(!www.isDone)
		{
			Debug.Log("Getting web time");
			yield return www;  		
			Debug.Log("Finish getting web time and whole xml is :   " + www.text);

			SplitString(www);
		}
	}


	public void SplitString(WWW www){
		Debug.Log(www.text);
		
		string[] fields = www.text.Split(';');
		for(int i = 0;i < fields.Length;i++)
		{
			string[] keyAndValue = fields[i].Split('=');
			foreach (string _thisString in keyAndValue) { 
				Debug.Log (_thisString);
			}
		}
	}

}
