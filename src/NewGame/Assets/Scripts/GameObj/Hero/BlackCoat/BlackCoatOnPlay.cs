/*
 * Drives a ranged healer hero during play. CreatHero loads stats for the hero's level from the
 * per-level table and primes two timers. Update then runs those timers each frame while play is
 * running and not paused. The attack timer counts down only while a leftward ray finds something
 * on layer 8; when it expires, the hero plays its attack animation and fires a pooled projectile
 * halfway through it. The skill timer counts down regardless, and when it expires the hero heals
 * the most hurt neighbouring hero after a short delay. Both timers scale with the shared hero
 * attack-speed rate.
 */
using UnityEngine;

public class BlackCoatOnPlay : GameHero {																										// 黑衣服女孩游戏中逻辑
	private float heroNextAttackTime;																											// 攻击以及技能CD相关变量
	private float heroNextSkillTime;
	public GameObjectPool attackPool;																											// 攻击和技能对象池
	public EffectAnimationControl heroSkillPlay;																								// 英雄技能动画播放
	
	/// <summary>
	/// Holds the heal target between PlaySkill and the delayed CureHero call, because Invoke cannot
	/// pass arguments.
	/// </summary>
	private GameObject beCuredObj;																												// 记录被治疗的对象
	/// <summary>
	/// Screen width and height divided by a 1024×600 reference; only the width ratio feeds the ray
	/// length.
	/// </summary>
	private float _rateWith;
	private float _rateHeight;
	
	void Awake () {																																// 屏幕比例在Awake中读取，构造时不可读屏幕
		_rateWith = Screen.width / 1024.0f;
		_rateHeight = Screen.height / 600.0f;
	}
	
	public override void CreatHero (int _inLevel, Vector2 _pos)																					// 创建英雄
	{
		level = _inLevel;																														// 获取英雄级别
		// Levels are 1-based, so level 1 reads msData[0].
		SetAttribute(usedOnPlayData.msData[level-1]);																							// 设置英雄战斗相关属性
		
		// The interval is the attack rate inverted, e.g. attackInternal 2 gives 0.5 s before the
		// first shot.
		heroNextAttackTime = 1.0f / attackInternal;																								// 设置攻击CD时间
		heroNextSkillTime = skillCDTime;																										// 设置技能CD时间
		
		InitHeroBody(level);																													// 初始化英雄的塑形动画
		
		beCuredObj = null;
		InitializeHero(_pos);																													// 初始化当前英雄的关联
	}
	
	public override CharacterData GetCharacterDataFromPlayData(int _level)																		// 根据英雄level获取战斗相关数据
	{
		return usedOnPlayData.msData[_level-1];
	}
	
	public override void CharacterDead()																										// 通知OnPlayData将当前英雄Down掉
	{
		usedOnPlayData.killedHeroCount++;
		usedOnPlayData.RemoveHero(heroInArryPos, true);
	}
	
	void Update () {
		if (aniPlay != null && usedOnPlayData.isRunning && !usedOnPlayData.usedGameData._isPause)												// 打击检测
		{
			if (CreatRayToDetectStoneman())
			{
				// With herAttackSpeedRata 2, a 0.5 s cooldown passes in 0.25 s; the timer holds
				// still whenever the ray finds nothing.
				heroNextAttackTime -= Time.deltaTime * usedOnPlayData.herAttackSpeedRata;
				if (heroNextAttackTime < 0.0f)
				{
					heroNextAttackTime = 1.0f / attackInternal;																					// 普通攻击时间
																										
					aniPlay.SetToAttack();
					// Invoke looks the method up by name, so renaming BlackCoatSentAttack stops
					// the shot without any error.
					Invoke("BlackCoatSentAttack", aniPlay.attackElapsedTime / 2.0f);
				}
			}
			
			heroNextSkillTime -= Time.deltaTime * usedOnPlayData.herAttackSpeedRata;															// 技能CD时间
			if (heroNextSkillTime < 0.0f)
			{
				// The timer resets before the checks, so a skill blocked by a running attack or by
				// no hurt neighbour waits another full skillCDTime.
				heroNextSkillTime = skillCDTime;																								// 设置技能CD时间
				if (aniPlay.QueryAction() != "ATTACK")
				{
					GameObject hovHeroObj = FindHurtHero();
					if (hovHeroObj != null)
					{
						PlaySkill();
						beCuredObj = hovHeroObj;
						// Healing lands 0.2 s after the effect starts and reads the target stored
						// just above.
						Invoke("CureHero", 0.2f);
					}
				}
			}
		}
	}
	
