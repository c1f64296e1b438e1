/*
 * Drives one prop slot in the prop selection screen, keeping its state, sprite and count label in
 * step with the prop names stored in GameData._inGameProps. OnEnable reads the entry at
 * slotNumber, or marks the slot locked when slotNumber is past the unlocked count. UseThisSlot
 * fills the slot from the store, and writes the prop name into the data. A click on a filled slot
 * writes "None" back, blanks the slot and re-selects the matching store slot; a click on a locked
 * slot hands it to BuyControl. ShowUnlockEffect plays a timed move, particle and sound sequence.
 */
using UnityEngine;

public class PropSelect_Slot : MonoBehaviour {

	/// <summary>
	/// LOCKED and BLANK hold no prop; each other value pairs with one prop name string such as
	/// "lighting" or "mangoFall".
	/// </summary>
	public enum PropSlotState
	{
		LOCKED,
		BLANK,
		LIGHTING,
		SHOVEL,
		SNOW,
		MANGOFALL,
		QUAKE,
		LEVEL2,
		SECRET,
		LEVEL3,
		BELLOW
	}

	public GameData usedGameData;
	/// <summary>
	/// Index into _inGameProps, and compared against availablePropSlot to decide whether the slot
	/// is locked.
	/// </summary>
	public int slotNumber = 0;

	public PropSlotState _thisSlotState;

	public UILabel _thisPropCount;
	
	public UISprite _thisPropSprite;

	/// <summary>
	/// Not cleared when the slot is emptied, so OnThisClick can still use it to find the matching
	/// store slot.
	/// </summary>
	string _thisSlotPropName;

	public BuyControl buyControl;

	public AudioClip cancelSelectHeroPropSound;

	public ParticleSystem unlockEffectParticle;

	public RandomInCricle randInCircle;

	/// <summary>
	/// Length of the unlock movement; ShowUnlockEffect times the particle from the same value.
	/// </summary>
	public float moveTime{get{return randInCircle.durun;}}

	public AudioClip unlockSound;

	void OnEnable()
 	{
		// With availablePropSlot 2, slots 0 and 1 read their data entries and slot 2 and above
		// become LOCKED.
		if(slotNumber >= usedGameData.mangoHeroPrefer.availablePropSlot)
		{
			_thisSlotState = PropSlotState.LOCKED;
		}
		else
		{
			// A string not listed here leaves the state from before unchanged; "None" blanks the
			// slot but keeps the old prop name.
			switch(usedGameData._inGameProps[slotNumber])
			{
			case "lighting":
				_thisSlotState = PropSlotState.LIGHTING;
				_thisSlotPropName = usedGameData._inGameProps[slotNumber];
				ShowPropCount(usedGameData.mangoHeroPrefer.GetPropsCounts(_thisSlotPropName));
				break;
			case "mangoFall":
				_thisSlotState = PropSlotState.MANGOFALL;
				_thisSlotPropName = usedGameData._inGameProps[slotNumber];
				ShowPropCount(usedGameData.mangoHeroPrefer.GetPropsCounts(_thisSlotPropName));
				break;
			case "quake":
				_thisSlotState = PropSlotState.QUAKE;
				_thisSlotPropName = usedGameData._inGameProps[slotNumber];
				ShowPropCount(usedGameData.mangoHeroPrefer.GetPropsCounts(_thisSlotPropName));
				break;
			case "shovel":
				_thisSlotState = PropSlotState.SHOVEL;
				_thisSlotPropName = usedGameData._inGameProps[slotNumber];
				ShowPropCount(usedGameData.mangoHeroPrefer.GetPropsCounts(_thisSlotPropName));
				break;
			case "snow":
				_thisSlotState = PropSlotState.SNOW;
				_thisSlotPropName = usedGameData._inGameProps[slotNumber];
				ShowPropCount(usedGameData.mangoHeroPrefer.GetPropsCounts(_thisSlotPropName));
				break;
			case "level2":
				_thisSlotState = PropSlotState.LEVEL2;
				_thisSlotPropName = usedGameData._inGameProps[slotNumber];
				ShowPropCount(usedGameData.mangoHeroPrefer.GetPropsCounts(_thisSlotPropName));
				break;
			case "secret":
				_thisSlotState = PropSlotState.SECRET;
				_thisSlotPropName = usedGameData._inGameProps[slotNumber];
				ShowPropCount(usedGameData.mangoHeroPrefer.GetPropsCounts(_thisSlotPropName));
				break;
			case "level3":
				_thisSlotState = PropSlotState.LEVEL3;
				_thisSlotPropName = usedGameData._inGameProps[slotNumber];
				ShowPropCount(usedGameData.mangoHeroPrefer.GetPropsCounts(_thisSlotPropName));
				break;
			case "bellow":
				_thisSlotState = PropSlotState.BELLOW;
				_thisSlotPropName = usedGameData._inGameProps[slotNumber];
				ShowPropCount(usedGameData.mangoHeroPrefer.GetPropsCounts(_thisSlotPropName));
				break;
			case "None":
				_thisSlotState = PropSlotState.BLANK;
				break;
			}
		}
		// Runs after the state is settled so the sprite and count label match it.
		RefreshSprite();
	}

