/*
 * Runs one level's mango tree on the map: it counts down to the level's next gift time, shows the
 * tree and its mango objects once that time has passed, and pays out the gift as an animation.
 * OnEnable reads the next gift time and whether the level is available from the shared player
 * data, and Update rewrites the tree label every frame while the level is available. OnGetMangos
 * stores a new gift time, then starts a repeating ShowAddMango that adds the gift over 30 ticks,
 * launches the mango objects and finally saves the count.
 */
using UnityEngine;
using System;

public class ActiveMangoReward : MonoBehaviour {
	//On the internal Object Script for Level name. This enum is just for inspector being easy when edit
	public SelectedLevelName _selectLevelName;
	public GameObject controlGetTreeObj;
	public AudioClip addMangoSound;
	public ParticleSystem addMangoOverEffect;
	public UILabel treeInfoLabel;
	public UILabel mangoCountLabel;
	public bool isRunMango;

	public GameData usedGameData;
	public MangoMoveToCounter[] mangos;

	private bool isNetConnected; 
	private bool isTreeCanGetting;
	private bool isLevelAvailable;

	private string _thisLevelName;
	private DateTime gettingNeedsTime = new DateTime();
	private TimeSpan _timeSpan = new TimeSpan();
	private double levelGiftLag;
	private int levelGiftCounts;
	private int addMangoTimes;
	public enum SelectedLevelName{
		grassland,
		glacier,
		forest
	}
	void Awake(){
		isRunMango = false;
		isTreeCanGetting = false;
		gettingNeedsTime = DateTime.SpecifyKind(gettingNeedsTime, DateTimeKind.Utc);
		// Awake runs before OnEnable, so the gift lag, gift count and the level key used for every
		// mangoHeroPrefer lookup are set before they are read. In the default case they stay
		// unset.
		switch (_selectLevelName) {
			case SelectedLevelName.grassland:
				levelGiftLag = usedGameData._grasslandGiftLag;
				levelGiftCounts = usedGameData._grasslandGiftCounts;
				_thisLevelName = "grassland";
				break;
			case SelectedLevelName.glacier:
				levelGiftLag = usedGameData._glacierGiftLag;
				levelGiftCounts = usedGameData._glacierGiftCounts;
				_thisLevelName = "glacier";
				break;
			case SelectedLevelName.forest:
				levelGiftLag = usedGameData._forestGiftLag;
				levelGiftCounts = usedGameData._forestGiftCounts;
				_thisLevelName = "forest";
				break;
			default:
				Debug.Log("Error please setup Level Name!!!!");
				break;		
		}
	}
	void Update () {
		//This if -- else always be run to judge net state until the main memu's hide.

		if (isLevelAvailable) {
			if(GameData.isNetConnected){
				// While the tree is ripe, this branch turns the tree and mangos back on every
				// frame.
				if(DateTime.Compare(GameData.currentTime(),usedGameData.mangoHeroPrefer.GetNextLevelGiftTime(_thisLevelName)) > 0){
					isTreeCanGetting = true;
					treeInfoLabel.text = "你可以收获" + levelGiftCounts.ToString() + "芒果啦!";
					controlGetTreeObj.SetActive(true);
					foreach (MangoMoveToCounter mango in mangos) {
						mango.gameObject.SetActive( true );
					}
				} else {
					// The countdown uses gettingNeedsTime as cached by OnEnable or OnGetMangos.
					// For 1h 0m 5s left it shows "1小时0分5秒", and for 5s left only "5秒". Minutes are
					// shown whenever hours are, even when they are zero.
					_timeSpan = gettingNeedsTime.Subtract(GameData.currentTime());
					string hourString = _timeSpan.Hours > 0 ? _timeSpan.Hours.ToString() + "小时" : string.Empty;
					string minuteString = (_timeSpan.Minutes > 0 || _timeSpan.Hours > 0) ? _timeSpan.Minutes.ToString()+"分" : string.Empty;
					string secondString = _timeSpan.Seconds.ToString()+"秒";
					treeInfoLabel.text = "距离芒果成熟" + hourString + minuteString + secondString;
					controlGetTreeObj.SetActive(false);
				}
			}else{
				treeInfoLabel.text = "断网状态无法采摘芒果！";
			}
		}
	}
	public void OnEnable(){
		//Re-show mango count, when this gameObject enable.
		ShowMangoCountLabel();

		//Check is need to show get mangos tree and update next getting time
		gettingNeedsTime = usedGameData.mangoHeroPrefer.GetNextLevelGiftTime(_thisLevelName);
		if(DateTime.Compare(GameData.currentTime(),usedGameData.mangoHeroPrefer.GetNextLevelGiftTime(_thisLevelName)) > 0){
			isTreeCanGetting = true;
		}

		//Check is the level in this gameObject is available
		isLevelAvailable = usedGameData.mangoHeroPrefer.GetLevelIsAvailable(_thisLevelName);
		if(isLevelAvailable && isTreeCanGetting){
			controlGetTreeObj.SetActive(true);
			foreach (MangoMoveToCounter mango in mangos) {
				mango.gameObject.SetActive( true );
			}
		}else{
			controlGetTreeObj.SetActive(false);
		}

	}
	private void RunMango(){
		isRunMango = true;
	}
	private void OnGetMangos(){
		//Reset next getting time.
		DateTime nextGettingTime = GameData.currentTime().AddHours(levelGiftLag);
		// The time is written with the invariant culture, so the stored text does not depend on
		// the device locale.
		usedGameData.mangoHeroPrefer.SetLevelGiftTime(_thisLevelName,nextGettingTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
		usedGameData.mangoHeroPrefer.StoreLevels();
		// The time is read back so that Update counts down to the new target.
		gettingNeedsTime = usedGameData.mangoHeroPrefer.GetNextLevelGiftTime(_thisLevelName);

		addMangoTimes = 0;
		treeInfoLabel.enabled = false;
		if(usedGameData._soundState){
			NGUITools.PlaySound(addMangoSound);
		}
		// Gives 30 ticks at 0.07s each, about 2.1 seconds, before ShowAddMango cancels itself.
		InvokeRepeating("ShowAddMango",0f,0.07f);
		//Store reward info to TalkingData
		TDGAVirtualCurrency.OnReward( levelGiftCounts, "MangoTree" );
	}
	
	private void ShowAddMango(){
		// Integer division spreads the gift so the 30 increments add up to exactly
		// levelGiftCounts. With 10 mangos, tick 0 adds 10*1/30-0=0 and tick 2 adds
		// 10*3/30-10*2/30=1. After 30 ticks the total is 10*30/30=10.
		usedGameData.mangoHeroPrefer.mango += levelGiftCounts * (addMangoTimes + 1) / 30 - levelGiftCounts * addMangoTimes / 30;
		ShowMangoCountLabel();
		addMangoTimes ++;
		if(addMangoTimes % 2 == 0){
			if(addMangoTimes == 30){
				ShowParticle();
			}
			// Every fourth tick up to 28 launches one mango: tick 4 launches index 0 and tick 28
			// launches index 6. So mangos needs at least seven entries.
			if(addMangoTimes % 4 == 0 && addMangoTimes < 29){
				mangos[addMangoTimes/4-1].StartMove();
			}
		}
		// After the 30th tick the mango total is saved and the tree is hidden until its next gift
		// time.
		if(addMangoTimes >=30){
			controlGetTreeObj.SetActive(false);
			isTreeCanGetting = false;
			usedGameData.mangoHeroPrefer.StoreMangos();
			treeInfoLabel.enabled = true;
			CancelInvoke("ShowAddMango");
		}
	}

	private void ShowParticle(){
		addMangoOverEffect.gameObject.SetActive(true);
		addMangoOverEffect.Play();
		// The finish effect is turned off again after 1.5 seconds.
		Invoke("HideParticle",1.5f);
	}
	private void HideParticle(){
		addMangoOverEffect.gameObject.SetActive(false);
	}
	private void ShowMangoCountLabel(){
		mangoCountLabel.text = usedGameData.mangoHeroPrefer.mango.ToString();
	}
}
