/*
 * Runs the shop's two-step purchase flow for hero upgrades, the priest-hero unlock, prop unlocks,
 * single prop purchases and extra hero or prop slots, all paid in the mango balance kept in
 * usedGameData. Each prompt method stores the price in needCost, and for slot purchases also the
 * target slot, then opens buyInfoControl with this object and the name of the matching Accept
 * method. Nothing in this class calls the Accept methods directly; they are reached only through
 * those name strings, so a prompt must run before its Accept and a second prompt in between
 * overwrites the shared price and slot fields. An Accept method checks the balance, deducts it,
 * reports the purchase through TDGAItem.OnPurchase, updates and saves the hero or prop
 * preferences, then refreshes whichever UI is showing, often through a delayed Invoke.
 */
using UnityEngine;

public class BuyControl : MonoBehaviour {
	/// <summary>
	/// Confirmation dialog that every prompt opens; each Accept path and the shortfall path close
	/// it with HideBuyInfo.
	/// </summary>
	public BuyInfoControl buyInfoControl;
	/// <summary>
	/// Price table: per-level upgrade arrays, heroUnlockCost, one shared propUnlockCost, a propCost
	/// array indexed per prop, and the two slot prices.
	/// </summary>
	public GameCostList gameCostList;
	/// <summary>
	/// Source of the mangoCount balance and of mangoHeroPrefer, which holds hero levels, hero
	/// availability, slot counts and prop unlock flags and counts.
	/// </summary>
	public GameData usedGameData;
	public ScreenInfoBoard screenInfoBorad;
	public HeroInfoBar heroInfoBar;

	/// <summary>
	/// Store slot animated and switched to the unlocked priest state after AcceptUnlockMs.
	/// </summary>
	public HeroSelect_HeroStoreSlot unlockMsStoreSlot;

	/// <summary>
	/// Store slots, one per prop; each is the target of that prop's unlock animation and the first
	/// UI checked after buying that prop.
	/// </summary>
	public PropSelect_Store lightingStoreSlot;
	public PropSelect_Store shovelStoreSlot;
	public PropSelect_Store snowStoreSlot;
	public PropSelect_Store mangoFallStoreSlot;
	public PropSelect_Store quakeStoreSlot;
	public PropSelect_Store level2StoreSlot;
	public PropSelect_Store secretStoreSlot;
	public PropSelect_Store level3StoreSlot;
	public PropSelect_Store bellowStoreSlot;

	/// <summary>
	/// Loadout slots searched by PropSlotRefresh; every entry whose state matches a bought prop has
	/// its count redrawn.
	/// </summary>
	public PropSelect_Slot[] usedPropSlot;
	/// <summary>
	/// May be left unassigned; the buy paths check it for null and use it only when neither the
	/// store slot nor the summary panel is active.
	/// </summary>
	public PropButton propButton;
	public SummaryPropPanel summaryPropPanel;

	/// <summary>
	/// Price set by the latest prompt and read later by the Accept method the dialog names, so it
	/// must not be changed between the two calls.
	/// </summary>
	private int needCost;


	/// <summary>
	/// Slot passed to the latest UnlockHeroSlot call; AcceptUnlockHeroSlot and the delayed
	/// UnlockSlotRefresh both act on whatever this holds when they run.
	/// </summary>
	private HeroSelect_HeroSlot unlockHeroSlot;
	/// <summary>
	/// Slot passed to the latest UnlockPropSlot call, used the same way by AcceptUnlockPropSlot and
	/// UnlockPropSlotRefresh.
	/// </summary>
	private PropSelect_Slot unlockPropSlot;

	/// <summary>
	/// 以下为弹出提示框用函数
	/// </summary>

	private void UpdateTank()
	{
		// The price is looked up by the hero's current max level, so at level 0 it reads
		// tankUpdateCost[0], and after an upgrade to level 1 the next prompt reads
		// tankUpdateCost[1]; the array needs an entry for every level that can still be upgraded
		// from.
		needCost = gameCostList.tankUpdateCost[usedGameData.mangoHeroPrefer.GetHeroMaxLevel("fighter")];
		buyInfoControl.ShowBuyInfo(gameObject,"AcceptUpdateTank","确认升级战士英雄吗？",needCost);
	}
	private void UpdateFs()
	{
		// Same per-level lookup as the fighter upgrade, using the rabbi level and fsUpdateCost.
		needCost = gameCostList.fsUpdateCost[usedGameData.mangoHeroPrefer.GetHeroMaxLevel("rabbi")];
		buyInfoControl.ShowBuyInfo(gameObject,"AcceptUpdateFs","确认升级法师英雄吗？",needCost);
	}
	private void UpdateMs()
	{
		// Same per-level lookup, using the blackcoat level and msUpdateCost.
		needCost = gameCostList.msUpdateCost[usedGameData.mangoHeroPrefer.GetHeroMaxLevel("blackcoat")];
		buyInfoControl.ShowBuyInfo(gameObject,"AcceptUpdateMs","确认升级牧师英雄吗？",needCost);
	}
	private void UnlockTank()
	{
	}
	private void UnlockFs()
	{
	}
	private void UnlockMs()
	{
		// Reads a fixed entry of heroUnlockCost rather than a level-based one, since an unlock
		// happens once.
		needCost = gameCostList.heroUnlockCost[2];
		buyInfoControl.ShowBuyInfo(gameObject,"AcceptUnlockMs","确认解锁牧师英雄吗？",needCost);
	}

