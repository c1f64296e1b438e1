/*
 * Holds the health and combat numbers that heroes and enemies share. SetAttribute copies them from
 * CharacterData and fills health to the maximum. SubBlood and AddBlood change health, and
 * subclasses override the three virtual hooks for hit, full-health and death effects.
 */
using UnityEngine;

public class GameCharacter : MonoBehaviour {																				// 英雄与敌兵共同的战斗属性
	public int level;
	public float blood;
	public float maxBlood;
	public float strength;
	public float attackInternal;
	public float missRate;
	public float skillDamage;
	public float skillCDTime;
	public bool isLive;

	public void SetAttribute (CharacterData _data) {																		// 从数据表取得属性
		maxBlood = _data.element.blood;
		blood = maxBlood;
		strength = _data.element.strength;
		attackInternal = _data.element.attackInternal;
		missRate = _data.element.missrate;
		skillDamage = _data.element.skillDamage;
		skillCDTime = _data.element.skillCDtime;
		isLive = true;
	}

	public void SubBlood (float _damage) {
		// Hits on a dead unit are ignored, so CharacterDead is not called again until something
		// sets isLive back to true.
		if (!isLive) {
			return;
		}
		BeHittedEffect();
		blood -= _damage;
		if (blood <= 0) {
			blood = 0;
			isLive = false;
			CharacterDead();
		}
	}

	public void AddBlood (float _value) {
		// ShowMaxLabel runs whenever the result reaches maxBlood, including a heal on a unit that
		// is already full.
		blood = Mathf.Min(blood + _value, maxBlood);
		if (blood == maxBlood) {
			ShowMaxLabel();
		}
	}

	public float GetExtentOfHurt () {
		// For example, 30 health out of 120 gives 0.25.
		return blood / maxBlood;
	}

	public virtual void BeHittedEffect () {}

	public virtual void ShowMaxLabel () {}

	public virtual void CharacterDead () {}
}
