/*
 * Tests the platform hooks by what the game prints, captured with MenuTests.Output, or by
 * replacing a delegate. This covers the sound switches, sharing, the web time and the analytics
 * calls.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Sound and music switches, sharing to WeChat, the web time and the analytics events
public class PlatformTests
{
	/// <summary>
	/// The steps are joined with '|' and split again into the commands for Game.Do.
	/// </summary>
	const string ToTeamSetup = "tap UI/Title/Start|wait 1|tap UI/Map/Grassland|wait 1|tap UI/StageSelect/Stage1|wait 1";

	[Fact]
	public void TheSwitchesTurnSoundAndMusicOffAndKeepIt()
	{
		Game.Start();
		Game.Do(ToTeamSetup.Split('|'));
		// With sound on, tapping a hero slot prints a sound line.
		Assert.Contains("sound: cancelSelectHeroSound", MenuTests.Output(() => Game.Do("tap UI/TeamSetup/HeroSlot1")));
		// Picks the fighter, then three back keys return to the title, where the settings are.
		Game.Do("tap UI/TeamSetup/Fighter", "key escape", "wait 1", "key escape", "wait 1", "key escape", "wait 1");
		Game.Do("tap UI/Title/Settings", "wait 1", "tap UI/Settings/Sound", "tap UI/Settings/Music");
		Assert.False(Game.Data._soundState);
		Assert.Equal(0, PlayerPrefs.GetInt("SoundState"));
		// Read with a default of 1, so the 0 shows that the value was written.
		Assert.Equal(0, PlayerPrefs.GetInt("MusicState", 1));
		Assert.True(Game.Data.backgroundMusic.mute);
		Assert.Equal("set_btn_sound_off", Game.Find<UISprite>("UI/Settings/Sound").spriteName);
		Assert.Equal("set_btn_music_off", Game.Find<UISprite>("UI/Settings/Music").spriteName);
		Game.Do("tap UI/Settings/Back", "wait 1");
		Game.Do(ToTeamSetup.Split('|'));
		// With sound off, the same tap prints no sound line.
		Assert.DoesNotContain("sound:", MenuTests.Output(() => Game.Do("tap UI/TeamSetup/HeroSlot1")));
	}

	[Fact]
	public void ShareHandsTheTextAndAPngToWeChat()
	{
		Game.Start();
		Game.Fight(1);
		// A lost battle is enough to bring up the summary with its share button.
		GameScene.onPlay.LevelEnd(false);
		string title = null, text = null;
		byte[] png = null;
		// The delegate is replaced, so the share is recorded here instead of being sent; its url
		// argument is ignored.
		Game.Find<ShareToWeixin>("UI/Battle/Summary/Share").SendImageMessage = (t, d, url, p) => { title = t; text = d; png = p; };
		Game.Do("tap UI/Battle/Summary/Share");
		Assert.Equal("芒果英雄", title);
		Assert.Equal("我在用手机玩《芒果英雄》，成功击败BOSS，你也来试试吧！", text);
		// Checks only that the image starts with a fixed eight-byte header.
		Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, png.Take(8).ToArray());
	}

	[Fact]
	public void TheWebTimeIsReadFromTheTimeServer()
	{
		DateTime now = DateTime.Now;
		// Start runs inside the capture because the web time is printed during start-up and the
		// first second.
		string shown = MenuTests.Output(() => { Game.Start(); Game.Do("wait 1"); });
		Assert.Contains("whole xml is :   nyear=" + now.Year + ";nmonth=" + now.Month + ";nday=" + now.Day + ";", shown);
		Assert.Contains("nhrs" + Environment.NewLine + now.Hour + Environment.NewLine, shown);
	}

	[Fact]
	public void AnalyticsHearOfTheStartAndOfPurchases()
	{
		string start = MenuTests.Output(() => Game.Start());
		Assert.Contains("TalkingData OnStart: YOUR_TALKINGDATA_APP_ID, ChinaMobile", start);
		// The account is registered under the device id.
		Assert.Contains("TalkingData SetAccountType: " + TalkingDataGA.GetDeviceId() + ", ANONYMOUS", start);
		Game.Data.mangoCount = 1000;
		Game.Do(ToTeamSetup.Split('|'));
		// Buys a hero upgrade from the team setup with the 1000 mangos set above.
		string buy = MenuTests.Output(() => Game.Do("tap UI/TeamSetup/HeroInfo/Button", "tap UI/BuyInfo/OK"));
		Assert.Contains("TalkingData OnPurchase: UpdateTank, 1, 200", buy);
		Game.Do("tap UI/TeamSetup/Store", "wait 1");
		string pay = MenuTests.Output(() =>
		{
			// The payment result is sent straight to the store; its last field, trade7, comes back
			// as the first value of both charge lines.
			GameObject.Find("UI/Store").SendMessage("PayFinish", "Succeed*30000815180702*trade7");
			Game.Do("wait 3");
		});
		Assert.Contains("TalkingData OnChargeRequest: trade7, 一袋芒果, 8, CNY, 11800, YDMM", pay);
		Assert.Contains("TalkingData OnChargeSuccess: trade7", pay);
	}
}
