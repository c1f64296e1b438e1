/*
 * Runs one stage of play as a single Unity MonoBehaviour: it loads the stage, wave and character
 * tables, spends and earns the mango currency, places heroes into a 7 by 5 grid, sends enemy waves
 * along paths, and settles the result with rewards and saved progress. Control starts in
 * ProgressStart, which loads data and calls InitializeValue before the first DispatchBoss. After
 * that, Update counts down to each next wave through SentMango and, once every wave is out and no
 * enemy remains, opens the reward box. The grid is kept twice, as GameObjects in inSceneHeroArray
 * and as types in OnPlayPosArray, and the placement and removal methods update both together. Many
 * steps are chained by name through Invoke, InvokeRepeating and CancelInvoke, so renaming a method
 * breaks its timers, and ResetGame cancels every pending call before rebuilding the stage. Prop
 * effects such as ice, lightning, quake and the bellow are broadcast through the public events
 * declared here.
 */
using System.Collections.Generic;
using UnityEngine;

public delegate void NewStageEventHandler();

public class OnPlayData : MonoBehaviour {

	//----------------------仓库变量----------------
	public GameData usedGameData;
	//----------------------参数接口----------------
	public SelectLevelDisplayControl showLevel;
	public UILabel showMangoCountLabel;				//显示场景芒果数量的框
	public UIFilledSprite showNextSentTimeSprite;	//显示下波敌人的进度条组件
	/// <summary>
	/// Hero selection slots in the scene; their selected flag and cost drive both SetHeroSelect and
	/// RefreshHeorSlot.
	/// </summary>
	public OnPlayHreoSelectSlot[] SceneHeroSlots;	//选择英雄列表
	/// <summary>
	/// Highlight for the selected slot; the methods here only ever deactivate it, when the selected
	/// hero costs more than the mangoes on hand.
	/// </summary>
	public GameObject _setectSlotLight;				//计算可以使用的英雄
	public UILabel oddBossAndBossWaveDiaplay;
	public UILabel difficultAndLevelDiplay;
	/// <summary>
	/// Heroes placed on a cell with an even y index are reparented under this transform in
	/// AcceptCreatHeroInArry.
	/// </summary>
	public Transform NearCamerTransform;				//近摄影机
	public TouchboardScript touchBoard;
	public NewUserModeShow newUserModelShow;

	//---------------------生成池 赋值接口--------------------------------
	public GameObject HudDisplayObj;

	/// <summary>
	/// Heroes, enemies and effects come from GetObject and go back through DelObject or
	/// DelAllObject; ResetGame empties every pool here except bigBossSkillEffectPool.
	/// </summary>
	public GameObjectPool fighterPool;
	public GameObjectPool rabbiPool;
	public GameObjectPool blackCoatPool;
	public GameObjectPool explode;
	public GameObjectPool normalBoss;
	public GameObjectPool bigBoss;
	public GameObjectPool heroDeadPool;
	public GameObjectPool icePool;
	public GameObjectPool lightingPool;
	public GameObjectPool quakePool;
	public GameObjectPool bellowPool;
	public GameObjectPool secretPool;
	public GameObjectPool shovelEffectPool;
	/// <summary>
	/// Filled only for stages whose number modulo 20 is 15 or 0, and destroyed in LevelEnd.
	/// </summary>
	public GameObjectPool bigBossSkillEffectPool;
	public GameObjectPool barrierFireEffectPool;

	public GameObject set2xButton;							//2倍按钮
	public GameObject setPauseButton;						//暂停按钮
	public TweenPosition PausePanelTween;					//控制暂停面板的组件
	public TweenScale PausePanelButtonTween1;				//控制暂停面板的按键组件
	public TweenScale PausePanelButtonTween2;				//控制暂停面板的按键组件

	public SummaryDisplayPanel summaryDisplay;				//结算盘面
	public LightMangoBox mangoBox;
	public BigBossEnter bigBossEnterEffect;
	public StoryBoard storyBoard;
	public TalkContent talkContent;
	public SnowScript snowScript;
	public AudioClip iceBrokenSound;
	public LightingScript lightingScript;
	public AudioClip lightingDownSound;
	public QuakeScript quakeScript;
	public AudioClip quakeDownSound;
	/// <summary>
	/// Prop buttons, each refreshed by RefreshPropButtons after a prop is unlocked into a free
	/// slot.
	/// </summary>
	public PropFunction[] props;
	//-------------------音频组件----------------
	public ManagerMem mem;					//采用内存调度类
	public AudioClip levelUp;				//英雄升级音效
	public AudioClip cureHero;				//删除英雄音效
	public AudioClip placeHero;				//放置英雄音效
	public AudioClip lightBoxAudio;			//芒果宝箱打开音效
	public AudioClip stoneBreak;			//大boss爆炸音效
	public AudioClip bigBossDead;			//大boss死亡音效
	public AudioClip sendFire;				//发动铲子音效
	public AudioClip heroAttack;			//用户单位攻击音效
	public AudioClip bigBossAttack;			//大boss攻击音效
	public AudioClip normalBossAttack;		//一般boss攻击音效
	public AudioClip secretSound;			//神秘英雄出现
	public AudioClip boss104SkillSound;
	public AudioClip boss102SkillSound;
	public EscapeSet escapeSetToMenu;

	//-------------------XML文件读取-----------------
	[SerializeField]
	[HideInInspector] public bool isXmlReaded = false;
	private bool isBossStreamEmpty = false;
	[SerializeField] [HideInInspector]
	public List<StageData> stageData = new List<StageData>();

	[SerializeField] [HideInInspector]
	public List<WaveData> waveData = new List<WaveData>();

	[SerializeField] [HideInInspector]
	public List<CharacterData> fightData = new List<CharacterData>();

	[SerializeField] [HideInInspector]
	public List<CharacterData> msData = new List<CharacterData>();
	[SerializeField] [HideInInspector]
	public List<CharacterData> fsData = new List<CharacterData>();

	[SerializeField] [HideInInspector]
	public List<CharacterData> normalBossData = new List<CharacterData>();

	[SerializeField] [HideInInspector]
	public List<CharacterData> bigBossData = new List<CharacterData>();

	//现在的levelNumber在条件判断中 改为与stage完全统一，从0开始的数字
	[HideInInspector] public int currentLevelNumber;
	/// <summary>
	/// Stage number as stored in the game data; it runs past 20 on higher difficulties, which is
	/// why RefreshHudDisplay subtracts (currentDifficult - 1) * 20 before showing it.
	/// </summary>
	[HideInInspector] public int currentSmallLevelNumber;
	[HideInInspector] public int currentDifficult;
	[HideInInspector] public StageData currentStageData;
	/// <summary>
	/// Set equal to currentSmallLevelNumber in InitializeValue; used for the stageData index, the
	/// unlocked-level check and the reward cases in Update.
	/// </summary>
	public int currentLevelSerial;
	//RateForAttack 和RateForBlood 替代原来正常情况下的1，作为计算攻击与血量的基本值
	//游戏进行过程中就不会发生改变了
	[HideInInspector] public float RateForAttack;
	/// <summary>
	/// Multipliers set once per stage by CalculateDifficultRate from the area and difficulty.
	/// </summary>
	[HideInInspector] public float RateForBlood;

	/// <summary>
	/// Heroes currently on the grid: raised in AcceptCreatHeroInArry, lowered in RemoveHero, and
	/// polled by the tutorial steps.
	/// </summary>
	[HideInInspector] public int heroCount;
	/// <summary>
	/// Live enemies; this file only resets it to 0, and Update reads 0 as every enemy beaten once
	/// all waves are out.
	/// </summary>
	public int bossCount;

	[HideInInspector] public int allHeroCount;								//当前关卡放置的英雄数量
	[HideInInspector] public int allBossCount;								//本关卡总敌兵数量

	[HideInInspector] public int killedBossCount;	//被英雄击败敌兵数量
	[HideInInspector] public int killedHeroCount;	//被敌兵击败英雄数量
	[HideInInspector] public bool isRunning = false;			//目前游戏是否正在进行
	[HideInInspector] public bool is2xSpeed = false;
	/// <summary>
	/// 2 while the bellow prop is active (from BellowRun to BellowOff), otherwise 1; heroes placed
	/// while it is 2 get SetBellow.
	/// </summary>
	[HideInInspector] public int herAttackSpeedRata = 1;	//英雄的攻击速度修正, 默认值1， 大角号鼓舞的时候提升至2

	//更改行为
	private int nextWave = 0;					//用作指定生成第几波的Boss
	/// <summary>
	/// Time.time at stage start; LevelEnd subtracts it from levelEndTime to get the summary's
	/// duration.
	/// </summary>
	private float levelStartTime;				//当前关卡计时器
	private float levelEndTime;

	/// <summary>
	/// Backing field for useableMango; InitializeValue sets the stock to 0 through the property, so
	/// the starting amount comes from the first wave's money.
	/// </summary>
	private int _useableMango = 5;			//游戏开始时所初始的芒果数目
	/// <summary>
	/// The setter refreshes the mango label and hero slots on every change, so stock changes should
	/// go through the property rather than the field.
	/// </summary>
	public int useableMango {
		get { return _useableMango; }
		set {
			_useableMango = value;
			RefreshHeorSlot();
		}
	}
	/// <summary>
	/// Hero type chosen in the slot bar; it decides which pool, cost and grid type the placement
	/// and removal methods use.
	/// </summary>
	public HeroSelect_HeroSlot.heroSlotState selectHero = HeroSelect_HeroSlot.heroSlotState.BLANK;//当前选择的英雄
	[HideInInspector] private GameObject deadEffectObj;
	private Queue<GameObject> deadEffectObjs = new Queue<GameObject>();	//等待回收的死亡特效，按先后顺序
	//--------------------------英雄库存芒果数量计算-----------
	public bool isCoastHero {
		get {
			switch (selectHero) {
				case HeroSelect_HeroSlot.heroSlotState.FIGHTER:
					_needCoast = fighterCoast;
					break;
				case HeroSelect_HeroSlot.heroSlotState.RABBI:
					_needCoast = rabbiCoast;
					break;
				case HeroSelect_HeroSlot.heroSlotState.BLACKCOAT:
					_needCoast = blackcoatCoast;
					break;
			}
			if (useableMango >= _needCoast) {
				return true;
			} else {
				return false;
			}
		}
		set {
			_isCoastHero = value;
		}
	}
	private bool _isCoastHero;
	/// <summary>
	/// Cost of the last hero checked; AcceptCreatHeroInArry subtracts it from useableMango after
	/// placing.
	/// </summary>
	private int _needCoast;
	private readonly int fighterCoast = 5;
	private readonly int rabbiCoast = 10;
	private readonly int blackcoatCoast = 5;
	//-----------------------阵法系统----------------
	public PosArray OnPlayPosArray = new PosArray();		//游戏场景作战空间
	public PosArray OnPlayBarrierArray = new PosArray();	//刀山信息数组
	//行	0~6		*7行
	//列	0~4		*5列
	public GameObject[,] inSceneHeroArray = new GameObject[7, 5];

