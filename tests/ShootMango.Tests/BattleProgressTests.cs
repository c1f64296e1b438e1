/*
 * Tests that a first win moves the profile on and a replay does not. Each test writes a profile
 * with Battle.Profile, enters a stage with Game.Fight, and then either plays the stage or forces a
 * win with LevelEnd(true). The result is read from the battle UI and from the PlayerPrefs keys the
 * save writes. "levelgrasslandLevelCount" holds the number of opened stages, and the stars rise by
 * one for each finished block of 20 stages.
 */
using UnityEngine;
using Xunit;

// First wins: their rewards, the stages opened and the stars, kept in the save
public class BattleProgressTests
{
	[Fact]
	public void TheFirstWinOfStage4GivesTheLightningAndStoresTheNextStage()
	{
		// Profile has already stored the profile, so this max level only reaches PlayerPrefs
		// through the StoreAll on the next line.
		Battle.Profile(4).SetHeroMaxLevel("fighter", 3);
		Game.Data.mangoHeroPrefer.StoreAll();
		Game.Fight(4);
		// Plays rows 1 to 3 for at most 200 seconds and stops as soon as the mango box opens.
		Battle.Defend(1, 3, 200);
		Assert.True(Battle.Play.mangoBox.isOpened);
		Assert.Equal("common_btn_lightning1", Battle.Play.mangoBox.hero_prop_sprite.spriteName);
		Assert.Equal(1, PlayerPrefs.GetInt("proplightingIsAvailable"));
		Assert.Equal(1, PlayerPrefs.GetInt("proplightingCounts"));
		// While the box is still shown the count stays at 4; it becomes 5 only after the box is
		// tapped.
		Assert.Equal(4, PlayerPrefs.GetInt("levelgrasslandLevelCount"));
		Game.Do("tap UI/Battle/MangoBox", "wait 1");
		Assert.Equal(5, PlayerPrefs.GetInt("levelgrasslandLevelCount"));
		Assert.Equal("1-5  容易", Game.Text("UI/Battle/Hud/Stage"));
		// The lightning from the box is already in prop slot 1, with a count of 1.
		Assert.Equal("1", Game.Text("UI/Battle/Prop1/propCount"));
	}

	[Fact]
	public void OnlyAFirstWinOpensTheNextStageAndItAwardsMoreThanAReplay()
	{
		// Eight stages are open, so stage 6 is a replay and stage 8 is the first win.
		Battle.Profile(8);
		Game.Fight(6);
		Game.Do("touch 2 2");
		Battle.Play.LevelEnd(true);
		Assert.Equal("+20", Game.Text("UI/Battle/Summary/awardLabel"));
		// The replay's +20 leaves the opened count at 8.
		Assert.Equal(8, PlayerPrefs.GetInt("levelgrasslandLevelCount"));
		// Goes back through the menus to stage 8, the highest open stage.
		Game.Do("tap UI/Battle/Summary/Menu", "tap UI/Map/Grassland", "tap UI/StageSelect/Stage8", "wait 1", "tap UI/TeamSetup/Fight", "wait 1");
		Game.Do("touch 2 2", "touch 3 2");
		Assert.Equal("1-8  容易", Game.Text("UI/Battle/Hud/Stage"));
		Battle.Play.LevelEnd(true);
		Assert.Equal("+202", Game.Text("UI/Battle/Summary/awardLabel"));
		// 222 is the 20 from the replay plus the 202 from the first win, on a profile that started
		// with no mangos.
		Assert.Equal(222, Game.Data.mangoCount);
		Assert.Equal(9, PlayerPrefs.GetInt("levelgrasslandLevelCount"));
	}

	[Fact]
	public void WinningStage20AndStage40GivesTheSecondAndThirdStarsAndGoesBackToTheMap()
	{
		// Stage 20 is the last stage of the first difficulty, so the profile still has one star.
		MangoHeroPreference prefer = Battle.Profile(20);
		Game.Fight(20);
		Assert.Equal(1, prefer.GetLevelStars("grassland"));
		Battle.Play.LevelEnd(true);
		Assert.Equal(21, PlayerPrefs.GetInt("levelgrasslandLevelCount"));
		Assert.Equal(2, PlayerPrefs.GetInt("levelgrasslandStars"));
		// Winning the last stage closes the battle UI and goes to the map, with no summary.
		Assert.Null(GameObject.Find("UI/Battle"));
		Assert.False(Battle.Play.summaryDisplay.gameObject.activeSelf);
		Game.Do("wait 3");
		// Glacier opens within the 3 seconds after the map returns.
		Assert.True(prefer.GetLevelIsAvailable("glacier"));

		// Stage 20 under Star2 is stage 40 overall, because the second difficulty counts its
		// stages from 21.
		prefer.SetAvailableLevels("grassland", 40);
		prefer.StoreAll();
		Game.Do("tap UI/Map/Grassland", "tap UI/StageSelect/Star2", "tap UI/StageSelect/Stage20", "wait 1", "tap UI/TeamSetup/Fight", "wait 1");
		Assert.Equal("1-20  普通", Game.Text("UI/Battle/Hud/Stage"));
		Assert.Equal(2, prefer.GetLevelStars("grassland"));
		Battle.Play.LevelEnd(true);
		// 41 opened stages mean the second block is finished, so the profile gets its third star.
		Assert.Equal(41, PlayerPrefs.GetInt("levelgrasslandLevelCount"));
		Assert.Equal(3, PlayerPrefs.GetInt("levelgrasslandStars"));
		Assert.Null(GameObject.Find("UI/Battle"));
	}
}
