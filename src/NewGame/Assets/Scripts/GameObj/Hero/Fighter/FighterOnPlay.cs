/*
 * Runs a melee hero that fights only while a Stoneman or bigBoss collider stays inside its
 * trigger. Each OnTriggerStay call ticks the attack timer unless the game is paused. When the
 * timer expires, the hero plays the attack animation and sound and rolls for a miss. On a hit,
 * damage is scheduled halfway through the animation through ProcessHittedBoss, which reads the
 * target saved in hittedObject.
 */
using UnityEngine;

public class FighterOnPlay : GameHero {																													// 假面女孩的游戏内逻辑描述
	private float heroNextAttackTime;																													// 攻击的CD时间计时器
	private GameObject hittedObject;
	
	public override void CreatHero (int _inLevel, Vector2 _pos)																							// 创建英雄
	{
		level = _inLevel;																																// 获取英雄级别
		// Level 1 reads fightData[0].
		SetAttribute(usedOnPlayData.fightData[level-1]);																								// 设置英雄战斗相关属性
		
		heroNextAttackTime = 1.0f / attackInternal;																										// 设置攻击CD时间
		
		InitHeroBody(level);																															// 初始化英雄的塑形动画
		
		InitializeHero(_pos);																															// 初始化当前英雄的关联
	}
	
	public override CharacterData GetCharacterDataFromPlayData(int _level)																				// 根据英雄level获取战斗相关数据
	{
		return usedOnPlayData.fightData[_level-1];
	}
	
	public override void CharacterDead()																												// 通知OnPlayData将当前英雄Down掉
	{
		usedOnPlayData.killedHeroCount++;	
		usedOnPlayData.RemoveHero(heroInArryPos, true);
	}
	
	void Update ()
	{
	}
	
	void OnTriggerEnter(Collider otherCollider)																											// 碰撞器进入触发函数（未使用）
	{
	}			
	
	void OnTriggerStay(Collider otherCollider)																											// 碰撞器停留触发函数
	{
		if (usedOnPlayData.isRunning)																													// 只有在游戏进行中才会执行下面的操作
		{
			if (otherCollider.gameObject.tag == "Stoneman" || otherCollider.gameObject.tag == "bigBoss")												// 检测碰撞对象类型
			{
				if(!usedOnPlayData.usedGameData._isPause)	
				{
					// The timer ticks only while a matching target overlaps the trigger, and holds
					// still while paused even though the checks below still run.
					heroNextAttackTime -= Time.deltaTime * usedOnPlayData.herAttackSpeedRata;														// 让攻击CD时间减少，小于0是执行打击
				}
				
				// The target must carry a NormalBoss component, whose animation state is read to
				// skip dead targets.
				if(heroNextAttackTime < 0.0f && !otherCollider.GetComponent<NormalBoss>().aniPlay.isDead)
				{
					aniPlay.SetToAttack();
					usedOnPlayData.PlaySound(usedOnPlayData.heroAttack);
					
					hittedObject = otherCollider.gameObject; 
					if(Random.Range(0, 99) < (int)otherCollider.gameObject.GetComponent<GameCharacter>().missRate) {
						ShowMissLabel();
					}else{
						Invoke("ProcessHittedBoss", aniPlay.attackElapsedTime / 2.0f );
					}
					
					// The reset follows both hit and miss, so a miss still costs a full cooldown.
					heroNextAttackTime = 1.0f / attackInternal;																						// 重新设置攻击CD时间
				}
			}
		}
	}
	
	void OnTriggerExit(Collider otherCollider)																											// 碰撞器退出触发函数
	{
	}
	
	void HitMissed()
	{
		
	}
	
	void ProcessHittedBoss ()
	{
		// The target may be gone by the time the delayed call runs, hence the null check.
		if(hittedObject != null) {
			hittedObject.GetComponent<GameCharacter>().SubBlood(strength);
		}
	}
	
}
