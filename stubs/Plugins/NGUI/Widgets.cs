// Stand-in for NGUI's widgets (the kit can't be had from a registry): labels, sprites, textures,
// panels, atlases, the root and sprite animations keep the values the screens set; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	[SerializeField] protected float mAlpha = 1f;
	public virtual float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	protected virtual void Awake() { }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth;
	public Pivot pivot = Pivot.Center;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = Mathf.Clamp01(value); } }
	public int width { get { return mWidth; } set { mWidth = Math.Max(2, value); } }
	public int height { get { return mHeight; } set { mHeight = Math.Max(2, value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }
	public void SetDimensions(int w, int h) { width = w; height = h; }
	/// <summary>
	/// These three do nothing in this stub; in NGUI, MakePixelPerfect snaps the size and position
	/// to whole pixels, ResetAndUpdateAnchors reruns the anchors, and MarkAsChanged queues the
	/// widget to be redrawn.
	/// </summary>
	public virtual void MakePixelPerfect() { }
	public void ResetAndUpdateAnchors() { }
	public void MarkAsChanged() { }
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline, Outline8 }
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	[SerializeField] string mText = string.Empty;
	[SerializeField] int mFontSize = 16;
	[SerializeField] Font mTrueTypeFont;
	[SerializeField] Effect mEffectStyle = Effect.None;
	[SerializeField] Color mEffectColor = Color.black;
	[SerializeField] Vector2 mEffectDistance = Vector2.one;
	[SerializeField] bool mApplyGradient;
	public Overflow overflowMethod = Overflow.ShrinkContent;

	public string text { get { return mText; } set { mText = value ?? string.Empty; } }
	public int fontSize { get { return mFontSize; } set { mFontSize = value; } }
	public Font trueTypeFont { get { return mTrueTypeFont; } set { mTrueTypeFont = value; } }
	public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }
	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }
	public Vector2 effectDistance { get { return mEffectDistance; } set { mEffectDistance = value; } }
	public bool applyGradient { get { return mApplyGradient; } set { mApplyGradient = value; } }

	/// <summary>The size the text takes: half the font size a character wide, a font size a line high.</summary>
	public Vector2 printedSize
	{
		get
		{
			string[] lines = mText.Split('\n');
			int longest = 0;
			foreach (string line in lines) longest = Math.Max(longest, line.Length);
			// NGUI measures the text with the label's font and wraps it to the width. This stub
			// only estimates: "ab\ncdef" at fontSize 16 gives a longest line of 4 and 2 lines, so
			// 32 by 32.
			return new Vector2(longest * mFontSize / 2f, lines.Length * mFontSize);
		}
	}
}

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = string.Empty;
	[SerializeField] float mFillAmount = 1f;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? string.Empty; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;
	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

public class UIPanel : UIRect
{
	/// <summary>
	/// This stub's panel size is fixed at these values, while NGUI's UIPanel reports its clip
	/// region or the screen's view size.
	/// </summary>
	[SerializeField] float mWidth = 640f;
	[SerializeField] float mHeight = 1136f;
	public int depth;
	public float width { get { return mWidth; } }
	public float height { get { return mHeight; } }
}

public class UIAtlas : MonoBehaviour { }

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();
	public int manualWidth = 640;
	public int manualHeight = 1136;
	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }
}

/// <summary>Steps through the atlas sprites named prefix + frame number at framesPerSecond.</summary>
public class UISpriteAnimation : MonoBehaviour
{
	[SerializeField] protected string mPrefix = string.Empty;
	[SerializeField] protected int mFPS = 30;
	[SerializeField] protected bool mLoop = true;
	[SerializeField] protected int mFrames = 1;
	protected UISprite mSprite;
	protected float mDelta;
	protected int mIndex;
	protected bool mActive = true;

	public string namePrefix { get { return mPrefix; } set { if (mPrefix != value) { mPrefix = value; RebuildSpriteList(); } } }
	public bool isPlaying { get { return mActive; } }
	public bool loop { get { return mLoop; } set { mLoop = value; } }

	public void RebuildSpriteList()
	{
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		mIndex = 0;
	}

	protected virtual void Start() { RebuildSpriteList(); }

	protected virtual void Update()
	{
		if (!mActive || mFPS <= 0 || mSprite == null) return;
		mDelta += Time.unscaledDeltaTime;
		float rate = 1f / mFPS;
		while (mDelta >= rate)
		{
			mDelta -= rate;
			if (++mIndex >= mFrames)
			{
				mIndex = 0;
				mActive = mLoop;
			}
			// NGUI builds the frame list from the atlas sprites whose names start with the prefix.
			// This stub instead counts up to mFrames and forms each name from the prefix and a
			// two-digit number, so with prefix "run" and mFrames 3 it shows run02, run03 and then
			// run01 again.
			mSprite.spriteName = mPrefix + (mIndex + 1).ToString("00");
		}
	}

	public void ResetToBeginning()
	{
		mActive = true;
		mIndex = 0;
		mDelta = 0f;
		if (mSprite != null) mSprite.spriteName = mPrefix + "01";
	}
}

public class UILocalize : MonoBehaviour
{
	public string key;
	void Start() { if (!string.IsNullOrEmpty(key)) { var label = GetComponent<UILabel>(); if (label != null) label.text = Localization.Get(key); } }
}

/// <summary>No localization file ships, so a key is its own text, as in the kit when none is loaded.</summary>
public static class Localization
{
	static readonly Dictionary<string, string> texts = new Dictionary<string, string>();
	public static string Get(string key) { string v; return key != null && texts.TryGetValue(key, out v) ? v : key; }
	public static bool HasKey(string key) { return key != null && texts.ContainsKey(key); }
}

public static class NGUITools
{
	/// <summary>An int from min to max, both inclusive.</summary>
	public static int RandomRange(int min, int max) { return min >= max ? min : UnityEngine.Random.Range(min, max + 1); }
}
