/*
 * Holds the player's save, the current level, hero and prop choices, and the music and sound
 * switches. Awake either creates a new save or reloads the existing one, then reads the sound
 * switch and mutes the music; Start then begins the menu music. Setting mangoCount stores the save
 * and raises MangoChanged. Both switches persist in PlayerPrefs and count as on while no key is
 * stored.
 */
using UnityEngine;

public delegate void EventHandler();

public class GameData : MonoBehaviour {

	//玩家存档
	public MangoHeroPreference mangoHeroPrefer = new MangoHeroPreference();

	//背景音乐
	public AudioSource backgroundMusic;
	public AudioClip menuMusic;
	public AudioClip fightMusic;

	//当前选择的关卡
	public string _currentLevel = "grassland";
	public int _currentDifficult = 1;
	public int _currentUsedDifficult = 1;
	public int _currentSmallGame = 1;
	public int _currentUsedSmallGame = 1;

	//出战的英雄与道具
	public string[] _inGameHeros = new string[]{"fighter", "None", "None"};
	public string[] _inGameProps = new string[]{"None", "None", "None"};

	public bool _soundState = true;
	public bool _isPause = false;

	//芒果树: 成熟间隔(小时) 与 收获数量
	public int _grasslandGiftLag = 4;
	public int _grasslandGiftCounts = 300;
	public int _glacierGiftLag = 8;
	public int _glacierGiftCounts = 600;
	public int _forestGiftLag = 12;
	public int _forestGiftCounts = 900;

	/// <summary>
	/// A static initializer runs once, when the class is first used, so this is a snapshot taken
	/// then rather than a live reading.
	/// </summary>
	public static bool isNetConnected = System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();

	public event EventHandler MangoChanged;

	public int mangoCount
	{
		get
		{
			return mangoHeroPrefer.mango;
		}
		set
		{
			mangoHeroPrefer.mango = value;
			mangoHeroPrefer.StoreMangos();
			if (MangoChanged != null)
			{
				MangoChanged();
			}
		}
	}

	void Awake()
	{
		if (mangoHeroPrefer.isFirstRun())
		{
			mangoHeroPrefer.CreatNewPreference();
		}
		else
		{
			mangoHeroPrefer.RefreshAll();
		}
		_soundState = GetSoundState();
		RefreshMusicMute();
	}

	void Start()
	{
		SetBackgroundMusicByMenu();
	}

	public static System.DateTime currentTime()
	{
		return System.DateTime.Now;
	}

	#region 音效与音乐开关
	public bool GetSoundState()
	{
		// With no saved key the switch counts as on; after that, only a stored 1 keeps it on.
		return !PlayerPrefs.HasKey("SoundState") || PlayerPrefs.GetInt("SoundState") == 1;
	}

	public bool GetMusicState()
	{
		return !PlayerPrefs.HasKey("MusicState") || PlayerPrefs.GetInt("MusicState") == 1;
	}

	public void SwitchSoundState()
	{
		// Flips the saved value rather than the _soundState field, so the field and PlayerPrefs
		// agree after the call.
		_soundState = !GetSoundState();
		PlayerPrefs.SetInt("SoundState", _soundState ? 1 : 0);
		PlayerPrefs.Save();
	}

	public void SwitchMusicState()
	{
		PlayerPrefs.SetInt("MusicState", GetMusicState() ? 0 : 1);
		PlayerPrefs.Save();
		RefreshMusicMute();
	}

	void RefreshMusicMute()
	{
		if (backgroundMusic != null)
		{
			backgroundMusic.mute = !GetMusicState();
		}
	}
	#endregion

	#region 背景音乐
	public void SetBackgroundMusicByMenu()
	{
		PlayBackgroundMusic(menuMusic);
	}

	public void SetBackgroundMusicByFight()
	{
		PlayBackgroundMusic(fightMusic);
	}

	void PlayBackgroundMusic(AudioClip clip)
	{
		if (backgroundMusic == null || clip == null)
		{
			return;
		}
		// Asking again for the clip that is already playing leaves it running instead of
		// restarting it from the beginning.
		if (backgroundMusic.clip == clip && backgroundMusic.isPlaying)
		{
			return;
		}
		backgroundMusic.Stop();
		backgroundMusic.clip = clip;
		backgroundMusic.loop = true;
		// Mute is set from the music switch before Play, so a switched-off track starts silent,
		// and a later SwitchMusicState can unmute it.
		RefreshMusicMute();
		backgroundMusic.Play();
	}
	#endregion
}
