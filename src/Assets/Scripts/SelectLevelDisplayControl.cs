/*
 * When the panel is enabled, plays the unlock effect of levels[showUnlockNumber] once, then clears
 * the number so reopening does not replay it.
 */
using UnityEngine;

public class SelectLevelDisplayControl : MonoBehaviour {

	//0 grassland, 1 glacier, 2 forest
	public IsLocked[] levels = new IsLocked[3];
	//通关后要播放解锁特效的大关卡，0为无
	public int showUnlockNumber = 0;

	void OnEnable()
	{
		if(showUnlockNumber > 0)
		{
			levels[showUnlockNumber].ShowUnlockEffect();
		}
		showUnlockNumber = 0;
	}
}
