// Stand-in for NGUI (the interface kit): UIGrid and UITable, which place their children. UIGrid
// puts them on a grid of cellWidth by cellHeight; UITable stacks them by the size of their
// widgets (a widget's size being its scale, as in NGUI 2.x).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow;
	public bool sorted;
	public bool hideInactive = true;

	bool mStarted;

	void Start()
	{
		mStarted = true;
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	/// <summary>Lays the children out in rows (or columns) of maxPerLine cells, downwards and to the right.</summary>
	public void Reposition()
	{
		if (!mStarted)
		{
			repositionNow = true;
			return;
		}
		List<Transform> list = NGUITools.Children(transform, hideInactive, sorted);
		int x = 0, y = 0;
		foreach (Transform t in list)
		{
			float depth = t.localPosition.z;
			t.localPosition = (arrangement == Arrangement.Horizontal) ?
				new Vector3(cellWidth * x, -cellHeight * y, depth) :
				new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

public class UITable : MonoBehaviour
{
	public delegate void OnReposition();

	public int columns;
	public Vector2 padding = Vector2.zero;
	public bool sorted;
	public bool hideInactive = true;
	public bool repositionNow;
	public OnReposition onReposition;

	bool mStarted;

	void Start()
	{
		mStarted = true;
		Reposition();
	}

	void LateUpdate()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	/// <summary>
	/// Stacks the children downwards in columns (one column when columns is 0): each row is as
	/// tall and each column as wide as its largest child, plus padding. Tells onReposition when done.
	/// </summary>
	public void Reposition()
	{
		if (!mStarted)
		{
			repositionNow = true;
			return;
		}
		List<Transform> list = NGUITools.Children(transform, hideInactive, sorted);
		int count = list.Count;
		var bounds = new Vector4[count];
		int cols = columns > 0 ? columns : 1;
		int rows = (count + cols - 1) / cols;
		var colWidth = new float[cols];
		var rowHeight = new float[rows];
		for (int i = 0; i < count; ++i)
		{
			bounds[i] = NGUITools.WidgetBounds(list[i]);
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], bounds[i].z - bounds[i].x);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], bounds[i].w - bounds[i].y);
		}
		float yOffset = 0f;
		for (int row = 0; row < rows; ++row)
		{
			float xOffset = 0f;
			for (int col = 0; col < cols && row * cols + col < count; ++col)
			{
				int i = row * cols + col;
				Vector4 b = bounds[i];
				Vector3 pos = list[i].localPosition;
				// the child's left edge at xOffset + padding, its top edge at -(yOffset + padding)
				pos.x = xOffset + padding.x - b.x;
				pos.y = -(yOffset + padding.y) - b.w;
				list[i].localPosition = pos;
				xOffset += colWidth[col] + padding.x * 2f;
			}
			yOffset += rowHeight[row] + padding.y * 2f;
		}
		if (onReposition != null) onReposition();
	}
}
