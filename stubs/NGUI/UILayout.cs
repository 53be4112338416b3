// Stands in for NGUI 2.x's layout pieces: UIGrid, UIDraggablePanel and UIRoot (with this project's
// static UIRoot.adjustment, the UI units per screen pixel).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	// Places the active children one cell apart, wrapping after maxPerLine (0: one line).
	public void Reposition()
	{
		int x = 0, y = 0;
		Transform myTrans = transform;
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (!t.gameObject.activeSelf) continue;
			float depth = t.localPosition.z;
			t.localPosition = (arrangement == Arrangement.Horizontal) ?
				new Vector3(cellWidth * x, -cellHeight * y, depth) :
				new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}
}

public class UIDraggablePanel : MonoBehaviour
{
	// No clip area is modelled, so the contents never lie outside it and nothing moves.
	public bool RestrictWithinBounds(bool instant)
	{
		return false;
	}
}

public class UIRoot : MonoBehaviour
{
	static List<UIRoot> mRoots = new List<UIRoot>();

	public int manualHeight = 720;

	public int activeHeight { get { return manualHeight; } }

	// activeHeight / Screen.height of the live root; 1 when there is none.
	public static float adjustment
	{
		get
		{
			foreach (UIRoot root in mRoots)
				if (root != null) return (float)root.activeHeight / Screen.height;
			return 1f;
		}
	}

	void OnEnable() { mRoots.Add(this); }

	void OnDisable() { mRoots.Remove(this); }
}
