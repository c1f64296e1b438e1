/*
 * A hero-picking button for the team screen. Each button is bound in the editor to one hero, turns
 * saved unlock data into a slot state, and keeps a sprite state of bright or dim, selected or not.
 * OnEnable refreshes hero data, and InitValue, run 0.1 s later, restores heroes in the saved team
 * by replaying clicks. A click highlights this button, clears highlights on the other tagged
 * buttons and, for an unplaced hero, fills the first blank team slot and dims the button.
 * RefreshSprite maps both states to art and tells the info bar which hero is highlighted.
 */
using UnityEngine;

public class HeroSelect_HeroStoreSlot : MonoBehaviour {
	
	/// <summary>
	/// COLOR means the hero is not yet in a team slot and GREY means it is; the SELECT forms add
	/// the highlight.
	/// </summary>
	public enum heroSpriteState{
		COLOR,				//亮背景
		GREY,				//暗背景
		COLOR_SELECT,		//亮背景亮人物
		GREY_SELECT			//暗背景亮人物
	}
	/// <summary>
	/// LOCKED comes from InitValue when the hero is unavailable; DISABLE is never set here.
	/// </summary>
	public enum heroStoreSlotState{
		FIGHTER,
		RABBI,
		BLACKCOAT,
		LOCKED,
		DISABLE
	}
	
	public GameData usedGameData;
	
	//链接所有分类的类变量
	public HeroInfoBar heroInfoBar;
	
	//链接在编辑器中对应的slot类型
	public heroStoreSlotState inEditSetSlotHero;
	//链接当前slot类型
	public heroStoreSlotState thisSlotState;
	//链接状态值
	public heroSpriteState thisSpriteState;
	
	public UISprite uiSprite;						//按钮精灵
	public ScreenInfoBoard screenInfoBoard;			//消息板
	//调用英雄选择痞
	public HeroSelect_HeroSlot[] heroSlot = new HeroSelect_HeroSlot[3];
	//所有特效的初始化值
	public ParticleSystem unlockEffectParticle;	//解锁英雄特效
	/// <summary>
	/// Its durun sets the length of the unlock move, which is read by moveTime and by the particle
	/// timing.
	/// </summary>
	public RandomInCricle randInCircle;
	public AudioClip unlockSound;			//声效
	
	public float moveTime
	{
		get{return this.randInCircle.durun;}
	}
	/// <summary>
	/// Unlock data is refreshed first so that InitValue, run 0.1 s later, reads current
	/// availability.
	/// </summary>
	void OnEnable()
	{
		this.usedGameData.mangoHeroPrefer.RefreshHeros();
		this.Invoke("InitValue",0.1f);
	}
	