	void CureHero()
	{
		if (beCuredObj != null)
		{
			// Heals by skillDamage and reports the same amount to the healed hero.
			beCuredObj.GetComponent<GameCharacter>().AddBlood(skillDamage);
			beCuredObj.GetComponent<GameHero>().HeroBeCured(skillDamage);
		}
	}
	
	bool CreatRayToDetectStoneman()
	{
		// The ray runs from the hero to x = -1.755 × width ratio; at 2048 px wide that is x =
		// -3.51.
		float disance = Vector3.Distance(transform.position, new Vector3(-1.755f*_rateWith, transform.position.y, transform.position.z));		// 获取射线检测距离(当前摆放位置到被破坏区域的距离)
		int  layerMask = 1 << 8; 																												// 只对BodyPart层进行检测
					
		if (Physics.Raycast(transform.position, Vector3.left, disance, layerMask))																// 向英雄水平朝左方向打射线，然后检测被打击的平房区域
			return true;
		else
			return false;
	}
	
	void BlackCoatSentAttack()																													// 发射攻击（从对象池中获取攻击）
	{
		usedOnPlayData.PlaySound(usedOnPlayData.sendFire);
		
		GameObject attackObj = attackPool.GetObject();
		attackObj.transform.localPosition = Vector3.zero;		
	}
	
	public void BlackCoatDeleteAttack(GameObject _deletedAttack)																				// 将攻击推送到对象池中
	{
		attackPool.DelObject(_deletedAttack);
	}
	
	public void PlaySkill ()
	{
		heroSkillPlay.PlayEffect();
		
		aniPlay.SetToSkill();
		usedOnPlayData.PlaySound(usedOnPlayData.cureHero);
	}
	
	GameObject FindHurtHero()																													// 寻找可提升血量的英雄
	{
		GameObject hovHeroObj;																													// 临时存储获取到的英雄实例
		GameObject findedHero = null;
		
		bool heroIsFinded = true;
		// The window spans two columns behind to one column ahead and one row either side, clipped
		// to columns 1..6 and rows 0..4, and skips the hero's own cell. At (3,2) it scans columns
		// 1..4 and rows 1..3; at (1,0) it scans only (1,1), (2,0) and (2,1).
		for (int i=((int)heroInArryPos.x-2); i<=((int)heroInArryPos.x+1); i++)
		{
			if (i<1 || i>6)
				continue;	
			
			for (int j=((int)heroInArryPos.y-1); j<=((int)heroInArryPos.y+1); j++)
			{
				if (j<0 || j>4)
					continue;
				
				if (i == ((int)heroInArryPos.x) && j == ((int)heroInArryPos.y))
				{
					continue;
				}
				
				hovHeroObj = usedOnPlayData.GetHeroInArry(new Vector2(i,j));
				if (hovHeroObj == null)
				{
					continue;
				}
				
				// The first occupied cell seeds the choice; after that, only a strictly lower
				// GetExtentOfHurt value replaces it, so ties keep the earlier cell.
				if (heroIsFinded)
				{
					findedHero = hovHeroObj;
					heroIsFinded = false;
				}
				else
				{
					findedHero = (Finded_ExtentOfHurt(hovHeroObj) < Finded_ExtentOfHurt(findedHero)) ? hovHeroObj : findedHero;
				}
			}
		}
		
		if (findedHero == null || findedHero.GetComponent<GameCharacter>() == null)
			return null;
		
		// A best value of exactly 1.0 yields no target, so no skill plays that cycle.
		if(findedHero.GetComponent<GameCharacter>().GetExtentOfHurt() == 1.0f)
		{
			return null;
		}
		
		return findedHero;
	}
	
	float Finded_ExtentOfHurt(GameObject _hero)																									// 获取英雄的生命值
	{
		return _hero.GetComponent<GameCharacter>().GetExtentOfHurt();
	}
}