	//----------特殊功能系统
	private float oddTime = 0;
	/// <summary>
	/// Length of the current wave interval, used to draw the countdown bar.
	/// </summary>
	private float sentMangoInterval;
	/// <summary>
	/// Level and entry path of the most recent big boss, read when DispatchBigBoss runs 5 s later.
	/// </summary>
	private int bigBossLevel = 0;
	private int bigBossEnterPos = 0;
	private bool isStageHasBoss = true;
	public int usedMangoCount;
	public int awardsMangoCount;
	/// <summary>
	/// True when this stage serial is at or beyond the unlocked level count, meaning it has not
	/// been cleared before; it selects the one-time rewards and the larger mango award.
	/// </summary>
	private bool isFirstWin = false;
	private int _defaultHeroLevel = 1;
	/// <summary>
	/// Level given to newly created heroes; the setter fires defaultHeroLevelChange only when the
	/// value actually changes.
	/// </summary>
	public int defaultHeroLevel {
		get { return _defaultHeroLevel; }
		set {
			if (value != _defaultHeroLevel) {
				_defaultHeroLevel = value;
				if (defaultHeroLevelChange != null) {
					defaultHeroLevelChange();
				}
			}
		}
	}

	/// <summary>
	/// NewStage, EdnStage and HeroAddIn are invoked directly and need a subscriber; the other
	/// events raised here are checked for null first.
	/// </summary>
	public event NewStageEventHandler NewStage;
	public event NewStageEventHandler EdnStage;
	public event NewStageEventHandler AniSeqRefresh;
	public event NewStageEventHandler defaultHeroLevelChange;
	public event NewStageEventHandler IceBoss;
	public event NewStageEventHandler IceBrokenBoss;
	public event NewStageEventHandler LightingBoss;
	public event NewStageEventHandler QuakeBoss;
	public event NewStageEventHandler BellowHero;
	public event NewStageEventHandler BellowEnd;
	public event NewStageEventHandler HeroAddIn;
	public event NewStageEventHandler DetectHero;

	/// <summary>
	/// Landing point of the latest secret hero, read by both delayed ShowSecretEffect calls.
	/// </summary>
	private Vector3 tmpHeroPosition;
	[HideInInspector] public bool isNewUserState;
	/// <summary>
	/// Hero count the current tutorial step waits for.
	/// </summary>
	private int needHeroCount;
	/// <summary>
	/// Area keys indexed by currentLevelNumber - 1; the order matches the 1, 2, 3 mapping in
	/// InitializeValue.
	/// </summary>
	private string[] levelStringName = new string[]{"grassland", "glacier", "forest"};

	//----------初始化流程
	private void InitializeValue () {
		// Resets all per-stage state from usedGameData and picks the stage record; called by
		// FirstRun and by every ResetGame. An unknown area key leaves currentLevelNumber at its
		// previous value.
		switch (usedGameData._currentLevel) {
			case "grassland":
				currentLevelNumber = 1;
				break;
			case "glacier":
				currentLevelNumber = 2;
				break;
			case "forest":
				currentLevelNumber = 3;
				break;
		}
		currentSmallLevelNumber = usedGameData._currentUsedSmallGame;
		currentDifficult = usedGameData._currentUsedDifficult;
		currentLevelSerial = currentSmallLevelNumber;
		// Example: with 5 stages unlocked, stage 5 is a first win (5 < 5 fails) and stage 3 is
		// not.
		if (currentLevelSerial < usedGameData.mangoHeroPrefer.GetAvailableLevels(usedGameData._currentLevel)) {
			isFirstWin = false;
		} else {
			isFirstWin = true;
		}

		OnPlayPosArray.ClearArray();
		OnPlayBarrierArray.ClearArray();

		nextWave = 0;
		useableMango = 0;			//游戏开始时所初始的芒果数目
		usedMangoCount = 0;

		killedBossCount = 0;
		killedHeroCount = 0;

		heroCount = 0;							//当前有效英雄数量
		bossCount = 0;

		allHeroCount = 0;
		allBossCount = 0;

		levelStartTime = Time.time;

		isRunning = false;						//游戏开始时不运行
		isNewUserState = false;
		newUserModelShow.CloseShow();

		bigBossLevel = 0;
		bigBossEnterPos = 0;

		herAttackSpeedRata = 1;					//本数值如果改变，原英雄吹号角恢复速度的时间方法，可能出现问题。

		// The 2x button gets an OnClick message whenever double speed is still on from the
		// previous stage.
		if (is2xSpeed) {
			set2xButton.SendMessage("OnClick");	//初始两倍速设置
		}

		// CalculateDifficultRate must follow the area and difficulty assignments above. The stage
		// index that follows reduces the serial to 1..20 within its difficulty and adds 20 per
		// area: area 2, difficulty 2, serial 23 gives 23 - 20 - 1 + 20 = 22.
		CalculateDifficultRate();
		//生成本关的数据记录
		currentStageData = stageData[currentLevelSerial - (usedGameData._currentUsedDifficult - 1) * 20 - 1 + (currentLevelNumber - 1) * 20];

		// Stage numbers 15, 20, 35, 40, 55 and 60 pass this; an already initialised pool is
		// emptied, otherwise it is given 20 objects and started.
		if ( (usedGameData._currentUsedSmallGame % 20 == 15) || (usedGameData._currentUsedSmallGame % 20 == 0) ) {
			if (bigBossSkillEffectPool.isInital) {
			bigBossSkillEffectPool.DelAllObject();
			} else {
			bigBossSkillEffectPool.ObjectCount = 20;
			bigBossSkillEffectPool.Start();
			}
		}
		// Raised last, so subscribers see the new stage data and the reset counters.
		NewStage();
	}

	/// <summary>
	/// FirstRun loads data and resets state, DispatchBoss sends the first wave at once, and
	/// detection pulses start 5 s later and repeat every 2 s; the IsInvoking check keeps a second
	/// repeat from stacking.
	/// </summary>
	private void ProgressStart () {
		FirstRun();
		DispatchBoss();
		if (!IsInvoking ("BossDetectHero")) {
			InvokeRepeating("BossDetectHero", 5, 2);
		}
		escapeSetToMenu.SetMethod();
	}

	/// <summary>
	/// Grids and tables are prepared before InitializeValue, which indexes stageData; on a first
	/// run stageData would otherwise still be empty.
	/// </summary>
	private void FirstRun () {
		OnPlayPosArray.Prepare();
		OnPlayBarrierArray.Prepare();
		ReadXMLDataFile();
		mem.MenuPicsUnload();
		mem.PlayPicsLoad();

		InitializeValue();
		isRunning = true;
		oddTime = 0;

		PausePanelTween.Play(false);	//默认是彻底隐藏
		PausePanelTween.enabled = false;

		//读取已经选择的英雄
		foreach (OnPlayHreoSelectSlot s in SceneHeroSlots) {
			s.OnEnable();
		}
		// Preselects the first entry in the chosen hero list that is not None; if all are None, or
		// that entry is not a known hero, BLANK is selected.
		HeroSelect_HeroSlot.heroSlotState selSlot = HeroSelect_HeroSlot.heroSlotState.BLANK;
		foreach (string h in usedGameData._inGameHeros) {
			if (h != "None") {
				switch (h) {
					case "fighter":
						selSlot = HeroSelect_HeroSlot.heroSlotState.FIGHTER;
						break;
					case "rabbi":
						selSlot = HeroSelect_HeroSlot.heroSlotState.RABBI;
						break;
					case "blackcoat":
						selSlot = HeroSelect_HeroSlot.heroSlotState.BLACKCOAT;
						break;
				}
				break;
			}
		}
		SetHeroSelect(selSlot);

		usedGameData.SetBackgroundMusicByFight();
	}

