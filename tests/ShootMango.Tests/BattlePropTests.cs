/*
 * Tests the props used in a battle. FightWith opens one stage more than the one fought, so each
 * fight is a replay with no story, and it puts the given props into the three slots. Each prop is
 * triggered by tapping its slot. The test then checks the effect on the stone-men or the heroes,
 * the pool holding the effect objects, and the "prop<name>Counts" key in PlayerPrefs. A prop with
 * a count of 0 shows "Buy" and opens the purchase board instead.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Props in battle: each does its work once and is counted down in the save; one at 0 is offered for sale
public class BattlePropTests
{
	// A replay of the stage with the three props in the battle's slots, `count` of each in the profile
	static void FightWith(int stage, int count, params string[] props)
	{
		// Profile(stage + 1) makes `stage` a replay; Props fills the slots in the order given.
		Battle.Props(Battle.Profile(stage + 1), count, props);
		Game.Fight(stage);
	}

	static float[] Xs(NormalBoss[] men)
	{
		// The positions come back in array order, so two snapshots of the same array can be
		// compared element by element.
		return men.Select(b => b.transform.localPosition.x).ToArray();
	}

	[Fact]
	public void LightningBlizzardAndQuakeStrikeTheStoneMenThatHaveSetOff()
	{
		// The 12-second wait gives the stone-men time to set off before the lightning strikes.
		FightWith(12, 1, "lighting", "snow", "quake");
		Game.Do("wait 12", "tap UI/Battle/Prop1", "wait 3");
		Assert.Equal(3, Battle.Play.killedBossCount);
		Assert.Equal(0, PlayerPrefs.GetInt("proplightingCounts"));

		Game.Do("wait 15", "tap UI/Battle/Prop2", "wait 3");
		// Read after the lightning, so only the stone-men that are still on the field are counted.
		NormalBoss[] men = Battle.StoneMen();
		// There is one ice effect in use for each stone-man on the field.
		Assert.Equal(men.Length, Battle.Play.icePool.usedCount);
		float[] iced = Xs(men);
		Game.Do("wait 4");
		// Frozen: four seconds later every x is unchanged.
		Assert.Equal(iced, Xs(men));
		Game.Do("wait 6");
		// Once the ice is gone, each stone-man has moved on toward a larger x.
		Assert.All(men.Zip(iced), m => Assert.True(m.First.transform.localPosition.x > m.Second));
		Assert.Equal(0, PlayerPrefs.GetInt("propsnowCounts"));

		float[] before = Xs(men);
		Game.Do("tap UI/Battle/Prop3", "wait 3");
		// The quake pushes every stone-man back toward a smaller x.
		Assert.All(men.Zip(before), m => Assert.True(m.First.transform.localPosition.x < m.Second));
		Assert.Equal(0, PlayerPrefs.GetInt("propquakeCounts"));
	}

	// A quake on stone-men that the lightning has just felled ends with them, and its effects go back
	[Fact]
	public void AQuakeRightAfterTheLightningEndsCleanly()
	{
		FightWith(12, 1, "lighting", "quake", "None");
		// Both props are tapped in the same step, with no wait between them.
		Game.Do("wait 12", "tap UI/Battle/Prop1", "tap UI/Battle/Prop2", "wait 3");
		Assert.Equal(3, Battle.Play.killedBossCount);
		// The quake pool is empty again after 3 seconds, even though its prop was spent.
		Assert.Equal(0, Battle.Play.quakePool.usedCount);
		Assert.Equal(0, PlayerPrefs.GetInt("propquakeCounts"));
	}

	[Fact]
	public void MangoFallPaysAndTheLevelTokensRaiseTheHeroesPlacedForTenSeconds()
	{
		FightWith(1, 1, "mangoFall", "level2", "level3");
		Game.Do("tap UI/Battle/Prop1");
		// Stage 1 starts with 10 mangos in the HUD, so the mango fall added 200.
		Assert.Equal("210", Game.Text("UI/Battle/Hud/Mango"));
		// Level3 is tapped while level2 is still active, and the fighter placed at 2,2 comes out
		// at level 2.
		Game.Do("tap UI/Battle/Prop2", "tap UI/Battle/Prop3", "touch 2 2");
		Assert.Equal(2, Battle.Hero(2, 2).level);
		// That level3 tap did not spend the token: its count is still 1.
		Assert.Equal(1, PlayerPrefs.GetInt("proplevel3Counts"));
		// After 11 seconds the level2 effect is over, so level3 now applies to the hero placed at
		// 3,2.
		Game.Do("wait 11", "tap UI/Battle/Prop3", "touch 3 2");
		Assert.Equal(3, Battle.Hero(3, 2).level);
		Game.Do("wait 11", "touch 4 2");
		// With both tokens spent and expired, a new hero is placed at level 1.
		Assert.Equal(1, Battle.Hero(4, 2).level);
		Assert.Equal(new[] { 0, 0, 0 }, new[] { "mangoFall", "level2", "level3" }.Select(p => PlayerPrefs.GetInt("prop" + p + "Counts")));
	}

	[Fact]
	public void TheSecretHeroJoinsOnThePathAndTheBellowSpeedsTheHeroesForTenSeconds()
	{
		FightWith(1, 1, "secret", "bellow", "None");
		Game.Do("touch 2 2", "tap UI/Battle/Prop1", "wait 1");
		Assert.Equal(2, Battle.Play.GetAllArrayHero().Count);
		GameHero secret = Battle.Play.GetAllArrayHero().Select(h => h.GetComponent<GameHero>()).Single(h => h != Battle.Hero(2, 2));
		// The secret hero's position converts to a cell in row 2, and that cell holds the same
		// hero.
		Assert.Same(secret, Battle.Hero((int)Battle.Play.OnPlayPosArray.ConvertLocalPosToArrayPos(secret.transform.localPosition).x, 2));
		Assert.InRange(secret.level, 1, 6);
		Game.Do("tap UI/Battle/Prop2");
		Assert.Equal(2, Battle.Play.herAttackSpeedRata);
		// Two bellow effects are in use for the two heroes on the board.
		Assert.Equal(2, Battle.Play.bellowPool.usedCount);
		Game.Do("wait 11");
		Assert.Equal(1, Battle.Play.herAttackSpeedRata);
		// After 11 seconds the attack speed rate is back to 1 and the effects are back in the
		// pool.
		Assert.Equal(0, Battle.Play.bellowPool.usedCount);
		Assert.Equal(new[] { 0, 0 }, new[] { "secret", "bellow" }.Select(p => PlayerPrefs.GetInt("prop" + p + "Counts")));
	}

	[Fact]
	public void APropAtZeroOpensItsPurchaseAndTheBoughtOneIsReadyToUse()
	{
		// The count of 0 opens lightning in the profile but gives none; the 500 mangos are set
		// after entering the battle.
		FightWith(1, 0, "lighting", "None", "None");
		Game.Data.mangoCount = 500;
		Assert.Equal("Buy", Game.Text("UI/Battle/Prop1/propCount"));
		Game.Do("tap UI/Battle/Prop1");
		Assert.Equal("确认购买1个闪电道具吗？", Game.Text("UI/BuyInfo/infoLabel"));
		Assert.Equal("100", Game.Text("UI/BuyInfo/costLabel"));
		Game.Do("tap UI/BuyInfo/OK");
		Assert.Null(GameObject.Find("UI/BuyInfo"));
		// The purchase costs 100: 500 - 100 = 400.
		Assert.Equal(400, Game.Data.mangoCount);
		Assert.Equal("1", Game.Text("UI/Battle/Prop1/propCount"));
		Game.Do("wait 12", "tap UI/Battle/Prop1", "wait 3");
		// Stage 1 has a single stone-man on the field, so only one is killed.
		Assert.Equal(1, Battle.Play.killedBossCount);
		Assert.Equal(0, PlayerPrefs.GetInt("proplightingCounts"));
	}
}
