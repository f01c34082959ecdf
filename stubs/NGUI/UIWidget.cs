// Stand-in for NGUI (the interface kit): the widgets (UIWidget, UISprite, UISlicedSprite,
// UIFilledSprite, UITexture, UILabel). Nothing is drawn: each widget keeps the state it is given.
// As in NGUI 2.x, a widget's size is its transform's local scale (a label's is its printed size
// times its scale).
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	Color mColor = Color.white;
	Pivot mPivot = Pivot.Center;
	int mDepth;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

	/// <summary>Size in the widget's own units (scaled by the transform): one by one for sprites.</summary>
	public virtual Vector2 relativeSize { get { return Vector2.one; } }

	/// <summary>The widget's rectangle in its own units: x/y the minimum corner, z/w the maximum.</summary>
	internal Vector4 LocalRect()
	{
		Vector2 size = relativeSize;
		float fx = (mPivot == Pivot.TopLeft || mPivot == Pivot.Left || mPivot == Pivot.BottomLeft) ? 0f :
			(mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight) ? 1f : 0.5f;
		float fy = (mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight) ? 0f :
			(mPivot == Pivot.TopLeft || mPivot == Pivot.Top || mPivot == Pivot.TopRight) ? 1f : 0.5f;
		float x0 = -fx * size.x, y0 = -fy * size.y;
		return new Vector4(x0, y0, x0 + size.x, y0 + size.y);
	}
}

public class UISprite : UIWidget
{
	UIAtlas mAtlas;
	string mSpriteName = "";

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UISlicedSprite : UISprite
{
}

public class UIFilledSprite : UISprite
{
	float mFillAmount = 1f;

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
	Texture mTexture;
	Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
	public Rect uvRect { get { return mRect; } set { mRect = value; } }
}

public class UILabel : UIWidget
{
	UIFont mFont;
	string mText = "";

	// a label of missing prefab data (a placeholder) has the font its prefab gave it; the art is not here
	public UIFont font
	{
		get { if (mFont == null && gameObject.m_placeholder) mFont = (UIFont)Resources.Load("Font", typeof(UIFont)); return mFont; }
		set { mFont = value; }
	}
	public string text { get { return mText; } set { mText = value ?? ""; } }
	public int lineWidth;
	public int lineHeight;
	public int maxLineCount;
	public bool supportEncoding = true;
	public UIFont.SymbolStyle symbolStyle = UIFont.SymbolStyle.Uncolored;

	/// <summary>
	/// Printed size of the text in font units (one unit is the font's size): the widest line and
	/// the number of lines, after wrapping to lineWidth.
	/// </summary>
	public override Vector2 relativeSize
	{
		get
		{
			string s = mText;
			if (lineWidth > 0 || maxLineCount > 0)
			{
				float scale = Mathf.Abs(transform.localScale.x);
				UIFont.Wrap(mText, out s, lineWidth > 0 && scale > 0f ? lineWidth / scale : 0f, maxLineCount, supportEncoding);
			}
			if (s.Length == 0) return Vector2.one;
			string[] lines = s.Split('\n');
			float width = 0f;
			foreach (string line in lines) width = Mathf.Max(width, UIFont.Measure(line, supportEncoding));
			return new Vector2(width, lines.Length);
		}
	}
}
