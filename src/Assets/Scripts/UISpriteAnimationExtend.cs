/*
 * Plays a frame sequence that AniSpriteSeq builds from the sprite's atlas, using defaultNamePrefix
 * when namePrefix is empty. Reset rebuilds the sequence and restarts from the first frame. Update
 * then advances frames by elapsed time.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class UISpriteAnimationExtend : MonoBehaviour {

	public string namePrefix = string.Empty;
	public string defaultNamePrefix = string.Empty;		//namePrefix为空时使用
	public int framesPerSecond = 10;
	public bool mLoop = true;
	public bool loop{get{return mLoop;}set{mLoop = value;}}
	public bool isPlaying{get{return mActive;}}

	private UISprite mSprite;
	private AniSpriteSeq mSeq = new AniSpriteSeq();
	private float mDelta = 0f;
	private int mIndex = 0;
	private bool mActive = false;

	void Start () {
		Reset();
	}

	void Update () {
		// A framesPerSecond of zero or less pauses playback without stopping it.
		if (!mActive || framesPerSecond <= 0) {
			return;
		}
		mDelta += Time.deltaTime;
		float rate = 1f / framesPerSecond;
		// Several frames can pass in one slow frame. At 10 fps, a 0.25 s frame runs two steps and
		// carries 0.05 s over. Without loop, playback stops on the last frame and leaves it shown.
		while (mActive && mDelta >= rate) {
			mDelta -= rate;
			if (mIndex + 1 < mSeq.sequence.Count) {
				mIndex ++;
			} else if (mLoop) {
				mIndex = 0;
			} else {
				mActive = false;
			}
			mSprite.spriteName = mSeq.sequence[mIndex];
		}
	}

	//按当前前缀重建帧序列，从第一帧开始播放
	public void Reset () {
		if (mSprite == null) {
			mSprite = GetComponent<UISprite>();
		}
		mSeq.BuildSequence(mSprite.atlas, string.IsNullOrEmpty(namePrefix) ? defaultNamePrefix : namePrefix, false);
		mIndex = 0;
		mDelta = 0f;
		// An empty sequence leaves playback stopped, and Update does nothing until the next Reset.
		mActive = mSeq.sequence.Count > 0;
		if (mActive) {
			mSprite.spriteName = mSeq.sequence[0];
		}
	}
}