	/// <summary>
	/// Each frame while data is loaded and the stage runs: count down to the next wave, or, once
	/// every wave is sent, no enemy remains and no big boss is pending, stop the run and open the
	/// reward box. isRunning is cleared first, so the reward runs once.
	/// </summary>
	private void Update () {
		if (isXmlReaded && isRunning) {
			if (currentStageData.wave.Count > nextWave) {
				SentMango();
			} else {
				// The IsInvoking test keeps a big boss that is still on its 5 s delay from
				// counting as a win.
				if (bossCount == 0 && !IsInvoking("DispatchBigBoss")) {
					isRunning = false;
					if (usedGameData.mangoHeroPrefer.isNewUser) {
						usedGameData.mangoHeroPrefer.isNewUser = false;
					}
					//显式非阻碍性奖励体系
					PlaySound(lightBoxAudio);
					// One-time unlocks keyed by area and stage serial; each case grants its reward
					// only if the saved profile lacks it and otherwise opens a plain box.
					if (isFirstWin) {
						switch (currentLevelNumber) {
							case 1:
								switch  (currentLevelSerial) {
									case 1:
										//------升级坦克 lv2
										if (usedGameData.mangoHeroPrefer.GetHeroMaxLevel("fighter") < 2) {
											// Only some cases set afterRunMethod to GoOn; the rest
											// keep whatever value the box already holds, which
											// GoOn sets back to LevelEndDelay.
											mangoBox.afterRunMethod = "GoOn";
											mangoBox.OpenHeroLevel(-1500, -200, "tank2", 2);
											usedGameData.mangoHeroPrefer.SetHeroMaxLevel("fighter", 2);
											usedGameData.mangoHeroPrefer.StoreSingleHero("fighter");
										} else {
											mangoBox.OpenBox(-1500, -200, 0);
										}
										break;
									case 2:
										//---------升级坦克 lv3
										if (usedGameData.mangoHeroPrefer.GetHeroMaxLevel("fighter") < 3) {
											mangoBox.afterRunMethod = "GoOn";
											mangoBox.OpenHeroLevel(-1500, -200, "tank3", 3);
											usedGameData.mangoHeroPrefer.SetHeroMaxLevel("fighter", 3);
											usedGameData.mangoHeroPrefer.StoreSingleHero("fighter");
										} else {
											mangoBox.OpenBox(-1500, -200, 0);
										}
										break;
									case 3:
										//升级坦克lv4
										if (usedGameData.mangoHeroPrefer.GetHeroMaxLevel("fighter") < 4) {
											mangoBox.afterRunMethod = "GoOn";
											mangoBox.OpenHeroLevel(-1500, -200, "tank4", 4);
											usedGameData.mangoHeroPrefer.SetHeroMaxLevel("fighter", 4);
											usedGameData.mangoHeroPrefer.StoreSingleHero("fighter");
										} else {
											mangoBox.OpenBox(-1500, -200, 0);
										}
										break;
									case 4:
										//开启闪电
										if (!usedGameData.mangoHeroPrefer.GetPropsIsAvailable("lighting")) {
											mangoBox.afterRunMethod = "GoOn";
											mangoBox.OpenProp(-1500, -200, "common_btn_lightning1");
											usedGameData.mangoHeroPrefer.SetPropsIsAvailable("lighting", true);
											usedGameData.mangoHeroPrefer.SetPropsCounts("lighting", 1);
											usedGameData.mangoHeroPrefer.StoreSingleProp("lighting");
											//添加道具按钮开始
											usedGameData._inGameProps[0] = "lighting";
											RefreshPropButtons();
											//添加道具按钮结束
										} else {
											mangoBox.OpenBox(-1500, -200, 0);
										}
										break;
									case 5:
										//开启大赫兰道
										if (!usedGameData.mangoHeroPrefer.GetHeroAvailable("rabbi")) {
											mangoBox.afterRunMethod = "GoOn";
											mangoBox.OpenHeroLevel(-1500, -200, "fs1", 1);
											usedGameData.mangoHeroPrefer.SetHeroAvailable("rabbi", true);
											usedGameData.mangoHeroPrefer.SetHeroMaxLevel("rabbi", 1);
											usedGameData.mangoHeroPrefer.StoreSingleHero("rabbi");
											//添加常备英雄开始
											for (int rabbiSeri = 0; rabbiSeri < 3; rabbiSeri++) {
												if (usedGameData._inGameHeros[rabbiSeri] == "None") {
													usedGameData._inGameHeros[rabbiSeri] = "rabbi";
													break;
												}
											}
											HeroAddIn();
											//添加常备英雄结束
										} else {
											mangoBox.OpenBox(-1500, -200, 0);
										}
										break;
									case 6:
										//大赫兰道升级 lv2
										if (usedGameData.mangoHeroPrefer.GetHeroMaxLevel("rabbi") < 2) {
											mangoBox.OpenHeroLevel(-1500, -200, "fs2", 2);
											usedGameData.mangoHeroPrefer.SetHeroMaxLevel("rabbi", 2);
											usedGameData.mangoHeroPrefer.StoreSingleHero("rabbi");
										} else {
											mangoBox.OpenBox(-1500, -200, 0);
										}
										break;
									case 7:
										if (usedGameData.mangoHeroPrefer.GetHeroMaxLevel("rabbi") < 3) {
											mangoBox.OpenHeroLevel(-1500, -200, "fs3", 3);
											usedGameData.mangoHeroPrefer.SetHeroMaxLevel("rabbi", 3);
											usedGameData.mangoHeroPrefer.StoreSingleHero("rabbi");
										} else {
											mangoBox.OpenBox(-1500, -200, 0);
										}
										break;
									case 8:
										if (usedGameData.mangoHeroPrefer.GetHeroMaxLevel("fighter") < 5) {
											mangoBox.OpenHeroLevel(-1500, -200, "tank5", 5);
											usedGameData.mangoHeroPrefer.SetHeroMaxLevel("fighter", 5);
											usedGameData.mangoHeroPrefer.StoreSingleHero("fighter");
										} else {
											mangoBox.OpenBox(-1500, -200, 0);
										}
										break;
									case 9:
										//开启铲子
										if (!usedGameData.mangoHeroPrefer.GetPropsIsAvailable("shovel")) {
											mangoBox.OpenProp(-1500, -200, "common_btn_clear1");
											usedGameData.mangoHeroPrefer.SetPropsIsAvailable("shovel", true);
											usedGameData.mangoHeroPrefer.SetPropsCounts("shovel", 1);
											usedGameData.mangoHeroPrefer.StoreSingleProp("shovel");
											//添加道具按钮开始
											for (int propSeri = 0; propSeri < 3; propSeri++) {
												if (usedGameData._inGameProps[propSeri] == "None") {
													usedGameData._inGameProps[propSeri] = "shovel";
													RefreshPropButtons();
													break;
												}
											}
											//添加道具按钮结束
										} else {
											mangoBox.OpenBox(-1500, -200, 0);
										}
										break;
									case 14:
										//开启雪花
										if (!usedGameData.mangoHeroPrefer.GetPropsIsAvailable("snow")) {
											mangoBox.OpenProp(-1500, -200, "common_btn_blizzard1");
											usedGameData.mangoHeroPrefer.SetPropsIsAvailable("snow", true);
											usedGameData.mangoHeroPrefer.SetPropsCounts("snow", 1);
											usedGameData.mangoHeroPrefer.StoreSingleProp("snow");
											//添加道具按钮开始
											for (int propSeri = 0; propSeri < 3; propSeri++) {
												if (usedGameData._inGameProps[propSeri] == "None") {
													usedGameData._inGameProps[propSeri] = "snow";
													RefreshPropButtons();
													break;
												}
											}
											//添加道具按钮结束
										} else {
											mangoBox.OpenBox(-1500, -200, 0);
										}
										break;
									case 15:
										if (usedGameData.mangoHeroPrefer.GetHeroMaxLevel("fighter") < 6) {
											mangoBox.OpenHeroLevel(-1500, -200, "tank6", 6);
											usedGameData.mangoHeroPrefer.SetHeroMaxLevel("fighter", 6);
											usedGameData.mangoHeroPrefer.StoreSingleHero("fighter");
										} else {
											mangoBox.OpenBox(-1500, -200, 0);
										}
										break;
									default:
										mangoBox.OpenBox(-1500, -200, 0);
										break;
								}
							break;
							case 2:
								switch (currentLevelSerial) {
									case 4:
										//开启芒果雨
										if (!usedGameData.mangoHeroPrefer.GetPropsIsAvailable("mangoFall")) {
											mangoBox.OpenProp(-1500, -200, "common_btn_addmango1");
											usedGameData.mangoHeroPrefer.SetPropsIsAvailable("mangoFall", true);
											usedGameData.mangoHeroPrefer.SetPropsCounts("mangoFall", 1);
											usedGameData.mangoHeroPrefer.StoreSingleProp("mangoFall");
											//添加道具按钮开始
											for (int propSeri = 0; propSeri < 3; propSeri++) {
												if (usedGameData._inGameProps[propSeri] == "None") {
													usedGameData._inGameProps[propSeri] = "mangoFall";
													RefreshPropButtons();
													break;
												}
											}
											//添加道具按钮结束
										} else {
											mangoBox.OpenBox(-1500, -200, 0);
										}
										break;
									case 5:
										if (usedGameData.mangoHeroPrefer.GetHeroMaxLevel("rabbi") < 4) {
											mangoBox.OpenHeroLevel(-1500, -200, "fs4", 4);
											usedGameData.mangoHeroPrefer.SetHeroMaxLevel("rabbi", 4);
											usedGameData.mangoHeroPrefer.StoreSingleHero("rabbi");
										} else {
											mangoBox.OpenBox(-1500, -200, 0);
										}
										break;
									case 9:
										//开启地震
										if (!usedGameData.mangoHeroPrefer.GetPropsIsAvailable("quake")) {
											mangoBox.OpenProp(-1500, -200, "common_btn_eartquake1");
											usedGameData.mangoHeroPrefer.SetPropsIsAvailable("quake", true);
											usedGameData.mangoHeroPrefer.SetPropsCounts("quake", 1);
											usedGameData.mangoHeroPrefer.StoreSingleProp("quake");
											//添加道具按钮开始
											for (int propSeri = 0; propSeri < 3; propSeri++) {
												if (usedGameData._inGameProps[propSeri] == "None") {
													usedGameData._inGameProps[propSeri] = "quake";
													RefreshPropButtons();
													break;
												}
											}
											//添加道具按钮结束
										} else {
											mangoBox.OpenBox(-1500, -200, 0);
										}
										break;
									case 10:
										if (usedGameData.mangoHeroPrefer.GetHeroMaxLevel("rabbi") < 5) {
											mangoBox.OpenHeroLevel(-1500, -200, "fs5", 5);
											usedGameData.mangoHeroPrefer.SetHeroMaxLevel("rabbi", 5);
											usedGameData.mangoHeroPrefer.StoreSingleHero("rabbi");
										} else {
											mangoBox.OpenBox(-1500, -200, 0);
										}
										break;
									case 14:
										//开启固定点两倍
										if (!usedGameData.mangoHeroPrefer.GetPropsIsAvailable("level2")) {
											mangoBox.OpenProp(-1500, -200, "common_btn_level_up21");
											usedGameData.mangoHeroPrefer.SetPropsIsAvailable("level2", true);
											usedGameData.mangoHeroPrefer.SetPropsCounts("level2", 1);
											usedGameData.mangoHeroPrefer.StoreSingleProp("level2");
											//添加道具按钮开始
											for (int propSeri = 0; propSeri < 3; propSeri++) {
												if (usedGameData._inGameProps[propSeri] == "None") {
													usedGameData._inGameProps[propSeri] = "level2";
													RefreshPropButtons();
													break;
												}
											}
											//添加道具按钮结束
										} else {
											mangoBox.OpenBox(-1500, -200, 0);
										}
										break;
									case 15:
										if (usedGameData.mangoHeroPrefer.GetHeroMaxLevel("rabbi") < 6) {
											mangoBox.OpenHeroLevel(-1500, -200, "fs6", 6);
											usedGameData.mangoHeroPrefer.SetHeroMaxLevel("rabbi", 6);
											usedGameData.mangoHeroPrefer.StoreSingleHero("rabbi");
										} else {
											mangoBox.OpenBox(-1500, -200, 0);
										}
										break;
									default:
										mangoBox.OpenBox(-1500, -200, 0);
										break;
								}
								break;
							case 3:
								switch (currentLevelSerial) {
									case 1:
										//开启Ms 角色
										if (!usedGameData.mangoHeroPrefer.GetHeroAvailable("blackcoat")) {
											mangoBox.OpenHeroLevel(-1500, -200, "ms1", 1);
											usedGameData.mangoHeroPrefer.SetHeroAvailable("blackcoat", true);
											usedGameData.mangoHeroPrefer.SetHeroMaxLevel("blackcoat", 1);
											usedGameData.mangoHeroPrefer.StoreSingleHero("blackcoat");
											//添加常备英雄开始
											for (int ms1seri = 0; ms1seri < 3; ms1seri++) {
												if (usedGameData._inGameHeros[ms1seri] == "None") {
													usedGameData._inGameHeros[ms1seri] = "blackcoat";
													break;
												}
											}
											HeroAddIn();
											//添加常备英雄结束
										} else {
											mangoBox.OpenBox(-1500, -200, 0);
										}
										break;
									case 2:
										if (usedGameData.mangoHeroPrefer.GetHeroMaxLevel("blackcoat") < 2) {
											mangoBox.OpenHeroLevel(-1500, -200, "ms2", 2);
											usedGameData.mangoHeroPrefer.SetHeroMaxLevel("blackcoat", 2);
											usedGameData.mangoHeroPrefer.StoreSingleHero("blackcoat");
										} else {
											mangoBox.OpenBox(-1500, -200, 0);
										}
										break;
									case 3:
										if (usedGameData.mangoHeroPrefer.GetHeroMaxLevel("blackcoat") < 3) {
											mangoBox.OpenHeroLevel(-1500, -200, "ms3", 3);
											usedGameData.mangoHeroPrefer.SetHeroMaxLevel("blackcoat", 3);
											usedGameData.mangoHeroPrefer.StoreSingleHero("blackcoat");
										} else {
											mangoBox.OpenBox(-1500, -200, 0);
										}
										break;
									case 4:
										//开启神秘英雄
										if (!usedGameData.mangoHeroPrefer.GetPropsIsAvailable("secret")) {
											mangoBox.OpenProp(-1500, -200, "common_btn_lsos1");
											usedGameData.mangoHeroPrefer.SetPropsIsAvailable("secret", true);
											usedGameData.mangoHeroPrefer.SetPropsCounts("secret", 1);
											usedGameData.mangoHeroPrefer.StoreSingleProp("secret");
											//添加道具按钮开始
											for (int propSeri = 0; propSeri < 3; propSeri++) {
												if (usedGameData._inGameProps[propSeri] == "None") {
													usedGameData._inGameProps[propSeri] = "secret";
													RefreshPropButtons();
													break;
												}
											}
											//添加道具按钮结束
										} else {
											mangoBox.OpenBox(-1500, -200, 0);
										}
										break;
									case 5:
										//ms 十字架升级  lv4
										if (usedGameData.mangoHeroPrefer.GetHeroMaxLevel("blackcoat") < 4) {
											mangoBox.OpenHeroLevel(-1500, -200, "ms4", 4);
											usedGameData.mangoHeroPrefer.SetHeroMaxLevel("blackcoat", 4);
											usedGameData.mangoHeroPrefer.StoreSingleHero("blackcoat");
										} else {
											mangoBox.OpenBox(-1500, -200, 0);
										}
										break;
									case 9:
										//开启两倍效果
										if (!usedGameData.mangoHeroPrefer.GetPropsIsAvailable("level3")) {
											mangoBox.OpenProp(-1500, -200, "common_btn_level_up31");
											usedGameData.mangoHeroPrefer.SetPropsIsAvailable("level3", true);
											usedGameData.mangoHeroPrefer.SetPropsCounts("level3", 1);
											usedGameData.mangoHeroPrefer.StoreSingleProp("level3");
											//添加道具按钮开始
											for (int propSeri = 0; propSeri < 3; propSeri++) {
												if (usedGameData._inGameProps[propSeri] == "None") {
													usedGameData._inGameProps[propSeri] = "level3";
													RefreshPropButtons();
													break;
												}
											}
											//添加道具按钮结束
										} else {
											mangoBox.OpenBox(-1500, -200, 0);
										}
										break;
									case 10:
										if (usedGameData.mangoHeroPrefer.GetHeroMaxLevel("blackcoat") < 5) {
											mangoBox.OpenHeroLevel(-1500, -200, "ms5", 5);
											usedGameData.mangoHeroPrefer.SetHeroMaxLevel("blackcoat", 5);
											usedGameData.mangoHeroPrefer.StoreSingleHero("blackcoat");
										} else {
											mangoBox.OpenBox(-1500, -200, 0);
										}
										break;
									case 14:
										//开启大角号 效果
										if (!usedGameData.mangoHeroPrefer.GetPropsIsAvailable("bellow")) {
											mangoBox.OpenProp(-1500, -200, "common_btn_strenfthup1");
											usedGameData.mangoHeroPrefer.SetPropsIsAvailable("bellow", true);
											usedGameData.mangoHeroPrefer.SetPropsCounts("bellow", 1);
											usedGameData.mangoHeroPrefer.StoreSingleProp("bellow");
											//添加道具按钮开始
											for (int propSeri = 0; propSeri < 3; propSeri++) {
												if (usedGameData._inGameProps[propSeri] == "None") {
													usedGameData._inGameProps[propSeri] = "bellow";
													RefreshPropButtons();
													break;
												}
											}
											//添加道具按钮结束
										} else {
											mangoBox.OpenBox(-1500, -200, 0);
										}
										break;
									case 15:
										if (usedGameData.mangoHeroPrefer.GetHeroMaxLevel("blackcoat") < 6) {
											mangoBox.OpenHeroLevel(-1500, -200, "ms6", 6);
											usedGameData.mangoHeroPrefer.SetHeroMaxLevel("blackcoat", 6);
											usedGameData.mangoHeroPrefer.StoreSingleHero("blackcoat");
										} else {
											mangoBox.OpenBox(-1500, -200, 0);
										}
										break;
									default:
										mangoBox.OpenBox(-1500, -200, 0);
										break;
								}
								break;
						}
						//存储数据
						usedGameData.mangoHeroPrefer.StoreAll();
						PlayerPrefs.Save();
					} else {
						mangoBox.OpenBox(-1500, -200, 0);
					}
				}
			}
		}
	}