	/// <summary>
	/// Blank slots ignore the click; locked slots go to the unlock flow.
	/// </summary>
	private void OnThisClick()
	{
		switch(_thisSlotState)
		{
		case PropSlotState.BLANK:
			break;
		case PropSlotState.LOCKED:
			DoYouUnlockThis();
			break;
		// Any prop state: the prop is removed from the data, and its store slot is selected again.
		default:
			UnusedThisSlot();
			if(usedGameData._soundState)
			{
				NGUITools.PlaySound(cancelSelectHeroPropSound);
			}
			// Scans every object tagged PropStoreSlot and stops at the first whose name matches
			// this slot's prop.
			GameObject[] _PropStoreSlotObjs = GameObject.FindGameObjectsWithTag("PropStoreSlot");
			foreach(GameObject storeSlotObj in _PropStoreSlotObjs)
			{
				PropSelect_Store storeSlot = storeSlotObj.GetComponent<PropSelect_Store>();
				if(storeSlot._thisStoreSlotName == _thisSlotPropName)
				{
					 storeSlot._thisSpriteState = PropSelect_Store.SlotState.COLOR_SELECT;
					storeSlot.DeselectOthers();
					storeSlot.SwitchInfoText();
					storeSlot.RefreshSprite(false);
					break;
				}
			}
			break;
		}
	}