	//类初始化
	void InitValue()
	{
		//初始化根据在编辑器中的选择，对应类型进行初始化
		switch(this.inEditSetSlotHero)
		{
		// The fighter is preselected. If a team slot already holds it, the click is skipped so it
		// is not placed twice; only the other highlights are cleared and the fighter info is
		// shown.
		case heroStoreSlotState.FIGHTER:
		{
			if(!this.usedGameData.mangoHeroPrefer.GetHeroAvailable("fighter"))
			{
				this.thisSlotState = heroStoreSlotState.LOCKED;
			}
			else
			{
				this.thisSpriteState = heroSpriteState.COLOR_SELECT;
				this.thisSlotState = heroStoreSlotState.FIGHTER;
				foreach (string heroTrans in this.usedGameData._inGameHeros) 
				{
					if(heroTrans == "fighter")
					{
						bool isDeSelect = true;
						
						foreach(HeroSelect_HeroSlot slot in this.heroSlot)
						{
							if(slot.thisSlot == HeroSelect_HeroSlot.heroSlotState.FIGHTER)
							{
								isDeSelect = false;
							}
						}
						if(isDeSelect)
							this.OnThisClick();
						else
						{
							this.DeselectOthers();
							this.heroInfoBar.UnlockHeorInfo(HeroSelect_HeroSlot.heroSlotState.FIGHTER);
						}
						
						// Either way the fighter ends dim and highlighted, since it is in the
						// saved team.
						this.thisSpriteState = heroSpriteState.GREY_SELECT;
					}
				}
			}
		}
			break;
		case heroStoreSlotState.RABBI:
		{
			if(!this.usedGameData.mangoHeroPrefer.GetHeroAvailable("rabbi"))
			{
				this.thisSlotState = heroStoreSlotState.LOCKED;
			}
			else
			{
				this.thisSlotState = heroStoreSlotState.RABBI;
				//调用游戏数据的局内使用英雄的序列队列，然后通过该队列将局内英雄初始化显示
				foreach (string heroTrans in this.usedGameData._inGameHeros) 
				{
					// With a bright sprite state the replayed click puts rabbi in the first blank
					// team slot; if the button is already dim, the click only highlights it.
					if(heroTrans == "rabbi")
					{
						this.OnThisClick();
					}
				}
			}
		}
			break;
		case heroStoreSlotState.BLACKCOAT:
		{
			if(!this.usedGameData.mangoHeroPrefer.GetHeroAvailable("blackcoat"))
			{
				this.thisSlotState = heroStoreSlotState.LOCKED;
			}
			else
			{
				this.thisSlotState = heroStoreSlotState.BLACKCOAT;
				//调用游戏数据的局内使用英雄的序列队列，然后通过该队列将局内英雄初始化显示
				foreach (string heroTrans in this.usedGameData._inGameHeros) 
				{
					if(heroTrans == "blackcoat")
					{
						this.OnThisClick();
					}
				}
			}
		}
			break;
		}
		// Runs in every case, so LOCKED buttons also get the lock art.
		this.RefreshSprite();
	}
	
