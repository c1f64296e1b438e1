/*
 * Fills a summary panel with one randomly recommended prop each time the panel is enabled.
 * OnEnable picks a name from the standard prop list, then sets its icon, its description and the
 * names of its buy and unlock methods. RefreshPropCount shows how many the player owns. It then
 * points the button's message at the buy method when the prop is available, or at the unlock
 * method when it is not, and sets the button label to match.
 */
using UnityEngine;

public class SummaryPropPanel : MonoBehaviour {
	
	public GameObject panelObject;
	public OnPlayData usedOnPlayData;
	
	public UILabel propInfoLabel;
	public UILabel propCountLabel;
	public UILabel buttonLabel;
	public UISprite propSprite;
	public UIButtonMessage buttonMessage;
	
	/// <summary>
	/// Start empty, so a name with no case on the first enable leaves the button with no function
	/// name.
	/// </summary>
	string buyFunction=string.Empty;
	string unlockFunction=string.Empty;
	
	private string recommendatoryProp;
	
	void OnEnable(){
		// The int overload of Range(0, 9) excludes 9, giving indexes 0 to 8, so standardProps
		// needs at least nine entries. A name with no case keeps the sprite, text and method names
		// from the previous enable.
		recommendatoryProp=usedOnPlayData.usedGameData.mangoHeroPrefer.standardProps[UnityEngine.Random.Range(0, 9)];
		switch(recommendatoryProp){
			case "lighting":
				propSprite.spriteName="common_btn_lightning1";
				propInfoLabel.text="闪电\n闪电女神留下的神秘道具，\n使用后被击中的敌人将受到\n巨大的伤害。";
					buyFunction="BuyLighting";
					unlockFunction="UnlockLighting";
				break;
			case "shovel":
				propSprite.spriteName="common_btn_clear1";
				propInfoLabel.text="驱逐\n立即清除场上石头人留下的\n所有障碍物。";
					buyFunction="BuyShovel";
					unlockFunction="UnlockShovel";
				break;
			case "snow":
				propSprite.spriteName="common_btn_blizzard1";
				propInfoLabel.text="暴风雪\n冰雪女神留下的神秘道具，\n使用后敌人会被冰冻，一段\n时间内无法移动。";
					buyFunction="BuySnow";
					unlockFunction="UnlockSnow";
				break;
			case "mangoFall":
				propSprite.spriteName="common_btn_addmango1";
				propInfoLabel.text="天降芒果\n战斗中快速补充一定数量的\n芒果。";
					buyFunction="BuyMangoFall";
					unlockFunction="UnlockMangoFall";
				break;
			case "quake":
				propSprite.spriteName="common_btn_eartquake1";
				propInfoLabel.text="地震\n地震女神留下的神秘道具，\n使用后将所有敌人震退一段\n距离。";
					buyFunction="BuyQuake";
					unlockFunction="UnlockQuake";
				break;
			
			case "level2":
				propSprite.spriteName="common_btn_level_up21";
				propInfoLabel.text="2级兵符\n一定时间内派遣上场的英雄\n都是2级。";
					buyFunction="BuyLevel2";
					unlockFunction="UnlockLevel2";
				break;
			case "secret":
				propSprite.spriteName="common_btn_lsos1";
				propInfoLabel.text="酋长密令\n随机派遣1个芒果英雄到战\n场帮忙。";
					buyFunction="BuySecret";
					unlockFunction="UnlockSecret";
				break;
			case "level3":
				propSprite.spriteName="common_btn_level_up31";
				propInfoLabel.text="3级兵符\n一定时间内派遣上场的英雄\n都是3级。";
					buyFunction="BuyLevel3";
					unlockFunction="UnlockLevel3";
				break;
			case "bellow":
				propSprite.spriteName="common_btn_strenfthup1";
				propInfoLabel.text="怒吼\n增加场上所有英雄的\n攻击速率。";
					buyFunction="BuyBellow";
					unlockFunction="UnlockBellow";
				break;
		}
		
		
		RefreshPropCount();
	}
	
	
	public void RefreshPropCount(){
			
		// Uses the same name keys as the prop buttons' saved counts.
		int propCounts=usedOnPlayData.usedGameData.mangoHeroPrefer.GetPropsCounts(recommendatoryProp);
		
		propCountLabel.text="拥有数量："+propCounts.ToString();
		
		if(usedOnPlayData.usedGameData.mangoHeroPrefer.GetPropsIsAvailable(recommendatoryProp)){
			buttonLabel.text="购买";
			// UIButtonMessage sends a message with this name when clicked, so it must name a
			// method on its target.
			buttonMessage.functionName=buyFunction;
		}
		else{
			buttonLabel.text="解锁";
			buttonMessage.functionName=unlockFunction;
		}
		
	}
}
