/*
 * Tests the story and the guided first stages of a new profile. ReadStory checks each talk line
 * against the board label and taps the board to move on. The main test checks that, while the
 * guide is active, touches off the guided cells place nothing and the stone-men stay back. It then
 * checks that doing what the guide asks places or merges the heroes, ends the new-user state and,
 * after the win, raises the fighter's max level.
 */
using UnityEngine;
using Xunit;

// A new profile's first stages: the story, the guided placing of stage 1 and the guided merge of stage 2
public class BattleStoryTests
{
	/// <summary>
	/// Expects the board to be open and to show the lines in array order; after the last tap it
	/// must be closed.
	/// </summary>
	static void ReadStory(TalkContent.LevelTalk[] talk)
	{
		foreach (TalkContent.LevelTalk line in talk)
		{
			Assert.Equal(line.content, Game.Text("UI/Battle/Story/Board/Text"));
			Game.Do("tap UI/Battle/Story/Board");
		}
		Assert.False(Battle.Play.storyBoard.isOpened);
	}

	[Fact]
	public void ANewProfileIsGuidedToPlaceTwoFightersOnStage1AndToMergeThemOnStage2()
	{
		Game.Start();
		Game.Fight(1);
		TalkContent talk = Battle.Play.talkContent;
		ReadStory(talk.level_1);
		// None of these touches place a hero: no pool object is used and the placement preview
		// stays hidden.
		Game.Do("wait 10", "touch 4 2", "touch 3 2", "touch 2 2 3 2");
		Assert.Equal(0, Battle.Play.heroCount);
		Assert.Equal(0, Battle.Play.fighterPool.usedCount);
		Assert.False(GameScene.touchBoard.WillPlaceHero.gameObject.activeSelf);
		// While the guide waits, every stone-man stays behind x = -470.
		Assert.All(Battle.StoneMen(), b => Assert.True(b.transform.localPosition.x < -470));
		Game.Do("touch 2 2", "wait 1", "touch 3 2", "touch 4 2", "wait 1");
		Assert.NotNull(Battle.Hero(4, 2));
		Assert.Null(Battle.Hero(3, 2));
		Assert.False(Battle.Play.isNewUserState);
		Game.Do("wait 60");
		Assert.Equal("LV.2", Game.Text("UI/Battle/MangoBox/heroLevelLabel"));
		// The stage 1 win saves a max level of 2 for the fighter.
		Assert.Equal(2, PlayerPrefs.GetInt("HerosfighterMaxLevel"));

		Game.Do("tap UI/Battle/MangoBox", "wait 1");
		ReadStory(talk.level_2);
		Game.Do("wait 1", "touch 2 2", "wait 1", "touch 4 2", "wait 1", "wait 10");
		// Stage 2 starts its own guided state and keeps it until the merge.
		Assert.True(Battle.Play.isNewUserState);
		Assert.All(Battle.StoneMen(), b => Assert.True(b.transform.localPosition.x < -470));
		// Dragging the fighter at 4,2 onto the one at 2,2 merges them into one level 2 hero.
		Game.Do("drag 4 2 2 2", "wait 1");
		Assert.Equal(2, Battle.Hero(2, 2).level);
		Assert.Equal(1, Battle.Play.heroCount);
		Assert.False(Battle.Play.isNewUserState);
		Game.Do("wait 80");
		Assert.Equal("LV.3", Game.Text("UI/Battle/MangoBox/heroLevelLabel"));
	}
}