	/// <summary>
	/// Name assigned to mangoBox.afterRunMethod by GoOn; it ends the stage as a win.
	/// </summary>
	private void LevelEndDelay () {
		LevelEnd(true);
	}

	/// <summary>
	/// Only drops references; ResetGame has already returned the objects to their pools when it
	/// calls this.
	/// </summary>
	private void ClearinSceneHeroArray () {
		for (int h = 0; h <= 6; h++) {
			for (int w = 0; w <= 4; w++) {
				if (inSceneHeroArray[h, w] != null) {
					inSceneHeroArray[h, w] = null;
				}
			}
		}
	}

	/// <summary>
	/// Plays only while the sound setting is on.
	/// </summary>
	public void PlaySound (AudioClip soundClip) {
		if (usedGameData._soundState) {
			NGUITools.PlaySound(soundClip);
		}
	}

	public void PlaySound (AudioClip soundClip, float volume) {
		if (usedGameData._soundState) {
			NGUITools.PlaySound(soundClip, volume);
		}
	}

	//--------------其他功能方法--------------
	private void SentMango () {
		// oddTime counts down only while no story is open and the game is not paused; the bar
		// fills as it falls, and the next wave is sent at 0. Example: a 20 s interval with 5 s
		// left fills 1 - 5/20 = 0.75.
		if (!storyBoard.isOpened && !usedGameData._isPause) {
			oddTime -= Time.deltaTime;
		}

		showNextSentTimeSprite.fillAmount = 1f - (oddTime / sentMangoInterval);
		if (oddTime <= 0) {
			DispatchBoss();
		}
	}

	/// <summary>
	/// Marks the slot holding the given hero as selected and clears the rest; selectHero changes
	/// only when a slot matches, and the highlight is turned off when that hero costs more than the
	/// current stock.
	/// </summary>
	public void SetHeroSelect (HeroSelect_HeroSlot.heroSlotState _selectedHero) {
		bool setLightSlot = false;
		foreach (OnPlayHreoSelectSlot s in SceneHeroSlots) {
			if (s._slotHoer == _selectedHero) {
				s._isSlotSeleted = true;
				s.RefereshSlot();
				if (s._slotHeroCoast <= useableMango) {
					setLightSlot = true;
				}
				selectHero = _selectedHero;
			} else {
				s._isSlotSeleted = false;
				s.RefereshSlot();
			}
		}
		if (!setLightSlot) {
			_setectSlotLight.SetActive(false);
		}
	}
	//刷新显示可否使用的英雄
	private void RefreshHeorSlot () {
		// Runs on every useableMango change: updates the label, redraws each slot and hides the
		// highlight when the selected slot is no longer affordable.
		bool setLightSlot = false;
		showMangoCountLabel.text = useableMango.ToString();
		for (int i = 0; i < SceneHeroSlots.Length; i++) {
			SceneHeroSlots[i].RefereshSlot();
			if (SceneHeroSlots[i]._isSlotSeleted
			 && _useableMango >= SceneHeroSlots[i]._slotHeroCoast) {
				setLightSlot = true;
			}
		}

		if (!setLightSlot) {
			_setectSlotLight.SetActive(false);
		}
	}
	//在数组中创造英雄，暂时不占位
	public GameObject PreCreatHeroInArry (Vector2 _inArryPos) {
		// First half of placement: takes a hero from the pool matching selectHero and creates it
		// at the cell without marking the grid or charging mangoes. Returns null for LOCKED, for
		// an unaffordable hero and for any state without a case; the object is then passed to
		// AcceptCreatHeroInArry to keep it or to AbolishHero to return it.
		GameObject _tempObj = null;
		switch (selectHero) {
			case HeroSelect_HeroSlot.heroSlotState.LOCKED:
				return null;
			case HeroSelect_HeroSlot.heroSlotState.FIGHTER:
				_needCoast = fighterCoast;
				if (!isCoastHero) {return null;} 	//如果需求大于库存则退出
				_tempObj = fighterPool.GetObject();
				_tempObj.GetComponent<FighterOnPlay>().CreatHero(defaultHeroLevel, _inArryPos);
				break;
			case HeroSelect_HeroSlot.heroSlotState.RABBI:
				_needCoast = rabbiCoast;
				if (!isCoastHero) {return null;}	//如果需求大于库存则退出
				_tempObj = rabbiPool.GetObject();
				_tempObj.GetComponent<RabbiOnPlay>().CreatHero(defaultHeroLevel, _inArryPos);
				break;
			case HeroSelect_HeroSlot.heroSlotState.BLACKCOAT:
				_needCoast = blackcoatCoast;
				if (!isCoastHero) {return null;} 	//如果需求大于库存则退出
				_tempObj = blackCoatPool.GetObject();
				_tempObj.GetComponent<BlackCoatOnPlay>().CreatHero(defaultHeroLevel, _inArryPos);
				break;
		}

		return _tempObj;
	}
	//接受预创造的物体，确认放置英雄
	public void AcceptCreatHeroInArry (GameObject _tempObj, Vector2 _inArryPos) {
		// Second half: rechecks the cost, records the hero in both grids, updates the counters and
		// charges _needCoast. It does nothing for a null object or for a LOCKED or unaffordable
		// selection.
		if (_tempObj == null) {return ;}
		switch (selectHero) {

			case HeroSelect_HeroSlot.heroSlotState.LOCKED:
				return ;
			case HeroSelect_HeroSlot.heroSlotState.FIGHTER:
				_needCoast = fighterCoast;
				if (!isCoastHero) {return ;} 	//如果需求大于库存则退出
				OnPlayPosArray.SetAreaType(_inArryPos, PosArray.PosType.FIGHTER);
				inSceneHeroArray[(int)_inArryPos.x, (int)_inArryPos.y] = _tempObj;
				break;
			case HeroSelect_HeroSlot.heroSlotState.RABBI:
				_needCoast = rabbiCoast;
				if (!isCoastHero) {return ;}	//如果需求大于库存则退出
				OnPlayPosArray.SetAreaType(_inArryPos, PosArray.PosType.RABBI);
				inSceneHeroArray[(int)_inArryPos.x, (int)_inArryPos.y] = _tempObj;
				break;
			case HeroSelect_HeroSlot.heroSlotState.BLACKCOAT:
				_needCoast = blackcoatCoast;
				if (!isCoastHero) {return ;} 		//如果需求大于库存则退出
				OnPlayPosArray.SetAreaType(_inArryPos, PosArray.PosType.BLACKCOAT);
				inSceneHeroArray[(int)_inArryPos.x, (int)_inArryPos.y] = _tempObj;
				break;
		}
		heroCount ++;
		allHeroCount ++;
		useableMango -= _needCoast;			//减去消费所需的芒果

		usedMangoCount += _needCoast;

		//采用暴力方式解决 栈问题与近摄影机选容错问题
		if ((int)_inArryPos.y % 2 == 0) {					//如果横排数是偶数，则归近摄影机管辖
			inSceneHeroArray[(int)_inArryPos.x, (int)_inArryPos.y].transform.parent = NearCamerTransform;
		}

		// Grid to local position: x steps 100 units from -331 and y steps 90 from -238, so cell
		// (2,3) lands at (-131, 32).
		inSceneHeroArray[(int)_inArryPos.x, (int)_inArryPos.y].GetComponent<GameHero>().
			SetCreateDownPos(new Vector2(-331 + 100 * _inArryPos.x, -238 + 90 * _inArryPos.y));

		PlaySound(placeHero);

		//如果有大角号效果，立刻释放
		if (herAttackSpeedRata == 2) {
			inSceneHeroArray[(int)_inArryPos.x, (int)_inArryPos.y].GetComponent<GameHero>().SetBellow();
		}
	}
	//删除Hero
	public void AbolishHero (GameObject _tempObj) {
		// Returns a created but not yet accepted hero to the pool of the selected type; it does
		// nothing when the selection is LOCKED or not affordable.
		if (_tempObj == null) {return ;}
		switch (selectHero) {
			case HeroSelect_HeroSlot.heroSlotState.LOCKED:
				return ;
			case HeroSelect_HeroSlot.heroSlotState.FIGHTER:
				_needCoast = fighterCoast;
				if (!isCoastHero) {return ;} 	//如果需求大于库存则退出
				fighterPool.DelObject(_tempObj);
				break;
			case HeroSelect_HeroSlot.heroSlotState.RABBI:
				_needCoast = rabbiCoast;
				if (!isCoastHero) {return ;}	//如果需求大于库存则退出
				rabbiPool.DelObject(_tempObj);
				break;
			case HeroSelect_HeroSlot.heroSlotState.BLACKCOAT:
				_needCoast = blackcoatCoast;
				if (!isCoastHero) {return ;} 	//如果需求大于库存则退出
				blackCoatPool.DelObject(_tempObj);
				break;
		}
	}

