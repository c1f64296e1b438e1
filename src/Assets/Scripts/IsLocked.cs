/*
 * A level button on the map. It shows lock or unlock art from saved level data and shows a notice
 * when a locked level is clicked. On an unlocked click it writes the level, its stars and its
 * available stages into GameData before sending SwitchPanel. ShowUnlockEffect runs a timed
 * sequence that saves the unlock and then re-reads it through OnEnable.
 */
using UnityEngine;

public class IsLocked : MonoBehaviour {
	
	//初始化链接主数据
	public GameData usedGameData;
	
	//初始化局内关卡的名称
	public string levelName;
	//链接一个布尔值，用来控制当前关卡为锁住状态，还是解锁状态
	public bool isLocked;
	public string lockedSprite;
	public string unlockedSprite;
	
	public UILabel unlockedLabel;
	
	//对应按下这个关卡图标是弹出来的消息板信息
	public string thisButtonInfoText;
	//对应消息板类
	public ScreenInfoBoard lockInfoBoard;
	//消息板显示的贴图,分为解锁状态与开锁状态
	public GameObject infoLabel;			//解锁状态通关贴图
	public UISprite buttonSprite;
	
	//解锁按钮特效初始化
	public ParticleSystem unlockEffect;		//解锁关卡特效
	public Collider lockCollider;			//按钮的碰触器
	public RandomInCricle randMove;
	public ActiveMangoReward mangoTree;
	
	// Use this for initialization
	void OnEnable () 
	{
		//延迟判断当前状态
		if(Time.time>1.0f)
		{
			// The lock state is re-read only after the first second of play; before that, the
			// inspector value and current art stay. The collider below is re-enabled either way,
			// which undoes ShowUnlockEffect.
			this.isLocked = !this.usedGameData.mangoHeroPrefer.GetLevelIsAvailable(this.levelName);
			this.RefreshSprite();
		}
		lockCollider.enabled = true;
	}
	
	void RefreshSprite()
	{
		if(this.isLocked)
		{
			
			this.buttonSprite.spriteName = this.lockedSprite;
			this.buttonSprite.transform.localScale = new Vector3(180,110,1);
			this.unlockedLabel.enabled = false;
			this.infoLabel.SetActive(false);
		}
		else
		{
			//解开锁的提示贴图
			this.buttonSprite.spriteName = this.unlockedSprite;
			this.buttonSprite.transform.localScale = new Vector3(300,120,1);
			this.unlockedLabel.enabled = true;
			this.infoLabel.SetActive(true);
		}
	}
	//响应按下功能函数
	void OnThisClick()
	{
		if(this.isLocked)
		{
			//如果当前处于锁定状态，那么按下按钮的时候会弹出消息板提示
			this.lockInfoBoard.gameObject.SetActive(true);
			//设置消息板的传递消息
			lockInfoBoard.ShowLabel(this.thisButtonInfoText);
		}
		else
		{
			//解开锁的状态
			this.OnClickPlay();
		}
	}
	//解锁状态下点击图片进入的事件，设置进入的时候数据的类型
	void OnClickPlay()
	{
		//改变当前关卡状态
		this.usedGameData._currentLevel = this.levelName;
		this.usedGameData._currentDifficult = this.usedGameData.mangoHeroPrefer.GetLevelStars(this.levelName);
		this.usedGameData._currentSmallGame = this.usedGameData.mangoHeroPrefer.GetAvailableLevels(this.levelName);
		this.usedGameData._currentUsedDifficult = this.usedGameData._currentDifficult;
		//调用大地图事件
		this.SendMessage("SwitchPanel");
	}
	
	//接下来为关卡解锁时候的特效显示
	public void ShowUnlockEffect()
	{
		// With durun 1.0 the particle shows at 0.9 s, the save runs at 1.0 s, OnEnable at 1.1 s
		// and the hide at 3.0 s. The save must come before OnEnable so the re-read finds the level
		// open.
		this.lockCollider.enabled = false;
		this.mangoTree.OnEnable();
		this.randMove.StartMove();
		Invoke("ShowParticle",this.randMove.durun-0.1f);
		Invoke("OpenLevel",this.randMove.durun);
		Invoke("OnEnable",this.randMove.durun+0.1f);
		Invoke("HideParticle",this.randMove.durun+2f);
	}
	
	void ShowParticle()
	{
		this.unlockEffect.gameObject.SetActive(true);
		this.unlockEffect.Play();
	}
	void HideParticle()
	{
		this.unlockEffect.gameObject.SetActive(false);
	}
	void OpenLevel ()
	{
		this.usedGameData.mangoHeroPrefer.CreatLevelAuthority(this.levelName,true,1 ,1,System.DateTime.Now);

		// Stores level data and then flushes PlayerPrefs to disk right away.
		this.usedGameData.mangoHeroPrefer.StoreLevels();
		PlayerPrefs.Save();
		this.mangoTree.OnEnable();
	}
}
