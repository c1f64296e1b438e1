// The start's scene 1: what the Unity scene held (objects, references, tags, layers, colliders,
// inspector values), built in code from the game's own classes. Missing art is blank: an atlas
// holds only the frame names the animations step through.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class GameScene
{
	/// <summary>
	/// The battle panel's OnPlayData, set in Build before BuildBattle runs. Boss&lt;T&gt; reads its
	/// NearCamerTransform, so BuildBattle must set that transform before any boss template is made.
	/// </summary>
	public static OnPlayData onPlay;
	/// <summary>
	/// Set in Build before BuildBattle, which sizes this board and hands it to onPlay.
	/// </summary>
	public static TouchboardScript touchBoard;

	/// <summary>
	/// Holds the one registered instance of each exact runtime type under ui, keyed by GetType().
	/// Fill hands it to any unset field of exactly that type, and Shared&lt;T&gt; reads it. A field
	/// declared as a base type gets no match here. A component added after the snapshot loop in
	/// Build is never registered.
	/// </summary>
	static readonly Dictionary<Type, Component> shared = new Dictionary<Type, Component>();
	/// <summary>
	/// Created before AddFrames, which writes into its spriteList. At the end of Build it is given
	/// to every UISprite that has no atlas.
	/// </summary>
	static UIAtlas atlas;
	/// <summary>
	/// Inactive root for the pool templates. Template also deactivates each template itself.
	/// </summary>
	static GameObject prefabs;
	/// <summary>
	/// Target of the buttons built with an empty function name (hero info, prop buy, recommend).
	/// </summary>
	static GameObject managers;

	/// <summary>
	/// The web argument is joined to "time.asp" with no separator, and it is passed as-is to the
	/// shop, so it must carry its own trailing separator. Build clears shared, so it can run again,
	/// but each run makes new roots.
	/// </summary>
	public static void Build(string web)
	{
		shared.Clear();
		prefabs = new GameObject("Prefabs");
		// ui stays inactive until the last line, so the components added below are wired while the
		// hierarchy is inactive.
		prefabs.SetActive(false);
		GameObject ui = new GameObject("UI");
		ui.SetActive(false);
		// Every Obj child keeps scale one, so anything under ui is scaled by 1/300: a 600-unit
		// collider spans 2 world units.
		ui.transform.localScale = Vector3.one / 300f;

		// The atlas must exist before AddFrames, which adds the frame names to it.
		atlas = Add<UIAtlas>(Obj("Atlas", ui));
		AddFrames();
		managers = Obj("Managers", ui);
		GameData gameData = Add<GameData>(managers);
		Add<GameCostList>(managers);
		BuyControl buyControl = Add<BuyControl>(managers);
		Add<TalkingDataAnylizse>(managers);
		Add<ServerTime>(managers).timeURL = web + "time.asp";
		ManagerMem mem = Add<ManagerMem>(managers);
		Add<PicLoad>(managers);

		GameObject infoBoard = Obj("InfoBoard", ui);
		ScreenInfoBoard screenInfo = Add<ScreenInfoBoard>(infoBoard);
		// The board's own TweenScale is looked up here, before Fill(screenInfo) below fills any
		// reference still unset.
		screenInfo.boardTween = infoBoard.GetComponent<TweenScale>();
		GameObject buyInfo = Obj("BuyInfo", ui);
		Add<BuyInfoControl>(buyInfo);
		Button(Obj("OK", buyInfo), buyInfo, "AcceptBuyInfo");
		Button(Obj("Cancel", buyInfo), buyInfo, "HideBuyInfo");

		UIPanelControl title = Panel("Title", ui);
		UIPanelControl settings = Panel("Settings", ui);
		UIPanelControl map = Panel("Map", ui);
		UIPanelControl stages = Panel("StageSelect", ui);
		UIPanelControl team = Panel("TeamSetup", ui);
		UIPanelControl store = Panel("Store", ui);
		UIPanelControl battle = Panel("Battle", ui);
		// OnPlayData sits on the battle panel object itself, which is also the target of the
		// battle's button messages.
		onPlay = Add<OnPlayData>(battle.gameObject);
		SelectLevelDisplayControl levelDisplay = Add<SelectLevelDisplayControl>(map.gameObject);
		SmallGamePrepare prepare = Add<SmallGamePrepare>(stages.gameObject);
		HeroInfoBar heroInfo = Add<HeroInfoBar>(Obj("HeroInfo", team.gameObject));
		GameObject field = Obj("Field", battle.gameObject);
		touchBoard = Add<TouchboardScript>(Obj("Touchboard", battle.gameObject));
		GameObject summary = Obj("Summary", battle.gameObject);
		Add<SummaryDisplayPanel>(summary);
		Add<SummaryPropPanel>(Obj("Recommend", summary));
		Add<LightMangoBox>(Obj("MangoBox", battle.gameObject));
		Add<StoryBoard>(Obj("Story", battle.gameObject));
		Add<TalkContent>(Obj("Talk", battle.gameObject));
		Add<NewUserModeShow>(Obj("Guide", battle.gameObject));
		Add<BigBossEnter>(Obj("BigBossEnter", battle.gameObject));
		// Each of the three effect scripts gets its own child named after its type and starts
		// hidden.
		foreach (Type t in new[] { typeof(SnowScript), typeof(LightingScript), typeof(QuakeScript) })
		{
			Obj(t.Name, battle.gameObject).AddComponent(t).gameObject.SetActive(false);
		}
		Add<StoreFunction>(store.gameObject);
		Add<sample_pay_mm>(store.gameObject);
		// Registers each MonoBehaviour added so far, except panels, button messages and scale
		// tweens. Fill then gives these exact instances to unset fields, while fields of the
		// excluded types get new children instead. Components added after this loop, such as the
		// ShowMangoCount components, are not registered.
		foreach (MonoBehaviour c in All<MonoBehaviour>(ui))
		{
			if (!(c is UIPanelControl || c is UIButtonMessage || c is TweenScale))
			{
				shared[c.GetType()] = c;
			}
		}

		// --- managers
		Fill(gameData);
		MatUse battlePic = Add<MatUse>(Obj("BattlePic", managers));
		battlePic.picName = "level_bg";
		// Fill never touches arrays, so these material arrays and the picture arrays below have to
		// be set by hand.
		battlePic.mats = new[] { new Material(), new Material() };
		MatUse menuPic = Add<MatUse>(Obj("MenuPic", managers));
		menuPic.picName = "select_level_bg";
		menuPic.mats = new[] { new Material() };
		mem.playPics = new[] { battlePic };
		mem.MenuPics = new[] { menuPic };
		Fill(battlePic);
		Fill(menuPic);
		menuPic.UsedPic();		// the menu's material holds its texture at start, as its asset did
		Fill(screenInfo);
		Fill(buyInfo.GetComponent<BuyInfoControl>());
		// Both boards are hidden only after Fill has created their children. Fill works the same
		// on inactive objects.
		infoBoard.SetActive(false);
		buyInfo.SetActive(false);

		// --- title and settings
		Add<StartPanelIn>(title.gameObject)._usedAnim = Anim(title.gameObject, "title_in");
		// The title gets its EscapeSet here, so no BackButton is needed for it.
		Escape(title, title.gameObject, "StartPanelInProg");
		ShowTween(title, title.gameObject, "StartPanelInProg");
		Label("Name", title.gameObject, "芒果英雄");
		// The default message "SwitchPanel" adds a UIButtonMessage with a null target next to the
		// UIPanelBotton.
		Switch(Obj("Start", title.gameObject), title, map);
		Switch(Obj("Settings", title.gameObject), title, settings);
		foreach (SwitchState.SwitchButtonName n in new[] { SwitchState.SwitchButtonName.sound, SwitchState.SwitchButtonName.music })
		{
			// Buttons get a collider before SwitchState is added, so the collider exists when
			// SwitchState is filled.
			GameObject b = Button(Obj(n == SwitchState.SwitchButtonName.sound ? "Sound" : "Music", settings.gameObject), null, "switchState");
			SwitchState s = Add<SwitchState>(b);
			s.buttonNmae = n;
			// The enum's name is spliced into the sprite name: sound gives "set_btn_sound_on" and
			// "set_btn_sound_off".
			s.OnSprName = "set_btn_" + n + "_on";
			s.OffSprName = "set_btn_" + n + "_off";
			Add<UISprite>(b);
			Fill(s);
		}
		// The settings panel has no EscapeSet yet, so BackButton adds one aimed at its back button
		// and adds an intro tween.
		BackButton(settings, title);

		// --- map
		Fill(Add<ShowMangoCount>(map.gameObject));
		// levelNames and showNames are parallel to levels, and index i also picks the enum values
		// below.
		IsLocked[] levels = new IsLocked[3];
		string[] levelNames = { "grassland", "glacier", "forest" };
		string[] showNames = { "林茵草原", "宝石冰川", "玛沙森林" };
		for (int i = 0; i < 3; i++)
		{
			// Upper("grassland") + "Tree" gives "GrasslandTree".
			GameObject tree = Obj(Upper(levelNames[i]) + "Tree", map.gameObject);
			ActiveMangoReward reward = Add<ActiveMangoReward>(tree);
			// The cast relies on the enum order matching grassland, glacier, forest.
			reward._selectLevelName = (ActiveMangoReward.SelectedLevelName)i;
			reward.mangoCountLabel = map.GetComponent<ShowMangoCount>().mangoCountLabel;
			reward.controlGetTreeObj = Button(Obj("Harvest", tree), tree, "OnGetMangos");
			// Seven mangos per tree fly to the shared mango count label and start hidden.
			reward.mangos = new MangoMoveToCounter[7];
			for (int m = 0; m < 7; m++)
			{
				reward.mangos[m] = Add<MangoMoveToCounter>(Obj("Mango" + (m + 1), tree));
				reward.mangos[m].targetTransform = reward.mangoCountLabel.transform;
				reward.mangos[m].gameObject.SetActive(false);
			}
			Fill(reward);
			// addMangoOverEffect exists only after Fill created it, so it is hidden after Fill.
			reward.addMangoOverEffect.gameObject.SetActive(false);

			GameObject level = Switch(Obj(Upper(levelNames[i]), map.gameObject), map, stages, "OnThisClick");
			IsLocked locked = levels[i] = Add<IsLocked>(level);
			locked.levelName = levelNames[i];
			// Only the first level starts unlocked.
			locked.isLocked = i > 0;
			locked.lockedSprite = "select_level_lock";
			locked.unlockedSprite = "select_level_" + levelNames[i];
			// For i = 1, the hint names showNames[0], the level before it. Level 0 has no hint.
			locked.thisButtonInfoText = i == 0 ? "" : "请先完成" + showNames[i - 1] + "的全部关卡";
			// The collider comes from Switch, whose Button call added a BoxCollider.
			locked.lockCollider = level.collider;
			locked.mangoTree = reward;
			Fill(locked);
			locked.unlockedLabel.text = showNames[i];
			locked.unlockEffect.gameObject.SetActive(false);
		}
		// Fill(levelDisplay) waits until after BuildBattle, near the end of Build.
		levelDisplay.levels = levels;
		SelectLevelBackground background = Add<SelectLevelBackground>(map.gameObject);
		background.value2 = -1000;
		background.value3 = -2000;
		background.value1background = "select_level_bg1";
		background.value2background = "select_level_bg2";
		background.value3background = "select_level_bg3";
		background.posObj = Obj("Slider", map.gameObject).transform;
		Fill(background);
		// The Share button's UIButtonMessage calls the given method with a null target.
		Share(map.gameObject, "SendToWeixinBigLevel");		// where winning a big level's stage 20 returns
		StoreButton(map, store);
		BackButton(map, title);

		// --- stage select
		Fill(prepare);
		// Each star is a button at its level (1 to 3) with three sprite states.
		SmallGameSelect_starSet[] stars = new SmallGameSelect_starSet[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject star = Button(Obj("Star" + (i + 1), stages.gameObject), null, "OnThisClick");
			Add<UISprite>(star);
			stars[i] = Add<SmallGameSelect_starSet>(star);
			stars[i].thisButtonLevel = i + 1;
			stars[i].lockedSprite = "select_star_lock";
			stars[i].availableSprite = "select_star";
			stars[i].availableSetlectedSprite = "select_star_selected";
		}
		// Each star is linked to the other two: star 0 gets 1 and 2, and star 2 gets 0 and 1. The
		// links are set before Fill, which would otherwise give other1 and other2 new children.
		for (int i = 0; i < 3; i++)
		{
			stars[i].other1 = stars[(i + 1) % 3];
			stars[i].other2 = stars[(i + 2) % 3];
			Fill(stars[i]);
		}
		// Twenty stage buttons switch from stage select to team set-up and send "OnThisClick".
		for (int n = 1; n <= 20; n++)
		{
			GameObject stage = Switch(Obj("Stage" + n, stages.gameObject), stages, team, "OnThisClick");
			stage.tag = "SmallGameSelect";
			Add<UISprite>(stage);
			SmallGameSelect select = Add<SmallGameSelect>(stage);
			select.buttonNumber = n;
			select.state1Sprite = "select_level_easy";
			select.state2Sprite = "select_level_normal";
			select.state3Sprite = "select_level_hard";
			select.stateLocked = "select_level_locked";
			// This is the UIPanelBotton that Switch just added to the stage.
			select.uibutton = stage.GetComponent<UIPanelBotton>();
			select.numberLabel = Label("Number", stage, n.ToString());
			Fill(select);
		}
		BackButton(stages, map);

		// --- team set-up
		Fill(Add<ShowMangoCount>(team.gameObject));
		HeroSelect_HeroStoreSlot[] heroStore = new HeroSelect_HeroStoreSlot[3];
		HeroSelect_HeroSlot[] heroSlots = new HeroSelect_HeroSlot[3];
		string[] heroObjs = { "Fighter", "Mage", "Priest" };
		for (int i = 0; i < 3; i++)
		{
			GameObject h = Button(Obj(heroObjs[i], team.gameObject), null, "OnThisClick");
			h.tag = "HeroStoreSlot";
			heroStore[i] = Add<HeroSelect_HeroStoreSlot>(h);
			// The enum value follows the order of heroObjs: Fighter, Mage, Priest.
			heroStore[i].inEditSetSlotHero = (HeroSelect_HeroStoreSlot.heroStoreSlotState)i;
			heroStore[i].uiSprite = Add<UISprite>(h);
			heroSlots[i] = Add<HeroSelect_HeroSlot>(Button(Obj("HeroSlot" + (i + 1), team.gameObject), null, "OnThisClick"));
			heroSlots[i].slotNumber = i;
		}
		// Every store slot shares the same slot array and the reverse. Both links are in place
		// before either side is filled.
		for (int i = 0; i < 3; i++)
		{
			heroStore[i].heroSlot = heroSlots;
			heroSlots[i].heroStoreSlot = heroStore;
			Fill(heroStore[i]);
			Fill(heroSlots[i]);
		}
		// heroStore[2] is the Priest store slot.
		buyControl.unlockMsStoreSlot = heroStore[2];
		// An empty function name with managers as the target.
		heroInfo.buttonMessage = Button(Obj("Button", heroInfo.gameObject), managers, "").GetComponent<UIButtonMessage>();
		Fill(heroInfo);
		PropSelect_Slot[] propSlots = new PropSelect_Slot[3];
		for (int i = 0; i < 3; i++)
		{
			propSlots[i] = Add<PropSelect_Slot>(Button(Obj("PropSlot" + (i + 1), team.gameObject), null, "OnThisClick"));
			propSlots[i].slotNumber = i;
			Fill(propSlots[i]);
		}
		buyControl.usedPropSlot = propSlots;
		// One info label, one cost label and one buy button are shared by all nine prop store
		// slots.
		UILabel propInfo = Label("PropInfo", team.gameObject, "");
		UILabel propCost = Label("PropCost", team.gameObject, "");
		GameObject propBuy = Button(Obj("PropBuy", team.gameObject), managers, "");
		UILabel propBuyLabel = Label("Label", propBuy, "");
		string[] propNames = { "Lighting", "Shovel", "Snow", "MangoFall", "Quake", "Level2", "Secret", "Level3", "Bellow" };
		string[] propInfos = { "闪电", "驱逐", "暴风雪", "天降芒果", "地震", "2级兵符", "酋长密令", "3级兵符", "怒吼" };
		PropSelect_Store[] propStores = new PropSelect_Store[9];
		for (int i = 0; i < 9; i++)
		{
			GameObject p = Button(Obj(propNames[i], team.gameObject), null, "OnThisClick");
			p.tag = "PropStoreSlot";
			PropSelect_Store s = propStores[i] = Add<PropSelect_Store>(p);
			// The index i picks both the Props enum value and the matching entry of propNames and
			// propInfos.
			s._thisStoreSlot = (PropSelect_Store.Props)i;
			s._thisPropSlotInfo = propInfos[i];
			s._propInfoLabel = propInfo;
			s.costLabel = propCost;
			s.buttonLabel = propBuyLabel;
			s.buttonMessage = propBuy.GetComponent<UIButtonMessage>();
			s._usedPropSlot = propSlots;
			Fill(s);
		}
		// BuyControl's slots are taken by index, so they must follow the order of propNames.
		buyControl.lightingStoreSlot = propStores[0];
		buyControl.shovelStoreSlot = propStores[1];
		buyControl.snowStoreSlot = propStores[2];
		buyControl.mangoFallStoreSlot = propStores[3];
		buyControl.quakeStoreSlot = propStores[4];
		buyControl.level2StoreSlot = propStores[5];
		buyControl.secretStoreSlot = propStores[6];
		buyControl.level3StoreSlot = propStores[7];
		buyControl.bellowStoreSlot = propStores[8];
		// The field named propButton is skipped, so Fill leaves it as it is.
		Fill(buyControl, "propButton");
		// A null message means Prepare gets only a UIPanelBotton, with no collider and no
		// UIButtonMessage. The Fight button drives it by sending "swichPanel".
		GameObject prepareFight = Switch(Obj("Prepare", ui), team, battle, null);
		Add<PrepareFight>(prepareFight);
		Button(Obj("Fight", team.gameObject), prepareFight, "swichPanel");
		StoreButton(team, store);
		BackButton(team, stages);

		// --- the shop for real money
		StoreTweenControl storeTween = Add<StoreTweenControl>(store.gameObject);
		// Each of the eight items slides in from x = 600 over 0.3 s, staggered by 0.05 s, so item
		// 8 starts at 0.35 s.
		storeTween.tweenList = new TweenPosition[8];
		storeTween.delayTime = new float[8];
		for (int i = 0; i < 8; i++)
		{
			storeTween.tweenList[i] = Add<TweenPosition>(Obj("Item" + (i + 1), store.gameObject));
			storeTween.tweenList[i].from = new Vector3(600, 0, 0);
			storeTween.tweenList[i].duration = 0.3f;
			storeTween.delayTime[i] = 0.05f * i;
		}
		string[] packs = { "A", "B", "C", "D" };
		// BuyA to BuyD each send the method of the same name to the store object.
		foreach (string p in packs)
		{
			Button(Obj("Buy" + p, store.gameObject), store.gameObject, "Buy" + p);
		}
		StoreFunction storeFunction = store.GetComponent<StoreFunction>();
		// The board is set before Fill so that Fill keeps it. It is hidden only after Fill, and
		// its Close button is already wired.
		storeFunction.succedBuyInfoBoard = Obj("Bought", store.gameObject);
		Button(Obj("Close", storeFunction.succedBuyInfoBoard), store.gameObject, "CloseSuccedBuyInfo");
		Fill(storeFunction);
		storeFunction.succedBuyInfoBoard.SetActive(false);
		Fill(store.GetComponent<sample_pay_mm>());
		ZFB zfb = Add<ZFB>(store.gameObject);
		zfb.shopURL = web;
		// The delegate only prints the size and url it is given.
		zfb.CreateWebBrowser = (w, h, url) => Console.WriteLine("platform: open web browser " + w + "x" + h + " " + url);
		Fill(zfb);
		Fill(Add<ShowMangoCount>(store.gameObject));
		GameObject storeBack = BackButton(store, map);
		// The StroePanelControl components come from StoreButton (on map and team). Each one gets
		// the UIPanelBotton of the store's back button.
		foreach (StroePanelControl c in All<StroePanelControl>(ui))
		{
			c.targetUipanelButton = storeBack.GetComponent<UIPanelBotton>();
		}

		// --- battle
		BuildBattle(battle, field, map);
		Fill(levelDisplay);

		foreach (RandomInCricle r in All<RandomInCricle>(ui))
		{
			r.radius = 20;
			r.rate = 0.1f;
			r.durun = 0.5f;
		}
		// The sprites under the inactive template root are included. A sprite that already has an
		// atlas keeps it.
		foreach (UISprite s in All<UISprite>(ui).Concat(All<UISprite>(prefabs)))
		{
			if (s.atlas == null)
			{
				s.atlas = atlas;
			}
		}
		// The title is left out, so it is the only panel showing once ui turns on.
		foreach (UIPanelControl p in new[] { settings, map, stages, team, store, battle })
		{
			p.gameObject.SetActive(false);
		}
		ui.SetActive(true);
	}

	static void BuildBattle(UIPanelControl battle, GameObject field, UIPanelControl map)
	{
		GameObject b = battle.gameObject;
		// The battle object itself switches back to the map, with no button message.
		Switch(b, battle, map, null);
		onPlay.escapeSetToMenu = Escape(battle, b, "ReturnMenu");
		ShowTween(battle, b, "ProgressStart");
		// Boss<T> copies this transform into each boss template, so it must exist before the boss
		// pools below.
		onPlay.NearCamerTransform = Obj("Near", field).transform;
		onPlay.touchBoard = touchBoard;
		onPlay.HudDisplayObj = Obj("Hud", b);
		onPlay.showMangoCountLabel = Label("Mango", onPlay.HudDisplayObj, "");
		onPlay.oddBossAndBossWaveDiaplay = Label("Wave", onPlay.HudDisplayObj, "");
		onPlay.difficultAndLevelDiplay = Label("Stage", onPlay.HudDisplayObj, "");
		onPlay._setectSlotLight = Obj("SlotLight", b);

		// heroes the player places, and the pools of the fight
		onPlay.fighterPool = Pool("Fighters", field, Hero<FighterOnPlay>("Fighter", "fighter", "zs"), 3);
		onPlay.rabbiPool = Pool("Mages", field, Hero<RabbiOnPlay>("Mage", "rabbi", "fs"), 3);
		onPlay.blackCoatPool = Pool("Priests", field, Hero<BlackCoatOnPlay>("Priest", "blackCoat", "ms"), 3);
		// The pool is made with no prefab first, because the effect template needs the pool
		// reference. The prefab is set right after.
		onPlay.explode = Pool("Explodes", field, null, 3);
		onPlay.explode.prefab = SelfReturningEffect("Explode", onPlay.explode, 0.3f);
		onPlay.secretPool = Pool("Secrets", field, null, 1);
		onPlay.secretPool.prefab = SelfReturningEffect("Secret", onPlay.secretPool, 0.5f);
		GameObject dead = Template("HeroDead");
		// Fill returns the component and creates effectAni, which is then given its frame prefix.
		Fill(Add<SpriteTweenEffect>(dead)).effectAni.namePrefix = "effect_dead_";
		onPlay.heroDeadPool = Pool("HeroDeads", field, dead, 1);
		GameObject ice = Template("Ice");
		Fill(Add<SnowIce>(ice)).iceBroken.namePrefix = "effect_icebroken_";
		// The ice's breaking animation plays once.
		ice.GetComponent<SnowIce>().iceBroken.loop = false;
		onPlay.icePool = Pool("Ices", field, ice, 3);
		GameObject lighting = Template("Lighting");
		Add<UISprite>(lighting);
		onPlay.lightingPool = Pool("Lightings", field, lighting, 3);
		onPlay.quakePool = Pool("Quakes", field, Fill(Add<QuakeEffect>(Template("Quake"))).gameObject, 3);
		onPlay.bellowPool = Pool("Bellows", field, Fill(Add<BellowEffect>(Template("Bellow"))).gameObject, 3);
		GameObject shovel = Template("ShovelEffect");
		Add<ParticleSystem>(shovel);
		onPlay.shovelEffectPool = Pool("ShovelEffects", field, shovel, 2);
		GameObject skillEffect = Template("BigBossSkillEffect");
		BigBossSkillEffect skill = Add<BigBossSkillEffect>(skillEffect);
		skill.tween = Add<TweenPosition>(skillEffect);
		Fill(skill);
		skill.downEffect.namePrefix = "effect_acorn_";
		skill.skill3ani.namePrefix = "effect_sharp_";
		skill.downEffect.loop = skill.skill3ani.loop = false;
		skill.downEffect.gameObject.SetActive(false);
		skill.skill3ani.gameObject.SetActive(false);
		// The big-boss skill effect pool starts with zero objects.
		onPlay.bigBossSkillEffectPool = Pool("BigBossSkillEffects", field, skillEffect, 0);
		GameObject fire = Template("BarrierFire");
		Add<ParticleSystem>(Obj("Particle", fire));
		onPlay.barrierFireEffectPool = Pool("BarrierFires", field, fire, 2);
		// For i = 0 to 4 the index is Math.Min(i + 1, 4), giving 1, 2, 3, 4, 4. The pools
		// Barriers5 and Barriers6 therefore both get a template named Barrier4.
		GameObjectPool[] barriers = new GameObjectPool[5];
		for (int i = 0; i < 5; i++)
		{
			barriers[i] = Pool("Barriers" + (i + 2), field, null, 1);
			barriers[i].prefab = Barrier(barriers[i], Math.Min(i + 1, 4));
		}
		// Both body managers are built before the bosses that hold them.
		BodyPoolManager stoneBodies = Bodies("StoneBodies", field, "stone");
		BodyPoolManager bigBodies = Bodies("BigBossBodies", field, "bigboss");
		onPlay.normalBoss = Pool("Stonemen", field, Boss<NormalBoss>("Stoneman", "Stoneman", stoneBodies, barriers), 5);
		onPlay.bigBoss = Pool("BigBosses", field, Boss<BigBoss>("BigBoss", "bigBoss", bigBodies, barriers), 1);

		// the board the player touches, the hero slots and the props
		touchBoard.StatusCover = new Transform[15];
		touchBoard.StatusAttack = new Transform[15];
		for (int i = 0; i < 15; i++)
		{
			touchBoard.StatusCover[i] = Obj("Cover" + i, touchBoard.gameObject).transform;
			touchBoard.StatusAttack[i] = Obj("Attack" + i, touchBoard.gameObject).transform;
		}
		// the board: columns 1-6 (stone-men enter on column 0), centred on row 2; NewStageChanged sizes it to the path rows
		BoxCollider(touchBoard.gameObject, Host.UILayer, new Vector3(600, 1, 1));
		touchBoard.transform.localPosition = new Vector3(20, -49, 0);
		// StatusRangePanelObj is assigned inside the argument, and its TweenAlpha becomes
		// StatusRangePanelAlpha.
		touchBoard.StatusRangePanelAlpha = Add<TweenAlpha>(touchBoard.StatusRangePanelObj = Obj("RangePanel", touchBoard.gameObject));
		Fill(touchBoard);
		string[] slotNames = { "FighterSlot", "MageSlot", "PriestSlot" };
		string[] heroNames = { "fighter", "rabbi", "blackcoat" };
		string[] spriteNames = { "zs", "fs", "ms" };
		int[] costs = { 5, 10, 5 };
		onPlay.SceneHeroSlots = new OnPlayHreoSelectSlot[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject slot = Obj(slotNames[i], b);
			BoxCollider(slot, Host.UILayer, new Vector3(80, 80, 1));
			OnPlayHreoSelectSlot s = onPlay.SceneHeroSlots[i] = Add<OnPlayHreoSelectSlot>(slot);
			s._slotHeroName = heroNames[i];
			s._slotHeroCoast = costs[i];
			// The slot state is i + 2: fighter 2, mage 3, priest 4.
			s._slotHoer = (HeroSelect_HeroSlot.heroSlotState)(i + 2);
			s._setectSlotLight = onPlay._setectSlotLight;
			s._avaliableSN = new string[3];
			s._unvaliableSN = new string[3];
			s._selectSN = new string[3];
			// Sprite names per hero level: for the fighter at level 1 these are
			// "level_btn_zsl1_1", "_4" and "_5".
			for (int l = 0; l < 3; l++)
			{
				s._avaliableSN[l] = "level_btn_" + spriteNames[i] + "l" + (l + 1) + "_1";
				s._unvaliableSN[l] = "level_btn_" + spriteNames[i] + "l" + (l + 1) + "_4";
				s._selectSN[l] = "level_btn_" + spriteNames[i] + "l" + (l + 1) + "_5";
			}
			// The slots start on their level-1 sprite names.
			s._slotAvaliableSpriteName = s._avaliableSN[0];
			s._slotUnvaliableSpriteName = s._unvaliableSN[0];
			s._slotSelectedSpriteName = s._selectSN[0];
			s._showHeroSprite = Add<UISprite>(slot);		// the slot's own sprite: OnEnable hides the slot of a hero not in the team
			Fill(s);
		}
		onPlay.props = new PropFunction[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject prop = Obj("Prop" + (i + 1), b);
			BoxCollider(prop, Host.UILayer, new Vector3(80, 80, 1));
			PropFunction f = onPlay.props[i] = Add<PropFunction>(prop);
			f.propButtonNumber = i;
			f.shovelEffectPool = onPlay.shovelEffectPool;
			// The Vector3 is copied once here. The label was made by Obj, so the copy is zero, in
			// Hud space.
			f.mangoIconPos = onPlay.showMangoCountLabel.transform.localPosition;
			Fill(f);
			f.mangoTweenPos.gameObject.SetActive(false);
			// The PropButton is expected on the prop already. Its icon, timer label and timer
			// effect start off.
			PropButton button = Fill(prop.GetComponent<PropButton>());
			button.darkPropIcon.enabled = false;
			button.timeLabel.enabled = false;
			button.timeEffect.gameObject.SetActive(false);
		}

		// pause, speed, the summary and the mango box
		onPlay.setPauseButton = Toggle("Pause", b, "PauseGame", "ResumeGame");
		onPlay.set2xButton = Toggle("Speed", b, "GameSpeed2x", "GameSpeed1x");
		GameObject pause = Obj("PausePanel", b);
		onPlay.PausePanelTween = Add<TweenPosition>(pause);
		onPlay.PausePanelTween.from = new Vector3(0, 800, 0);
		onPlay.PausePanelTween.duration = 0.3f;
		// The pause panel's blocking collider starts disabled.
		BoxCollider(pause, Host.UILayer, new Vector3(1024, 600, 1)).enabled = false;
		// Resume sends OnClick to the pause toggle itself.
		onPlay.PausePanelButtonTween1 = Add<TweenScale>(Button(Obj("Resume", pause), onPlay.setPauseButton, "OnClick"));
		onPlay.PausePanelButtonTween2 = Add<TweenScale>(Button(Obj("Again", pause), b, "PlayAgain"));
		Button(Obj("Menu", pause), b, "ReturnMenu");
		// Shared throws if the type was never registered. Fill creates nextStageButton, which the
		// next lines wire.
		SummaryDisplayPanel summary = Fill(Shared<SummaryDisplayPanel>());
		GameObject s1 = summary.gameObject;
		Button(summary.nextStageButton, b, "GoNextStage");
		Button(Obj("Again", s1), b, "PlayAgain");
		Button(Obj("Menu", s1), b, "ReturnMenu");
		Share(s1, "SendToWeixinSmallLevel");
		SummaryPropPanel recommend = Shared<SummaryPropPanel>();
		recommend.buttonMessage = Button(Obj("Button", recommend.gameObject), managers, "").GetComponent<UIButtonMessage>();
		Fill(recommend);
		s1.SetActive(false);
		LightMangoBox box = Shared<LightMangoBox>();
		BoxCollider(box.gameObject, Host.UILayer, new Vector3(200, 200, 1));
		Anim(box.gameObject, "box_open");
		// When the box ends, LevelEndDelay is sent to the battle object.
		box.receiveObject = b;
		box.afterRunMethod = "LevelEndDelay";
		box.backCollider = BoxCollider(Obj("Back", box.gameObject), Host.UILayer, new Vector3(1024, 600, 1));
		Fill(box);

		// story, guide and the effects of props and big bosses
		StoryBoard story = Shared<StoryBoard>();
		// Clicking the board sends CloseStory to the story object. The talker sprite and text hang
		// under the board.
		story.boardObj = Button(Obj("Board", story.gameObject), story.gameObject, "CloseStory");
		story.talkerSprite = Add<UISprite>(Obj("Talker", story.boardObj));
		story.talkLabel = Label("Text", story.boardObj, "");
		Fill(story);
		story.boardObj.SetActive(false);
		NewUserModeShow guide = Fill(Shared<NewUserModeShow>());
		guide.heroLevelOne = "level_btn_zsl1_3";
		guide.heroLevelTwo = "level_btn_zsl2_3";
		guide.gameObject.SetActive(false);
		BigBossEnter enter = Shared<BigBossEnter>();
		enter.backgroundObjects = new[] { Add<TweenPosition>(Obj("Back1", enter.gameObject)), Add<TweenPosition>(Obj("Back2", enter.gameObject)) };
		Fill(enter);
		enter.smokeObj.SetActive(false);
		enter.posPointerObj.SetActive(false);
		// LightingScript gets its animation before Fill, so Fill keeps it.
		foreach (MonoBehaviour panel in new MonoBehaviour[] { Shared<SnowScript>(), Shared<LightingScript>(), Shared<QuakeScript>() })
		{
			if (panel is LightingScript)
			{
				((LightingScript)panel).lightingMove = Anim(Obj("Move", panel.gameObject), "Lighting");
			}
			Fill(panel);
		}
		foreach (string floor in new[] { "Floor", "Floats" })
		{
			CreatBackground bg = Add<CreatBackground>(Obj(floor, b));
			bg.isFloat = floor == "Floats";
			Add<UISprite>(Obj("Ground", bg.gameObject)).spriteName = bg.isFloat ? "level_bg1_side1" : "level_bg1_floor";
			// Both backgrounds get a five-slot path array. Only Floats fills it, and the Floor
			// array keeps null entries, which Fill leaves as they are.
			bg.stagePath = new GameObject[5];
			for (int i = 0; i < 5 && bg.isFloat; i++)
			{
				bg.stagePath[i] = Obj("Path" + i, bg.gameObject);
				Add<UISprite>(bg.stagePath[i]).spriteName = "level_bg1_path";
			}
			Fill(bg);
		}
		// OnPlayData is filled last, after all its pools, slots and labels are set.
		Fill(onPlay);
	}

	// --- templates of the pools (kept under an inactive root, as prefabs)
	static GameObject Hero<T>(string name, string tag, string body) where T : GameHero
	{
		// A hero template: tagged, with a collider on the hero layer and a child Body that plays
		// animations under the given body prefix.
		GameObject h = Template(name);
		h.tag = tag;
		BoxCollider(h, Host.HeroLayer, new Vector3(40, 60, 400));
		T hero = Add<T>(h);
		GameObject bodyObj = Obj("Body", h);
		hero.aniPlay = Add<SpriteAniPlay>(bodyObj);
		hero.aniPlay.heroName = body;
		hero.aniPlay.aniExtend = Add<UISpriteAnimationExtend>(bodyObj);
		hero.showMissLabel = Label("Miss", h, "miss").gameObject;
		hero.heroEffectDamageLabel = Label("Damage", h, "");
		hero.heroEffectDamagePosition = Add<TweenPosition>(hero.heroEffectDamageLabel.gameObject);
		hero.heroEffectDamagePosition.from = new Vector3(0, 40, 0);
		hero.heroEffectDamagePosition.to = new Vector3(0, 80, 0);
		// The Mage gets an attack pool and a skill pool. The Priest gets an attack pool and a cure
		// effect.
		RabbiOnPlay rabbi = hero as RabbiOnPlay;
		if (rabbi != null)
		{
			rabbi.attackPool = Shots<RabbiSentAttack>(h, "AttackPool", false);
			rabbi.skillPool = Shots<RabbiSentAttack>(h, "SkillPool", true);
		}
		BlackCoatOnPlay priest = hero as BlackCoatOnPlay;
		if (priest != null)
		{
			priest.attackPool = Shots<BlackCoatSentAttack>(h, "AttackPool", false);
			priest.heroSkillPlay = Fill(Add<EffectAnimationControl>(Obj("Cure", h)));
			priest.heroSkillPlay.effectAni.namePrefix = "effect_cure_";
		}
		Fill(hero);
		// The miss label exists at once but starts hidden.
		hero.showMissLabel.SetActive(false);
		return h;
	}

	/// <summary>
	/// Both shot kinds share the tag "rabbiSent" and a 20 by 20 collider on the shot layer. The
	/// shot is an inactive child of its pool, which holds two.
	/// </summary>
	static GameObjectPool Shots<T>(GameObject hero, string name, bool isSkill) where T : MonoBehaviour
	{
		GameObjectPool pool = Add<GameObjectPool>(Obj(name, hero));
		GameObject shot = Obj("Shot", pool.gameObject);
		shot.tag = "rabbiSent";
		BoxCollider(shot, Host.ShotLayer, new Vector3(20, 20, 400));
		Add<UISprite>(shot);
		T s = Add<T>(shot);
		// T is generic, so the casts go through object to reach each concrete type.
		if (s is RabbiSentAttack)
		{
			((RabbiSentAttack)(object)s).isSkill = isSkill;
			((RabbiSentAttack)(object)s).rabbi = hero.GetComponent<RabbiOnPlay>();
		}
		else
		{
			((BlackCoatSentAttack)(object)s).blackCoat = hero.GetComponent<BlackCoatOnPlay>();
		}
		Fill(s);
		shot.SetActive(false);
		pool.prefab = shot;
		pool.ObjectCount = 2;
		return pool;
	}

	/// <summary>
	/// BigBoss must derive from NormalBoss to meet the constraint. It gets the extra dead effect
	/// below.
	/// </summary>
	static GameObject Boss<T>(string name, string tag, BodyPoolManager bodies, GameObjectPool[] barriers) where T : NormalBoss
	{
		GameObject g = Template(name);
		g.tag = tag;
		BoxCollider(g, Host.BossLayer, new Vector3(40, 60, 400));
		T boss = Add<T>(g);
		// This reads onPlay, so BuildBattle must set NearCamerTransform before calling here.
		boss.NearCamerTransform = onPlay.NearCamerTransform;
		boss.poolManger = bodies;
		boss.barrierPool = barriers;
		boss.showMissLabel = Label("Miss", g, "miss").gameObject;
		boss.bossEffectDamageLabel = Label("Damage", g, "");
		boss.bossEffectDamagePosition = Add<TweenPosition>(boss.bossEffectDamageLabel.gameObject);
		boss.boosBeHitted = Fill(Add<EffectAnimationControl>(Obj("Hit", g)));
		boss.boosBeHitted.effectAni.namePrefix = "effect_hit_";
		GameObject skill = Obj("Skill", g);
		boss.skillAttack = Add<BossSkillAttack>(skill);
		boss.skillAttack.levelBoss5Sprite = new[] { Add<UISprite>(Obj("Rock1", skill)), Add<UISprite>(Obj("Rock2", skill)), Add<UISprite>(Obj("Rock3", skill)) };
		Fill(boss.skillAttack);
		skill.SetActive(false);
		// When the dead effect ends, ReleaseBoss is sent to the boss object. Its fire and explode
		// animations play once.
		BigBoss big = boss as BigBoss;
		if (big != null)
		{
			BigBossDeadEffect effect = big.deadEffect = Add<BigBossDeadEffect>(Obj("Dead", g));
			effect.bigBoss = g;
			effect.afterRunMethod = "ReleaseBoss";
			effect.explordTime = 1;
			Fill(effect);
			effect.fireEffect.namePrefix = "effect_fire_";
			effect.explordEffect.namePrefix = "effect_explode_";
			effect.fireEffect.loop = effect.explordEffect.loop = false;
			effect.fireEffect.gameObject.SetActive(false);
			effect.explordEffect.gameObject.SetActive(false);
			effect.lightness.gameObject.SetActive(false);
		}
		Fill(boss);
		boss.showMissLabel.SetActive(false);
		return g;
	}

	/// <summary>
	/// Makes six body templates, for example "stone1" to "stone6", each in a single-object pool
	/// named Level1 to Level6. They are stored at bodyPools[level - 1].
	/// </summary>
	static BodyPoolManager Bodies(string name, GameObject field, string body)
	{
		BodyPoolManager manager = Add<BodyPoolManager>(Obj(name, field));
		manager.bodyPools = new GameObjectPool[6];
		for (int level = 1; level <= 6; level++)
		{
			GameObject b = Template(body + level);
			ControlAniPlay ani = Add<ControlAniPlay>(b);
			ani.aniExtend = Add<UISpriteAnimationExtend>(b);
			ani.heroName = body;
			ani.level = level;
			manager.bodyPools[level - 1] = Pool("Level" + level, manager.gameObject, b, 1);
		}
		return manager;
	}

	static GameObject Barrier(GameObjectPool pool, int index)
	{
		GameObject g = Template("Barrier" + index);
		g.tag = "barrier";
		BoxCollider(g, Host.BarrierLayer, new Vector3(60, 60, 400));
		BarrierScript barrier = Add<BarrierScript>(g);
		barrier.thisPool = pool;
		barrier.barrierIndex = index;
		barrier.aniSprite = Add<UISpriteAnimationExtend>(Obj("Sprite", g));
		// Index 2 uses the spring frames, and the others use "level_barrierN_", which AddFrames
		// adds for N = 1 to 4.
		barrier.aniSprite.namePrefix = index == 2 ? "level_spring_1_normal_" : "level_barrier" + index + "_";
		Fill(barrier);
		barrier.addEffect.SetActive(false);
		return g;
	}

	// An effect that hands itself back to its pool when its tween ends
	static GameObject SelfReturningEffect(string name, GameObjectPool pool, float duration)
	{
		// The alpha goes from 1 to 0 over the given duration, and then DelEffectObj is sent to the
		// effect's own object.
		GameObject g = Template(name);
		SecretEffect effect = Add<SecretEffect>(g);
		effect.secretPool = pool;
		effect.secretAlpha = Add<TweenAlpha>(g);
		effect.secretAlpha.from = 1;
		effect.secretAlpha.to = 0;
		effect.secretAlpha.duration = duration;
		effect.secretAlpha.eventReceiver = g;
		effect.secretAlpha.callWhenFinished = "DelEffectObj";
		Add<OnEnableRun>(g).tp = effect.secretAlpha;
		Add<UISprite>(g);
		Fill(effect);
		return g;
	}

	// --- scene pieces
	static UIPanelControl Panel(string name, GameObject ui)
	{
		return Add<UIPanelControl>(Obj(name, ui));
	}

	// A panel's back key; SetMethod is called when the panel has come in
	static EscapeSet Escape(UIPanelControl panel, GameObject target, string method)
	{
		EscapeSet escape = Add<EscapeSet>(panel.gameObject);
		escape.target = target;
		escape.method = method;
		return escape;
	}

	// The tween a panel plays when it shows; at its end it sends a message
	static void ShowTween(UIPanelControl panel, GameObject receiver, string message)
	{
		// The tween lives on a child "In" and is started through the OnEnableRun on the panel.
		TweenScale tween = Add<TweenScale>(Obj("In", panel.gameObject));
		tween.duration = 0.5f;
		tween.eventReceiver = receiver;
		tween.callWhenFinished = message;
		Add<OnEnableRun>(panel.gameObject).tp = tween;
	}

	static GameObject Switch(GameObject button, UIPanelControl from, UIPanelControl to, string message = "SwitchPanel")
	{
		UIPanelBotton switcher = Add<UIPanelBotton>(button);
		switcher.uipb_HidePanel = from;
		switcher.uipb_ShowPanel = to;
		// A null message skips Button, so the object gets neither a collider nor a
		// UIButtonMessage.
		return message == null ? button : Button(button, null, message);
	}

	static GameObject BackButton(UIPanelControl panel, UIPanelControl to)
	{
		GameObject back = Switch(Obj("Back", panel.gameObject), panel, to);
		// Panels that already have an EscapeSet (title, battle) keep it. Others get one aimed at
		// the back button and an intro tween that sends SetMethod to the panel.
		if (panel.GetComponent<EscapeSet>() == null)
		{
			Escape(panel, back, "SwitchPanel");
			ShowTween(panel, panel.gameObject, "SetMethod");
		}
		return back;
	}

	// The button to the shop: it remembers where it came from (StroePanelControl) and lets the shop come in
	static void StoreButton(UIPanelControl panel, UIPanelControl store)
	{
		// The button ends up with two UIButtonMessage components: "Run" with a null target, and
		// "ResetTween" sent to the store. The collider from Switch is reused.
		GameObject button = Switch(Obj("Store", panel.gameObject), panel, store, "Run");
		StroePanelControl control = Add<StroePanelControl>(button);
		control.backUipanel = panel;
		control.switchButton = button.GetComponent<UIPanelBotton>();
		Button(button, store.gameObject, "ResetTween");
	}

	// A WeChat share button: the platform's SendImageMessage prints what it is given
	static void Share(GameObject parent, string method)
	{
		ShareToWeixin share = Add<ShareToWeixin>(Button(Obj("Share", parent), null, method));
		// A 64 by 64 texture is set before Fill, so Fill keeps it.
		share.ddd = new Texture2D(64, 64);
		share.SendImageMessage = (t, d, url, png) => Console.WriteLine("platform: WeChat SendImageMessage " + t + " | " + d + " | " + url + " | PNG " + png.Length + " bytes");
		Fill(share);
	}

	static GameObject Toggle(string name, GameObject battle, string first, string second)
	{
		GameObject button = Obj(name, battle);
		BoxCollider(button, Host.UILayer, new Vector3(60, 60, 1));
		Add<UISprite>(button);
		SwitchMessageState toggle = Add<SwitchMessageState>(button);
		toggle.target = battle;
		toggle.firstMessage = first;
		toggle.secondMessage = second;
		toggle.firstSprName = "level_btn_" + name.ToLower() + "1";
		toggle.secondSprName = "level_btn_" + name.ToLower() + "2";
		return button;
	}

	/// <summary>
	/// ObjectCount is only stored here, and the pool object is not filled.
	/// </summary>
	static GameObjectPool Pool(string name, GameObject parent, GameObject prefab, int count)
	{
		GameObjectPool pool = Add<GameObjectPool>(Obj(name, parent));
		pool.prefab = prefab;
		pool.ObjectCount = count;
		return pool;
	}

	static GameObject Template(string name)
	{
		GameObject template = Obj(name, prefabs);
		template.SetActive(false);
		return template;
	}

	static T Shared<T>() where T : Component
	{
		// The Dictionary indexer throws KeyNotFoundException for a type that is not registered.
		return (T)shared[typeof(T)];
	}

	// Components of a hierarchy, inactive ones too, parents first
	static List<T> All<T>(GameObject root) where T : Component
	{
		List<T> list = new List<T>(root.GetComponents<T>());
		foreach (Transform child in root.transform)
		{
			list.AddRange(All<T>(child.gameObject));
		}
		return list;
	}

	static Animation Anim(GameObject go, string clip)
	{
		Animation animation = Add<Animation>(go);
		animation.clip = new AnimationClip(clip);
		return animation;
	}

	static UILabel Label(string name, GameObject parent, string text)
	{
		UILabel label = Add<UILabel>(Obj(name, parent));
		label.text = text;
		return label;
	}

	/// <summary>
	/// A collider is added only if there is none, at 100 by 50 on the UI layer.
	/// </summary>
	static GameObject Button(GameObject go, GameObject target, string function)
	{
		if (go.collider == null)
		{
			BoxCollider(go, Host.UILayer, new Vector3(100, 50, 1));
		}
		UIButtonMessage message = Add<UIButtonMessage>(go);
		message.target = target;
		message.functionName = function;
		return go;
	}

	/// <summary>
	/// Also moves the object onto the given layer, replacing any layer it had.
	/// </summary>
	static BoxCollider BoxCollider(GameObject go, int layer, Vector3 size)
	{
		go.layer = layer;
		BoxCollider box = Add<BoxCollider>(go);
		box.size = size;
		return box;
	}

	/// <summary>
	/// Each child sits at its parent's origin at scale one until moved.
	/// </summary>
	static GameObject Obj(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		return go;
	}

	static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Needs a non-empty string, since s[0] throws on an empty one.
	/// </summary>
	static string Upper(string s)
	{
		return char.ToUpper(s[0]) + s.Substring(1);
	}

	// The sprite names the animations step through: prefix + 01, 02, ...
	static void AddFrames()
	{
		// 5 bodies × 6 levels × 32 frames per level (4 + 4 + 5 + 9 + 10) gives 960 names. The
		// effects, springs and barriers add 60 more, for 1020 in all.
		string[] actions = { "standing_", "walking_", "attack_", "skill_", "dead_" };
		int[] counts = { 4, 4, 5, 9, 10 };
		foreach (string body in new[] { "zs", "fs", "ms", "stone", "bigboss" })
		{
			for (int level = 1; level <= 6; level++)
			{
				for (int a = 0; a < actions.Length; a++)
				{
					Frames("level_" + body + level + "_" + actions[a], counts[a]);
				}
			}
		}
		Frames("effect_hit_", 3);
		Frames("effect_dead_", 6);
		Frames("effect_cure_", 5);
		Frames("effect_fire_", 10);
		Frames("effect_explode_", 10);
		Frames("effect_acorn_", 5);
		Frames("effect_sharp_", 5);
		Frames("effect_icebroken_", 3);
		Frames("level_spring_1_normal_", 4);
		Frames("level_spring_1_jump_", 5);
		for (int index = 1; index <= 4; index++)
		{
			Frames("level_barrier" + index + "_", 1);
		}
	}

	/// <summary>
	/// The "00" format pads to two digits, so "effect_hit_" with 3 gives effect_hit_01 to
	/// effect_hit_03.
	/// </summary>
	static void Frames(string prefix, int count)
	{
		for (int i = 1; i <= count; i++)
		{
			atlas.spriteList.Add(new UIAtlas.Sprite(prefix + i.ToString("00")));
		}
	}

	// As a scene would: every unset public reference of a component gets what the scene shares
	// (GameData, OnPlayData, BuyControl, the atlas...) or a new child object of its own
	static T Fill<T>(T c, params string[] skip) where T : Component
	{
		// Walks up the type chain and stops at the first type from the assembly of GameObject or
		// of UIWidget. DeclaredOnly visits each level's own public fields once.
		for (Type t = c.GetType(); t != null && t.Assembly != typeof(GameObject).Assembly && t.Assembly != typeof(UIWidget).Assembly; t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
			{
				// Only fields already holding a UnityEngine.Object are kept. Strings, numbers,
				// arrays and delegates pass this test but match no branch below, so they stay as
				// they were.
				if (Array.IndexOf(skip, f.Name) >= 0 || f.GetValue(c) as UnityEngine.Object != null)
				{
					continue;
				}
				Type type = f.FieldType;
				Component one;
				if (type == typeof(AudioClip))
				{
					f.SetValue(c, new AudioClip(f.Name));
				}
				else if (type == typeof(GameObject))
				{
					f.SetValue(c, Obj(f.Name, c.gameObject));
				}
				else if (type == typeof(Transform))
				{
					f.SetValue(c, Obj(f.Name, c.gameObject).transform);
				}
				else if (shared.TryGetValue(type, out one))
				{
					f.SetValue(c, one);
				}
				else if (type == typeof(Collider))
				{
					f.SetValue(c, BoxCollider(Obj(f.Name, c.gameObject), Host.UILayer, new Vector3(100, 100, 1)));
				}
				else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
				{
					f.SetValue(c, Fill(Obj(f.Name, c.gameObject).AddComponent(type)));
				}
			}
		}
		return c;
	}
}