	/// <summary>
	/// Clears the cell in both grids, frees the hero body and returns it to the pool chosen by its
	/// tag; a dead hero also gets a death effect that is returned 0.6 s later. heroCount drops only
	/// when a hero was found at the cell.
	/// </summary>
	public void RemoveHero (Vector2 _inArryPos, bool isHeroDead) {
		GameObject _aboHero = GetHeroInArry(_inArryPos);
		if (_aboHero == null) {return;}				//如果指定区域上没有任何角色直接退出
		RemoveHeroInArry(_inArryPos);				//释放阵法信息
		OnPlayPosArray.SetAreaType(_inArryPos, PosArray.PosType.BLANK);	//释放场景数组

		//判断
		switch (_aboHero.tag) {
			case "fighter":
				_aboHero.GetComponent<FighterOnPlay>().ReleaseHeroBody();
				fighterPool.DelObject(_aboHero);
				break;
			case "rabbi":
				_aboHero.GetComponent<RabbiOnPlay>().ReleaseHeroBody();
				rabbiPool.DelObject(_aboHero);
				break;
			case "blackCoat":
				_aboHero.GetComponent<BlackCoatOnPlay>().ReleaseHeroBody();
				blackCoatPool.DelObject(_aboHero);
				break;
		}

		//制作死亡动画特效
		if (isHeroDead) {
			deadEffectObj = heroDeadPool.GetObject();
			// Effects wait in a queue, so overlapping deaths each get their own delayed return,
			// oldest first.
			deadEffectObjs.Enqueue(deadEffectObj);
			deadEffectObj.SetActive(true);
			deadEffectObj.transform.localPosition = new Vector3(-331 + 100 * _inArryPos.x, -238 + 90 * _inArryPos.y, -22);
			deadEffectObj.GetComponent<SpriteTweenEffect>().PlayEffect();
			Invoke("HideHeroDeadEffect", 0.6f);
		}
		heroCount --;
	}

	/// <summary>
	/// Each call pairs with one Invoke from RemoveHero and returns the oldest waiting effect.
	/// </summary>
	private void HideHeroDeadEffect () {
		deadEffectObj = deadEffectObjs.Dequeue();
		if (deadEffectObj != null) {
			heroDeadPool.DelObject(deadEffectObj);
		}
	}

	/// <summary>
	/// Returns null for cells outside 0..6 by 0..4; fractions inside the range are truncated, so x
	/// = 6.5 reads column 6.
	/// </summary>
	public GameObject GetHeroInArry (Vector2 _inArryPos) {
		if (_inArryPos.x < 0 || _inArryPos.x > 6 || _inArryPos.y < 0 || _inArryPos.y > 4) {	//防止超出场景数组坐标引发数组越界
			return null;
		} else {
			return inSceneHeroArray[(int)_inArryPos.x, (int)_inArryPos.y];
		}
	}

	/// <summary>
	/// Clears only the object grid; the caller resets OnPlayPosArray itself, as RemoveHero does.
	/// </summary>
	private void RemoveHeroInArry (Vector2 _inArryPos) {
		inSceneHeroArray[(int)_inArryPos.x, (int)_inArryPos.y] = null;
	}

	//获取场景中指定类型Hero等级的完整列表
	public List<GameObject> GetHerosInArryByType (string _tga, int _heroLevel) {
		// Scans all 35 cells and collects heroes with the given tag and GameHero level; returns an
		// empty list when none match.
		List<GameObject> _tempGameObjectList = new List<GameObject>();
		for (int x = 0; x < 7; x++) {
			for (int y = 0; y < 5; y++) {
				if (inSceneHeroArray[x, y] == null) { continue; }
				if (inSceneHeroArray[x, y].tag == _tga) {
					int tempLetel = inSceneHeroArray[x, y].GetComponent<GameHero>().level;
					if (tempLetel == _heroLevel) {
						_tempGameObjectList.Add(inSceneHeroArray[x, y]);
					}
				}
			}
		}
		return _tempGameObjectList;
	}


	//重新开始
	private void ResetGame () {
		// The temporary hero level is restored before CancelInvoke, which would otherwise drop the
		// pending RestoreDefaultLevel and leave the level raised. The effect queue is emptied
		// because its pending dequeues were just cancelled.
		if (IsInvoking("RestoreDefaultLevel")) {
			RestoreDefaultLevel();
		}
		CancelInvoke();			//上一局的计时调用不带入新的一局
		deadEffectObjs.Clear();

		if (storyBoard.isOpened) {
			storyBoard.ClearCloseStory();
		}

		fighterPool.DelAllObject();
		rabbiPool.DelAllObject();
		blackCoatPool.DelAllObject();
		explode.DelAllObject();
		normalBoss.DelAllObject();
		bigBoss.DelAllObject();
		heroDeadPool.DelAllObject();
		icePool.DelAllObject();
		lightingPool.DelAllObject();
		quakePool.DelAllObject();
		bellowPool.DelAllObject();
		secretPool.DelAllObject();
		shovelEffectPool.DelAllObject();
		barrierFireEffectPool.DelAllObject();

		// Barriers are found by tag rather than through a pool, and only active ones are
		// destroyed.
		GameObject[] barrier = GameObject.FindGameObjectsWithTag("barrier");
		foreach (GameObject barr in barrier) {
			if (barr.activeSelf) {
				barr.GetComponent<BarrierScript>().DestoryBarrier();
			}
		}

		// Grid references are cleared after the pools take back the heroes; InitializeValue then
		// rebuilds the counters and picks the stage from the current game data.
		ClearinSceneHeroArray();
		InitializeValue();
		RefreshHudDisplay();
		// An enabled collider on the pause panel means the game is paused, so the pause button
		// gets OnClick; otherwise the summary panel is closed.
		if (PausePanelTween.gameObject.collider.enabled) {
			setPauseButton.SendMessage("OnClick");
		} else {
			summaryDisplay.CloseSummary();
		}
		// Detection was stopped by CancelInvoke above and is restarted here.
		if (!IsInvoking ("BossDetectHero")) {
			InvokeRepeating("BossDetectHero", 5, 2);
		}
	}
	//再玩一次----------------
	private void PlayAgain () {
		// Setting oddTime to 0 makes the next Update send the first wave at once.
		ResetGame();
		isRunning = true;
		oddTime = 0;
	}
	//继续游戏
	private void GoOn () {
		// Sets the box's follow-up back to LevelEndDelay, advances the stage number and starts
		// that stage.
		mangoBox.afterRunMethod = "LevelEndDelay";
		SetNextStage();
		GoNextStage();
	}

	/// <summary>
	/// Same restart as PlayAgain, used once SetNextStage has moved to the next stage.
	/// </summary>
	private void GoNextStage () {
		ResetGame();
		isRunning = true;
		oddTime = 0;
	}
	//下一关卡
	private void SetNextStage () {
		//设置大关卡可玩进度
		bool isGoOn = false;
		// Raises the unlocked count to serial + 1 only when it is lower, and isGoOn records that
		// this run unlocked something new. Example: 7 unlocked and stage 7 won gives 8.
		if (usedGameData.mangoHeroPrefer.GetAvailableLevels(usedGameData._currentLevel) < currentLevelSerial + 1) {
			usedGameData.mangoHeroPrefer.SetAvailableLevels(levelStringName[currentLevelNumber - 1], currentLevelSerial + 1);
			usedGameData.mangoHeroPrefer.StoreLevels();
			PlayerPrefs.Save();
			isGoOn = true;
		}
		//检查是否完成大关卡
		if (usedGameData._currentUsedSmallGame == 20) {		//如果完成第一大关卡
			// On stage 20, the last stage of the first difficulty, showLevel.showUnlockNumber is
			// set only if the next area was locked and this win was new; then AddStar runs and
			// play returns to the menu.
			switch (currentLevelNumber) {	//第几个大关卡
				case 1:		//第一个大关卡
					if(!usedGameData.mangoHeroPrefer.GetLevelIsAvailable("glacier") && isGoOn) {
						showLevel.showUnlockNumber = 1;
					}
					AddStar();
					ReturnMenu();	//如果胜利则退出游戏
					break;
				case 2:		//第二个大关卡
					if(!usedGameData.mangoHeroPrefer.GetLevelIsAvailable("forest") && isGoOn) {
						showLevel.showUnlockNumber = 2;
					}
					AddStar();
					ReturnMenu();	//如果胜利则退出游戏
					break;
				case 3:		//第三个大关卡
					AddStar();
					ReturnMenu();
					return;
			}
		}
		//检查是否完成难度关卡
		if (usedGameData._currentUsedSmallGame == 40 || usedGameData._currentUsedSmallGame == 60) {
			// Stages 40 and 60 close the second and third difficulty the same way. Only area 3
			// returns before the increment below; every other path reaches it.
			AddStar();
			ReturnMenu();
		}
		//加载下关卡信息
		usedGameData._currentUsedSmallGame++;
	}

