/*
 * Drives the game with scripted taps and waits through Game.Do, then checks the in-memory
 * Game.Data, the PlayerPrefs keys and the UI label texts for team set-up, the mango shop and the
 * real-money store. Each test calls Game.Start first and seeds Game.Data or the hero preferences
 * before navigating, so the screens read the seeded values. Mango-shop actions open the BuyInfo
 * dialog: OK spends mangos and persists the result, and Cancel leaves everything as it was. Store
 * tests send PayFinish messages straight to the Store object to stand for payment results.
 */
using UnityEngine;
using Xunit;

// Team set-up, the mango shop (BuyControl after the confirm dialog) and the shop for real money
public class ShopTests
{
	static void ToTeamSetup()
	{
		// Goes from the title screen through the Grassland map to Stage1, which lands on team
		// set-up.
		Game.Do("tap UI/Title/Start", "wait 1", "tap UI/Map/Grassland", "wait 1", "tap UI/StageSelect/Stage1", "wait 1");
	}

	[Fact]
	public void HeroesAndPropsGoIntoAndOutOfTheSlotsAndLockedSlotsAreOffered()
	{
		Game.Start();
		// Makes lighting available with a count of 3 before the screen opens, so its prop slot
		// later shows "3".
		Game.Data.mangoHeroPrefer.SetPropsIsAvailable("lighting", true);
		Game.Data.mangoHeroPrefer.SetPropsCounts("lighting", 3);
		ToTeamSetup();
		// The starting team holds only the fighter, in the first slot.
		Assert.Equal(new[] { "fighter", "None", "None" }, Game.Data._inGameHeros);
		Game.Do("tap UI/TeamSetup/HeroSlot1");
		Assert.Equal(new[] { "None", "None", "None" }, Game.Data._inGameHeros);
		// Two taps on Fighter still give a single fighter, so a hero is not placed twice.
		Game.Do("tap UI/TeamSetup/Fighter", "tap UI/TeamSetup/Fighter");
		Assert.Equal(new[] { "fighter", "None", "None" }, Game.Data._inGameHeros);

		Game.Do("tap UI/TeamSetup/Lighting");
		Assert.Equal(new[] { "lighting", "None", "None" }, Game.Data._inGameProps);
		Assert.Equal("3", Game.Text("UI/TeamSetup/PropSlot1/_thisPropCount"));
		Game.Do("tap UI/TeamSetup/PropSlot1");
		Assert.Equal(new[] { "None", "None", "None" }, Game.Data._inGameProps);

		// Slot 3 is locked, because only two slots of each kind are open (checked below). Tapping
		// it offers an unlock for 1000, and prop slot 3 costs 800.
		Game.Do("tap UI/TeamSetup/HeroSlot3");
		Assert.Equal("确认开启1个英雄栏位吗？", Game.Text("UI/BuyInfo/infoLabel"));
		Assert.Equal("1000", Game.Text("UI/BuyInfo/costLabel"));
		Game.Do("tap UI/BuyInfo/Cancel", "tap UI/TeamSetup/PropSlot3");
		Assert.Equal("确认开启1个道具栏位吗？", Game.Text("UI/BuyInfo/infoLabel"));
		Assert.Equal("800", Game.Text("UI/BuyInfo/costLabel"));
		Game.Do("tap UI/BuyInfo/Cancel");
		Assert.Equal(2, Game.Data.mangoHeroPrefer.availableHeroSlot);
		Assert.Equal(2, Game.Data.mangoHeroPrefer.availablePropSlot);
	}

