// Stands in for NGUI 2.x's widgets: UIWidget (colour, alpha, pivot, relative size), UILabel, UISprite,
// UIFilledSprite and UIFont. Nothing is drawn; each widget keeps what it was told.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	Color mColor = Color.white;
	Pivot mPivot = Pivot.Center;

	public Color color { get { return mColor; } set { mColor = value; } }

	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

	// Size in local units before the transform's scale; a plain widget is one unit square.
	public virtual Vector2 relativeSize { get { return Vector2.one; } }
}

public class UIFont : MonoBehaviour
{
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }

	public UIFont font;
	public int lineWidth = 0;
	public Effect effectStyle = Effect.None;
	public Color effectColor = Color.black;

	string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }

	// Printed size in units of the font size: one unit per character of the longest line, one per line.
	public override Vector2 relativeSize
	{
		get
		{
			string[] lines = mText.Split('\n');
			int width = 0;
			foreach (string line in lines) width = Mathf.Max(width, line.Length);
			return new Vector2(width, lines.Length);
		}
	}
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UIFilledSprite : UISprite
{
}
