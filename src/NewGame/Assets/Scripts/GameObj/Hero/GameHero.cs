/*
 * Holds the battle logic that all heroes on the grid share: placement in a cell, the bellow prop's
 * effect through OnPlayData events, damage and heal labels, freezing, and merging by drag.
 * InitializeHero subscribes to BellowHero and BellowEnd, and ReleaseHeroBody unsubscribes, cancels
 * pending timers and returns pooled effects. The two calls form a pair for each use of a hero
 * body.
 */
using UnityEngine;

public class GameHero : GameCharacter {																					// 三种英雄共同的游戏内逻辑
	public OnPlayData usedOnPlayData;
	public SpriteAniPlay aniPlay;																						// 英雄身体的动画
	public GameObject showMissLabel;
	public UILabel heroEffectDamageLabel;																				// 伤害与治疗数字
	public TweenPosition heroEffectDamagePosition;

	protected Vector2 heroInArryPos;																					// 所在格子
	private Vector3 createDownPos;																						// 放下的位置
	private GameObject bellowObj;
	private GameObject iceObj;

	public virtual void CreatHero (int _inLevel, Vector2 _pos) {}

	public virtual CharacterData GetCharacterDataFromPlayData (int _level) {
		return null;
	}

	protected void InitHeroBody (int _level) {
		aniPlay.SetDisplayLevel(_level);
	}

	protected void InitializeHero (Vector2 _pos) {																		// 放入格子并监听大角号
		heroInArryPos = _pos;
		// Cell (0,0) lands at local (-331, -238); each column adds 100 and each row adds 90, so
		// cell (2,1) is at (-131, -148).
		SetCreateDownPos(new Vector2(-331 + 100 * _pos.x, -238 + 90 * _pos.y));
		isLive = true;
		HideMissLabel();
		HideEffectLabel();
		// Removing the handler before adding it keeps a single subscription when a pooled hero is
		// initialized again.
		usedOnPlayData.BellowHero -= SetBellow;
		usedOnPlayData.BellowHero += SetBellow;
		usedOnPlayData.BellowEnd -= BellowEnd;
		usedOnPlayData.BellowEnd += BellowEnd;
	}

	public void ReleaseHeroBody () {																					// 释放事件、延时与特效
		usedOnPlayData.BellowHero -= SetBellow;
		usedOnPlayData.BellowEnd -= BellowEnd;
		// CancelInvoke drops any pending HideEffectLabel, HideMissLabel and IceBroken. That is why
		// the ice is returned to its pool here instead.
		CancelInvoke();
		if (bellowObj != null) {
			usedOnPlayData.bellowPool.DelObject(bellowObj);
			bellowObj = null;
		}
		if (iceObj != null) {
			usedOnPlayData.icePool.DelObject(iceObj);
			iceObj = null;
		}
		// A hero released while frozen gets its component and collider switched back on.
		enabled = true;
		collider.enabled = true;
		isLive = false;
	}

	public void SetCreateDownPos (Vector2 _localPos) {
		// Keeps the current z, so only x and y change.
		createDownPos = new Vector3(_localPos.x, _localPos.y, transform.localPosition.z);
		transform.localPosition = createDownPos;
	}

	public void SetBellow () {																							// 大角号特效
		// Each hero holds at most one bellow effect, and an inactive hero gets none.
		if (bellowObj != null || !gameObject.activeSelf) {
			return;
		}
		bellowObj = usedOnPlayData.bellowPool.GetObject();
		bellowObj.transform.position = transform.position;
		bellowObj.GetComponent<BellowEffect>().OpenEffect();
	}

	void BellowEnd () {																									// 特效由OnPlayData统一回收
		bellowObj = null;
	}

	public void HeroBeEffectDamage (float _damage) {
		// A positive value heals and a negative value damages. The label shows the integer part,
		// so -12.7 shows "-12" and calls SubBlood(12.7). Zero shows "-0" and calls AddBlood(0).
		ShowEffectLabel((_damage > 0 ? "+" : "-") + ((int)Mathf.Abs(_damage)).ToString(), Color.red);
		if (_damage < 0) {
			SubBlood(-_damage);
		} else {
			AddBlood(_damage);
		}
	}

	public void HeroBeCured (float _value) {
		// Only shows the label; blood is not changed here.
		ShowEffectLabel("+" + ((int)_value).ToString(), Color.green);
	}

	void ShowEffectLabel (string _text, Color _color) {
		heroEffectDamagePosition.enabled = true;
		heroEffectDamageLabel.text = _text;
		heroEffectDamageLabel.color = _color;
		heroEffectDamageLabel.enabled = true;
		heroEffectDamagePosition.Reset();
		Invoke("HideEffectLabel", 0.7f);
	}

	void HideEffectLabel () {
		heroEffectDamagePosition.enabled = false;
		heroEffectDamageLabel.enabled = false;
	}

	public void BeIced () {																								// 被104大boss冰冻2秒，不能攻击
		// A dead hero, or one already frozen, is skipped, so a second freeze does not lengthen the
		// first.
		if (!isLive || iceObj != null) {
			return;
		}
		iceObj = usedOnPlayData.icePool.GetObject();
		iceObj.transform.position = transform.position;
		iceObj.GetComponent<SnowIce>().ShowIce();
		// The component and its collider stay off until IceBroken runs two seconds later and
		// returns the ice to its pool.
		enabled = false;
		collider.enabled = false;
		Invoke("IceBroken", 2);
	}

	void IceBroken () {
		usedOnPlayData.icePool.DelObject(iceObj);
		iceObj = null;
		enabled = true;
		collider.enabled = true;
	}

	public void ShowMissLabel () {
		showMissLabel.SetActive(true);
		Invoke("HideMissLabel", 0.5f);
	}

	void HideMissLabel () {
		showMissLabel.SetActive(false);
	}

	void OnPress (bool _isPressed) {																					// 拖到同级同类英雄上合体
		// Acts only on release, and a dead hero does nothing.
		if (_isPressed || !isLive) {
			return;
		}
		Vector2 _releasePos = usedOnPlayData.OnPlayPosArray.ConverScreenToArrayPos(UICamera.currentTouch.pos);
		GameObject _target = usedOnPlayData.GetHeroInArry(_releasePos);
		if (_target != null && _target != gameObject && _target.tag == gameObject.tag) {
			GameHero _targetHero = _target.GetComponent<GameHero>();
			// A merge needs the same tag, the same level, and a level below the save's maximum for
			// the lowercased tag. For example, two level-2 fighters with a maximum of 3 make the
			// target level 3 at the drop cell, and this hero is removed.
			if (_targetHero.level == level && level < usedOnPlayData.usedGameData.mangoHeroPrefer.GetHeroMaxLevel(gameObject.tag.ToLower())) {
				_targetHero.CreatHero(level + 1, _releasePos);
				usedOnPlayData.PlaySound(usedOnPlayData.levelUp);
				usedOnPlayData.RemoveHero(heroInArryPos, false);
				return;
			}
		}
		// Any drop that does not merge sends the hero back to its own cell.
		transform.localPosition = createDownPos;
	}
}
