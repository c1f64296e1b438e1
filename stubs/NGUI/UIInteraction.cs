// Stand-in for NGUI 2 (Tasharen): UIButtonMessage, UISpriteAnimation, NGUITools and UICamera, with
// the members the game's scripts use. Clicks arrive as the OnClick message the start sends; sounds are
// printed as "sound: <clip name>".
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>On OnClick, sends functionName to target (its own object when unset).</summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		GameObject receiver = target != null ? target : gameObject;
		receiver.SendMessage(functionName);
	}
}

/// <summary>Steps the UISprite on its object through the atlas's sprites whose names start with
/// namePrefix, in name order, at framesPerSecond.</summary>
public class UISpriteAnimation : MonoBehaviour
{
	public string namePrefix = "";
	public bool loop = true;
	public int framesPerSecond = 30;

	readonly List<string> mFrames = new List<string>();
	UIAtlas mBuiltAtlas;
	string mBuiltPrefix;
	bool mActive = true;
	int mIndex;
	float mElapsed;

	/// <summary>True while it steps: it has frames and has not stopped at the end.</summary>
	public bool isPlaying { get { Rebuild(); return mActive && mFrames.Count > 0; } }

	/// <summary>Plays again from the first frame.</summary>
	public void Reset()
	{
		mActive = true;
		mIndex = 0;
		mElapsed = 0f;
		Rebuild();
		Show();
	}

	void Update()
	{
		Rebuild();
		if (!mActive || mFrames.Count == 0) return;
		if (framesPerSecond > 0)
		{
			mElapsed += Time.deltaTime;
			float step = 1f / framesPerSecond;
			while (mElapsed >= step)
			{
				mElapsed -= step;
				if (mIndex + 1 < mFrames.Count) mIndex++;
				else if (loop) mIndex = 0;
				else { mActive = false; break; }
			}
		}
		Show();
	}

	void Show()
	{
		UISprite sprite = GetComponent<UISprite>();
		if (sprite != null && mIndex < mFrames.Count) sprite.spriteName = mFrames[mIndex];
	}

	// Collects the frames again when the atlas or the prefix changed.
	void Rebuild()
	{
		UISprite sprite = GetComponent<UISprite>();
		UIAtlas atlas = sprite != null ? sprite.atlas : null;
		string prefix = namePrefix ?? "";
		if (ReferenceEquals(atlas, mBuiltAtlas) && prefix == mBuiltPrefix) return;
		mBuiltAtlas = atlas;
		mBuiltPrefix = prefix;
		mFrames.Clear();
		if (atlas != null && atlas.spriteList != null)
			foreach (UIAtlas.Sprite s in atlas.spriteList)
				if (s != null && s.name != null && s.name.StartsWith(prefix, StringComparison.Ordinal))
					mFrames.Add(s.name);
		mFrames.Sort(StringComparer.Ordinal);
		if (mIndex >= mFrames.Count) mIndex = 0;
	}
}

/// <summary>NGUI's helpers that the scripts call.</summary>
public static class NGUITools
{
	static AudioSource mSource;

	/// <summary>Plays the clip through one shared AudioSource and prints "sound: name".</summary>
	public static AudioSource PlaySound(AudioClip clip) { return PlaySound(clip, 1f); }

	public static AudioSource PlaySound(AudioClip clip, float volume)
	{
		if (clip == null) return null;
		if (mSource == null)
		{
			GameObject go = new GameObject("NGUITools Sound");
			mSource = go.AddComponent<AudioSource>();
		}
		mSource.clip = clip;
		mSource.volume = volume;
		mSource.Play();
		Console.WriteLine("sound: " + clip.name);
		return mSource;
	}

	/// <summary>The components of that type on active objects, enabled ones where they can be disabled.</summary>
	public static T[] FindActive<T>() where T : Component
	{
		var found = new List<T>();
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(T)))
		{
			T c = o as T;
			if (c == null || !c.gameObject.activeInHierarchy) continue;
			Behaviour b = c as Behaviour;
			if (b != null && !b.enabled) continue;
			found.Add(c);
		}
		return found.ToArray();
	}
}

/// <summary>NGUI's event camera: only the touch the start reports.</summary>
public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
	}

	/// <summary>The touch being handled; the start sets pos before it sends OnPress.</summary>
	public static MouseOrTouch currentTouch = new MouseOrTouch();
}
