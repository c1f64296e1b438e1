/*
 * Tests start-up and the menus by typing the commands a user would, then checks which panels exist
 * by their paths. Shown relies on GameObject.Find, which only finds active objects. Output sends
 * Console.Out to a buffer while an action runs and returns what was printed; PlatformTests uses it
 * too.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Start-up, map, mango trees and stage select, through the commands a user types
public class MenuTests
{
	static bool Shown(string path)
	{
		// False both for a panel that has been destroyed and for one that is hidden.
		return GameObject.Find(path) != null;
	}

	// What the program prints while the action runs (the only visible result of sound, share, analytics)
	public static string Output(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter captured = new StringWriter();
		// Output that does not come through Console.Out is not captured.
		Console.SetOut(captured);
		try
		{
			action();
		}
		finally
		{
			// Restored in finally so that an assertion failing inside the action still leaves the
			// console as it was; the exception passes on.
			Console.SetOut(old);
		}
		return captured.ToString();
	}

	[Fact]
	public void LoadingLeadsToTheTitleAndTheBackKeyLeavesEachPanel()
	{
		Game.Start();
		// Start leaves scene 1, the game scene, loaded.
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal("芒果英雄", Game.Text("UI/Title/Name"));
		// Each row gives a command, the panel it should show, and the panel the back key should
		// return to. A null skips the back key, so the next row starts from the panel just opened;
		// that is why the rows that open a panel come in pairs.
		string[][] steps =
		{
			new[] { "tap UI/Title/Settings", "UI/Settings", "UI/Title" },
			new[] { "tap UI/Title/Start", "UI/Map", "UI/Title" },
			new[] { "tap UI/Title/Start", "UI/Map", null },
			new[] { "tap UI/Map/Grassland", "UI/StageSelect", "UI/Map" },
			new[] { "tap UI/Map/Grassland", "UI/StageSelect", null },
			new[] { "tap UI/StageSelect/Stage1", "UI/TeamSetup", "UI/StageSelect" },
			new[] { "tap UI/StageSelect/Stage1", "UI/TeamSetup", null },
			new[] { "tap UI/TeamSetup/Store", "UI/Store", "UI/TeamSetup" },
			new[] { "tap UI/TeamSetup/Fight", "UI/Battle", "UI/Map" },
		};
		foreach (string[] s in steps)
		{
			// The 1-second wait lets each panel change finish.
			Game.Do(s[0], "wait 1");
			Assert.True(Shown(s[1]), s[0]);
			if (s[2] != null)
			{
				Game.Do("key escape", "wait 0.1");
				Assert.False(Shown(s[1]), s[1] + " after the back key");
				Assert.True(Shown(s[2]), s[2] + " after the back key");
			}
		}
	}

	[Fact]
	public void ALockedLevelSaysSoAndAnOpenOneGoesToItsStages()
	{
		Game.Start();
		// Glacier is locked on a new profile, so tapping it only shows the info board, over the
		// map.
		Game.Do("tap UI/Title/Start", "wait 1", "tap UI/Map/Glacier", "wait 0.1");
		Assert.Equal("请先完成林茵草原的全部关卡", Game.Text("UI/InfoBoard/showInfoLabel"));
		Assert.True(Shown("UI/Map"));
		Game.Do("wait 2", "tap UI/Map/Grassland", "wait 1");
		// After the 2-second wait the info board is gone and Grassland opens its stage select.
		Assert.False(Shown("UI/InfoBoard"));
		Assert.True(Shown("UI/StageSelect"));
		Assert.Equal("grassland", Game.Data._currentLevel);
	}

	[Fact]
	public void FinishingTheLastStageOfABigLevelOpensTheNextWithItsEffect()
	{
		Game.Start();
		// Twenty open stages make stage 20 a first win of the last stage.
		Game.Data.mangoHeroPrefer.SetAvailableLevels("grassland", 20);
		Game.Fight(20);
		// the won battle's mango box sends this when it is opened
		GameObject.Find("UI/Battle").SendMessage("LevelEndDelay");
		Assert.True(Shown("UI/Map"));
		Game.Do("wait 0.7");
		// The unlock effect is showing 0.7 seconds after the map returns.
		Assert.True(Shown("UI/Map/Glacier/unlockEffect"));
		Assert.True(Game.Data.mangoHeroPrefer.GetLevelIsAvailable("glacier"));
		Assert.Equal(1, PlayerPrefs.GetInt("levelglacierIsAvailable"));
		Assert.False(Game.Find<IsLocked>("UI/Map/Glacier").isLocked);
		// With the effect shown, no unlock is left waiting.
		Assert.Equal(0, Game.Find<SelectLevelDisplayControl>("UI/Map").showUnlockNumber);
		Game.Do("wait 2", "tap UI/Map/Glacier", "wait 1");
		Assert.Equal("宝石冰川(简单)", Game.Text("UI/StageSelect/levelNameShow"));
	}

	[Fact]
	public void TheMapBackgroundFollowsTheSlider()
	{
		Game.Start();
		Game.Do("tap UI/Title/Start", "wait 1");
		Transform slider = GameObject.Find("UI/Map/Slider").transform;
		UISprite back = Game.Find<SelectLevelBackground>("UI/Map").backSprite;
		Assert.Equal("select_level_bg1", back.spriteName);
		// The background is picked from the slider's x on a later frame: -1000 gives the second
		// image and -1500 the third.
		slider.localPosition = new Vector3(-1000, 0, 0);
		Game.Do("wait 0.1");
		Assert.Equal("select_level_bg2", back.spriteName);
		slider.localPosition = new Vector3(-1500, 0, 0);
		Game.Do("wait 0.1");
		Assert.Equal("select_level_bg3", back.spriteName);
		Assert.Equal(3, Game.Find<SelectLevelBackground>("UI/Map").currentLevel);
	}

	[Fact]
	public void ARipeTreeIsHarvestedIntoTheMangoCount()
	{
		Game.Start();
		MangoHeroPreference prefer = Game.Data.mangoHeroPrefer;
		// A gift time a minute in the past makes the tree ripe.
		prefer.SetLevelGiftTime("grassland", DateTime.Now.AddMinutes(-1).ToString());
		Game.Do("tap UI/Title/Start", "wait 0.1");
		Assert.Equal("你可以收获300芒果啦!", Game.Text("UI/Map/GrasslandTree/treeInfoLabel"));
		Game.Do("tap UI/Map/GrasslandTree/Harvest", "wait 3");
		Assert.Equal(300, Game.Data.mangoCount);
		// The harvest is saved at once under "mangos" as well as shown.
		Assert.Equal(300, PlayerPrefs.GetInt("mangos"));
		Assert.Equal("300", Game.Text("UI/Map/mangoCountLabel"));
		Assert.False(Shown("UI/Map/GrasslandTree/Harvest"));
		double hours = (prefer.GetNextLevelGiftTime("grassland") - DateTime.Now).TotalHours;
		// The next gift is just under 4 hours away, so the label counts down from 3 hours 59
		// minutes.
		Assert.InRange(hours, 3.9, 4.0);
		Assert.StartsWith("距离芒果成熟3小时59分", Game.Text("UI/Map/GrasslandTree/treeInfoLabel"));
	}

	[Fact]
	public void AnUnripeTreeCountsDownAndOfflineSaysSo()
	{
		Game.Start();
		// Time passes after this is set, so the 90 minutes shown become 1 hour and 29 minutes.
		Game.Data.mangoHeroPrefer.SetLevelGiftTime("grassland", DateTime.Now.AddMinutes(90).ToString());
		Game.Do("tap UI/Title/Start", "wait 0.1");
		Assert.StartsWith("距离芒果成熟1小时29分", Game.Text("UI/Map/GrasslandTree/treeInfoLabel"));
		Assert.False(Shown("UI/Map/GrasslandTree/Harvest"));
		bool net = GameData.isNetConnected;
		try
		{
			GameData.isNetConnected = false;
			Game.Data.mangoHeroPrefer.SetLevelGiftTime("grassland", DateTime.Now.AddMinutes(-1).ToString());
			Game.Do("wait 0.1");
			Assert.Equal("断网状态无法采摘芒果！", Game.Text("UI/Map/GrasslandTree/treeInfoLabel"));
		}
		finally
		{
			// isNetConnected is static, so it is restored here even if an assertion fails.
			GameData.isNetConnected = net;
		}
		// While offline, a ripe tree gives nothing.
		Assert.Equal(0, Game.Data.mangoCount);
	}

	[Fact]
	public void StageSelectShowsTheDifficultyTheOpenStagesAndThePrepareTitle()
	{
		Game.Start();
		Game.Do("tap UI/Title/Start", "wait 1", "tap UI/Map/Grassland", "wait 1");
		Assert.Equal("林茵草原(简单)", Game.Text("UI/StageSelect/levelNameShow"));
		Game.Do("tap UI/StageSelect/Star2");
		Assert.Equal("请先完成简单难度", Game.Text("UI/InfoBoard/showInfoLabel"));
		// A new profile cannot pick the second difficulty; the difficulty stays at 1.
		Assert.Equal(1, Game.Data._currentUsedDifficult);
		Game.Do("wait 2", "tap UI/StageSelect/Stage2");
		// Only stage 1 is open, so stage 2 is refused and stage select stays open.
		Assert.Equal("此关卡尚未开启", Game.Text("UI/InfoBoard/showInfoLabel"));
		Assert.True(Shown("UI/StageSelect"));
		Game.Do("wait 2", "tap UI/StageSelect/Stage1", "wait 1");
		Assert.True(Shown("UI/TeamSetup"));
		Assert.Equal(1, Game.Data._currentUsedSmallGame);
	}

	// The second difficulty: its stars, its title, and its stages counted from 21
	[Fact]
	public void ASecondDifficultyOpensItsStarAndItsStagesCountFromTwentyOne()
	{
		Game.Start();
		// 23 open stages put the grassland into its second difficulty.
		Game.Data.mangoHeroPrefer.SetAvailableLevels("grassland", 23);
		Game.Do("tap UI/Title/Start", "wait 1", "tap UI/Map/Grassland", "wait 1");
		Assert.Equal("林茵草原(普通)", Game.Text("UI/StageSelect/levelNameShow"));
		Assert.Equal("select_star_selected", Game.Find<UISprite>("UI/StageSelect/Star2").spriteName);
		// Stage 4 of the second difficulty, stage 24 overall, is not open yet.
		Assert.Equal("select_level_locked", Game.Find<UISprite>("UI/StageSelect/Stage4").spriteName);
		Game.Do("tap UI/StageSelect/Star1");
		Assert.Equal("林茵草原(简单)", Game.Text("UI/StageSelect/levelNameShow"));
		// Under the first difficulty all 20 stages show as done.
		Assert.Equal("select_level_easy", Game.Find<UISprite>("UI/StageSelect/Stage20").spriteName);
		Game.Do("tap UI/StageSelect/Star2", "tap UI/StageSelect/Stage3", "wait 1");
		// Stage 3 under Star2 is 20 + 3 = 23.
		Assert.Equal(23, Game.Data._currentUsedSmallGame);
		Assert.Equal(2, Game.Data._currentUsedDifficult);
	}
}