	private void UnlockLighting()
	{
		// Every prop unlock prompt below uses this one shared propUnlockCost, so changing it
		// changes the price of all nine unlocks.
		needCost = gameCostList.propUnlockCost;
		buyInfoControl.ShowBuyInfo(gameObject,"AcceptUnlockLighting","确认开启闪电道具吗？",needCost);
	}
	private void UnlockMangoFall()
	{
		needCost = gameCostList.propUnlockCost;
		buyInfoControl.ShowBuyInfo(gameObject,"AcceptUnlockMangoFall","确认开启天降芒果道具吗？",needCost);
	}
	private void UnlockQuake()
	{
		needCost = gameCostList.propUnlockCost;
		buyInfoControl.ShowBuyInfo(gameObject,"AcceptUnlockQuake","确认开启地震道具吗？",needCost);
	}
	private void UnlockShovel()
	{
		needCost = gameCostList.propUnlockCost;
		buyInfoControl.ShowBuyInfo(gameObject,"AcceptUnlockShovel","确认开启驱逐道具吗？",needCost);
	}
	private void UnlockSnow()
	{
		needCost = gameCostList.propUnlockCost;
		buyInfoControl.ShowBuyInfo(gameObject,"AcceptUnlockSnow","确认开启暴风雪道具吗？",needCost);
	}
	private void UnlockLevel2()
	{
		needCost = gameCostList.propUnlockCost;
		buyInfoControl.ShowBuyInfo(gameObject,"AcceptUnlockLevel2","确认开启2级兵符道具吗？",needCost);
	}
	private void UnlockSecret()
	{
		needCost = gameCostList.propUnlockCost;
		buyInfoControl.ShowBuyInfo(gameObject,"AcceptUnlockSecret","确认开启酋长密令道具吗？",needCost);
	}
	private void UnlockLevel3()
	{
		needCost = gameCostList.propUnlockCost;
		buyInfoControl.ShowBuyInfo(gameObject,"AcceptUnlockLevel3","确认开启3级兵符道具吗？",needCost);
	}
	private void UnlockBellow()
	{
		needCost = gameCostList.propUnlockCost;
		buyInfoControl.ShowBuyInfo(gameObject,"AcceptUnlockBellow","确认开启怒吼道具吗？",needCost);

	}
	public void BuyLighting()
	{
		// propCost is indexed per prop as lighting 0, shovel 1, snow 2, mangoFall 3, quake 4,
		// level2 5, secret 6, level3 7, bellow 8; the methods are not declared in index order, so
		// check the index when adding a prop.
		needCost = gameCostList.propCost[0];
		buyInfoControl.ShowBuyInfo(gameObject,"AcceptBuyLighting","确认购买1个闪电道具吗？",needCost);
	}
	public void BuyMangoFall()
	{
		// Index 3 in the propCost mapping, although this method is the second buy prompt in the
		// file.
		needCost = gameCostList.propCost[3];
		buyInfoControl.ShowBuyInfo(gameObject,"AcceptBuyMangoFall","确认购买1个天降芒果道具吗？",needCost);
	}
	public void BuyQuake()
	{
		needCost = gameCostList.propCost[4];

		buyInfoControl.ShowBuyInfo(gameObject,"AcceptBuyQuake","确认购买1个地震道具吗？",needCost);
	}
	public void BuyShovel()
	{
		needCost = gameCostList.propCost[1];
		buyInfoControl.ShowBuyInfo(gameObject,"AcceptBuyShovel","确认购买1个驱逐道具吗？",needCost);
	}
	public void BuySnow()
	{
		needCost = gameCostList.propCost[2];
		buyInfoControl.ShowBuyInfo(gameObject,"AcceptBuySnow","确认购买1个暴风雪道具吗？",needCost);
	}
	public void BuyLevel2()
	{
		needCost = gameCostList.propCost[5];
		buyInfoControl.ShowBuyInfo(gameObject,"AcceptBuyLevel2","确认购买1个2级兵符道具吗？",needCost);
	}
	public void BuySecret()
	{
		needCost = gameCostList.propCost[6];
		buyInfoControl.ShowBuyInfo(gameObject,"AcceptBuySecret","确认购买1个酋长密令道具吗？",needCost);
	}
	public void BuyLevel3()
	{
		needCost = gameCostList.propCost[7];
		buyInfoControl.ShowBuyInfo(gameObject,"AcceptBuyLevel3","确认购买1个3级兵符道具吗？",needCost);
	}
	public void BuyBellow()
	{
		needCost = gameCostList.propCost[8];
		buyInfoControl.ShowBuyInfo(gameObject,"AcceptBuyBellow","确认购买1个怒吼道具吗？",needCost);
	}