	/// <summary>
	/// The caller supplies the count to show; each case sets name, count and state, redraws, then
	/// records the name in the data.
	/// </summary>
	public void UseThisSlot(PropSelect_Store.Props _slotProp,int _propCount)
	{
		switch(_slotProp)
		{
		case PropSelect_Store.Props.lighting:
			_thisSlotPropName = "lighting";
			ShowPropCount(_propCount);
			_thisSlotState = PropSlotState.LIGHTING;
			RefreshSprite();
			AddPropToGameData(_thisSlotPropName);
			break;
		case PropSelect_Store.Props.mangoFall:
			_thisSlotPropName = "mangoFall";
			ShowPropCount(_propCount);
			_thisSlotState = PropSlotState.MANGOFALL;
			RefreshSprite();
			AddPropToGameData(_thisSlotPropName);
			break;
		case PropSelect_Store.Props.quake:
			_thisSlotPropName = "quake";
			_thisSlotState = PropSlotState.QUAKE;
			ShowPropCount(_propCount);
			RefreshSprite();
			AddPropToGameData(_thisSlotPropName);
			break;
		case PropSelect_Store.Props.shovel:
			_thisSlotPropName = "shovel";
			ShowPropCount(_propCount);
			_thisSlotState = PropSlotState.SHOVEL;
			RefreshSprite();
			AddPropToGameData(_thisSlotPropName);
			break;
		case PropSelect_Store.Props.snow:
			_thisSlotPropName = "snow";
			ShowPropCount(_propCount);
			_thisSlotState = PropSlotState.SNOW;
			RefreshSprite();
			AddPropToGameData(_thisSlotPropName);
			break;
			
		case PropSelect_Store.Props.level2:
			_thisSlotPropName = "level2";
			ShowPropCount(_propCount);
			_thisSlotState = PropSlotState.LEVEL2;
			RefreshSprite();
			AddPropToGameData(_thisSlotPropName);
			break;
		case PropSelect_Store.Props.secret:
			_thisSlotPropName = "secret";
			ShowPropCount(_propCount);
			_thisSlotState = PropSlotState.SECRET;
			RefreshSprite();
			AddPropToGameData(_thisSlotPropName);
			break;
		case PropSelect_Store.Props.level3:
			_thisSlotPropName = "level3";
			ShowPropCount(_propCount);
			_thisSlotState = PropSlotState.LEVEL3;
			RefreshSprite();
			AddPropToGameData(_thisSlotPropName);
			break;
		case PropSelect_Store.Props.bellow:
			_thisSlotPropName = "bellow";
			ShowPropCount(_propCount);
			_thisSlotState = PropSlotState.BELLOW;
			RefreshSprite();
			AddPropToGameData(_thisSlotPropName);
			break;
		}
	}

	/// <summary>
	/// Removes the name from the data before switching to BLANK; RefreshSprite then hides both
	/// sprite and count.
	/// </summary>
	void UnusedThisSlot()
	{
		RemovePropFromGameData(_thisSlotPropName);
		_thisSlotState = PropSlotState.BLANK;
		RefreshSprite();
	}

	/// <summary>
	/// Only BLANK and LOCKED hide the count label; the prop states leave it as it was.
	/// </summary>
	public void RefreshSprite()
	{
		switch(_thisSlotState)
		{
		case PropSlotState.BLANK:
			_thisPropSprite.enabled = false;
			HidePropCount();
			break;
		case PropSlotState.LOCKED:
			_thisPropSprite.enabled = true;
			_thisPropSprite.spriteName = "common_btn_lock2";
			HidePropCount();
			break;
		case PropSlotState.LIGHTING:
			_thisPropSprite.enabled = true;
			_thisPropSprite.spriteName = "common_btn_lightning1";
			break;
		case PropSlotState.MANGOFALL:
			_thisPropSprite.enabled = true;
			_thisPropSprite.spriteName = "common_btn_addmango1";
			break;
		case PropSlotState.QUAKE:
			_thisPropSprite.enabled = true;
			_thisPropSprite.spriteName = "common_btn_eartquake1";
			break;
		case PropSlotState.SHOVEL:
			_thisPropSprite.enabled = true;
			_thisPropSprite.spriteName = "common_btn_clear1";
			break;
		case PropSlotState.SNOW:
			_thisPropSprite.enabled = true;
			_thisPropSprite.spriteName = "common_btn_blizzard1";
			break;
		case PropSlotState.LEVEL2:
			_thisPropSprite.enabled = true;
			_thisPropSprite.spriteName = "common_btn_level_up21";
			break;
		case PropSlotState.SECRET:
			_thisPropSprite.enabled = true;
			_thisPropSprite.spriteName = "common_btn_lsos1";
			break;
		case PropSlotState.LEVEL3:
			_thisPropSprite.enabled = true;
			_thisPropSprite.spriteName = "common_btn_level_up31";
			break;
		case PropSlotState.BELLOW:
			_thisPropSprite.enabled = true;
			_thisPropSprite.spriteName = "common_btn_strenfthup1";
			break;
		}
	}