	[Fact]
	public void TheMangoShopUpgradesUnlocksAndSellsAfterTheConfirmDialog()
	{
		Game.Start();
		// 10000 covers every purchase. The balance goes 10000 − 200 upgrade = 9800, − 2000 priest
		// unlock = 7800, − 650 quake unlock plus one quake = 7150, − 1000 − 800 for both slots =
		// 5350.
		Game.Data.mangoCount = 10000;
		ToTeamSetup();
		MangoHeroPreference prefer = Game.Data.mangoHeroPrefer;
		Game.Do("tap UI/TeamSetup/Fighter", "tap UI/TeamSetup/HeroInfo/Button");
		Assert.Equal("确认升级战士英雄吗？", Game.Text("UI/BuyInfo/infoLabel"));
		Assert.Equal(1, prefer.GetHeroMaxLevel("fighter"));
		Game.Do("tap UI/BuyInfo/OK", "wait 1");
		Assert.Equal(2, PlayerPrefs.GetInt("HerosfighterMaxLevel"));
		Assert.Equal("2级", Game.Text("UI/TeamSetup/HeroInfo/heroLevelLabel"));
		Assert.Equal(9800, Game.Data.mangoCount);

		Game.Do("tap UI/TeamSetup/Priest", "tap UI/TeamSetup/HeroInfo/Button", "tap UI/BuyInfo/OK", "wait 1");
		// The Priest button's hero is stored under the id "blackcoat".
		Assert.Equal(1, PlayerPrefs.GetInt("HerosblackcoatAvailable"));
		Game.Do("tap UI/TeamSetup/Priest");
		Assert.Equal(new[] { "fighter", "blackcoat", "None" }, Game.Data._inGameHeros);
		Assert.Equal(7800, Game.Data.mangoCount);

		Game.Do("tap UI/TeamSetup/Quake", "tap UI/TeamSetup/PropBuy", "tap UI/BuyInfo/OK", "wait 1");
		Assert.Equal(1, PlayerPrefs.GetInt("propquakeIsAvailable"));
		// After the unlock, PropBuy buys one quake, and tapping Quake then puts it in PropSlot1.
		Game.Do("tap UI/TeamSetup/PropBuy", "tap UI/BuyInfo/OK", "tap UI/TeamSetup/Quake");
		Assert.Equal(1, PlayerPrefs.GetInt("propquakeCounts"));
		Assert.Equal("1", Game.Text("UI/TeamSetup/PropSlot1/_thisPropCount"));
		Assert.Equal(7150, Game.Data.mangoCount);

		Game.Do("tap UI/TeamSetup/HeroSlot3", "tap UI/BuyInfo/OK", "tap UI/TeamSetup/PropSlot3", "tap UI/BuyInfo/OK", "wait 1");
		Assert.Equal(3, PlayerPrefs.GetInt("heroSlot"));
		Assert.Equal(3, PlayerPrefs.GetInt("propSlot"));
		// A newly opened hero slot is BLANK, ready for a hero.
		Assert.Equal(HeroSelect_HeroSlot.heroSlotState.BLANK, Game.Find<HeroSelect_HeroSlot>("UI/TeamSetup/HeroSlot3").thisSlot);
		Assert.Equal(5350, Game.Data.mangoCount);
		Assert.Equal(5350, PlayerPrefs.GetInt("mangos"));
	}

	// The upgrade costs the entry of the hero's present level; the top level has no upgrade
	[Fact]
	public void AnUpgradeCostsWhatThePresentLevelAsks()
	{
		Game.Start();
		Game.Data.mangoCount = 5000;
		// StoreHeros persists level 4 before the screen opens. The trace is level 4 → 5 for 1500
		// (5000 → 3500), then 5 → 6 for 3000 (3500 → 500), and level 6 shows the max-level text
		// instead of a price.
		Game.Data.mangoHeroPrefer.SetHeroMaxLevel("fighter", 4);
		Game.Data.mangoHeroPrefer.StoreHeros();
		ToTeamSetup();
		Assert.Equal("1500", Game.Text("UI/TeamSetup/HeroInfo/costLabel"));
		Game.Do("tap UI/TeamSetup/HeroInfo/Button");
		Assert.Equal("1500", Game.Text("UI/BuyInfo/costLabel"));
		Game.Do("tap UI/BuyInfo/OK", "wait 1");
		Assert.Equal(3500, Game.Data.mangoCount);
		Assert.Equal("3000", Game.Text("UI/TeamSetup/HeroInfo/costLabel"));
		Game.Do("tap UI/TeamSetup/HeroInfo/Button", "tap UI/BuyInfo/OK", "wait 1");
		Assert.Equal(6, Game.Data.mangoHeroPrefer.GetHeroMaxLevel("fighter"));
		Assert.Equal(500, Game.Data.mangoCount);
		Assert.Equal("满级", Game.Text("UI/TeamSetup/HeroInfo/costLabel"));
		// GameObject.Find returns null for an inactive object, so the upgrade button is hidden at
		// max level.
		Assert.Null(GameObject.Find("UI/TeamSetup/HeroInfo/Button"));
	}

	[Fact]
	public void EachPropIsSoldAtItsOwnPrice()
	{
		Game.Start();
		// Unlocking every standard prop makes PropBuy offer a purchase rather than an unlock.
		foreach (string p in Game.Data.mangoHeroPrefer.standardProps)
		{
			Game.Data.mangoHeroPrefer.SetPropsIsAvailable(p, true);
		}
		ToTeamSetup();
		// The slots and names arrays follow the order of propCost, so index i pairs a button with
		// its price.
		int[] cost = Game.Find<GameCostList>("UI/Managers").propCost;
		string[] slots = { "Lighting", "Shovel", "Snow", "MangoFall", "Quake", "Level2", "Secret", "Level3", "Bellow" };
		string[] names = { "闪电", "驱逐", "暴风雪", "天降芒果", "地震", "2级兵符", "酋长密令", "3级兵符", "怒吼" };
		for (int i = 0; i < slots.Length; i++)
		{
			Game.Do("tap UI/TeamSetup/" + slots[i], "tap UI/TeamSetup/PropBuy");
			Assert.Equal("确认购买1个" + names[i] + "道具吗？", Game.Text("UI/BuyInfo/infoLabel"));
			Assert.Equal(cost[i].ToString(), Game.Text("UI/BuyInfo/costLabel"));
			Assert.Equal(cost[i].ToString(), Game.Text("UI/TeamSetup/PropCost"));
			Game.Do("tap UI/BuyInfo/Cancel");
		}
	}

