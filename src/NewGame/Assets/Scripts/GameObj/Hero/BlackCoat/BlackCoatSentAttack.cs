/*
 * Moves a pooled projectile leftward each frame. While play is running, it damages or misses the
 * first collider it triggers on. It hands itself back to the owning hero's pool on a hit or once
 * past the left edge.
 */
using UnityEngine;

public class BlackCoatSentAttack : MonoBehaviour {																		// 黑衣服女孩发射的魔法物体
	
	public BlackCoatOnPlay blackCoat;																					// 引用BlackCoat英雄实例对象
	public OnPlayData usedOnPlayData;
	
	float speed = 220;
	
	void OnEnable () {
		// Pooled objects come back with the collider switched off by Update, so each reuse turns
		// it back on.
		collider.enabled = true;
	}
	
	void Update () {																									// 让魔法运动，当到达最左边后删除之，同时删除后效果即离开过
		// Moves 220 local units per second, or 440 at double speed.
		transform.localPosition += Vector3.left*Time.deltaTime*speed*(usedOnPlayData.is2xSpeed?2:1);
		if(transform.position.x < -1.24f)
		{
			blackCoat.BlackCoatDeleteAttack(gameObject);																	// 移除对象
		}
		
		if (transform.position.x < -1.04f)
		{
			collider.enabled = false;																					// 离开后碰撞器关闭，防止鬼畜
		}
	}
	
	void OnTriggerEnter(Collider otherCollider) {																		// 到达碰撞区域调用的函数
		
		if (usedOnPlayData.isRunning)																					// 正处于游戏状态
		{
			GameObject exp = usedOnPlayData.explode.GetObject();														// 从效果池中获取一个爆炸效果
			exp.transform.position = transform.position;
			
			// Random.Range with ints yields 0..98, so a missRate of 30 misses on 30 of the 99
			// rolls.
			if(Random.Range(0, 99) < (int)otherCollider.GetComponent<GameCharacter>().missRate) {						// 检测是否miss
				if(blackCoat != null && blackCoat.isLive){
					blackCoat.ShowMissLabel();
				}
			}else{
				otherCollider.gameObject.GetComponent<GameCharacter>().SubBlood(blackCoat.strength);					// 减少攻击对象的生命值
			}
			
			blackCoat.BlackCoatDeleteAttack(gameObject);																// 摧毁魔法
		}
	}
}