	//添加星星
	private void AddStar() {
		// Grants the next serial only when the stored star count equals the current difficulty and
		// that difficulty is below 3, then saves the levels.
		if (usedGameData.mangoHeroPrefer.GetLevelStars(levelStringName[currentLevelNumber - 1]) == currentDifficult
		 && currentDifficult < 3) {
			usedGameData.mangoHeroPrefer.SetAvailableLevels(levelStringName[currentLevelNumber - 1], currentLevelSerial + 1);
		}
		usedGameData.mangoHeroPrefer.StoreLevels();
		PlayerPrefs.Save();
	}

	//回到主菜单
	public void ReturnMenu () {
		// ResetGame restarts detection, so the CancelInvoke after it stops that again before the
		// menu opens; the time scale returns to 1 in case the game was paused or at double speed.
		ResetGame();
		mem.PlayPicsUnload();
		mem.MenuPicsLoad();

		usedGameData.SetBackgroundMusicByMenu();

		//暂停计时器
		CancelInvoke();
		Time.timeScale = 1;

		//转变为主菜单界面
		GetComponent<UIPanelBotton>().SwitchPanel();
	}
	//-------------------------解析数据-----------------------
	private void ReadXMLDataFile () {
		//读取参数
		WPReadCharacterData _xml = new WPReadCharacterData();
		// Every table is replaced each time this runs; the normal and big boss lists are filled
		// through ref from the boss data.
		stageData = _xml.ReadStageAsset();
		waveData = _xml.ReadWaveAsset();
		fightData = _xml.ReadCharacterAsset("tank");
		msData = _xml.ReadCharacterAsset("ms");
		fsData = _xml.ReadCharacterAsset("fs");
		_xml.SetNormalBossAndBigBoss(ref normalBossData, ref bigBossData, "boss");

		// Update does nothing until this flag is set.
		isXmlReaded = true;
	}

	//结算关卡 --------------------------------------------
	public void LevelEnd (bool isSuccessed) {

		//--------关闭boss探测--------
		if (IsInvoking ("BossDetectHero")) {
			CancelInvoke ("BossDetectHero");
		}
		// Settles a stage: stops detection, signals the end, ends active prop effects at once,
		// restores the hero level, advances on a win, computes the mango award and shows the
		// summary.
		EdnStage();

		levelEndTime = Time.time;
		//处理冰盖子
		if (icePool.usedCount > 0) {
			// The pending ice timeout is cancelled and the break happens now; its DeleteIce still
			// follows 0.33 s later.
			if (IsInvoking("SetIceBroken")) {
				CancelInvoke("SetIceBroken");
			}
			SetIceBroken();
		}
		//处理闪电球
		if (lightingPool.usedCount > 0) {
			lightingPool.DelAllObject();
		}
		//处理地震球
		if (quakePool.usedCount > 0) {
			quakePool.DelAllObject();
		}
		//处理大角号
		if (herAttackSpeedRata == 2) {
			// Ending the bellow through BellowOff also clears its pool; otherwise leftover bellow
			// effects are removed directly.
			if (IsInvoking("BellowOff")) {
				CancelInvoke("BellowOff");
			}
			BellowOff();
		} else {
			if (bellowPool.usedCount > 0) {
				bellowPool.DelAllObject();
			}
		}
		//处理神秘英雄
		if (secretPool.usedCount > 0) {
			secretPool.DelAllObject();
		}
		//处理血量跳动
		if (IsInvoking("RestoreDefaultLevel")) {
			RestoreDefaultLevel();
		}

		//如果胜利设置下一关卡，以及重新设置已达到的最高点
		if (isSuccessed) {
			SetNextStage();
		}
		//计算芒果奖励
		if (isFirstWin) {
			// First win: 200 plus 20% of mangoes spent, capped at 500, so spending 600 gives 320
			// and 1600 gives 500. Otherwise the cap of 20 lies below the base of 200, so the award
			// is 20 for any spending of 0 or more.
			awardsMangoCount = Mathf.Clamp(200 + (int)(usedMangoCount * 0.2f), 0, 500);
		} else {
			awardsMangoCount = Mathf.Clamp(200 + (int)(usedMangoCount * 0.1f), 0, 20);
		}

		if (bigBossSkillEffectPool.isInital) {
		bigBossSkillEffectPool.DestroyPoolObj();
		}
		//经过以上的转换 可以开启概述页面
		if ( (usedGameData._currentUsedSmallGame - 1) % 20 != 0 || usedGameData._currentUsedSmallGame == 1) {
			// Runs after SetNextStage, so a win has already raised the stage number. The summary
			// is skipped when that number minus 1 is a multiple of 20, except for stage 1: winning
			// stage 20 makes it 21 and skips, while losing stage 1 or winning stage 2 shows it.
			// Time.time is scaled, so double speed counts double in the duration.
			summaryDisplay.ShowSummary(isSuccessed, (int)levelEndTime - (int)levelStartTime, killedBossCount, killedHeroCount);
		}

	}

	//------------------派送敌人-------------------
	private void DispatchBoss () {

		//确定派送Boss的波次
		int miniArraySerial;

		// Sends the wave named by currentStageData.wave[nextWave], a 1-based index into waveData:
		// bossNum + 1 enemies, the first at defaultBossLevel and the rest drawn at random from
		// bossSequence. It then resets the countdown, adds the wave's money and, on the first wave
		// of a first win in area 1, starts the story. Returns at once when all waves have been
		// sent.
		if (currentStageData.wave.Count > nextWave) {
			miniArraySerial = currentStageData.wave[nextWave] - 1;
			nextWave ++;
			//refresh hud diplay
			RefreshHudDisplay();
		} else {
			return ;
		}

		//确认路径数据
		int pathsNum = 0;
		// Paths are dealt without repeats: each enemy takes a random remaining path, and the list
		// refills once empty. With 3 paths and 4 enemies, the first three use every path and the
		// fourth any of them.
		List<int> pathsList = new List<int>();
		//------路径源数组
		if (pathsList.Count < 1) {
			for (int path = 0; path < currentStageData.pathNum; path ++) {
				pathsList.Add(path);
			}
		}


		for (int wid = 0; wid < waveData[miniArraySerial].bossNum + 1; wid++) {
			//----设置boss等级
			int bossLevel;
			if (wid == 0) {
				bossLevel = waveData[miniArraySerial].defaultBossLevel;
			} else {
				bossLevel = waveData[miniArraySerial].bossSequence[Random.Range (0, waveData[miniArraySerial].bossSequence.Count)];
			}
			//------设置路径------用临时变量储存
			switch (currentStageData.pathNum) {
				case 1:
					pathsNum = 2;
					break;
				case 3:
					pathsNum = 1;
					break;
				case 5:
					pathsNum = 0;
					break;
			}

			//----------随机设置boss出生点	---using List---
			//重复路径源数组

			if (pathsList.Count < 1) {
				for (int path = 0; path < currentStageData.pathNum; path ++) {
					pathsList.Add(path);
				}
			}
			int tempSerial = Random.Range(0, pathsList.Count);
			int useablePath = pathsList[tempSerial];
			pathsList.Remove(pathsList[tempSerial]);
			//----------释放boss--------------------
			//生成怪
			if (bossLevel < 100) {
				// Levels below 100 are normal enemies, created at once on their path.
				GameObject tempObj = normalBoss.GetObject();
				tempObj.GetComponent<NormalBoss>().CreatNormalBoss(bossLevel, (useablePath + pathsNum));
			} else {
				//生成大boss
				bigBossLevel = bossLevel % 100;
				// Only one pending level and path are kept, read when DispatchBigBoss fires.
				bigBossEnterPos = useablePath + pathsNum ;
				Invoke("DispatchBigBoss", 5);
				bigBossEnterEffect.EffectOn(bigBossEnterPos);
			}
		}
		//设置下波Boss时间
		oddTime = waveData[miniArraySerial].time;
		sentMangoInterval = waveData[miniArraySerial].time;
		//添加奖励的芒果
		useableMango += waveData[miniArraySerial].money;
		showMangoCountLabel.text = useableMango.ToString();

		RefreshHeorSlot();

		// Stories run only on the first wave of area 1 stages 1 to 6 that have not been cleared;
		// stages 1 to 3 also poll WaitingStoryEnd every 0.2 s to begin the guided placement.
		if (nextWave == 1 && currentLevelNumber == 1 && isFirstWin) {
			switch (currentLevelSerial) {
				case 1:
					isNewUserState = true;
					Level_Story_Show(talkContent.level_1);
					InvokeRepeating("WaitingStoryEnd", 0.2f, 0.2f);
					break;
				case 2:
					isNewUserState = true;
					Level_Story_Show(talkContent.level_2);
					InvokeRepeating("WaitingStoryEnd", 0.2f, 0.2f);
					break;
				case 3:
					isNewUserState = true;
					Level_Story_Show(talkContent.level_3);
					InvokeRepeating("WaitingStoryEnd", 0.2f, 0.2f);
					break;
				case 4:
					Level_Story_Show(talkContent.level_4);
					break;
				case 5:
					Level_Story_Show(talkContent.level_5);
					break;
				case 6:
					Level_Story_Show(talkContent.level_6);
					break;
				default:
					break;
			}
			HudDisplayObj.SetActive(true);
		}
	}

	//新手指引   二号关指引
	private void WaitingStoryEnd(){
		// Polls until the story board is closed; the repeat stops only after every line has been
		// shown. Each run with the board closed hands touchBoard the first target cell, points
		// newUserModelShow at it and starts waiting for one hero.
		if (!storyBoard.isOpened) {
			if (talkNext >= talkSize) {
				CancelInvoke("WaitingStoryEnd");
			}
			switch (currentLevelSerial) {
				case 1:
				case 2:
					touchBoard.enableTouch = OnPlayPosArray.GetPosRect(new Vector2(2, 2));
					newUserModelShow.TouchPosition(OnPlayPosArray.ConvertArrayPosToLoacalPos(new Vector2(2, 2)));
					needHeroCount = 1;
					InvokeRepeating("WaitingCreatAHero", 0.2f, 0.2f);
					break;
				case 3:
					touchBoard.enableTouch = OnPlayPosArray.GetPosRect(new Vector2(2, 3));
					newUserModelShow.TouchPosition(OnPlayPosArray.ConvertArrayPosToLoacalPos(new Vector2(2, 3)));
					needHeroCount = 1;
					InvokeRepeating("WaitingCreatAHero", 0.2f, 0.2f);
					break;
			}
		}
	}


