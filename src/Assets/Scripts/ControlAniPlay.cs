/*
 * Plays a body's walking and dying sprite animations, returns a finished action to standing, and
 * places boss bodies in depth by row and count.
 */
using UnityEngine;

public class ControlAniPlay : SpriteAniPlay {

	public float deadElapsedTime = 1f;

	public bool isDead;

	public bool isCorpse{get{return !aniExtend.isPlaying;}}

	// 死亡或暂停的身体不回到站立
	void Update () {
		if(!isDead && aniExtend.enabled && !aniExtend.isPlaying)
		{
			SetToStanding();
		}
	}

	public void SetToWalking()
	{
		aniExtend.namePrefix = "level_"+heroName+level+"_walking_";
		aniExtend.Reset ();
		aniExtend.mLoop = true;
		isActing = false;
		action = "WALKING";
	}

	public void SetToDead()
	{
		aniExtend.namePrefix = "level_"+heroName+level+"_dead_";
		aniExtend.Reset ();
		aniExtend.mLoop = false;
		isActing = true;
		isDead = true;
		action = "DEAD";
	}

	public void PauseAction()
	{
		aniExtend.enabled = false;
	}

	public void SetZDepth(int _row, int _count, bool _isBoss)
	{
		// Row 2 with count 50 gives -((5-2)*10 + 50/25)/100 = -0.32. A lower row gets a more
		// negative z, and each unit of count adds 0.0004 within a row. Non-bosses stay at z 0.
		float _z = -((5 - _row) * 10 + _count / 25.0f) / 100.0f;
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, _isBoss ? _z : 0);
	}

	public new void ReSet()
	{
		isDead = false;
		// Undoes PauseAction so the animation and Update step again.
		aniExtend.enabled = true;
		SetToStanding();
	}
}
