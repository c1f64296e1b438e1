/*
 * Plays whole fights through typed commands and checks what the battle shows afterwards: HUD
 * texts, the time scale, the fighters and stone men, and which textures are loaded. Each test
 * starts with Battle.Profile, passing its result to Battle.Props with item names where props are
 * needed. It then enters a level with Game.Fight and alternates Game.Do command runs with
 * assertions. The texture properties read the ManagerMem on UI/Managers, giving null while that
 * art is unloaded.
 */
using UnityEngine;
using Xunit;

// The battle's controls, and the textures the battle and the menu hold
public class BattleControlTests
{
	static Texture Battle0 { get { return Game.Find<ManagerMem>("UI/Managers").playPics[0].mats[0].mainTexture; } }
	static Texture Battle1 { get { return Game.Find<ManagerMem>("UI/Managers").playPics[0].mats[1].mainTexture; } }
	static Texture Menu { get { return Game.Find<ManagerMem>("UI/Managers").MenuPics[0].mats[0].mainTexture; } }

	[Fact]
	public void PauseStopsTheFightResumeAndDoubleSpeedRunItPlayAgainRestartsAndMenuLeaves()
	{
		Battle.Profile(2);
		Game.Fight(1);
		// While paused, Host's Covered check makes the second touch miss the board, so after 20
		// seconds mango and wave still read 5 and 1/3.
		Game.Do("touch 2 2", "tap UI/Battle/Pause", "touch 4 2", "tap UI/Battle/Speed", "wait 20");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("5", Game.Text("UI/Battle/Hud/Mango"));
		Assert.Equal("1/3", Game.Text("UI/Battle/Hud/Wave"));
		Game.Do("tap UI/Battle/PausePanel/Resume", "wait 15");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("2/3", Game.Text("UI/Battle/Hud/Wave"));
		Game.Do("tap UI/Battle/Speed", "wait 8");
		Assert.Equal(2f, Time.timeScale);
		Assert.Equal("3/3", Game.Text("UI/Battle/Hud/Wave"));
		// Again restarts at normal speed, with wave, mango, fighters and stone men back to their
		// opening values.
		Game.Do("tap UI/Battle/Pause", "tap UI/Battle/PausePanel/Again", "wait 1");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Battle.Play.is2xSpeed);
		Assert.Equal("1/3", Game.Text("UI/Battle/Hud/Wave"));
		Assert.Equal("10", Game.Text("UI/Battle/Hud/Mango"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("fighter"));
		Assert.Single(Battle.StoneMen());
		Game.Do("tap UI/Battle/Pause", "tap UI/Battle/PausePanel/Menu", "wait 1");
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(GameObject.Find("UI/Battle"));
		Assert.NotNull(GameObject.Find("UI/Map"));
		Assert.False(Battle.Play.isRunning);
		Assert.Empty(Battle.StoneMen());
	}

	// Leaving a fight while its level-2 token and its tutorial run leaves neither to the next fight
	[Fact]
	public void AFightLeftMidwayHandsNeitherItsLevelTokenNorItsTutorialToTheNext()
	{
		Battle.Props(Battle.Profile(2), 1, "level2");
		Game.Fight(2);
		// Taps through the story board until it closes.
		while (Battle.Play.storyBoard.isOpened)
		{
			Game.Do("tap UI/Battle/Story/Board");
		}
		Game.Do("wait 1", "tap UI/Battle/Prop1");
		Assert.True(Battle.Play.isNewUserState);
		Assert.Equal(2, Battle.Play.defaultHeroLevel);
		Game.Do("tap UI/Battle/Pause", "tap UI/Battle/PausePanel/Menu", "wait 1");
		Game.Fight(1);
		// Both heroes come in at level 1, not the level 2 that the left fight's token set.
		Game.Do("touch 2 2", "touch 4 2");
		Assert.Equal(new[] { 1, 1 }, new[] { Battle.Hero(2, 2).level, Battle.Hero(4, 2).level });
		Battle.Until(() => Battle.Play.mangoBox.isOpened, 80);
		Assert.True(Battle.Play.mangoBox.isOpened);
	}

	// Playing again while the big boss is announced leaves its coming to the old fight
	[Fact]
	public void PlayingAgainWhileTheBigBossIsAnnouncedSendsNoBigBossIntoTheNewFight()
	{
		Battle.Props(Battle.Profile(16), 1, "mangoFall", "level3");
		Game.Fight(15);
		Game.Do("tap UI/Battle/Prop1", "tap UI/Battle/Prop2");
		Battle.Fill();
		Battle.Until(() => Game.Text("UI/Battle/Hud/Wave") == "8/8", 200);
		// Again comes one second after the last wave shows, and six seconds later the new fight
		// must not have used the big boss.
		Game.Do("wait 1", "tap UI/Battle/Pause", "tap UI/Battle/PausePanel/Again", "wait 6");
		Assert.Equal("1/8", Game.Text("UI/Battle/Hud/Wave"));
		Assert.Equal(0, Battle.Play.bigBoss.usedCount);
	}

	[Fact]
	public void TheBattleLoadsItsTexturesAndUnloadsTheMenusAndTheMenuTheOtherWayRound()
	{
		Battle.Profile(2);
		Assert.Equal("select_level_bg", Menu.name);
		Assert.Null(Battle0);
		Game.Fight(1);
		Assert.Equal("level_bg", Battle0.name);
		Assert.Same(Battle0, Battle1);
		Assert.Null(Menu);
		Game.Do("tap UI/Battle/Pause", "tap UI/Battle/PausePanel/Menu");
		Assert.Null(Battle0);
		Assert.Null(Battle1);
		Assert.Equal("select_level_bg", Menu.name);
	}
}
