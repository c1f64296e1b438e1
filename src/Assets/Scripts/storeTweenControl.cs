/*
 * Replays the store's entry animation as a staggered sequence. ResetTween stops every position
 * tween and snaps each object back to its start. It then schedules Tween1 to Tween8 after their
 * own delays, and each of those restarts one tween. tweenList and delayTime therefore need at
 * least eight entries each.
 */
using UnityEngine;

public class StoreTweenControl : MonoBehaviour
{
	public TweenPosition[] tweenList;

	public float[] delayTime;

	public void ResetTween()
	{
		GetComponent<EscapeSet>().SetMethod();
		foreach (TweenPosition tweenPosition in tweenList)
		{
			tweenPosition.enabled = false;
			// Snapping back to the start keeps items from showing at their old end position while
			// they wait for their delay.
			tweenPosition.transform.localPosition = tweenPosition.from;
		}
		Invoke("Tween1", delayTime[0]);
		Invoke("Tween2", delayTime[1]);
		Invoke("Tween3", delayTime[2]);
		Invoke("Tween4", delayTime[3]);
		Invoke("Tween5", delayTime[4]);
		Invoke("Tween6", delayTime[5]);
		Invoke("Tween7", delayTime[6]);
		Invoke("Tween8", delayTime[7]);
	}

	private void Tween1()
	{
		tweenList[0].enabled = true;
		tweenList[0].Reset();
	}

	private void Tween2()
	{
		tweenList[1].enabled = true;
		tweenList[1].Reset();
	}

	private void Tween3()
	{
		tweenList[2].enabled = true;
		tweenList[2].Reset();
	}

	private void Tween4()
	{
		tweenList[3].enabled = true;
		tweenList[3].Reset();
	}

	private void Tween5()
	{
		tweenList[4].enabled = true;
		tweenList[4].Reset();
	}

	private void Tween6()
	{
		tweenList[5].enabled = true;
		tweenList[5].Reset();
	}

	private void Tween7()
	{
		tweenList[6].enabled = true;
		tweenList[6].Reset();
	}

	private void Tween8()
	{
		tweenList[7].enabled = true;
		tweenList[7].Reset();
	}
}