	/// <summary>
	/// Reads the stored count for the current prop; BLANK or LOCKED keep 0, so the label is shown
	/// with "0".
	/// </summary>
	public void RefreshPropCount()
	{
		int _spriteCount = 0;
		switch(_thisSlotState)
		{
		case PropSlotState.LIGHTING:
			_spriteCount = usedGameData.mangoHeroPrefer.GetPropsCounts("lighting");
			break;
		case PropSlotState.MANGOFALL:
			_spriteCount = usedGameData.mangoHeroPrefer.GetPropsCounts("mangoFall");
			break;
		case PropSlotState.QUAKE:
			_spriteCount = usedGameData.mangoHeroPrefer.GetPropsCounts("quake");
			break;
		case PropSlotState.SHOVEL:
			_spriteCount = usedGameData.mangoHeroPrefer.GetPropsCounts("shovel");
			break;
		case PropSlotState.SNOW:
			_spriteCount = usedGameData.mangoHeroPrefer.GetPropsCounts("snow");
			break;
		case PropSlotState.LEVEL2:
			_spriteCount = usedGameData.mangoHeroPrefer.GetPropsCounts("level2");
			break;
		case PropSlotState.SECRET:
			_spriteCount = usedGameData.mangoHeroPrefer.GetPropsCounts("secret");
			break;
		case PropSlotState.LEVEL3:
			_spriteCount = usedGameData.mangoHeroPrefer.GetPropsCounts("level3");
			break;
		case PropSlotState.BELLOW:
			_spriteCount = usedGameData.mangoHeroPrefer.GetPropsCounts("bellow");
			break;
		}

		ShowPropCount(_spriteCount);
	}
	void ShowPropCount(int _propCount)
	{
		_thisPropCount.text = _propCount.ToString();
		_thisPropCount.enabled = true;
	}
	
	void HidePropCount()
	{
		_thisPropCount.enabled = false;
	}
	
	/// <summary>
	/// Writes into the first "None" entry, not into slotNumber: with ["quake","None","None"],
	/// filling slot 2 writes index 1. With no "None" entry nothing is written.
	/// </summary>
	void AddPropToGameData(string _propName)
	{
		int _index = 0;
		foreach(string _prop in usedGameData._inGameProps)
		{
			if(_prop == "None")
			{
				usedGameData._inGameProps[_index] = _propName;
				break;
			}
			_index ++;
		}
	}
	
	/// <summary>
	/// Every entry equal to the name becomes "None", so duplicates are all cleared.
	/// </summary>
	void RemovePropFromGameData(string _propName)
	{
		int _index = 0;
		foreach(string _prop in usedGameData._inGameProps)
		{
			if(_prop == _propName)
			{
				usedGameData._inGameProps[_index] = "None";
			}
			_index ++;
		}
	}


	/// <summary>
	/// The unlock decision and purchase are left to BuyControl.UnlockPropSlot.
	/// </summary>
	void DoYouUnlockThis()
	{
		buyControl.UnlockPropSlot(this);
	}


	/// <summary>
	/// With durun 1.0, the particle starts at 0.9 seconds and is hidden again at 2.9 seconds.
	/// </summary>
	public void ShowUnlockEffect()
	{
		randInCircle.StartMove();
		Invoke("ShowParticle",randInCircle.durun - 0.1f);
		if(usedGameData._soundState)
		{
			NGUITools.PlaySound(unlockSound);
		}
	}

	/// <summary>
	/// Moves the particle to the sprite first so it plays over the slot.
	/// </summary>
	void ShowParticle()
	{
		unlockEffectParticle.transform.position = _thisPropSprite.transform.position;
		unlockEffectParticle.gameObject.SetActive(true);
		unlockEffectParticle.Play();
		Invoke("HideParticle",2f);
	}

	void HideParticle()
	{
		unlockEffectParticle.gameObject.SetActive(false);
	}
	
}