	/// <summary>
	/// Every object with the tag must carry this component, since the lookup result is used
	/// unchecked. Each selected state drops to its unselected twin before the refresh, so these
	/// refreshes do not notify the info bar.
	/// </summary>
	void DeselectOthers()
	{
		GameObject[] heroes;			//声明一个对象包
		heroes = GameObject.FindGameObjectsWithTag("HeroStoreSlot");				//将对应英雄控件都遍历一次
		
		HeroSelect_HeroStoreSlot ss;
		foreach (GameObject hero in heroes) 
		{
			if(hero == this.gameObject)
			{
				continue;
			}
			ss = hero.GetComponent<HeroSelect_HeroStoreSlot>();
			//判断哪个控件是选中状态，改变选中状态
			if(ss.thisSpriteState == heroSpriteState.COLOR_SELECT )
			{
				ss.thisSpriteState = heroSpriteState.COLOR;
			}
			else if(ss.thisSpriteState == heroSpriteState.GREY_SELECT )
			{
				ss.thisSpriteState = heroSpriteState.GREY;
			}
			//刷新物体显示
			ss.RefreshSprite();
		}
	}
	//在NGUI中 当按下这个控件的时候是响应对应的机制，其代码如下
	void OnThisClick()
	{
		// Stays false when the hero is already dim or no team slot is BLANK; the button then stays
		// highlighted in its current bright or dim state.
		bool hasBlankSlot = false;		//用于判断队列是否有空位
		switch(this.thisSlotState)
		{
		case heroStoreSlotState.DISABLE:
		{
			this.screenInfoBoard.gameObject.SetActive(true);
			this.screenInfoBoard.ShowLabel("新英雄即将上线");
		}
			break;
		// A locked hero can be highlighted to show its unlock info, but it is never placed in a
		// team slot.
		case heroStoreSlotState.LOCKED:
		{
			this.SelectThis();
			this.DeselectOthers();
			switch(this.inEditSetSlotHero)
			{
			case heroStoreSlotState.FIGHTER:
				this.heroInfoBar.UnlockHeorInfo(HeroSelect_HeroSlot.heroSlotState.FIGHTER);break;
			case heroStoreSlotState.RABBI:
				this.heroInfoBar.UnlockHeorInfo(HeroSelect_HeroSlot.heroSlotState.RABBI);break;
			case heroStoreSlotState.BLACKCOAT:
				this.heroInfoBar.UnlockHeorInfo(HeroSelect_HeroSlot.heroSlotState.BLACKCOAT);break;
			}
			this.RefreshSprite();
		}
			break;
		case heroStoreSlotState.FIGHTER:
		{
			this.SelectThis();
			this.DeselectOthers();
			// Only a bright hero is placed; the break makes the first BLANK slot in array order
			// the only one filled.
			if(this.thisSpriteState == heroSpriteState.COLOR
				|| this.thisSpriteState == heroSpriteState.COLOR_SELECT)
			{
				foreach(HeroSelect_HeroSlot slot in this.heroSlot)
				{
					if(slot.thisSlot == HeroSelect_HeroSlot.heroSlotState.BLANK)
					{
						slot.UseThisSlot(HeroSelect_HeroSlot.heroSlotState.FIGHTER);
						hasBlankSlot = true;
						break;
					}
					
				}
			}
			if(hasBlankSlot)
			{
				this.thisSpriteState = heroSpriteState.GREY_SELECT;
				this.RefreshSprite();
			}
		}
			break;
		case heroStoreSlotState.RABBI:
		{
			this.SelectThis();
			this.DeselectOthers();
			if(this.thisSpriteState == heroSpriteState.COLOR
				|| this.thisSpriteState == heroSpriteState.COLOR_SELECT)
			{
				foreach(HeroSelect_HeroSlot slot in this.heroSlot)
				{
					if(slot.thisSlot == HeroSelect_HeroSlot.heroSlotState.BLANK)
					{
						slot.UseThisSlot(HeroSelect_HeroSlot.heroSlotState.RABBI);
						hasBlankSlot = true;
						break;
					}
					
				}
			}
			if(hasBlankSlot)
			{
				this.thisSpriteState = heroSpriteState.GREY_SELECT;
				this.RefreshSprite();
			}
		}
			break;
		case heroStoreSlotState.BLACKCOAT:
		{
			this.SelectThis();
			this.DeselectOthers();
			if(this.thisSpriteState == heroSpriteState.COLOR
				|| this.thisSpriteState == heroSpriteState.COLOR_SELECT)
			{
				foreach(HeroSelect_HeroSlot slot in this.heroSlot)
				{
					if(slot.thisSlot == HeroSelect_HeroSlot.heroSlotState.BLANK)
					{
						slot.UseThisSlot(HeroSelect_HeroSlot.heroSlotState.BLACKCOAT);
						hasBlankSlot = true;
						break;
					}
					
				}
			}
			if(hasBlankSlot)
			{
				this.thisSpriteState = heroSpriteState.GREY_SELECT;
				this.RefreshSprite();
			}
		}
			break;
		}
	}
	//按钮显示刷新
	public void RefreshSprite()
	{
		//链接所有图片资源
		switch(this.thisSlotState)
		{
		// DISABLE fades the button to half alpha and keeps its sprite name.
		case heroStoreSlotState.DISABLE:
		{
			this.uiSprite.alpha = 0.5f;
		}
			break;
		case heroStoreSlotState.LOCKED:
		{
			switch(this.thisSpriteState)
			{
			case heroSpriteState.COLOR:
			case heroSpriteState.GREY:
				this.uiSprite.spriteName = "level_bg_lock_hero";break;
			case heroSpriteState.COLOR_SELECT:
			case heroSpriteState.GREY_SELECT:
				this.uiSprite.spriteName = "level_bg_lock_hero3";break;
			}
		}
			break;
		// Highlighted states also call SelectHero, so any refresh of a highlighted button
		// reselects its hero in the info bar.
		case heroStoreSlotState.FIGHTER:
		{
			switch(this.thisSpriteState)
			{
			case heroSpriteState.COLOR:
				this.uiSprite.spriteName = "level_btn_zsl1_1";break;
			case heroSpriteState.COLOR_SELECT:
				this.uiSprite.spriteName = "level_btn_zsl1_5";
				this.heroInfoBar.SelectHero(HeroSelect_HeroSlot.heroSlotState.FIGHTER);
				break;
			case heroSpriteState.GREY:
				this.uiSprite.spriteName = "level_btn_zsl1_4";break;
			case heroSpriteState.GREY_SELECT:
				this.uiSprite.spriteName = "level_btn_zsl1_2";
				this.heroInfoBar.SelectHero(HeroSelect_HeroSlot.heroSlotState.FIGHTER);
				break;
			}
		}
			break;
		case heroStoreSlotState.RABBI:
		{
			switch(this.thisSpriteState)
			{
			case heroSpriteState.COLOR:
				this.uiSprite.spriteName = "level_btn_fsl1_1";break;
			case heroSpriteState.COLOR_SELECT:
				this.uiSprite.spriteName = "level_btn_fsl1_5"; 
				this.heroInfoBar.SelectHero(HeroSelect_HeroSlot.heroSlotState.RABBI);break;
			case heroSpriteState.GREY:
				this.uiSprite.spriteName = "level_btn_fsl1_4";break;
			case heroSpriteState.GREY_SELECT:
				this.uiSprite.spriteName = "level_btn_fsl1_2";
				this.heroInfoBar.SelectHero(HeroSelect_HeroSlot.heroSlotState.RABBI);break;
			}
		}
			break;
		case heroStoreSlotState.BLACKCOAT:
		{
			switch(this.thisSpriteState)
			{
			case heroSpriteState.COLOR:
				this.uiSprite.spriteName = "level_btn_msl1_1";break;
			case heroSpriteState.COLOR_SELECT:
				this.uiSprite.spriteName = "level_btn_msl1_5";
				this.heroInfoBar.SelectHero(HeroSelect_HeroSlot.heroSlotState.BLACKCOAT);break;
			case heroSpriteState.GREY:
				this.uiSprite.spriteName = "level_btn_msl1_4";break;
			case heroSpriteState.GREY_SELECT:
				this.uiSprite.spriteName = "level_btn_msl1_2";
				this.heroInfoBar.SelectHero(HeroSelect_HeroSlot.heroSlotState.BLACKCOAT);break;
			}
		}
			break;
		}
		
	}
	//英雄弹回自己位置
	public void CallBackHero()
	{
		// Used when a hero leaves its team slot: the button becomes bright and highlighted, so the
		// next click can place the hero again.
		this.thisSpriteState = heroSpriteState.COLOR_SELECT;
		this.DeselectOthers();
		this.RefreshSprite();
	}
	//选择自己的功能函数
	public void SelectThis()
	{
		// Already highlighted states are kept; the refresh still runs.
		if(this.thisSpriteState == heroSpriteState.COLOR)
		{
			this.thisSpriteState = heroSpriteState.COLOR_SELECT;
		}
		else if(this.thisSpriteState == heroSpriteState.GREY)
		{
			this.thisSpriteState = heroSpriteState.GREY_SELECT;
		}
		this.RefreshSprite();
	}
	//播放粒子函数
	public void ShowUnlockEffect()
	{
		this.randInCircle.StartMove();
		// The particle starts 0.1 s before the move ends; with durun 1.5 it shows at 1.4 s and
		// hides at 3.4 s.
		this.Invoke("ShowParticle",randInCircle.durun-0.1f);
		if(this.usedGameData._soundState)
			NGUITools.PlaySound(this.unlockSound);
	}
	void ShowParticle()
	{
		// Copies this button's local position, so the effect lines up only when both objects share
		// a parent.
		this.unlockEffectParticle.transform.localPosition = this.transform.localPosition;
		this.unlockEffectParticle.gameObject.SetActive(true);
		this.unlockEffectParticle.Play();
		this.Invoke("HideParticle",2.0f);
	}
	void HideParticle()
	{
		this.unlockEffectParticle.gameObject.SetActive(false);
	}
}
