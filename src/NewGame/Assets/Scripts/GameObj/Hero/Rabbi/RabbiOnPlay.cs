/*
 * Runs a ranged hero with two independent shots: a normal attack from attackPool and a skill from
 * skillPool. Update ticks both timers only while play is running, not paused, and a leftward ray
 * finds something on layer 8. When a timer expires, the hero plays the attack animation and fires
 * the matching pooled projectile halfway through it by Invoke. Projectiles come back through
 * RabbiDeleteAttack, whose flag picks the pool.
 */
using UnityEngine;

public class RabbiOnPlay : GameHero {																											// 大妈英雄游戏中的逻辑
	private float heroNextAttackTime;																											// 攻击以及技能CD相关变量
	private float heroNextSkillTime;
	public GameObjectPool attackPool;																											// 攻击以及技能对象池
	public GameObjectPool skillPool;
	private float _rateWith;
	private float _rateHeight;
	
	void Awake () {																																// 屏幕比例在Awake中读取，构造时不可读屏幕
		_rateWith = Screen.width / 1024.0f;
		_rateHeight = Screen.height / 600.0f;
	}
	
	public override void CreatHero (int _inLevel, Vector2 _pos)																					// 创建英雄
	{
		level = _inLevel;																														// 获取英雄级别
		// Level 1 reads fsData[0].
		SetAttribute(usedOnPlayData.fsData[level-1]);																							// 设置英雄战斗相关属性
		
		heroNextAttackTime = 1.0f / attackInternal;																								// 设置攻击CD时间
		
		heroNextSkillTime = skillCDTime;																										// 设置技能CD时间
		
		InitHeroBody(level);																													// 初始化英雄的塑形动画		
		
		InitializeHero(_pos);
	}
	
	public override CharacterData GetCharacterDataFromPlayData(int _level)																		// 根据英雄level获取战斗相关数据
	{
		return usedOnPlayData.fsData[_level-1];
	}
	
	public override void CharacterDead()																										// 通知OnPlayData将当前英雄Down掉
	{
		usedOnPlayData.killedHeroCount++;	
		usedOnPlayData.RemoveHero(heroInArryPos, true);
	}
	
	void Update () {
		if (usedOnPlayData.isRunning && !usedOnPlayData.usedGameData._isPause)													// 打击检测
		{
			if (gameObject.activeSelf && CreatRayToDetectStoneman())
			{
				heroNextAttackTime -= Time.deltaTime * usedOnPlayData.herAttackSpeedRata;
				// Both timers scale by herAttackSpeedRata and pause while the ray finds nothing,
				// so at rate 2 a 4 s skill cooldown passes in 2 s of targeting.
				heroNextSkillTime -= Time.deltaTime * usedOnPlayData.herAttackSpeedRata;														// 技能CD时间
				if (heroNextAttackTime < 0.0f)
				{
					heroNextAttackTime = 1.0f / attackInternal;																					// 普通攻击时间
																										
					aniPlay.SetToAttack();
					
					usedOnPlayData.PlaySound(usedOnPlayData.heroAttack);
					Invoke("RabbiSentAttack", aniPlay.attackElapsedTime / 2.0f);
				}
				
				if (heroNextSkillTime < 0.0f)
				{
					heroNextSkillTime = skillCDTime;																								// 设置技能CD时间
					
					// The skill reuses the attack animation; if both timers expire on the same
					// frame, both projectiles are scheduled.
					aniPlay.SetToAttack();
					
					Invoke("RabbiSentSkill", aniPlay.attackElapsedTime / 2.0f);
				}
			}
		}
	}
	
	bool CreatRayToDetectStoneman()
	{
		// The ray reaches x = -1.755 × width ratio, e.g. x = -1.755 at 1024 px wide.
		float disance = Vector3.Distance(transform.position, new Vector3(-1.755f*_rateWith, transform.position.y, transform.position.z));		// 获取射线检测距离(当前摆放位置到被破坏区域的距离)
		int  layerMask = 1 << 8; 																												// 只对BodyPart层进行检测
					
		if (Physics.Raycast(transform.position, Vector3.left, disance, layerMask))																// 向英雄水平朝左方向打射线，然后检测被打击的平房区域
			return true;
		else
			return false;
	}
	
	void RabbiSentAttack()																														// 发射攻击（从对象池中获取攻击）
	{
		usedOnPlayData.PlaySound(usedOnPlayData.sendFire);
		
		GameObject attackObj = attackPool.GetObject();
		attackObj.transform.localPosition = Vector3.zero;
	}
	
	void RabbiSentSkill()																														// 发射技能（从对象池中获取技能）
	{
		usedOnPlayData.PlaySound(usedOnPlayData.sendFire);																						// 播放技能声音
		
		GameObject attackObj = skillPool.GetObject();
		attackObj.transform.localPosition = Vector3.zero;
	}
	
	public void RabbiDeleteAttack(GameObject _deletedAttack, bool isSkill)																		// 将攻击推送到对象池中
	{
		// The flag must match the pool the object came from.
		if (isSkill)
			skillPool.DelObject(_deletedAttack);
		else
			attackPool.DelObject(_deletedAttack);
	}
}