	public void UnlockHeroSlot(HeroSelect_HeroSlot slot)
	{
		// The slot is remembered so the Accept method and the later refresh know which hero slot
		// to open; a second call before accepting replaces it.
		needCost = gameCostList.heroSlotCost;
		unlockHeroSlot = slot;
		buyInfoControl.ShowBuyInfo(gameObject,"AcceptUnlockHeroSlot","确认开启1个英雄栏位吗？",needCost);
	}
	public void UnlockPropSlot(PropSelect_Slot slot)
	{
		// Same as UnlockHeroSlot, but for a prop slot priced by propSlotCost.
		needCost = gameCostList.propSlotCost;
		unlockPropSlot = slot;
		buyInfoControl.ShowBuyInfo(gameObject,"AcceptUnlockPropSlot","确认开启1个道具栏位吗？",needCost);
	}

	private void AcceptUpdateTank()
	{
		// The test is strict, so a balance equal to the price is accepted: with mangoCount 50 and
		// needCost 50 the purchase goes through and leaves 0, while needCost 51 shows the
		// shortfall message instead.
		if(needCost > usedGameData.mangoCount){
			NoMoneyInof();
		}else{
			// The balance is deducted before any preference is changed, and nothing is deducted on
			// the shortfall path.
			usedGameData.mangoCount -= needCost;
			TDGAItem.OnPurchase("UpdateTank",1,needCost);
			// Raising the stored max level by one also moves the next UpdateTank prompt to the
			// next tankUpdateCost entry.
			usedGameData.mangoHeroPrefer.SetHeroMaxLevel("fighter", usedGameData.mangoHeroPrefer.GetHeroMaxLevel("fighter")+1);
			usedGameData.mangoHeroPrefer.StoreHeros();
			// StoreHeros stages the hero data and PlayerPrefs.Save writes the stored preferences
			// to disk at once instead of waiting for the application to quit.
			PlayerPrefs.Save();
			heroInfoBar.ShowUnlockEffect();

			// The info bar is rebuilt only after heroInfoBar.moveTime seconds, so the unlock
			// effect plays on the old bar before it is redrawn.
			Invoke("UpdateHeroInfobar",heroInfoBar.moveTime);
			// The dialog closes at once, before the delayed rebuild runs.
			buyInfoControl.HideBuyInfo();
		}
	}

	/// <summary>
	/// Invoke target for the three hero upgrades; it takes no arguments because Invoke can only
	/// call a method by name.
	/// </summary>
	private void UpdateHeroInfobar()
	{
		heroInfoBar.InitInfoBar();
	}

