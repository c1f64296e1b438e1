/*
 * Fills the hero info bar for the selected hero type. SelectHero shows the hero's maximum level
 * and next upgrade cost, and UnlockHeorInfo shows the unlock cost. Both rewire the shared button's
 * functionName so that a click sends the matching upgrade or unlock message. Both also record
 * lastHero, which lets InitInfoBar redraw the bar after a purchase by checking whether that hero
 * is now available. ShowUnlockEffect starts the RandomInCricle move and shows the particles just
 * before the move ends.
 */
using UnityEngine;

public class HeroInfoBar : MonoBehaviour {
	
	public GameData usedGameData;
	public GameCostList gameCostList;
	
	public UILabel heroNameLabel;			//英雄名称
	public UILabel heroLevelLabel;			//英雄等级
	public UILabel costLabel;				//升级或解锁的芒果数
	public UILabel buttonLabel;
	//按钮的target在场景中链接BuyControl
	public UIButtonMessage buttonMessage;
	
	public ParticleSystem unlockEffectParticle;
	public RandomInCricle randInCircle;
	public AudioClip unlockSound;
	
	public const int topLevel = 6;
	
	/// <summary>
	/// Starts as FIGHTER so that InitInfoBar has a hero to show before any selection is made.
	/// </summary>
	private HeroSelect_HeroSlot.heroSlotState lastHero = HeroSelect_HeroSlot.heroSlotState.FIGHTER;
	
	public float moveTime
	{
		get{return this.randInCircle.durun;}
	}
	
	public void SelectHero(HeroSelect_HeroSlot.heroSlotState state)
	{
		string heroName;
		int[] updateCost;
		switch(state)
		{
		case HeroSelect_HeroSlot.heroSlotState.FIGHTER:
			heroName = "fighter";
			updateCost = this.gameCostList.tankUpdateCost;
			this.buttonMessage.functionName = "UpdateTank";
			break;
		case HeroSelect_HeroSlot.heroSlotState.RABBI:
			heroName = "rabbi";
			updateCost = this.gameCostList.fsUpdateCost;
			this.buttonMessage.functionName = "UpdateFs";
			break;
		case HeroSelect_HeroSlot.heroSlotState.BLACKCOAT:
			heroName = "blackcoat";
			updateCost = this.gameCostList.msUpdateCost;
			this.buttonMessage.functionName = "UpdateMs";
			break;
		// BLANK and LOCKED return before anything changes, so the labels, the button and lastHero
		// keep their previous values.
		default:
			return;
		}
		this.lastHero = state;
		int maxLevel = this.usedGameData.mangoHeroPrefer.GetHeroMaxLevel(heroName);
		this.heroNameLabel.text = this.GetShowName(state);
		this.heroLevelLabel.text = maxLevel.ToString() + "级";
		// At topLevel (6) the button is hidden instead of showing a cost.
		if(maxLevel >= topLevel)
		{
			//已到最高等级，不能再升级
			this.costLabel.text = "满级";
			this.buttonMessage.gameObject.SetActive(false);
		}
		else
		{
			// The max level itself indexes the cost table: a level-2 fighter shows
			// tankUpdateCost[2] = 400. The table therefore needs at least topLevel entries.
			this.costLabel.text = updateCost[maxLevel].ToString();
			this.buttonLabel.text = "升级";
			this.buttonMessage.gameObject.SetActive(true);
		}
	}
	
	public void UnlockHeorInfo(HeroSelect_HeroSlot.heroSlotState state)
	{
		int costIndex;
		switch(state)
		{
		case HeroSelect_HeroSlot.heroSlotState.FIGHTER:
			// heroUnlockCost follows the order fighter, rabbi, blackcoat, so a locked rabbi shows
			// 1500.
			costIndex = 0;
			this.buttonMessage.functionName = "UnlockTank";
			break;
		case HeroSelect_HeroSlot.heroSlotState.RABBI:
			costIndex = 1;
			this.buttonMessage.functionName = "UnlockFs";
			break;
		case HeroSelect_HeroSlot.heroSlotState.BLACKCOAT:
			costIndex = 2;
			this.buttonMessage.functionName = "UnlockMs";
			break;
		default:
			return;
		}
		this.lastHero = state;
		this.heroNameLabel.text = this.GetShowName(state);
		this.heroLevelLabel.text = "未解锁";
		this.costLabel.text = this.gameCostList.heroUnlockCost[costIndex].ToString();
		this.buttonLabel.text = "解锁";
		this.buttonMessage.gameObject.SetActive(true);
	}
	
	//刷新为最后显示的英雄
	public void InitInfoBar()
	{
		string heroName = "fighter";
		switch(this.lastHero)
		{
		case HeroSelect_HeroSlot.heroSlotState.RABBI:
			heroName = "rabbi";break;
		case HeroSelect_HeroSlot.heroSlotState.BLACKCOAT:
			heroName = "blackcoat";break;
		}
		// An available hero gets the upgrade view and any other hero gets the unlock view.
		if(this.usedGameData.mangoHeroPrefer.GetHeroAvailable(heroName))
			this.SelectHero(this.lastHero);
		else
			this.UnlockHeorInfo(this.lastHero);
	}
	
	string GetShowName(HeroSelect_HeroSlot.heroSlotState state)
	{
		switch(state)
		{
		case HeroSelect_HeroSlot.heroSlotState.RABBI:
			return "法师";
		case HeroSelect_HeroSlot.heroSlotState.BLACKCOAT:
			return "牧师";
		}
		return "战士";
	}
	
	public void ShowUnlockEffect()
	{
		this.randInCircle.StartMove();
		// With a durun of 1 second, the particles appear at 0.9 s, just before the move ends.
		this.Invoke("ShowParticle",randInCircle.durun-0.1f);
		if(this.usedGameData._soundState)
			NGUITools.PlaySound(this.unlockSound);
	}
	void ShowParticle()
	{
		// Local position is copied, so the particles land on the bar only when both objects share
		// a parent space.
		this.unlockEffectParticle.transform.localPosition = this.transform.localPosition;
		this.unlockEffectParticle.gameObject.SetActive(true);
		this.unlockEffectParticle.Play();
		// The particle object is switched off again after 2 seconds.
		this.Invoke("HideParticle",2.0f);
	}
	void HideParticle()
	{
		this.unlockEffectParticle.gameObject.SetActive(false);
	}
}
