/*
 * Drives one team slot on the hero selection screen. At OnEnable the slot shows
 * GameData._inGameHeros[slotNumber], or LOCKED if slotNumber is not below the save's
 * availableHeroSlot. Clicking a locked slot asks BuyControl to unlock it. Clicking a hero slot
 * removes that hero from the team and tells the matching store slot to take the hero back.
 * UseThisSlot places a hero into the slot, and RefreshSprite redraws the slot after each change.
 */
using UnityEngine;

public class HeroSelect_HeroSlot : MonoBehaviour {

	public enum heroSlotState
	{
		BLANK,
		LOCKED,
		FIGHTER,
		RABBI,
		BLACKCOAT
	}

	public GameData usedGameData;
	public int slotNumber = 0;

	public heroSlotState thisSlot;

	public UISprite _thisHeroSprite;

	public BuyControl buyControl;

	public HeroSelect_HeroStoreSlot[] heroStoreSlot = new HeroSelect_HeroStoreSlot[3];

	public AudioClip cancelSelectHeroSound;

	public ParticleSystem unlockEffectParticle;

	public RandomInCricle randInCircle;

	public float moveTime{get{return randInCircle.durun;}}

	public AudioClip unlockSound;

	void OnEnable()
	{
		// Slots count from 0: with availableHeroSlot 2, slots 0 and 1 are open and slot 2 is
		// locked.
		if(slotNumber >= usedGameData.mangoHeroPrefer.availableHeroSlot)
		{
			thisSlot = heroSlotState.LOCKED;
		}
		else
		{
			switch(usedGameData._inGameHeros[slotNumber])
			{
			case "fighter":
				thisSlot = heroSlotState.FIGHTER;
				break;
			case "rabbi":
				thisSlot = heroSlotState.RABBI;
				break;
			case "blackcoat":
				thisSlot = heroSlotState.BLACKCOAT;
				break;
			// Any other name, such as "None", leaves the slot empty.
			default:
				thisSlot = heroSlotState.BLANK;
				break;
			}
		}
		RefreshSprite();
	}

	private void OnThisClick()
	{
		switch(thisSlot)
		{
		case heroSlotState.BLANK:
			break;
		case heroSlotState.LOCKED:
			buyControl.UnlockHeroSlot(this);
			break;
		default:
			// The store state must be read before UnusedThisSlot sets thisSlot to BLANK; read
			// afterwards, BLANK would map to FIGHTER and the wrong store slot would be called.
			HeroSelect_HeroStoreSlot.heroStoreSlotState _storeHero = GetStoreSlotState(thisSlot);
			UnusedThisSlot();
			if(usedGameData._soundState)
			{
				NGUITools.PlaySound(cancelSelectHeroSound);
			}
			foreach(HeroSelect_HeroStoreSlot _storeSlot in heroStoreSlot)
			{
				// Only the first store slot whose inEditSetSlotHero matches receives CallBackHero.
				if(_storeSlot.inEditSetSlotHero == _storeHero)
				{
					_storeSlot.CallBackHero();
					break;
				}
			}
			break;
		}
	}

	public void UseThisSlot(heroSlotState state)
	{
		string _heroName = GetHeroName(state);
		// BLANK and LOCKED map to "None" and are ignored.
		if(_heroName == "None")
		{
			return;
		}
		//已在别的栏位中的英雄不再重复上阵
		for(int i = 0; i < usedGameData._inGameHeros.Length; i++)
		{
			// A hero already in another slot is refused and nothing changes. Placing it again in
			// this slot's own entry is allowed.
			if(i != slotNumber && usedGameData._inGameHeros[i] == _heroName)
			{
				return;
			}
		}
		thisSlot = state;
		usedGameData._inGameHeros[slotNumber] = _heroName;
		RefreshSprite();
	}

	void UnusedThisSlot()
	{
		string _heroName = GetHeroName(thisSlot);
		// Clears the hero from every entry of _inGameHeros, not only this slot's, so any duplicate
		// entry is cleared too.
		for(int i = 0; i < usedGameData._inGameHeros.Length; i++)
		{
			if(usedGameData._inGameHeros[i] == _heroName)
			{
				usedGameData._inGameHeros[i] = "None";
			}
		}
		thisSlot = heroSlotState.BLANK;
		RefreshSprite();
	}

	public void RefreshSprite()
	{
		switch(thisSlot)
		{
		case heroSlotState.BLANK:
			_thisHeroSprite.enabled = false;
			break;
		case heroSlotState.LOCKED:
			_thisHeroSprite.enabled = true;
			_thisHeroSprite.spriteName = "common_btn_lock2";
			break;
		case heroSlotState.FIGHTER:
			_thisHeroSprite.enabled = true;
			_thisHeroSprite.spriteName = "level_btn_zsl1_3";
			break;
		case heroSlotState.RABBI:
			_thisHeroSprite.enabled = true;
			_thisHeroSprite.spriteName = "level_btn_fsl1_3";
			break;
		case heroSlotState.BLACKCOAT:
			_thisHeroSprite.enabled = true;
			_thisHeroSprite.spriteName = "level_btn_msl1_3";
			break;
		}
	}

	string GetHeroName(heroSlotState state)
	{
		switch(state)
		{
		case heroSlotState.FIGHTER:
			return "fighter";
		case heroSlotState.RABBI:
			return "rabbi";
		case heroSlotState.BLACKCOAT:
			return "blackcoat";
		}
		// BLANK and LOCKED both give "None", the value _inGameHeros uses for an empty place.
		return "None";
	}

	HeroSelect_HeroStoreSlot.heroStoreSlotState GetStoreSlotState(heroSlotState state)
	{
		switch(state)
		{
		case heroSlotState.RABBI:
			return HeroSelect_HeroStoreSlot.heroStoreSlotState.RABBI;
		case heroSlotState.BLACKCOAT:
			return HeroSelect_HeroStoreSlot.heroStoreSlotState.BLACKCOAT;
		}
		// FIGHTER, and by fall-through BLANK and LOCKED, map to the store's FIGHTER.
		return HeroSelect_HeroStoreSlot.heroStoreSlotState.FIGHTER;
	}

	public void ShowUnlockEffect()
	{
		randInCircle.StartMove();
		Invoke("ShowParticle",randInCircle.durun - 0.1f);
		if(usedGameData._soundState)
		{
			NGUITools.PlaySound(unlockSound);
		}
	}

	void ShowParticle()
	{
		// The world position is copied, so the particles sit on the slot's sprite whatever their
		// parents are.
		unlockEffectParticle.transform.position = _thisHeroSprite.transform.position;
		unlockEffectParticle.gameObject.SetActive(true);
		unlockEffectParticle.Play();
		Invoke("HideParticle",2f);
	}

	void HideParticle()
	{
		unlockEffectParticle.gameObject.SetActive(false);
	}
	
}
