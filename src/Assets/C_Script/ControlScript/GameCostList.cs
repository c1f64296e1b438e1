using UnityEngine;

public class GameCostList : MonoBehaviour {
	//英雄升级花费，下标为英雄当前的最高等级(6级为满级)
	public int[] tankUpdateCost = {0, 200, 400, 800, 1500, 3000};
	public int[] fsUpdateCost = {0, 300, 600, 1200, 2000, 4000};
	public int[] msUpdateCost = {0, 300, 600, 1200, 2000, 4000};

	//英雄解锁花费: 0 战士, 1 法师, 2 牧师
	public int[] heroUnlockCost = {0, 1500, 2000};

	//道具单价: lighting, shovel, snow, mangoFall, quake, level2, secret, level3, bellow
	public int[] propCost = {100, 80, 120, 60, 150, 100, 120, 200, 100};

	public int propUnlockCost = 500;
	public int heroSlotCost = 1000;
	public int propSlotCost = 800;
}
