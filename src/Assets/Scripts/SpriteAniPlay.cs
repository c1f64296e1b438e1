/*
 * Switches a hero's sprite animation between standing, attack and skill by changing the frame name
 * prefix, and drops back to standing when a one-shot animation stops.
 */
using UnityEngine;

public class SpriteAniPlay : MonoBehaviour {

	public UISpriteAnimationExtend aniExtend;
	public string heroName;

	public bool isActing;

	public string action;

	public float attackElapsedTime = 0.5f;

	public float skillElapsedTime = 0.9f;

	public int level = 1;
	
	// Update is called once per frame
	void Update () {
		// Attack and skill play without looping, so once they end the hero returns to standing.
		if(!aniExtend.isPlaying)
		{
			SetToStanding();
		}
	}

	public void SetDisplayLevel(int _level)
	{
		level = _level;
		SetToStanding();
		// For heroName "x" and level 2 the prefix is "level_x2_standing_".
		aniExtend.defaultNamePrefix = "level_"+heroName+level+"_standing_";
	}

	public void SetToStanding()
	{
		// Reset restarts the animation under the new prefix; standing loops, while attack and
		// skill play once.
		aniExtend.namePrefix = "level_"+heroName+level+"_standing_";
		aniExtend.Reset ();
		aniExtend.mLoop = true;
		isActing = false;
		action = "STANDING";
	}

	public void SetToAttack()
	{
		aniExtend.namePrefix = "level_"+heroName+level+"_attack_";
		aniExtend.Reset ();
		aniExtend.mLoop = false;
		isActing = true;
		action = "ATTACK";
	}

	public void SetToSkill()
	{
		aniExtend.namePrefix = "level_"+heroName+level+"_skill_";
		aniExtend.Reset ();
		aniExtend.mLoop = false;
		isActing = true;
		action = "SKILL";
	}

	public string QueryAction()
	{
		return action;
	}

	public void ReSet()
	{
	}
}