	// Not enough mangos: nothing changes and the info board says so; exactly enough is enough
	[Fact]
	public void WithoutEnoughMangosNothingChangesAndTheBoardSaysSo()
	{
		Game.Start();
		// 199 is one short of the fighter's first upgrade price of 200.
		Game.Data.mangoCount = 199;
		ToTeamSetup();
		Game.Do("tap UI/TeamSetup/HeroInfo/Button", "tap UI/BuyInfo/OK");
		Assert.Equal("芒果不够，请到商店中购买芒果！", Game.Text("UI/InfoBoard/showInfoLabel"));
		// The confirm dialog closes even though the purchase is refused.
		Assert.Null(GameObject.Find("UI/BuyInfo"));
		Assert.Equal(199, Game.Data.mangoCount);
		Assert.Equal(1, Game.Data.mangoHeroPrefer.GetHeroMaxLevel("fighter"));
		Assert.Equal(1, PlayerPrefs.GetInt("HerosfighterMaxLevel"));
		// Exactly 200 is enough and leaves 0.
		Game.Data.mangoCount = 200;
		Game.Do("wait 2", "tap UI/TeamSetup/HeroInfo/Button", "tap UI/BuyInfo/OK");
		Assert.Equal(0, Game.Data.mangoCount);
		Assert.Equal(2, Game.Data.mangoHeroPrefer.GetHeroMaxLevel("fighter"));
	}

	[Fact]
	public void MoneyBuysCreditNothingUntilTheSuccessMessageComes()
	{
		Game.Start();
		// Opening the BuyA purchase credits nothing by itself.
		Game.Do("tap UI/Title/Start", "wait 1", "tap UI/Map/Store", "wait 1", "tap UI/Store/BuyA", "wait 2");
		Assert.Equal(0, Game.Data.mangoCount);
		GameObject store = GameObject.Find("UI/Store");
		// MenuTests.Output captures the printed log of the payment flow. The expected URL joins
		// the local web-service base, the game id, ZFB.userName and the item id.
		string alipay = MenuTests.Output(() => Game.Do("alipay 1", "away", "wait 1"));
		Assert.Contains("platform: open web browser 1024x600 " + LocalWebServices.Start() + "service/webservice.php?GID=1&UID=" + ZFB.userName + "&IID=1", alipay);
		Assert.Contains("order server: /CheckOrder.php?GID=1&UID=" + ZFB.userName, alipay);
		Assert.Equal(0, Game.Data.mangoCount);
		Assert.Equal("Y", PlayerPrefs.GetString("B"));
		Assert.Null(GameObject.Find("UI/Store/Bought"));

		// what the MM SDK sends when a payment has gone through
		store.SendMessage("PayFinish", "Succeed*30000815180701*trade1");
		// The credit reaches both the in-memory count and the "mangos" key.
		Assert.Equal(4800, Game.Data.mangoCount);
		Assert.Equal(4800, PlayerPrefs.GetInt("mangos"));
		Assert.Equal("成功购买4800个芒果", Game.Text("UI/Store/succedBuyInfoLabel"));
		Assert.Equal("4800", Game.Text("UI/Store/mangoCountLabel"));
		Game.Do("tap UI/Store/Bought/Close");
		Assert.Null(GameObject.Find("UI/Store/Bought"));
	}

	// Only a success message with a known code credits, and each code its own pack
	[Fact]
	public void OnlyASucceededPaymentCreditsItsOwnPack()
	{
		Game.Start();
		Game.Do("tap UI/Title/Start", "wait 1", "tap UI/Map/Store", "wait 1");
		GameObject store = GameObject.Find("UI/Store");
		// A Failed status and a Succeed with an unrecognised code both credit nothing.
		store.SendMessage("PayFinish", "Failed*30000815180701*trade1");
		store.SendMessage("PayFinish", "Succeed*30000815180799*trade2");
		Assert.Equal(0, Game.Data.mangoCount);
		int[] packs = { 4800, 11800, 28800, 68800 };
		int total = 0;
		for (int i = 0; i < 4; i++)
		{
			// Codes end in 1 to 4 for the four packs, in order, so the running total is 4800,
			// 16600, 45400, 114200.
			store.SendMessage("PayFinish", "Succeed*3000081518070" + (i + 1) + "*trade" + i);
			total += packs[i];
			Assert.Equal(total, Game.Data.mangoCount);
		}
	}
}
