// Stand-in for the NGUI UI plug-in: widgets, the label with its fill, and the text settings.
using System;
using System.Collections.Generic;
using UnityEngine;

public class BetterList<T>
{
	readonly List<T> mItems = new List<T>();
	public int size { get { return mItems.Count; } }
	public T this[int i] { get { return mItems[i]; } set { mItems[i] = value; } }
	public void Add(T item) { mItems.Add(item); }
	public void Clear() { mItems.Clear(); }
}

public static class NGUIText
{
	public enum SymbolStyle { None, Normal, Colored }
	public enum Alignment { Automatic, Left, Center, Right, Justified }

	public static int fontSize = 16;
	public static FontStyle fontStyle;
	public static bool gradient;
	public static Color gradientTop = Color.white;
	public static Color gradientBottom = Color.white;
	public static bool encoding = true;
	public static bool premultiply;
	public static SymbolStyle symbolStyle;
	public static int maxLines;
	public static float spacingX;
	public static float spacingY;
	public static float fontScale = 1f;
	public static UIFont bitmapFont;
	public static Font dynamicFont;
	public static float pixelDensity = 1f;
	public static int rectWidth;
	public static int rectHeight;
	public static Alignment alignment;
}

public class UIFont : MonoBehaviour { }

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	protected virtual void OnEnable() { }
	protected virtual void OnStart() { }
	protected virtual void OnUpdate() { }
	internal virtual void UpdateGeometry() { }

	void Start() { OnStart(); }
	void Update() { OnUpdate(); UpdateGeometry(); }
}

public class UILabel : UIWidget
{
	public int fontSize = 16;
	public FontStyle fontStyle;
	public bool gradient;
	public Color gradientTop = Color.white;
	public Color gradientBottom = Color.white;
	public bool encoding = true;
	public bool premultiply;
	public NGUIText.SymbolStyle symbolStyle;
	public int maxLines;
	public float spacingX;
	public float spacingY;
	public float fontScale = 1f;
	public UIFont bitmapFont;
	public Font dynamicFont;
	public float pixelDensity = 1f;
	public int rectWidth = 100;
	public int rectHeight = 20;
	public NGUIText.Alignment alignment;

	// The last fill, for hosts and tests to read.
	public BetterList<Vector3> geometryVerts;
	public BetterList<Color32> geometryCols;

	string mText = "";
	bool mChanged;

	public string text
	{
		get { return mText; }
		set
		{
			if (value == null) value = "";
			if (value == mText) return;
			mText = value;
			MarkAsChanged();
		}
	}

	public void MarkAsChanged() { mChanged = true; }

	public void UpdateNGUIText()
	{
		NGUIText.fontSize = fontSize;
		NGUIText.fontStyle = fontStyle;
		NGUIText.gradient = gradient;
		NGUIText.gradientTop = gradientTop;
		NGUIText.gradientBottom = gradientBottom;
		NGUIText.encoding = encoding;
		NGUIText.premultiply = premultiply;
		NGUIText.symbolStyle = symbolStyle;
		NGUIText.maxLines = maxLines;
		NGUIText.spacingX = spacingX;
		NGUIText.spacingY = spacingY;
		NGUIText.fontScale = fontScale;
		NGUIText.bitmapFont = bitmapFont;
		NGUIText.dynamicFont = dynamicFont;
		NGUIText.pixelDensity = pixelDensity;
		NGUIText.rectWidth = rectWidth;
		NGUIText.rectHeight = rectHeight;
		NGUIText.alignment = alignment;
	}

	internal override void UpdateGeometry()
	{
		if (!mChanged) return;
		mChanged = false;
		BetterList<Vector3> verts = new BetterList<Vector3>();
		BetterList<Color32> cols = new BetterList<Color32>();
		OnFill(verts, new BetterList<Vector2>(), cols);
		geometryVerts = verts;
		geometryCols = cols;
	}

	// One quad per visible character, left to right, each half the font size wide.
	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		// With fontSize 16 and fontScale 1 each quad is 8 wide and 16 high; for "a b" with
		// spacingX 0 the quads start at x 0 and 16, since the space advances x without a quad. No
		// wrapping, alignment, glyph metrics or colour-tag parsing happen here, unlike NGUI's
		// label, which lays text out through NGUIText.
		float w = fontSize * fontScale * 0.5f, h = fontSize * fontScale, x = 0f;
		Color32 c = color;
		foreach (char ch in mText)
		{
			if (!char.IsWhiteSpace(ch))
			{
				verts.Add(new Vector3(x, 0f, 0f));
				verts.Add(new Vector3(x, h, 0f));
				verts.Add(new Vector3(x + w, h, 0f));
				verts.Add(new Vector3(x + w, 0f, 0f));
				uvs.Add(new Vector2(0f, 0f));
				uvs.Add(new Vector2(0f, 1f));
				uvs.Add(new Vector2(1f, 1f));
				uvs.Add(new Vector2(1f, 0f));
				for (int i = 0; i < 4; i++) cols.Add(c);
			}
			x += w + spacingX;
		}
	}
}

public class UISprite : UIWidget
{
	float mFill = 1f;
	public string spriteName;
	public float fillAmount { get { return mFill; } set { mFill = Math.Clamp(value, 0f, 1f); } }
}
