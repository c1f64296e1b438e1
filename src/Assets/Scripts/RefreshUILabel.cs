/*
 * Shifts every active UILabel one unit left, waits 0.1 seconds and shifts the same labels back.
 * RefreshAll is an iterator, so it only runs when started as a coroutine.
 */
using UnityEngine;
using System.Collections;

public class RefreshUILabel : MonoBehaviour {

    public static UILabel[] allUilabel;
	
    public static IEnumerator RefreshAll()
    {
        allUilabel = NGUITools.FindActive<UILabel>();
        for (int i = 0; i < allUilabel.Length; i++)
        {
            allUilabel[i].transform.localPosition += Vector3.left;
        }

        yield return new WaitForSeconds(0.1f);

        for (int i = 0; i < allUilabel.Length; i++)
        {
            allUilabel[i].transform.localPosition -= Vector3.left;
        }
	}
}
