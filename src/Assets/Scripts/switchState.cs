/*
 * Makes a sprite toggle for either the sound or the music setting held in the game data.
 * refreshState draws the current state on Start. switchState flips the setting and draws the
 * opposite of the state it read before the flip, so the sprite matches the new value without
 * reading it again.
 */
using UnityEngine;

public class SwitchState : MonoBehaviour
{
	public enum SwitchButtonName
	{
		sound = 0,
		music = 1
	}

	private UISprite Spr;

	public string OnSprName;

	public string OffSprName;

	public SwitchButtonName buttonNmae;

	public GameData usedGameData;

	private void refreshState()
	{
		bool state = true;
		if (buttonNmae == SwitchButtonName.sound)
		{
			state = usedGameData.GetSoundState();
		}
		if (buttonNmae == SwitchButtonName.music)
		{
			state = usedGameData.GetMusicState();
		}
		if (state)
		{
			Spr.spriteName = OnSprName;
		}
		else
		{
			Spr.spriteName = OffSprName;
		}
	}

	private void Start()
	{
		Spr = GetComponent<UISprite>();
		refreshState();
	}

	private void switchState()
	{
		bool state = true;
		if (buttonNmae == SwitchButtonName.sound)
		{
			state = usedGameData.GetSoundState();
			usedGameData.SwitchSoundState();
		}
		if (buttonNmae == SwitchButtonName.music)
		{
			state = usedGameData.GetMusicState();
			usedGameData.SwitchMusicState();
		}
		if (state)
		{
			Spr.spriteName = OffSprName;
		}
		else
		{
			Spr.spriteName = OnSprName;
		}
	}
}
