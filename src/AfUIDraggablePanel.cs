/*
 * Virtualises a scrolling list: a fixed pool of cells cloned from cellPrefab stands in for any
 * number of logical items. Whenever a pooled cell is given an item index, the onSetValue callback
 * fills it. Awake checks that the same object holds a UIPanel and a UIDraggablePanel and has a
 * child named UIGrid, sizes the pool from the clip size, and preloads inactive cells. AddCell and
 * RemoveCell change the logical count. FixedUpdate compares the first visible index with the
 * previous one and moves cells between the two ends of the linked list, whose order follows
 * ascending item index. In pre-make mode, AddCell, RemoveCell, RemoveAll and FixedUpdate return at
 * once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class AfUIDraggablePanel : MonoBehaviour
{
	/// <summary>
	/// Invoked with the item index and the pooled cell each time a cell is assigned or refreshed;
	/// the caller binds its data here.
	/// </summary>
	public delegate void OnSetValue(int index, GameObject cell);

	public enum ScrollDirection
	{
		HORIZONTAL,
		VERTICAL,
		BOOTH
	}

	private UIPanel _panel;
	private UIDraggablePanel	_draggablePanel;
	private GameObject _grid;
	private UIGrid _uiGrid;
	
	public ScrollDirection scrollDirection = ScrollDirection.VERTICAL;

	public float momentumAmount = 35f;

	public int	maxPerLine = 1;				///< line당 아이템 개수
	public float cellWidth = 100f;			///< 아이템 행 개격
	public float cellHeight = 100f;			///< 아이템 열 개격
	
	public Vector2 cellMargin = new Vector2(4.0f, 4.0f);		///< 하나의 셀 여백(위:y아래,왼쪽:x오른쪽)
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.SoftClip;
	public Vector2 clipSoftness = new Vector2(10f,10f);
	public Vector2 clipSize = new Vector2(122f,500f);		///< 스크롤 윈도우 크기(nox view 960*540기준)

	/// <summary>
	/// 불러온 셀들을 보유하는 collection.
	/// </summary>
	/// <remarks>
	/// 많은 기사들이 NGUI로 스크롤뷰 구현하실때 GameObject 바로 접근해서 삭제하려는 기사들이 있어서 LinkedList로 셀을 관리해보고자 합니다.
	/// 리스트에서 씬에 있는 오브젝트를 수정하기 때문에 GameObject 바로 수정합니다.
	/// </remarks>
	LinkedList<GameObject> _linkedList = new LinkedList<GameObject>();
	
	/// <summary>
	/// 화살표에 보이는 아이템 개수 외 추가되는 개수
	/// </summary>
	public int reusedCount = 4;

	/// <summary>
	/// 스프링패널 연출로 제자리로 돌아오도록 하기위함
	/// </summary>
	private Vector3 _originalPanelPos = new Vector3();
	
	/// <summary>
	/// Panel position captured in Awake after the pool is built; RemoveAll, ResetOriginalPos and a
	/// pending Reposition all restore it.
	/// </summary>
	public Vector3 GetOriginalPanelPos()
	{
		return _originalPanelPos;
	}

	/// <summary>
	/// 셀 추가
	/// </summary>
	public void AddCell()
	{
		// The logical count is raised first. While the count still fits the pool, the pooled cell
		// at the new index is shown in place. The pool was created in index order, so the node at
		// count minus one is the next unused one.
		if( IsPreMakeMode )
			return;

		if (_linkedList.Count() == 0)
			return;

		_cellCount++;
		if ( _maxShowCount >= _cellCount)
		{
			GameObject go = _linkedList.ElementAt(_cellCount-1);
			go.SetActive(true);
			Vector2 pos = GetCellPosition(_cellCount-1);
			go.transform.localPosition = new Vector3(pos.x, pos.y, go.transform.localPosition.z);
			go.name = string.Format("{0}_{1}", _cellCount-1, cellPrefab.name);
			
			if (onSetValue != null)
			{
				onSetValue(_cellCount-1, go);
			}
		}
		else
		{
			// Once the pool is exhausted, the head cell is recycled to the new last index only if
			// it has scrolled more than one line above the view. Otherwise the new item gets a
			// cell later, when FixedUpdate sees scrolling.
			GameObject go = _linkedList.First();
			
			int firstCellIndex = GetCellIndex(_panel.clipRange.x, _panel.clipRange.y);
			int goIndex = GetCellIndex(go.transform.localPosition.x, go.transform.localPosition.y);
			
			if (goIndex < firstCellIndex-maxPerLine)
			{
				_linkedList.RemoveFirst();
				Vector2 pos = GetCellPosition(_cellCount-1);
				go.transform.localPosition = new Vector3(pos.x, pos.y, go.transform.localPosition.z);
				go.name = string.Format("{0}_{1}", _cellCount-1, cellPrefab.name);
				
				if (onSetValue != null)
				{
					onSetValue(_cellCount-1, go);
				}
				
				_linkedList.AddLast(go);
			}
		}
	}

	/// <summary>
	/// 셀 삭제
	/// </summary>
	public void RemoveCell()
	{
		// Only one cell is changed per call. Active cells below the new count are refilled through
		// onSetValue so data shifted by the removal shows. The first cell whose index reaches the
		// count is hidden if the list head is at index 0 or below. Otherwise it is moved to the
		// index just before the head and placed at the front.
		if( IsPreMakeMode )
			return;

		if( _linkedList.Count() == 0 )
			return;

		if (_cellCount <= 0)
			return;
	
		_cellCount--;
		int cellIndex = 0;
		
		foreach (GameObject go in _linkedList)
		{
			if ( !go.activeSelf )
				continue;

			cellIndex = GetCellIndex(go.transform.localPosition.x, go.transform.localPosition.y);
			if (cellIndex >= _cellCount)
			{
				GameObject firstGo = _linkedList.First();
				int firstCellIndex = GetCellIndex(firstGo.transform.localPosition.x, firstGo.transform.localPosition.y);
				
				if (firstCellIndex <= 0)
				{
					go.SetActive(false);
				}
				else
				{
					firstCellIndex--;
					
					_linkedList.RemoveLast();
					Vector2 pos = GetCellPosition(firstCellIndex);
					go.transform.localPosition = new Vector3(pos.x, pos.y, go.transform.localPosition.z);
					go.name = string.Format("{0}_{1}", firstCellIndex, cellPrefab.name);
					
					if (onSetValue != null)
					{
						onSetValue(firstCellIndex, go);
					}
					
					_linkedList.AddFirst(go);
				}
				
				// When the view is scrolled and the affected slot starts a line, the panel springs
				// back by the clip offset or one cell, whichever is smaller. With clip x 40 and
				// cell width 100 it moves by 40, back to the start.
				float moveVal = 0.0f;
				
				if (scrollDirection == ScrollDirection.HORIZONTAL)
				{
					if (_panel.clipRange.x >= 0.001f && cellIndex % maxPerLine == 0)
					{
						moveVal = (Mathf.Abs(_panel.clipRange.x) < Mathf.Abs(_uiGrid.cellWidth)) ? Mathf.Abs(_panel.clipRange.x) : Mathf.Abs(_uiGrid.cellWidth);
						
						SpringPanel.Begin(_panel.gameObject, _panel.transform.localPosition + new Vector3(moveVal, 0, 0), 13f);
					}
				}
				else if (scrollDirection == ScrollDirection.VERTICAL)
				{
					if (_panel.clipRange.y <= -0.001f && cellIndex % maxPerLine == 0)
					{
						moveVal = (Mathf.Abs(_panel.clipRange.y) < Mathf.Abs(_uiGrid.cellHeight)) ? Mathf.Abs(_panel.clipRange.y) : Mathf.Abs(_uiGrid.cellHeight);
						SpringPanel.Begin(_panel.gameObject, _panel.transform.localPosition + new Vector3(0, -moveVal, 0), 13f);
					}
				}
				
				break;
			}
			else
			{
				if (onSetValue != null)
				{
					onSetValue(cellIndex, go);
				}
			}
		}
	}
	
	public void RemoveAll()
	{
		if( IsPreMakeMode )
			return;

		if (_linkedList.Count() == 0)
			return;
	
		// Keeps the pooled cells, only hiding them, and returns the scroll to its start so a
		// following run of AddCell calls refills from index 0.
		_cellCount = 0;
		_lastShowIndex = 0;
		
		foreach (GameObject go in _linkedList)
		{
			go.SetActive(false);
		}
		
		_panel.clipRange = new Vector4(0.0f, 0.0f, _panel.clipRange.z, _panel.clipRange.w);
		_panel.transform.localPosition = _originalPanelPos;
	}
	
	/// <summary>
	/// 스크롤 참조 초기화
	/// </summary>
	public void ResetOriginalPos()
	{
		// Restores the scroll position without touching cells or counts.
		_panel.transform.localPosition = _originalPanelPos;
		Vector4 vec = _panel.clipRange;
		vec.x = 0f;
		vec.y = 0f;
		_panel.clipRange = vec;
	}

	private bool _repositionCells = false;

	/// <summary>
	/// 셀 인덱싱 재정의하기 위함
	/// </summary>
	public void Reposition()
	{
		// Deferred: the next FixedUpdate with at least one grid child clears the clip offset and
		// restores the panel position.
		_repositionCells = true;
	}

	/// <summary>
	/// 스크롤뷰 내 아이템 라인 내 셀 리스트	값 재설정
	/// </summary>
	public void RefreshCellValue()
	{
		if (onSetValue == null)
			return;

		int cellIndex = 0;
		
		// The index comes from each cell's local position, not its list order, so it stays correct
		// after recycling.
		foreach (GameObject go in _linkedList)
		{
			if ( !go.activeSelf )
				continue;

			cellIndex = GetCellIndex(go.transform.localPosition.x, go.transform.localPosition.y);
			onSetValue(cellIndex, go);		
		}
	}

	/// <summary>
	/// 스크롤뷰 내 아이템 라인 내 셀 리스트	인덱스에 해당하는 값만 재설정
	/// </summary>
	public void RefreshCellValue(int refreshIndex)
	{
		if (onSetValue == null)
			return;
		
		int cellIndex = 0;
		
		foreach (GameObject go in _linkedList)
		{
			if ( !go.activeSelf )
				continue;
			
			cellIndex = GetCellIndex(go.transform.localPosition.x, go.transform.localPosition.y);
			
			// At most one cell matches; inactive cells and indices outside the pooled window get
			// no callback.
			if(refreshIndex == cellIndex)
			{
				onSetValue(cellIndex, go);		
				break;
			}
		}
	}

	void Awake ()
	{
		// Component lookup runs even in pre-make mode, so a missing panel, draggable panel or
		// UIGrid child destroys the whole object either way.
		if (!ReassignComponents())
		{
			Destroy(this.gameObject);
			return;
		}

		if( IsPreMakeMode )
			return;
		
		if (cellPrefab == null)
		{
			Destroy(this.gameObject);
			return;
		}
		// The visible count is the clip size divided by the cell size, rounded up, times items per
		// line. With clip height 500, cell height 100 and maxPerLine 1 that is 5, and the pool
		// holds 5 + 4 = 9 cells. BOOTH is sized like VERTICAL.
		switch (scrollDirection)
		{
			case ScrollDirection.HORIZONTAL:
				_showCount = Mathf.CeilToInt(_panel.clipRange.z / _uiGrid.cellWidth) * maxPerLine;
				_maxShowCount = _showCount + reusedCount * maxPerLine;
				break;
			case ScrollDirection.VERTICAL:
			case ScrollDirection.BOOTH:
				_showCount = Mathf.CeilToInt(_panel.clipRange.w / _uiGrid.cellHeight) * maxPerLine;
				_maxShowCount = _showCount + reusedCount * maxPerLine;
				break;
		}

		PreloadCellInstance();
		_originalPanelPos = _panel.transform.localPosition;
	}

	public int GetMaxShowCount(){
		return _maxShowCount;
	}
	/// <summary>
	/// First visible item index, derived from the current clip offset.
	/// </summary>
	public int GetShowIndex(){
		int firstCellIndex = GetCellIndex(_panel.clipRange.x, _panel.clipRange.y);
		return firstCellIndex;
	}
	
	[SerializeField]
	private bool IsPreMakeMode		= false;
	public OnSetValue onSetValue;

	int		_cellCount = 0;			///< 목록에 들어있는 수(목록에서 넘어간 수 포함)
	int		_maxShowCount = 0;		///< 화면에서 보여주는 아이템 수
	int		_showCount = 0;			///< 목록 화면에 비춰지는 아이템 수
	/// <summary>
	/// First visible index seen in the previous FixedUpdate; the difference from the current one
	/// decides which end of the list gets recycled, and RemoveAll zeroes it.
	/// </summary>
	int		_lastShowIndex = 0;
	private bool ReassignComponents()
	{
		if (_panel == null)
		{
			_panel = gameObject.GetComponent<UIPanel>();
			if (_panel == null)
			{
				return false;
			}
		}
		
		if (_draggablePanel == null)
		{
			_draggablePanel = gameObject.GetComponent<UIDraggablePanel>();
			if (_draggablePanel == null)
			{
				return false;
			}
		}
		
		if (_uiGrid == null)
		{
			// The grid must be a direct child named exactly UIGrid, since a plain name lookup
			// searches only immediate children.
			Transform t = transform.FindChild("UIGrid");
			if (t == null)
			{
				return false;
			}
			
			_grid = t.gameObject;
			if (_grid == null)
			{
				return false;
			}
			
			_uiGrid = _grid.GetComponent<UIGrid>();
			if (_uiGrid == null)
			{
				return false;
			}
		}

		return true;
	}
	
	/// <summary>
	/// 셀 객체 인스턴스화
	/// </summary>
	private void PreloadCellInstance()
	{

		for (int i=0; i<_maxShowCount; i++)
		{
			CreateCellInstance();
		}
	}

	public GameObject cellPrefab;
	
	/// <summary>
	/// 셀 객체 인스턴스화 실제 수행 부분
	/// </summary>
	private GameObject CreateCellInstance()
	{
		// widgetsAreStatic is cleared while the child is added and then set back to its earlier
		// value. The name uses the list count before adding, giving names from 0 up to pool size
		// minus one.
		bool _bWidgetsAreStatic = _panel.widgetsAreStatic;
		_panel.widgetsAreStatic = false;
		GameObject go = NGUITools.AddChild(_grid, cellPrefab);
		go.name = string.Format("{0}_{1}", _linkedList.Count(), cellPrefab.name);
		go.SetActive(false);
		
		_linkedList.AddLast(go);
		_panel.widgetsAreStatic = _bWidgetsAreStatic;
		return go;
	}

	void FixedUpdate()
	{
		if( IsPreMakeMode )
			return;

		if (_grid.transform.childCount <= 0)
			return;
		
		if (_repositionCells)
		{
			_panel.clipRange = new Vector4(0.0f, 0.0f, _panel.clipRange.z, _panel.clipRange.w);
			_panel.transform.localPosition = _originalPanelPos;
			_repositionCells = false;
		}
		// No recycling is needed while every logical item has its own pooled cell.
		if (_maxShowCount >= _cellCount)
		   return;
		
		
		int firstCellIndex = GetCellIndex(_panel.clipRange.x, _panel.clipRange.y);
		// A positive delta means the view moved toward higher indices, a negative one toward
		// lower.
		int deltaIndex =  firstCellIndex - _lastShowIndex;
		
		if (deltaIndex > 0)
		{
			int goIndex = GetCellIndex(_linkedList.First().transform.localPosition.x, _linkedList.First().transform.localPosition.y);
			// Example with maxPerLine 1 and first visible index 10: a head at index 8 is below 9.
			// Head cells therefore move to indices after the current tail until the head reaches 9
			// or every logical item is placed.
			if (goIndex < firstCellIndex - maxPerLine)
			{
				int lastCellIndex = GetCellIndex(_linkedList.Last().transform.localPosition.x, _linkedList.Last().transform.localPosition.y);
				int agangIndex = lastCellIndex + 1;
				
				for (int i = agangIndex; i < _cellCount; i++)
				{
					GameObject go = _linkedList.First();
					goIndex = GetCellIndex(go.transform.localPosition.x, go.transform.localPosition.y);
					if (goIndex >= firstCellIndex - maxPerLine)
					{
						break;
					}
					_linkedList.RemoveFirst();
					
					
					Vector2 pos = GetCellPosition(i);
					go.transform.localPosition = new Vector3(pos.x, pos.y, go.transform.localPosition.z);
					
					go.name = string.Format("{0}_{1}", i, cellPrefab.name);
					
					if (onSetValue != null)
					{
						onSetValue(i, go);
					}
					
					_linkedList.AddLast(go);
				}
			}
		}
		else if (deltaIndex < 0)
		{
			int goIndex = GetCellIndex(_linkedList.Last().transform.localPosition.x, _linkedList.Last().transform.localPosition.y);
			// Mirror case: tail cells at index firstCellIndex + _showCount + maxPerLine or more
			// move to the indices just before the head, counting down toward 0.
			if (goIndex >= firstCellIndex + _showCount + maxPerLine)
			{
				int agangIndex = GetCellIndex(_linkedList.First().transform.localPosition.x, _linkedList.First().transform.localPosition.y) - 1;
				
				for (int i=agangIndex; i>=0; i--)
				{
					GameObject go = _linkedList.Last();
					goIndex = GetCellIndex(go.transform.localPosition.x, go.transform.localPosition.y);
					if (goIndex < firstCellIndex + _showCount + maxPerLine)
					{
						break;
					}
					
					
					_linkedList.RemoveLast();
					
					Vector2 pos = GetCellPosition(i);
					go.transform.localPosition = new Vector3(pos.x, pos.y, go.transform.localPosition.z);
					go.name = string.Format("{0}_{1}", i, cellPrefab.name);
					
					if (onSetValue != null)
					{
						onSetValue(i, go);
					}
					
					_linkedList.AddFirst(go);
				}
			}
		}
		
		_lastShowIndex = firstCellIndex;
	}
	
	private int GetCellIndex(float x, float y)
	{
		// Converts a local position or clip offset to an item index, truncating toward zero so a
		// partly scrolled line still counts as the first. Vertical example with maxPerLine 2 and
		// 100 by 100 cells: (100, -300) gives cellY -3 and cellX 1, so the index is 3*2+1 = 7.
		// BOOTH has no case and yields 0.
		int cellY = (int)(y / _uiGrid.cellHeight);
		int cellX = (int)(x / _uiGrid.cellWidth);
		
		int cell = 0;
		switch (scrollDirection)
		{
			case ScrollDirection.HORIZONTAL:
				cell = cellX * maxPerLine - cellY;
				break;
			case ScrollDirection.VERTICAL:
				cell = -cellY * maxPerLine + cellX;
				break;
		}
		
		return cell;
	}
	
	private Vector2 GetCellPosition(int cellIndex)
	{
		// Inverse of GetCellIndex, where GetCellPosition(7) returns (100, -300) in the example
		// above. VERTICAL fills row by row with column = index % maxPerLine, HORIZONTAL fills
		// column by column, and y grows negative downward.
		Vector2 pos = new Vector2(0.0f, 0.0f);
		
		switch (scrollDirection)
		{
			case ScrollDirection.HORIZONTAL:
				pos.x = _uiGrid.cellWidth * (cellIndex / maxPerLine);
				pos.y = -_uiGrid.cellHeight * (cellIndex % maxPerLine);
				break;
			case ScrollDirection.VERTICAL:
				pos.x = _uiGrid.cellWidth * (cellIndex % maxPerLine);
				pos.y = -_uiGrid.cellHeight * (cellIndex / maxPerLine);
				break;
		}
		
		return pos;
	}
}
