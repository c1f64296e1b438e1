/*
 * Holds the helpers shared by the battle tests and the general battle tests. Profile restarts the
 * engine through Game.Start and then stores a profile, so it has to come before Props and
 * Game.Fight; calling it later would wipe their settings. Hero, StoneMen and Row read the live
 * board. Defend, Fill and Until move play forward through typed commands and game-time waits.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The battle's helpers: a profile set before the fight, the board's heroes and the stone-men on the field
public static class Battle
{
	/// <summary>
	/// Reads GameScene.onPlay on every call, so it follows the battle that is current at that
	/// moment.
	/// </summary>
	public static OnPlayData Play { get { return GameScene.onPlay; } }

	// A stored profile that has opened `available` stages of the grassland (below it: replays, no story)
	public static MangoHeroPreference Profile(int available, params string[] heroes)
	{
		// Resets the player loop and starts a fresh scene, which drops all earlier state.
		Game.Start();
		MangoHeroPreference prefer = Game.Data.mangoHeroPrefer;
		prefer.SetAvailableLevels("grassland", available);
		foreach (string h in heroes)
		{
			prefer.SetHeroAvailable(h, true);
		}
		// Slot 0 is always the fighter, and the first two heroes given fill slots 1 and 2. For
		// example, Profile(2, "rabbi") gives {"fighter", "rabbi", "None"}. A third hero is opened
		// in the profile but never put into a slot.
		Game.Data._inGameHeros = new[] { "fighter", heroes.Length > 0 ? heroes[0] : "None", heroes.Length > 1 ? heroes[1] : "None" };
		prefer.StoreAll();
		return prefer;
	}

	// Props opened in the profile, `count` of each, and put into the battle's prop slots (the rest "None")
	public static void Props(MangoHeroPreference prefer, int count, params string[] props)
	{
		foreach (string prop in props)
		{
			prefer.SetPropsIsAvailable(prop, true);
			// A count of 0 still opens the prop, which is how the purchase test gets a prop that
			// shows "Buy".
			prefer.SetPropsCounts(prop, count);
		}
		prefer.StoreAll();
		// Pads the list with "None" and keeps the first three, so ("shovel") becomes {"shovel",
		// "None", "None"}. Any prop after the third is counted in the profile but not placed in a
		// slot.
		Game.Data._inGameProps = props.Concat(new[] { "None", "None" }).Take(3).ToArray();
	}

	public static GameHero Hero(int col, int row)
	{
		GameObject h = Play.GetHeroInArry(new Vector2(col, row));
		// Returns null for an empty cell as well as for a cell holding an object that has no
		// GameHero.
		return h == null ? null : h.GetComponent<GameHero>();
	}

	public static NormalBoss[] StoneMen()
	{
		return GameObject.FindGameObjectsWithTag("Stoneman").Select(g => g.GetComponent<NormalBoss>()).ToArray();
	}

	public static int Row(NormalBoss b)
	{
		// Only the row is wanted, so x is set to 0; y is raised by 30 before it is converted.
		return (int)Play.OnPlayPosArray.ConvertLocalPosToArrayPos(new Vector2(0, b.transform.localPosition.y + 30)).y;
	}

	// Plays as a user would: reads the story on, puts fighters on the free cells of the rows from column 1
	// while the mangos last, until the mango box or the summary shows (at most `seconds`)
	public static void Defend(int fromRow, int toRow, int seconds)
	{
		// Each pass waits 2 seconds, so t counts game seconds. The loop also stops once the mango
		// box or the summary is showing.
		for (int t = 0; t < seconds && !Play.mangoBox.isOpened && !Play.summaryDisplay.gameObject.activeSelf; t += 2)
		{
			// Taps through any open story so that it does not block the touches below.
			while (Play.storyBoard.isOpened)
			{
				Game.Do("tap UI/Battle/Story/Board");
			}
			for (int col = 1; col <= 6; col++)
			{
				// Stops placing in this column once useableMango is below 5.
				for (int row = fromRow; row <= toRow && Play.useableMango >= 5; row++)
				{
					// Only free cells are touched, so no drag or merge is set off.
					if (Hero(col, row) == null)
					{
						Game.Do("touch " + col + " " + row);
					}
				}
			}
			Game.Do("wait 2");
		}
	}

	// A fighter on every cell of the board, column 1 to 6, while the mangos last
	public static void Fill()
	{
		// Makes 30 touches (6 columns by rows 0 to 4) without checking the mangos; the stage 15
		// test gets 30 heroes from them.
		for (int col = 1; col <= 6; col++)
		{
			for (int row = 0; row <= 4; row++)
			{
				Game.Do("touch " + col + " " + row);
			}
		}
	}

	// Waits a second at a time until the condition holds (at most `seconds`)
	public static void Until(System.Func<bool> condition, int seconds)
	{
		// The condition is checked before each wait, so the method returns at once if it already
		// holds, and it waits at most `seconds` times.
		for (int i = 0; i < seconds && !condition(); i++)
		{
			Game.Do("wait 1");
		}
	}
}

public class BattleTests
{
	[Fact]
	public void AReplayOfStage1IsWonByTwoFightersAndGoesOnToStage2()
	{
		Battle.Profile(2);
		Game.Fight(1);
		// Two stages are open, so stage 1 is a replay: it has no story and starts with 10 mangos.
		Assert.Equal("1-1  容易", Game.Text("UI/Battle/Hud/Stage"));
		Assert.Equal("10", Game.Text("UI/Battle/Hud/Mango"));
		Game.Do("tap UI/Battle/PriestSlot", "touch 2 2", "touch 4 2", "touch 5 2");
		// The touches after the slot tap give two fighters and spend all 10 mangos.
		Assert.Equal("0", Game.Text("UI/Battle/Hud/Mango"));
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("fighter").Length);
		Game.Do("wait 80");
		Assert.True(Battle.Play.mangoBox.isOpened);
		Game.Do("tap UI/Battle/MangoBox");
		Assert.Equal("胜利", Game.Text("UI/Battle/Summary/resultLabel"));
		Assert.Equal("6", Game.Text("UI/Battle/Summary/killedBossLabel"));
		Assert.Equal("0", Game.Text("UI/Battle/Summary/killedHeroLabel"));
		Assert.Equal("+20", Game.Text("UI/Battle/Summary/awardLabel"));
		// The profile started with no mangos, so the award of 20 is the whole count.
		Assert.Equal(20, Game.Data.mangoCount);
		Game.Do("tap UI/Battle/Summary/nextStageButton", "wait 1");
		Assert.Equal("1-2  容易", Game.Text("UI/Battle/Hud/Stage"));
		// The next stage starts with an empty board and is already running.
		Assert.Equal(0, Battle.Play.heroCount);
		Assert.True(Battle.Play.isRunning);
	}

	[Fact]
	public void Stage3SendsItsWavesInOrderAlongItsThreePathsAndUnstoppedStoneMenWin()
	{
		Battle.Profile(4);
		Game.Fight(3);
		OnPlayData play = Battle.Play;
		HashSet<NormalBoss> seen = new HashSet<NormalBoss>();
		int money = 0;
		for (int w = 0; w < 3; w++)
		{
			// Waits up to 20 seconds for the HUD to show wave w+1 of 4.
			Battle.Until(() => Game.Text("UI/Battle/Hud/Wave") == (w + 1) + "/4", 20);
			// The stage's wave list holds 1-based indices into waveData, hence the -1.
			WaveData wave = play.waveData[play.currentStageData.wave[w] - 1];
			// The HUD's mangos are the running total of the money from every wave so far.
			money += wave.money;
			Assert.Equal(money.ToString(), Game.Text("UI/Battle/Hud/Mango"));
			// HashSet.Add returns true only for a stone-man not seen before, so `sent` holds those
			// that arrived with this wave.
			NormalBoss[] sent = Battle.StoneMen().Where(b => seen.Add(b)).ToArray();
			int[] rows = sent.Select(Battle.Row).Distinct().ToArray();
			Assert.Equal(wave.bossNum + 1, sent.Length);
			// The wave is spread over min(count, 3) rows. For example, 2 stone-men use 2 rows and
			// 5 use all 3.
			Assert.Equal(Mathf.Min(sent.Length, 3), rows.Length);
			Assert.All(rows, r => Assert.InRange(r, 1, 3));
			// Each stone-man has the wave's default level or a level from its boss sequence.
			Assert.All(sent, b => Assert.True(b.level == wave.defaultBossLevel || wave.bossSequence.Contains(b.level)));
		}
		Battle.Until(() => play.summaryDisplay.gameObject.activeSelf, 30);
		// No heroes were placed, so the stone-men get through: the result is a defeat, with no
		// next stage button and no new stage opened.
		Assert.Equal("失败", Game.Text("UI/Battle/Summary/resultLabel"));
		Assert.Null(GameObject.Find("UI/Battle/Summary/nextStageButton"));
		Assert.Equal(4, Game.Data.mangoHeroPrefer.GetAvailableLevels("grassland"));
	}

	[Fact]
	public void HeroesMergeOnlyWithTheSameHeroOfTheSameLevelUnderItsMaxLevel()
	{
		MangoHeroPreference prefer = Battle.Profile(2, "blackcoat");
		// A max level of 2 for both heroes, stored again after Profile's own store.
		prefer.SetHeroMaxLevel("fighter", 2);
		prefer.SetHeroMaxLevel("blackcoat", 2);
		prefer.StoreAll();
		Game.Fight(1);
		// Two level 1 fighters merge into a level 2 fighter at 2,2.
		Game.Do("touch 2 2", "touch 4 2", "drag 4 2 2 2");
		Assert.Equal(2, Battle.Hero(2, 2).level);
		Assert.Null(Battle.Hero(4, 2));
		Assert.Equal(1, Battle.Play.heroCount);
		// The 15-second wait brings in mangos for a level 1 fighter at 4,2 and a priest at 5,2.
		Game.Do("wait 15", "touch 4 2", "tap UI/Battle/PriestSlot", "touch 5 2");
		// None of these drags change the board: the levels differ, the heroes differ, and the last
		// drag targets an empty cell.
		Game.Do("drag 4 2 2 2", "drag 5 2 4 2", "drag 5 2 3 2");
		Assert.Equal(new[] { 2, 1, 1 }, new[] { Battle.Hero(2, 2).level, Battle.Hero(4, 2).level, Battle.Hero(5, 2).level });
		// A new fighter at 6,2 merges into a level 2 at 4,2; dragging that onto 2,2 is refused
		// because 2 is the max level.
		Game.Do("wait 15", "tap UI/Battle/FighterSlot", "touch 6 2", "drag 6 2 4 2", "drag 4 2 2 2");
		Assert.Equal(new[] { 2, 2 }, new[] { Battle.Hero(2, 2).level, Battle.Hero(4, 2).level });
		// Three heroes remain: two level 2 fighters and the priest.
		Assert.Equal(3, Battle.Play.heroCount);
	}

	// Heroes that fall within the same moment each take their own death effect back to the pool
	[Fact]
	public void HeroesThatFallTogetherEachHideTheirOwnDeathEffect()
	{
		Battle.Profile(2);
		Game.Fight(1);
		Game.Do("touch 2 2", "touch 4 2");
		// The heroes fall 0.3 seconds apart.
		Battle.Hero(2, 2).SubBlood(1000);
		Game.Do("wait 0.3");
		Battle.Hero(4, 2).SubBlood(1000);
		Assert.Equal(2, Battle.Play.heroDeadPool.usedCount);
		Game.Do("wait 0.4");
		// At 0.7 seconds the first hero's effect is back in the pool, while the second one's (0.4
		// seconds old) is still in use.
		Assert.Equal(1, Battle.Play.heroDeadPool.usedCount);
		Game.Do("wait 0.3");
		// At 1.0 seconds the second effect, now 0.7 seconds old, is back as well.
		Assert.Equal(0, Battle.Play.heroDeadPool.usedCount);
		Assert.Equal(2, Battle.Play.killedHeroCount);
	}

	[Fact]
	public void MageShotsKillAStoneManAlone()
	{
		Battle.Profile(2, "rabbi");
		Game.Fight(1);
		// A single mage at the far column kills the stone-man within 20 seconds.
		Game.Do("tap UI/Battle/MageSlot", "touch 6 2", "wait 20");
		Assert.Equal(1, Battle.Play.heroCount);
		Assert.Equal(1, Battle.Play.killedBossCount);
	}

	[Fact]
	public void PriestShotsKillAStoneManAloneAndThePriestHealsAHurtFighterNearby()
	{
		Battle.Profile(2, "blackcoat");
		Game.Fight(1);
		Game.Do("tap UI/Battle/PriestSlot", "touch 3 2", "wait 25");
		Assert.Equal(1, Battle.Play.killedBossCount);
		Game.Do("tap UI/Battle/FighterSlot", "touch 1 2");
		GameHero fighter = Battle.Hero(1, 2);
		// Waits up to 40 seconds for the +20 heal label on the fighter placed at 1,2.
		Battle.Until(() => fighter.heroEffectDamageLabel.text == "+20", 40);
		Assert.Equal("+20", fighter.heroEffectDamageLabel.text);
		Assert.Equal(0, Battle.Play.killedHeroCount);
	}

	[Fact]
	public void StoneMenOfLevel2LeaveBarriersThatBlockACellUntilTheShovel()
	{
		Battle.Props(Battle.Profile(10), 1, "shovel");
		Game.Fight(9);
		// Fighters in column 3 on rows 1 to 3 stop the stone-men, and one of them leaves a
		// barrier.
		Game.Do("touch 3 1", "touch 3 2", "touch 3 3");
		Battle.Until(() => GameObject.FindGameObjectsWithTag("barrier").Length > 0, 60);
		GameObject barrier = GameObject.FindGameObjectsWithTag("barrier").Single();
		// The barrier's position is shifted by 15 in x before it is converted to a cell of the
		// barrier array.
		Vector2 cell = Battle.Play.OnPlayBarrierArray.ConvertLocalPosToArrayPos((Vector2)barrier.transform.localPosition + new Vector2(15, 0));
		Assert.Equal(PosArray.PosType.STONEMAN, Battle.Play.OnPlayBarrierArray.posData[(int)cell.x, (int)cell.y]);
		int heroes = Battle.Play.heroCount;
		Game.Do("touch " + cell.x + " " + cell.y);
		// A touch on the barrier cell places no hero.
		Assert.Equal(heroes, Battle.Play.heroCount);
		// After the shovel, one touch on that cell removes the barrier and places a hero.
		Game.Do("tap UI/Battle/Prop1", "wait 1", "touch " + cell.x + " " + cell.y);
		Assert.Empty(GameObject.FindGameObjectsWithTag("barrier"));
		Assert.Equal(heroes + 1, Battle.Play.heroCount);
		Assert.Equal(0, PlayerPrefs.GetInt("propshovelCounts"));
	}

	[Fact]
	public void TheBigBossEndsStage15FightsAndBlowsUpBeforeTheWin()
	{
		Battle.Props(Battle.Profile(16), 1, "mangoFall", "level3");
		Game.Fight(15);
		// The mango fall pays for Fill, which is tapped straight after it.
		Game.Do("tap UI/Battle/Prop1", "tap UI/Battle/Prop2");
		Battle.Fill();
		// 30 heroes: one on each of the 6 × 5 cells.
		Assert.Equal(30, Battle.Play.heroCount);
		// The big boss comes from a pool, so a used count above 0 means it has appeared; this
		// happens in the last wave.
		Battle.Until(() => Battle.Play.bigBoss.usedCount > 0, 200);
		Assert.Equal("8/8", Game.Text("UI/Battle/Hud/Wave"));
		BigBoss boss = Battle.Play.bigBoss.GetComponentInChildren<BigBoss>();
		Assert.Equal(1, boss.level);
		int killedHeroes = Battle.Play.killedHeroCount;
		Battle.Until(() => !boss.isLive, 120);
		Assert.True(boss.aniPlay.isDead);
		Assert.True(Battle.Play.killedHeroCount > killedHeroes);
		Assert.Equal(1, Battle.Play.bigBoss.usedCount);
		// While the dead boss is still taken from its pool, the mango box stays closed.
		Assert.False(Battle.Play.mangoBox.isOpened);
		Game.Do("wait 3");
		Assert.Equal(0, Battle.Play.bigBoss.usedCount);
		Assert.Equal(0, Battle.Play.bossCount);
		// Three seconds later the pool is empty, no bosses are left, and the box opens.
		Assert.True(Battle.Play.mangoBox.isOpened);
	}
}
