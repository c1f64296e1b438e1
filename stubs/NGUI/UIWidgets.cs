// Stand-in for NGUI 2 (Tasharen): the widgets the game's scripts use (UIWidget, UISprite,
// UIFilledSprite, UILabel) and UIAtlas. There is no rendering: a widget keeps its values, and a
// label can echo its text to standard output, which is the program's text screen.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>Base of everything NGUI draws: a colour with its alpha.</summary>
public class UIWidget : MonoBehaviour
{
	[SerializeField] Color mColor = Color.white;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; MarkAsChanged(); }
	}

	/// <summary>The colour's alpha.</summary>
	public float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; color = c; }
	}

	/// <summary>Would queue a redraw; nothing is drawn here.</summary>
	public virtual void MarkAsChanged() { }

	/// <summary>Would size the widget to its art; without art the scale stays as it is.</summary>
	public virtual void MakePixelPerfect() { MarkAsChanged(); }
}

/// <summary>A sprite from an atlas, named by spriteName.</summary>
public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;
	[SerializeField] float mFillAmount = 1f;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { if (mAtlas != value) { mAtlas = value; MarkAsChanged(); } }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { if (mSpriteName != value) { mSpriteName = value; MarkAsChanged(); } }
	}

	/// <summary>How much of the sprite is shown, 0 to 1.</summary>
	public float fillAmount
	{
		get { return mFillAmount; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mFillAmount != v) { mFillAmount = v; MarkAsChanged(); }
		}
	}
}

/// <summary>A sprite shown in part (progress bars): fillAmount.</summary>
public class UIFilledSprite : UISprite
{
}

/// <summary>A text. With <see cref="echo"/> on, an active label prints "path: text" on each change.</summary>
public class UILabel : UIWidget
{
	/// <summary>Switched on by the start: labels print their text changes to standard output.</summary>
	public static bool echo;

	[SerializeField] string mText = "";
	string mPrinted = "";

	public string text
	{
		get { return mText; }
		set
		{
			if (string.Equals(mText, value, StringComparison.Ordinal)) return;
			mText = value;
			MarkAsChanged();
			Echo();
		}
	}

	/// <summary>A text changed while the label was hidden shows when it appears.</summary>
	protected virtual void OnEnable() { Echo(); }

	void Echo()
	{
		if (!echo || !enabled || !gameObject.activeInHierarchy || string.Equals(mText, mPrinted, StringComparison.Ordinal)) return;
		mPrinted = mText;
		Console.WriteLine(HierarchyPath(gameObject) + ": " + (mText ?? "").Replace("\r", "").Replace('\n', ' '));
	}

	/// <summary>The names from the root down to the object, joined with '/'.</summary>
	public static string HierarchyPath(GameObject go)
	{
		var names = new List<string>();
		for (Transform t = go.transform; t != null; t = t.parent) names.Add(t.gameObject.name);
		names.Reverse();
		return string.Join("/", names);
	}
}

/// <summary>A texture atlas: only the list of its sprites' names matters here.</summary>
public class UIAtlas : MonoBehaviour
{
	[Serializable]
	public class Sprite
	{
		public string name = "";

		public Sprite() { }
		public Sprite(string name) { this.name = name; }
	}

	public List<Sprite> spriteList = new List<Sprite>();
}