	/// <summary>
	/// With one hero standing, points at the second cell, (4,2) or (4,3) on stage 3, and waits for
	/// two. With two, stage 1 ends the guide, and stages 2 and 3 show a move onto the first hero
	/// and wait for the merge.
	/// </summary>
	private void WaitingCreatAHero () {
		if (heroCount == needHeroCount){
			CancelInvoke("WaitingCreatAHero");
			if (needHeroCount == 1) {
				if (currentLevelSerial == 3) {
					touchBoard.enableTouch = OnPlayPosArray.GetPosRect(new Vector2(4, 3));
					newUserModelShow.TouchPosition(OnPlayPosArray.ConvertArrayPosToLoacalPos(new Vector2(4, 3)));
				} else {
					touchBoard.enableTouch = OnPlayPosArray.GetPosRect(new Vector2(4, 2));
					newUserModelShow.TouchPosition(OnPlayPosArray.ConvertArrayPosToLoacalPos(new Vector2(4, 2)));
				}
				needHeroCount = 2;
				InvokeRepeating("WaitingCreatAHero", 0.2f, 0.2f);
			} else {
				if (currentLevelSerial == 1) {
					isNewUserState = false;
					newUserModelShow.CloseShow();
				}
				if (currentLevelSerial == 2) {
					newUserModelShow.MoveHeroShow(OnPlayPosArray.ConvertArrayPosToLoacalPos(new Vector2(4, 2)), OnPlayPosArray.ConvertArrayPosToLoacalPos(new Vector2(2, 2)), 1);
					InvokeRepeating("WaitingHeroMerge", 0.2f, 0.2f);
				}
				if (currentLevelSerial == 3 && heroCount == 2) {
					newUserModelShow.MoveHeroShow(OnPlayPosArray.ConvertArrayPosToLoacalPos(new Vector2(4, 3)), OnPlayPosArray.ConvertArrayPosToLoacalPos(new Vector2(2, 3)), 1);
					InvokeRepeating("WaitingHeroMerge", 0.2f, 0.2f);
				}
			}
		}
	}

	/// <summary>
	/// Extra stage 3 steps: with two heroes it points at (4,1) and waits for three; with three it
	/// shows a move from (4,1) to (2,1) and waits for the count to drop back to two.
	/// </summary>
	private void WaitingCreatAHero_new () {
		if (heroCount == needHeroCount){
			CancelInvoke("WaitingCreatAHero_new");
			switch (heroCount) {
				case 2:
					touchBoard.enableTouch = OnPlayPosArray.GetPosRect(new Vector2(4, 1));
					newUserModelShow.TouchPosition(OnPlayPosArray.ConvertArrayPosToLoacalPos(new Vector2(4, 1)));
					needHeroCount = 3;
					InvokeRepeating("WaitingCreatAHero_new", 0.2f, 0.2f);
					break;
				case 3:
					//先拖英雄
					newUserModelShow.MoveHeroShow(OnPlayPosArray.ConvertArrayPosToLoacalPos(new Vector2(4, 1)), OnPlayPosArray.ConvertArrayPosToLoacalPos(new Vector2(2, 1)), 1);
					needHeroCount = 2;
					InvokeRepeating("WaitingHeroMerge_new", 0.2f, 0.2f);
					break;
			}
		}
	}

	//确认是否全部撤掉，如果撤掉则执行合并
	private void WaitingHeroMerge_new () {
		// Final stage 3 steps: at two heroes it shows a move from (2,1) to (2,3) and waits for
		// one; at one hero it closes the guide.
		if (heroCount == needHeroCount){
			switch (heroCount) {
				case 1:
					CancelInvoke("WaitingHeroMerge_new");
					newUserModelShow.CloseShow();
					isNewUserState = false;
					break;
				case 2:
					CancelInvoke("WaitingHeroMerge_new");
					newUserModelShow.MoveHeroShow(OnPlayPosArray.ConvertArrayPosToLoacalPos(new Vector2(2, 1)), OnPlayPosArray.ConvertArrayPosToLoacalPos(new Vector2(2, 3)), 2);
					needHeroCount = 1;
					InvokeRepeating("WaitingHeroMerge_new", 0.2f, 0.2f);
					break;
			}
		}
	}

	/// <summary>
	/// A drop to one hero marks the first merge; stage 3 then adds a placement at (2,1), and other
	/// stages close the guide.
	/// </summary>
	private void WaitingHeroMerge () {
		if (heroCount == 1){
			CancelInvoke ("WaitingHeroMerge");
			//针对第3关增加一个学习步骤
			if (currentLevelSerial == 3) {
				touchBoard.enableTouch = OnPlayPosArray.GetPosRect(new Vector2(2, 1));
				newUserModelShow.TouchPosition(OnPlayPosArray.ConvertArrayPosToLoacalPos(new Vector2(2, 1)));
				needHeroCount = 2;
				InvokeRepeating("WaitingCreatAHero_new", 0.2f, 0.2f);
			} else {
				isNewUserState = false;
				newUserModelShow.CloseShow();
			}
		}
	}

	//---------------------------创建本次Boss----------
	private void DispatchBigBoss () {
		// Runs 5 s after DispatchBoss found a big boss level, using the stored level and path.
		GameObject tempObj = bigBoss.GetObject();
		tempObj.GetComponent<BigBoss>().CreatNormalBoss(bigBossLevel, bigBossEnterPos);
	}

	private void BigBossEnterEffect () {
	}


	//---------新手引导切换部分------
	private void Level_Story_Show (TalkContent.LevelTalk[] _talk) {
		// Starts a story from its first line; the story board is handed this object and the name
		// Level_Story_Show_Method to call back for each next line.
		talkNext = 0;
		talk = _talk;
		talkSize = talk.Length;
		Level_Story_Show_Method();
	}

	private int talkNext = 0;
	private TalkContent.LevelTalk[] talk;
	private int talkSize;

	private void Level_Story_Show_Method () {
		// Stops once every line has been shown; talkNext also tells WaitingStoryEnd when the story
		// is complete.
		if (talkNext >= talkSize) {
			return;
		}
		storyBoard.ShowStory(talk[talkNext].talker, talk[talkNext].content, gameObject, "Level_Story_Show_Method");
		talkNext ++;
	}
	//------------------计算游戏难度比----------------
	private void CalculateDifficultRate () {
		// Rates by area and difficulty: attack from 0.9 to 1.3 and blood from 0.9 to 1.7, so area
		// 3 on difficulty 3 gives 1.3 and 1.7. A pair without a case keeps the previous stage's
		// values.
		switch (currentLevelNumber) {
			case 1:
				switch (currentDifficult) {
					case 1:
						RateForAttack = 0.9f;
						RateForBlood = 0.9f;
						break;
					case 2:
						RateForAttack = 1f;
						RateForBlood = 1.2f;
						break;
					case 3:
						RateForAttack = 1.1f;
						RateForBlood = 1.5f;
						break;
				}
				break;
			case 2:
				switch (currentDifficult) {
					case 1:
						RateForAttack = 1f;
						RateForBlood = 1f;
						break;
					case 2:
						RateForAttack = 1.2f;
						RateForBlood = 1.4f;
						break;
					case 3:
						RateForAttack = 1.3f;
						RateForBlood = 1.6f;
						break;
				}
				break;
			case 3:
				switch (currentDifficult) {
				case 1:
					RateForAttack = 1.1f;
					RateForBlood = 1.1f;
					break;
				case 2:
					RateForAttack = 1.2f;
					RateForBlood = 1.4f;
					break;
				case 3:
					RateForAttack = 1.3f;
					RateForBlood = 1.7f;
					break;
				}
				break;
		}
	}

	/// <summary>
	/// Shows waves sent over total, such as 3/10, and area-stage with the difficulty label, the
	/// stage reduced to 1..20: area 2, stage 25, difficulty 2 shows 2-5.
	/// </summary>
	private void RefreshHudDisplay () {
		string difficaltString = string.Empty;
		switch (currentDifficult) {
			case 1:
				difficaltString = "容易";
				break;
			case 2:
				difficaltString = "普通";
				break;
			case 3:
				difficaltString = "困难";
				break;
		}
		oddBossAndBossWaveDiaplay.text = nextWave.ToString() + "/" + currentStageData.wave.Count.ToString();
		difficultAndLevelDiplay.text = currentLevelNumber.ToString() + "-" + (currentSmallLevelNumber - (currentDifficult - 1) * 20).ToString() + "  " + difficaltString;
	}

	//-----------添加暂停功能-----------
	private void PauseGame () {
		// A time scale of 0 also freezes Invoke timers and the deltaTime-based countdown; the
		// panel's collider is the flag ResetGame reads to tell that the game is paused.
		Time.timeScale = 0;
		PausePanelTween.enabled = true;				//确认组件可以运行
		PausePanelTween.gameObject.collider.enabled = true;	//打开击点开关
		PausePanelTween.Play(true);

		PausePanelButtonTween1.enabled = true;		//确认组件可以运行
		PausePanelButtonTween1.Reset();
		PausePanelButtonTween1.Play(true);

		PausePanelButtonTween2.enabled = true;		//确认组件可以运行
		PausePanelButtonTween2.Reset();
		PausePanelButtonTween2.Play(true);
	}
	//---------继续游戏------------
	private void ResumeGame () {
		// Returns to whichever speed was active before the pause and disables the panel collider,
		// which clears the paused flag.
		if (is2xSpeed) {
			Time.timeScale = 2;
		} else {
			Time.timeScale = 1;
		}
		PausePanelTween.gameObject.collider.enabled = false;	//关闭击点开关
		PausePanelTween.Play(false);
	}
	//---------设置为一倍速------
	private void GameSpeed1x () {
		is2xSpeed = false;
		Time.timeScale = 1;
	}
	//---------设置为两倍速-------
	private void GameSpeed2x () {
		// is2xSpeed is what ResumeGame and InitializeValue read back.
		is2xSpeed = true;
		Time.timeScale = 2;
	}