	/// <summary>
	/// Same flow as AcceptUpdateTank, applied to the rabbi hero.
	/// </summary>
	private void AcceptUpdateFs()
	{
		if(needCost > usedGameData.mangoCount){
			NoMoneyInof();
		}else{
			usedGameData.mangoCount -= needCost;
			TDGAItem.OnPurchase("UpdateFs",1,needCost);
			usedGameData.mangoHeroPrefer.SetHeroMaxLevel("rabbi", usedGameData.mangoHeroPrefer.GetHeroMaxLevel("rabbi")+1);
			usedGameData.mangoHeroPrefer.StoreHeros();
			PlayerPrefs.Save();
			heroInfoBar.ShowUnlockEffect();

			Invoke("UpdateHeroInfobar",heroInfoBar.moveTime);
			buyInfoControl.HideBuyInfo();
		}
	}
	/// <summary>
	/// Same flow as AcceptUpdateTank, applied to the blackcoat hero.
	/// </summary>
	private void AcceptUpdateMs()
	{
		if(needCost > usedGameData.mangoCount){
			NoMoneyInof();
		}else{
			usedGameData.mangoCount -= needCost;
			TDGAItem.OnPurchase("UpdateMs",1,needCost);
			usedGameData.mangoHeroPrefer.SetHeroMaxLevel("blackcoat", usedGameData.mangoHeroPrefer.GetHeroMaxLevel("blackcoat")+1);
			usedGameData.mangoHeroPrefer.StoreHeros();
			PlayerPrefs.Save();
			heroInfoBar.ShowUnlockEffect();

			Invoke("UpdateHeroInfobar",heroInfoBar.moveTime);
			buyInfoControl.HideBuyInfo();
		}

	}
	private void AcceptUnlockMs()
	{
		if(needCost > usedGameData.mangoCount){
			NoMoneyInof();
		}else{
			usedGameData.mangoCount -= needCost;
			TDGAItem.OnPurchase("UnlockMs",1,needCost);
			// Marks the hero as available instead of changing its level, then saves it the same
			// way as an upgrade.
			usedGameData.mangoHeroPrefer.SetHeroAvailable("blackcoat",true);
			usedGameData.mangoHeroPrefer.StoreHeros();
			PlayerPrefs.Save();
			unlockMsStoreSlot.ShowUnlockEffect();

			// The store slot's sprite and state change only after its moveTime, once its unlock
			// effect has had that long to play.
			Invoke("UnlockMsRefresh",unlockMsStoreSlot.moveTime);
			buyInfoControl.HideBuyInfo();
		}
	}
	/// <summary>
	/// Delayed step of the priest unlock: sets the store slot to its unlocked state, redraws it,
	/// then rebuilds the hero info bar so it matches the new availability.
	/// </summary>
	private void UnlockMsRefresh()
	{
		unlockMsStoreSlot.thisSlotState = HeroSelect_HeroStoreSlot.heroStoreSlotState.BLACKCOAT;
		unlockMsStoreSlot.RefreshSprite();
		heroInfoBar.InitInfoBar();
	}
	private void AcceptUnlockHeroSlot()
	{
		if(needCost > usedGameData.mangoCount){
			NoMoneyInof();
		}else{
			usedGameData.mangoCount -= needCost;
			TDGAItem.OnPurchase("UnlockHeroSlot",1,needCost);
			// Adds one to the count of open hero slots; StoreHeroSlot stages that count before the
			// save.
			usedGameData.mangoHeroPrefer.availableHeroSlot++;
			usedGameData.mangoHeroPrefer.StoreHeroSlot();
			PlayerPrefs.Save();
			unlockHeroSlot.ShowUnlockEffect();
			// UnlockSlotRefresh reads unlockHeroSlot when it fires, not now, so another
			// UnlockHeroSlot call within moveTime would make it refresh the newer slot.
			Invoke("UnlockSlotRefresh",unlockHeroSlot.moveTime);
			buyInfoControl.HideBuyInfo();
		}
	}
	/// <summary>
	/// Delayed step of the hero slot purchase: marks the remembered slot as BLANK, an open empty
	/// slot, and redraws it.
	/// </summary>
	private void UnlockSlotRefresh()
	{
		unlockHeroSlot.thisSlot = HeroSelect_HeroSlot.heroSlotState.BLANK;
		unlockHeroSlot.RefreshSprite();

	}
	private void AcceptUnlockPropSlot()
	{
		if(needCost > usedGameData.mangoCount){
			NoMoneyInof();
		}else{
			usedGameData.mangoCount -= needCost;
			TDGAItem.OnPurchase("UnlockPropSlot",1,needCost);
			// Same as the hero slot purchase, but raises availablePropSlot and stages it with
			// StorePropSlot.
			usedGameData.mangoHeroPrefer.availablePropSlot++;
			usedGameData.mangoHeroPrefer.StorePropSlot();
			PlayerPrefs.Save();
			unlockPropSlot.ShowUnlockEffect();

			Invoke("UnlockPropSlotRefresh",unlockPropSlot.moveTime);
			buyInfoControl.HideBuyInfo();
		}
	}
	/// <summary>
	/// Delayed step of the prop slot purchase: sets the remembered slot to BLANK and redraws it.
	/// </summary>
	private void UnlockPropSlotRefresh()
	{
		unlockPropSlot._thisSlotState = PropSelect_Slot.PropSlotState.BLANK;
		unlockPropSlot.RefreshSprite();
	}
	private void AcceptUnlockLighting()
	{
		if(needCost > usedGameData.mangoCount){
			NoMoneyInof();
		}else{
			usedGameData.mangoCount -= needCost;
			TDGAItem.OnPurchase("UnlockLighting",1,needCost);
			// Sets the unlock flag for one prop and stages only that prop's entry before the save.
			usedGameData.mangoHeroPrefer.SetPropsIsAvailable("lighting",true);
			usedGameData.mangoHeroPrefer.StoreSingleProp("lighting");
			PlayerPrefs.Save();
			// When the summary panel is showing, only its counts are refreshed and no effect or
			// delayed store-slot refresh runs; otherwise the store slot plays its effect and is
			// redrawn after its moveTime.
			if(summaryPropPanel.gameObject.activeInHierarchy == true)
			{
				summaryPropPanel.RefreshPropCount();
			}
			else
			{
				lightingStoreSlot.ShowUnlockEffect();
				Invoke("UnlockLightingRefresh",lightingStoreSlot.moveTime);
			}
			
			buyInfoControl.HideBuyInfo();
		}
	}
	/// <summary>
	/// Delayed step of the lighting unlock: clears the lock flag, puts the sprite into
	/// COLOR_SELECT, redraws it and switches its info text, in that order so the redraw sees the
	/// unlocked state.
	/// </summary>
	private void UnlockLightingRefresh()
	{
		lightingStoreSlot.isThisSlotLocked = false;
		lightingStoreSlot._thisSpriteState = PropSelect_Store.SlotState.COLOR_SELECT;
		lightingStoreSlot.RefreshSprite(false);
		lightingStoreSlot.SwitchInfoText();
	}
	/// <summary>
	/// Same unlock flow as lighting, for the mangoFall prop and its store slot.
	/// </summary>
	private void AcceptUnlockMangoFall()
	{
		if(needCost > usedGameData.mangoCount){
			NoMoneyInof();
		}else{
			usedGameData.mangoCount -= needCost;
			TDGAItem.OnPurchase("UnlockMangoFall",1,needCost);
			usedGameData.mangoHeroPrefer.SetPropsIsAvailable("mangoFall",true);
			usedGameData.mangoHeroPrefer.StoreSingleProp("mangoFall");
			PlayerPrefs.Save();
			if(summaryPropPanel.gameObject.activeInHierarchy == true)
			{
				summaryPropPanel.RefreshPropCount();
			}
			else
			{
				mangoFallStoreSlot.ShowUnlockEffect();
				Invoke("UnlockMangoFallRefresh",mangoFallStoreSlot.moveTime);
			}
			buyInfoControl.HideBuyInfo();
		}
	}
	private void UnlockMangoFallRefresh()
	{
		mangoFallStoreSlot.isThisSlotLocked = false;
		mangoFallStoreSlot._thisSpriteState = PropSelect_Store.SlotState.COLOR_SELECT;
		mangoFallStoreSlot.RefreshSprite(false);
		mangoFallStoreSlot.SwitchInfoText();
	}
	/// <summary>
	/// Same unlock flow as lighting, for the quake prop.
	/// </summary>
	private void AcceptUnlockQuake()
	{
		if(needCost > usedGameData.mangoCount){
			NoMoneyInof();
		}else{
			usedGameData.mangoCount -= needCost;
			TDGAItem.OnPurchase("UnlockQuake",1,needCost);
			usedGameData.mangoHeroPrefer.SetPropsIsAvailable("quake",true);
			usedGameData.mangoHeroPrefer.StoreSingleProp("quake");
			PlayerPrefs.Save();
			if(summaryPropPanel.gameObject.activeInHierarchy == true)
			{
				summaryPropPanel.RefreshPropCount();
			}
			else
			{
				quakeStoreSlot.ShowUnlockEffect();
				Invoke("UnlockQuakeRefresh",quakeStoreSlot.moveTime);
			}
			buyInfoControl.HideBuyInfo();
		}
	}
	private void UnlockQuakeRefresh()
	{
		quakeStoreSlot.isThisSlotLocked = false;
		quakeStoreSlot._thisSpriteState = PropSelect_Store.SlotState.COLOR_SELECT;
		quakeStoreSlot.RefreshSprite(false);
		quakeStoreSlot.SwitchInfoText();
	}
	/// <summary>
	/// Same unlock flow as lighting, for the shovel prop.
	/// </summary>
	private void AcceptUnlockShovel()
	{
		if(needCost > usedGameData.mangoCount){
			NoMoneyInof();
		}else{
			usedGameData.mangoCount -= needCost;
			TDGAItem.OnPurchase("UnlockShovel",1,needCost);
			usedGameData.mangoHeroPrefer.SetPropsIsAvailable("shovel",true);
			usedGameData.mangoHeroPrefer.StoreSingleProp("shovel");
			PlayerPrefs.Save();
			if(summaryPropPanel.gameObject.activeInHierarchy == true)
			{
				summaryPropPanel.RefreshPropCount();
			}
			else
			{
				shovelStoreSlot.ShowUnlockEffect();
				Invoke("UnlockShovelRefresh",shovelStoreSlot.moveTime);
			}
			buyInfoControl.HideBuyInfo();
		}
	}
	private void UnlockShovelRefresh()
	{
		shovelStoreSlot.isThisSlotLocked = false;
		shovelStoreSlot._thisSpriteState = PropSelect_Store.SlotState.COLOR_SELECT;
		shovelStoreSlot.RefreshSprite(false);
		shovelStoreSlot.SwitchInfoText();
	}
	/// <summary>
	/// Same unlock flow as lighting, for the snow prop.
	/// </summary>
	private void AcceptUnlockSnow()
	{
		if(needCost > usedGameData.mangoCount){
			NoMoneyInof();
		}else{
			usedGameData.mangoCount -= needCost;
			TDGAItem.OnPurchase("UnlockSnow",1,needCost);
			usedGameData.mangoHeroPrefer.SetPropsIsAvailable("snow",true);
			usedGameData.mangoHeroPrefer.StoreSingleProp("snow");
			PlayerPrefs.Save();
			if(summaryPropPanel.gameObject.activeInHierarchy == true)
			{
				summaryPropPanel.RefreshPropCount();
			}else
			{
				snowStoreSlot.ShowUnlockEffect();
				Invoke("UnlockSnowRefresh",snowStoreSlot.moveTime);
			}
			buyInfoControl.HideBuyInfo();
		}
	}
	private void UnlockSnowRefresh()
	{
		snowStoreSlot.isThisSlotLocked = false;
		snowStoreSlot._thisSpriteState = PropSelect_Store.SlotState.COLOR_SELECT;
		snowStoreSlot.RefreshSprite(false);
		snowStoreSlot.SwitchInfoText();
	}
	/// <summary>
	/// Same unlock flow as lighting, for the level2 prop.
	/// </summary>
	private void AcceptUnlockLevel2()
	{
		if(needCost > usedGameData.mangoCount){
			NoMoneyInof();
		}else{
			usedGameData.mangoCount -= needCost;
			TDGAItem.OnPurchase("UnlockLevel2",1,needCost);
			usedGameData.mangoHeroPrefer.SetPropsIsAvailable("level2",true);
			usedGameData.mangoHeroPrefer.StoreSingleProp("level2");
			PlayerPrefs.Save();
			if(summaryPropPanel.gameObject.activeInHierarchy == true)
			{
				summaryPropPanel.RefreshPropCount();
			}
			else
			{
				level2StoreSlot.ShowUnlockEffect();
				Invoke("UnlockLevel2Refresh",level2StoreSlot.moveTime);
			}
			buyInfoControl.HideBuyInfo();
		}
	}
	private void UnlockLevel2Refresh()
	{
		level2StoreSlot.isThisSlotLocked = false;
		level2StoreSlot._thisSpriteState = PropSelect_Store.SlotState.COLOR_SELECT;
		level2StoreSlot.RefreshSprite(false);
		level2StoreSlot.SwitchInfoText();
	}
	/// <summary>
	/// Same unlock flow as lighting, for the secret prop.
	/// </summary>
	private void AcceptUnlockSecret()
	{
		if(needCost > usedGameData.mangoCount){
			NoMoneyInof();
		}else{
			usedGameData.mangoCount -= needCost;
			TDGAItem.OnPurchase("UnlockSecret",1,needCost);
			usedGameData.mangoHeroPrefer.SetPropsIsAvailable("secret",true);
			usedGameData.mangoHeroPrefer.StoreSingleProp("secret");
			PlayerPrefs.Save();
			if(summaryPropPanel.gameObject.activeInHierarchy == true)
			{
				summaryPropPanel.RefreshPropCount();
			}
			else
			{
				secretStoreSlot.ShowUnlockEffect();
				Invoke("UnlockSecretRefresh",secretStoreSlot.moveTime);
			}
			buyInfoControl.HideBuyInfo();
		}
	}
	private void UnlockSecretRefresh()
	{
		secretStoreSlot.isThisSlotLocked = false;
		secretStoreSlot._thisSpriteState = PropSelect_Store.SlotState.COLOR_SELECT;
		secretStoreSlot.RefreshSprite(false);
		secretStoreSlot.SwitchInfoText();
	}
	/// <summary>
	/// Same unlock flow as lighting, for the level3 prop.
	/// </summary>
	private void AcceptUnlockLevel3()
	{
		if(needCost > usedGameData.mangoCount){
			NoMoneyInof();
		}else{
			usedGameData.mangoCount -= needCost;
			TDGAItem.OnPurchase("UnlockLevel3",1,needCost);
			usedGameData.mangoHeroPrefer.SetPropsIsAvailable("level3",true);
			usedGameData.mangoHeroPrefer.StoreSingleProp("level3");
			PlayerPrefs.Save();
			if(summaryPropPanel.gameObject.activeInHierarchy == true)
			{
				summaryPropPanel.RefreshPropCount();
			}else
			{
				level3StoreSlot.ShowUnlockEffect();
				Invoke("UnlockLevel3Refresh",level3StoreSlot.moveTime);
			}
			buyInfoControl.HideBuyInfo();
		}
	}
	private void UnlockLevel3Refresh()
	{
		level3StoreSlot.isThisSlotLocked = false;
		level3StoreSlot._thisSpriteState = PropSelect_Store.SlotState.COLOR_SELECT;
		level3StoreSlot.RefreshSprite(false);
		level3StoreSlot.SwitchInfoText();
	}
	/// <summary>
	/// Same unlock flow as lighting, for the bellow prop.
	/// </summary>
	private void AcceptUnlockBellow()
	{
		if(needCost > usedGameData.mangoCount){
			NoMoneyInof();
		}else{
			usedGameData.mangoCount -= needCost;
			TDGAItem.OnPurchase("UnlockBellow",1,needCost);
			usedGameData.mangoHeroPrefer.SetPropsIsAvailable("bellow",true);
			usedGameData.mangoHeroPrefer.StoreSingleProp("bellow");
			PlayerPrefs.Save();
			if(summaryPropPanel.gameObject.activeInHierarchy == true)
			{
				summaryPropPanel.RefreshPropCount();
			}
			else
			{
				bellowStoreSlot.ShowUnlockEffect();
				Invoke("UnlockBellowRefresh",bellowStoreSlot.moveTime);
			}
			buyInfoControl.HideBuyInfo();
		}
	}
	private void UnlockBellowRefresh()
	{
		bellowStoreSlot.isThisSlotLocked = false;
		bellowStoreSlot._thisSpriteState = PropSelect_Store.SlotState.COLOR_SELECT;
		bellowStoreSlot.RefreshSprite(false);
		bellowStoreSlot.SwitchInfoText();
	}
	private void AcceptBuyLighting()
	{
		if(needCost > usedGameData.mangoCount){
			NoMoneyInof();
		}else{
			usedGameData.mangoCount -= needCost;
			TDGAItem.OnPurchase("BuyLighting",1,needCost);
			// The count is read, raised by one and written back, so owning 2 becomes 3; the unlock
			// flag is not checked here.
			int _tempInt = usedGameData.mangoHeroPrefer.GetPropsCounts("lighting");
			usedGameData.mangoHeroPrefer.SetPropsCounts("lighting",_tempInt+1);
			usedGameData.mangoHeroPrefer.StoreSingleProp("lighting");
			PlayerPrefs.Save();

			// Only the first active view in this chain is refreshed: the store slot together with
			// matching loadout slots, else the summary panel, else the prop button if one is
			// assigned; if none applies, only the saved data changes.
			if(lightingStoreSlot.gameObject.activeInHierarchy == true)
			{
				lightingStoreSlot.RefreshSprite(false);
				// The loadout slots holding this prop show the same count, so they are redrawn
				// along with the store slot.
				PropSlotRefresh(PropSelect_Slot.PropSlotState.LIGHTING);
			}
			else if(summaryPropPanel.gameObject.activeInHierarchy == true)
			{
				summaryPropPanel.RefreshPropCount();
			}
			else if(propButton != null)
			{
				propButton.RefreshPropCount();
			}

			buyInfoControl.HideBuyInfo();
		}
	}
	/// <summary>
	/// Same buy flow as lighting, for the mangoFall prop and the MANGOFALL loadout state.
	/// </summary>
	private void AcceptBuyMangoFall()
	{
		if(needCost > usedGameData.mangoCount){
			NoMoneyInof();
		}else{
			usedGameData.mangoCount -= needCost;
			TDGAItem.OnPurchase("BuyMangoFall",1,needCost);
			int _tempInt = usedGameData.mangoHeroPrefer.GetPropsCounts("mangoFall");
			usedGameData.mangoHeroPrefer.SetPropsCounts("mangoFall",_tempInt+1);
			usedGameData.mangoHeroPrefer.StoreSingleProp("mangoFall");
			PlayerPrefs.Save();

			if(mangoFallStoreSlot.gameObject.activeInHierarchy == true)
			{
				mangoFallStoreSlot.RefreshSprite(false);
				PropSlotRefresh(PropSelect_Slot.PropSlotState.MANGOFALL);
			}
			else if(summaryPropPanel.gameObject.activeInHierarchy == true)
			{
				summaryPropPanel.RefreshPropCount();
			}
			else if(propButton != null)
			{
				propButton.RefreshPropCount();
			}

			buyInfoControl.HideBuyInfo();
		}
	}
	/// <summary>
	/// Same buy flow as lighting, for the quake prop.
	/// </summary>
	private void AcceptBuyQuake()
	{
		if(needCost > usedGameData.mangoCount){
			NoMoneyInof();
		}else{
			usedGameData.mangoCount -= needCost;
			TDGAItem.OnPurchase("BuyQuake",1,needCost);
			int _tempInt = usedGameData.mangoHeroPrefer.GetPropsCounts("quake");
			usedGameData.mangoHeroPrefer.SetPropsCounts("quake",_tempInt+1);
			usedGameData.mangoHeroPrefer.StoreSingleProp("quake");
			PlayerPrefs.Save();

			if(quakeStoreSlot.gameObject.activeInHierarchy == true)
			{
				quakeStoreSlot.RefreshSprite(false);
				PropSlotRefresh(PropSelect_Slot.PropSlotState.QUAKE);
			}
			else if(summaryPropPanel.gameObject.activeInHierarchy == true)
			{
				summaryPropPanel.RefreshPropCount();
			}
			else if(propButton != null)
			{
				propButton.RefreshPropCount();
			}

			buyInfoControl.HideBuyInfo();
		}
	}
	/// <summary>
	/// Same buy flow as lighting, for the shovel prop.
	/// </summary>
	private void AcceptBuyShovel()
	{
		if(needCost > usedGameData.mangoCount){
			NoMoneyInof();
		}else{
			usedGameData.mangoCount -= needCost;
			TDGAItem.OnPurchase("BuyShovel",1,needCost);
			int _tempInt = usedGameData.mangoHeroPrefer.GetPropsCounts("shovel");
			usedGameData.mangoHeroPrefer.SetPropsCounts("shovel",_tempInt+1);
			usedGameData.mangoHeroPrefer.StoreSingleProp("shovel");
			PlayerPrefs.Save();

			if(shovelStoreSlot.gameObject.activeInHierarchy == true)
			{
				shovelStoreSlot.RefreshSprite(false);
				PropSlotRefresh(PropSelect_Slot.PropSlotState.SHOVEL);
			}
			else if(summaryPropPanel.gameObject.activeInHierarchy == true)
			{
				summaryPropPanel.RefreshPropCount();
			}
			else if(propButton != null)
			{
				propButton.RefreshPropCount();
			}

			buyInfoControl.HideBuyInfo();
		}
	}
	/// <summary>
	/// Same buy flow as lighting, for the snow prop.
	/// </summary>
	private void AcceptBuySnow()
	{
		if(needCost > usedGameData.mangoCount){
			NoMoneyInof();
		}else{
			usedGameData.mangoCount -= needCost;
			TDGAItem.OnPurchase("BuySnow",1,needCost);
			int _tempInt = usedGameData.mangoHeroPrefer.GetPropsCounts("snow");
			usedGameData.mangoHeroPrefer.SetPropsCounts("snow",_tempInt+1);
			usedGameData.mangoHeroPrefer.StoreSingleProp("snow");
			PlayerPrefs.Save();

			if(snowStoreSlot.gameObject.activeInHierarchy == true)
			{
				snowStoreSlot.RefreshSprite(false);
				PropSlotRefresh(PropSelect_Slot.PropSlotState.SNOW);
			}
			else if(summaryPropPanel.gameObject.activeInHierarchy == true)
			{
				summaryPropPanel.RefreshPropCount();
			}
			else if(propButton != null)
			{
				propButton.RefreshPropCount();
			}

			buyInfoControl.HideBuyInfo();
		}
	}
	/// <summary>
	/// Same buy flow as lighting, for the level2 prop.
	/// </summary>
	private void AcceptBuyLevel2()
	{
		if(needCost > usedGameData.mangoCount){
			NoMoneyInof();
		}else{
			usedGameData.mangoCount -= needCost;
			TDGAItem.OnPurchase("BuyLevel2",1,needCost);
			int _tempInt = usedGameData.mangoHeroPrefer.GetPropsCounts("level2");
			usedGameData.mangoHeroPrefer.SetPropsCounts("level2",_tempInt+1);
			usedGameData.mangoHeroPrefer.StoreSingleProp("level2");
			PlayerPrefs.Save();

			if(level2StoreSlot.gameObject.activeInHierarchy == true)
			{
				level2StoreSlot.RefreshSprite(false);
				PropSlotRefresh(PropSelect_Slot.PropSlotState.LEVEL2);
			}
			else if(summaryPropPanel.gameObject.activeInHierarchy == true)
			{
				summaryPropPanel.RefreshPropCount();
			}
			else if(propButton != null)
			{
				propButton.RefreshPropCount();
			}

			buyInfoControl.HideBuyInfo();
		}
	}
	/// <summary>
	/// Same buy flow as lighting, for the secret prop.
	/// </summary>
	private void AcceptBuySecret()
	{
		if(needCost > usedGameData.mangoCount){
			NoMoneyInof();
		}else{
			usedGameData.mangoCount -= needCost;
			TDGAItem.OnPurchase("BuySecret",1,needCost);
			int _tempInt = usedGameData.mangoHeroPrefer.GetPropsCounts("secret");
			usedGameData.mangoHeroPrefer.SetPropsCounts("secret",_tempInt+1);
			usedGameData.mangoHeroPrefer.StoreSingleProp("secret");
			PlayerPrefs.Save();

			if(secretStoreSlot.gameObject.activeInHierarchy == true)
			{
				secretStoreSlot.RefreshSprite(false);
				PropSlotRefresh(PropSelect_Slot.PropSlotState.SECRET);
			}
			else if(summaryPropPanel.gameObject.activeInHierarchy == true)
			{
				summaryPropPanel.RefreshPropCount();
			}
			else if(propButton != null)
			{
				propButton.RefreshPropCount();
			}
			buyInfoControl.HideBuyInfo();
		}
	}
	/// <summary>
	/// Same buy flow as lighting, for the level3 prop.
	/// </summary>
	private void AcceptBuyLevel3()
	{
		if(needCost > usedGameData.mangoCount){
			NoMoneyInof();
		}else{
			usedGameData.mangoCount -= needCost;
			TDGAItem.OnPurchase("BuyLevel3",1,needCost);
			int _tempInt = usedGameData.mangoHeroPrefer.GetPropsCounts("level3");
			usedGameData.mangoHeroPrefer.SetPropsCounts("level3",_tempInt+1);
			usedGameData.mangoHeroPrefer.StoreSingleProp("level3");
			PlayerPrefs.Save();

			if(level3StoreSlot.gameObject.activeInHierarchy == true)
			{
				level3StoreSlot.RefreshSprite(false);
				PropSlotRefresh(PropSelect_Slot.PropSlotState.LEVEL3);
			}
			else if(summaryPropPanel.gameObject.activeInHierarchy == true)
			{
				summaryPropPanel.RefreshPropCount();
			}
			else if(propButton != null)
			{
				propButton.RefreshPropCount();
			}

			buyInfoControl.HideBuyInfo();
		}
	}
	/// <summary>
	/// Same buy flow as lighting, for the bellow prop.
	/// </summary>
	private void AcceptBuyBellow()
	{
		if(needCost > usedGameData.mangoCount){
			NoMoneyInof();
		}else{
			usedGameData.mangoCount -= needCost;
			TDGAItem.OnPurchase("BuyBellow",1,needCost);
			int _tempInt = usedGameData.mangoHeroPrefer.GetPropsCounts("bellow");
			usedGameData.mangoHeroPrefer.SetPropsCounts("bellow",_tempInt+1);
			usedGameData.mangoHeroPrefer.StoreSingleProp("bellow");
			PlayerPrefs.Save();

			if(bellowStoreSlot.gameObject.activeInHierarchy == true)
			{
				bellowStoreSlot.RefreshSprite(false);
				PropSlotRefresh(PropSelect_Slot.PropSlotState.BELLOW);
			}
			else if(summaryPropPanel.gameObject.activeInHierarchy == true)
			{
				summaryPropPanel.RefreshPropCount();
			}
			else if(propButton != null)
			{
				propButton.RefreshPropCount();
			}

			buyInfoControl.HideBuyInfo();
		}
	}

	/// <summary>
	/// Scans every loadout slot and redraws the count of each one whose state equals the given
	/// prop; several slots may match, and when none does nothing is redrawn.
	/// </summary>
	private void PropSlotRefresh(PropSelect_Slot.PropSlotState slotState) {
		foreach(var i in usedPropSlot){
			if(i._thisSlotState == slotState){
				i.RefreshPropCount();
			}
		}
	}
	/// <summary>
	/// Shortfall path shared by all Accept methods: shows a message on the screen board and closes
	/// the dialog, leaving the balance and saved data unchanged.
	/// </summary>
	private void NoMoneyInof()
	{
		screenInfoBorad.ShowLabel("芒果不够，请到商店中购买芒果！");
		buyInfoControl.HideBuyInfo();
	}
}