	//----------当前站位的以及三个方向的人物-------
	public List<GameObject> Get3x3ArrayHero (Vector2 basePos, bool isOneRoad) {
		// Converts a local point, raised by 30 units, to a grid cell. With isOneRoad it collects
		// heroes in that row y at columns above the cell's x, scanning from 6 down; otherwise it
		// takes the 3 by 3 block around the cell, clamped to x 1..6 and y 0..4, so column 0 is
		// never included and cell (0,0) covers only (1,0) and (1,1). Returns null rather than an
		// empty list when nothing is found.
		List<GameObject> tempList = new List<GameObject>();
		basePos = OnPlayPosArray.ConvertLocalPosToArrayPos(basePos + Vector2.up * 30);
		if (isOneRoad) {
			for (int xL = 6; xL > basePos.x; xL--) {
				if (inSceneHeroArray[xL, (int)basePos.y] != null) {
					tempList.Add(inSceneHeroArray[xL, (int)basePos.y]);
				}
			}
		} else {
			int xMax = Mathf.Clamp((int)basePos.x + 1, 1, 6);
			int xMin = Mathf.Clamp((int)basePos.x - 1, 1, 6);
			int yMax = Mathf.Clamp((int)basePos.y + 1, 0, 4);
			int yMin = Mathf.Clamp((int)basePos.y - 1, 0, 4);
			for (int xF = xMin; xF <= xMax; xF ++) {
				for (int yF = yMin; yF <= yMax; yF ++) {
					if (inSceneHeroArray[xF, yF] != null) {
						tempList.Add(inSceneHeroArray[xF, yF]);
					}
				}
			}
		}
		if (tempList.Count > 0) {
			return tempList;
		} else {
			return null;
		}
	}

	/// <summary>
	/// Returns every occupied cell, as an empty list when the grid is empty.
	/// </summary>
	public List<GameObject> GetAllArrayHero () {
		List<GameObject> tempList = new List<GameObject>();
		for (int i = 0; i < inSceneHeroArray.GetLength(0); i++) {
			for (int j = 0; j < inSceneHeroArray.GetLength(1); j++) {
				if (inSceneHeroArray[i, j] != null) {
					tempList.Add(inSceneHeroArray[i, j]);
				}
			}
		}
		return tempList;
	}
	//------------坦克 生物冰方法--------------
	public void SetDefaultLevel (int defaultLevel, float setTime) {
		// Raises the level of newly created heroes for setTime seconds; each call schedules its
		// own reset to 1.
		defaultHeroLevel = defaultLevel;
		Invoke("RestoreDefaultLevel", setTime);
	}

	private void RestoreDefaultLevel () {
		defaultHeroLevel = 1;
	}
	//使用闪电球技能
	public void LightingRun () {
		// The event and sound fire only when there are subscribers, but the lightning pool is
		// cleared 0.6 s later either way.
		if (LightingBoss != null) {
			LightingBoss();
			PlaySound(lightingDownSound);
		}
		Invoke("DelAllLigthing", 0.6f);
	}

	private void DelAllLigthing () {
		if (lightingPool.usedCount > 0) {
			lightingPool.DelAllObject();
		}
	}

	/// <summary>
	/// Doubles hero attack speed for 10 s; BellowOff ends it, and LevelEnd can end it early.
	/// </summary>
	public void BellowRun () {
		herAttackSpeedRata = 2;
		Invoke ("BellowOff", 10);
		//通知小兵们提高攻击间隔,每个代牛小兵听到的时候都会刷新 当前间隔 剩余时间/2【HeroBase 有代牛响应方法】
		if (BellowHero != null) {
			BellowHero();
		}
	}

	/// <summary>
	/// Resets the speed, notifies heroes and clears bellow effects; LevelEnd also calls it directly
	/// after cancelling the timer.
	/// </summary>
	private void BellowOff () {
		herAttackSpeedRata = 1;
		//通知小兵们恢复攻击间隔
		if (BellowEnd != null) {
			BellowEnd();
		}
		if (bellowPool.usedCount > 0) {
			bellowPool.DelAllObject();
		}
	}

	/// <summary>
	/// Same pattern as LightingRun, with the quake pool cleared after 1 s.
	/// </summary>
	public void QuakeRun () {
		if (QuakeBoss != null) {
			QuakeBoss();
			PlaySound(quakeDownSound);
		}
		Invoke("DelAllQuake", 1f);
	}
	private void DelAllQuake () {
		if (quakePool.usedCount > 0) {
			quakePool.DelAllObject();
		}
	}

	/// <summary>
	/// Freezes enemies through IceBoss and schedules the break after 10 s; LevelEnd cancels that
	/// timer and breaks the ice at once.
	/// </summary>
	public void SetIceBoss () {
		if (IceBoss != null) {
			IceBoss();
		}
		//10s后解除限制
		Invoke ("SetIceBroken", 10);
	}

	/// <summary>
	/// The break event and sound happen now, and the ice objects are removed 0.33 s later.
	/// </summary>
	public void SetIceBroken () {
		if (IceBrokenBoss != null) {
			IceBrokenBoss();
		}
		PlaySound (iceBrokenSound);
		//0.33秒后删除柱子
		Invoke ("DeleteIce", 0.33f);
	}
	//让所有冰块消失
	public void DeleteIce () {
		icePool.DelAllObject();
	}
	//神秘物品随机生成Hero
	public void RunSecret () {
		// Drops a random hero type at a random level from 1 to 6 (Random.Range with int bounds
		// excludes 7) into a random free cell in columns 1 to 6 of the rows the stage's paths use:
		// 1 path row 2, 3 paths rows 1 to 3, 5 paths rows 0 to 4. Nothing happens if every such
		// cell is filled.
		GameObjectPool secretHeroPool = null;
		PosArray.PosType secretPosType = PosArray.PosType.BLANK;
		int secretHeroLevel;

		Vector2 useArea;
		List<Vector2> areaList = new List<Vector2> ();

		switch (Random.Range(0, 3)) {
			case 0:
				secretHeroPool = fighterPool;
				secretPosType = PosArray.PosType.FIGHTER;
				break;
			case 1:
				secretHeroPool = rabbiPool;
				secretPosType = PosArray.PosType.RABBI;
				break;
			case 2:
				secretHeroPool = blackCoatPool;
				secretPosType = PosArray.PosType.BLACKCOAT;
				break;
		}
		secretHeroLevel = Random.Range(1, 7);
		int firstPathRow = 0;
		int endPathRow = 0;
		switch (currentStageData.pathNum) {
			case 1:
				firstPathRow = 2;
				endPathRow = 3;
				break;
			case 3:
				firstPathRow = 1;
				endPathRow = 4;
				break;
			case 5:
				firstPathRow = 0;
				endPathRow = 5;
				break;
		}
		// Column 0 is left out, as in Get3x3ArrayHero.
		for (int j = 1; j < 7; j ++) {
			for (int k = firstPathRow; k < endPathRow; k ++) {
				if (inSceneHeroArray[j, k] == null) {
				 	areaList.Add(new Vector2(j, k));
				}
			}
		}

		if (areaList.Count < 1) {return;}		//如果不足则退出
		useArea = areaList[Random.Range(0, areaList.Count)];		//取一个随机位置生成新的英雄

		GameObject _tempObj = secretHeroPool.GetObject();
		_tempObj.GetComponent<GameHero>().CreatHero(secretHeroLevel, useArea);
		OnPlayPosArray.SetAreaType(useArea, secretPosType);
		inSceneHeroArray[(int)useArea.x, (int)useArea.y] = _tempObj;
		//TweenPosition 播放
		TweenPosition tweenA = _tempObj.AddComponent<TweenPosition>();
		// The hero falls from 500 units above its cell with a 0.4 s bounce; the tween component is
		// destroyed after 0.5 s, once the fall is over.
		tweenA.to = new Vector3(OnPlayPosArray.ConvertArrayPosToLoacalPos(useArea).x, OnPlayPosArray.ConvertArrayPosToLoacalPos(useArea).y, 0);
		tweenA.from = tweenA.to + Vector3.up * 500;
		tweenA.duration = 0.4f;
		tweenA.method = UITweener.Method.BounceIn;
		tweenA.Reset();
		tweenA.Play(true);
		tmpHeroPosition = tweenA.to;

		// Both effects read tmpHeroPosition when they fire, so a second RunSecret within 0.4 s
		// moves the pending effects to the new cell.
		Invoke("ShowSecretEffect", 0.2f);
		Invoke("ShowSecretEffect", 0.4f);
		Destroy(tweenA, 0.5f);

	}

	private void ShowSecretEffect () {
		GameObject tempEffectObj = secretPool.GetObject();
		tempEffectObj.transform.localPosition = new Vector3(tmpHeroPosition.x, tmpHeroPosition.y, tempEffectObj.transform.localPosition.z);
		tempEffectObj.GetComponent<SecretEffect>().OpenEffect();
		PlaySound(secretSound);
	}
	//刷新面板
	private void RefreshPropButtons () {
		foreach (PropFunction p in props) {
			p.RefreshPropButton();
		}
	}

	//英雄探测， 用于boss播放探测效果
	private void BossDetectHero () {
		// Pulsed every 2 s from ProgressStart and ResetGame, and stopped in LevelEnd.
		if (DetectHero != null) {
			DetectHero();
		}
	}

	//-----------调试输出-----------
	private void PrintStageData (int _Levels, List<StageData> _dataBase) {
		// Debug helper; _Levels is 1-based.
		Debug.Log("big Level:" + currentLevelNumber);
		Debug.Log("small Level:" + currentSmallLevelNumber);
		Debug.Log("serial Level:" + currentLevelSerial);
		Debug.Log("difficult:" + currentDifficult);
		Debug.Log("Input data _Levels:" + _Levels + " || DataBase stageName:" + _dataBase[_Levels - 1].number
			+ " pathNum:" + _dataBase[_Levels - 1].pathNum + " waveCount:" + _dataBase[_Levels - 1].wave.Count);
	}

	/// <summary>
	/// Debug dumps of the grids, one line per x from 0 to 6 with the five y cells separated by ^.
	/// </summary>
	private void printArry () {
		string rowString = string.Empty;
		print("GameObject Array:");
		for (int x = 0; x < 7; x++) {
			rowString = string.Empty;
			for (int y = 0; y < 5; y++) {
				rowString = rowString + (inSceneHeroArray[x, y] == null ? "null" : inSceneHeroArray[x, y].ToString()) + "^";
			}
			print("Row " + x.ToString() + ":" + rowString);
		}
	}

	private void printXArry () {
		string rowString = string.Empty;
		print("Emnue Array:");
		for (int x = 0; x < 7; x++) {
			rowString = string.Empty;
			for (int y = 0; y < 5; y++) {
				rowString = rowString + (OnPlayPosArray.posData[x, y] == PosArray.PosType.BLANK ? "BLANK" : OnPlayPosArray.posData[x, y].ToString()) + "^";
			}
			print("Row " + x.ToString() + ":" + rowString);
		}
	}

	private void printBarrierArray () {
		string rowString = string.Empty;
		print("Emnue Array:");
		for (int x = 0; x < 7; x++) {
			rowString = string.Empty;
			for (int y = 0; y < 5; y++) {
				rowString = rowString + (OnPlayBarrierArray.posData[x, y] == PosArray.PosType.BLANK ? "BLANK" : OnPlayBarrierArray.posData[x, y].ToString()) + "^";
			}
			print("Row " + x.ToString() + ":" + rowString);
		}
	}

	private void ShowStageData () {
		foreach (int w in currentStageData.wave) {
			Debug.Log("wave :" + w);
		}
	}
}
