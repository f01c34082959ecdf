/*
 * Forwards press, drag and scroll input on an item to a UIDraggablePanel and turns the items of
 * the grid under that panel into a looping carousel. On each drag, and on each FixedUpdate while
 * the SpringPanel is enabled, UpdataTransform asks every item in the grid to rescale itself. The
 * scale depends on how far the item is from the panel's current cell offset. With three or more
 * items, an item can also jump from one end of the row to the other. All items share one draggable
 * panel, found through the hidden serialized panel in Awake, or else by searching parents in
 * Start.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/Interaction/Drag Panel Contents")]
public class AfUIDragPanelContents : MonoBehaviour
{
	public	UIDraggablePanel	draggablePanel;

	/// <summary>
	/// Only its enabled state is read, in FixedUpdate, so items keep rescaling while the spring
	/// animation settles after a release.
	/// </summary>
	SpringPanel springPanel;

	[SerializeField]
	[HideInInspector]
	UIPanel panel;
	
	/// <summary>
	/// The serialized panel is a one-shot source: its UIDraggablePanel and SpringPanel are fetched
	/// or added, then the field is cleared so later Awakes skip this block.
	/// </summary>
	void Awake(){
		if(panel != null){
			if(draggablePanel == null)
			{
				draggablePanel = panel.GetComponent<UIDraggablePanel>();
				if(draggablePanel == null) draggablePanel = panel.gameObject.AddComponent<UIDraggablePanel>();
			}
			if(springPanel== null)
			{
				springPanel = panel.GetComponent<SpringPanel>();
				if(springPanel== null) springPanel = panel.gameObject.AddComponent<SpringPanel>();
			}
			panel = null;
		}
	}
	
	void Start () 
	{
		// Fallback when Awake found nothing; if this is still null, every input handler does
		// nothing.
		if (draggablePanel == null) draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		if (springPanel == null) springPanel = NGUITools.FindInParents<SpringPanel>(gameObject);
	}
	
	void FixedUpdate()
	{
		if(springPanel != null && springPanel.enabled)
		{
			UpdataTransform();
		}
	}

	void OnPress (bool pressed)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggablePanel != null)
		{
			draggablePanel.Press(pressed);
		}
	}

	void OnDrag (Vector2 delta)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggablePanel != null)
		{
			draggablePanel.Drag();
			UpdataTransform();
		}
	}
	
	void OnScroll (float delta)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggablePanel != null)
		{
			draggablePanel.Scroll(delta);
		}
	}

	void UpdataTransform ()
	{
		if (draggablePanel == null) return;
		
		// Updates every item under the first grid found below the panel, not just this one, so any
		// caller refreshes the whole row.
		UIGrid grid = draggablePanel.gameObject.GetComponentInChildren<UIGrid>();	
		
		if (grid == null) return;
		
		AfUIDragPanelContents[] contents = grid.gameObject.GetComponentsInChildren<AfUIDragPanelContents>();
		
		for (int i = 0; i < contents.Length; i++)
		{
			contents[i].UpdataItem();
		}
	}
	
	public void UpdataItem()
	{
		if (draggablePanel == null) return;

		float cellWidth = 0f;
		float scaleValue = 1.4f;

		// Scale peaks at 1.4 for the item at the panel's cell index and falls off linearly to 1
		// over one cell width. Example with cellWidth 100 and panel x -130: panelCellIndex is 1.3
		// and the remainder -30 gives width 30 and scale 0.12. The item at x 100 then gets 1.28,
		// the item at x 200 gets 1.12 and the rest get 1.
		UIGrid grid = gameObject.transform.parent.GetComponentInChildren<UIGrid>();
		if (grid != null)
		{
			cellWidth = grid.cellWidth;
		}
		
		float draggablePanelPosX = draggablePanel.transform.localPosition.x;
		float scale = 0f;
		float selfIndex = 0f;

		if (gameObject.transform.localPosition.x != 0.0f)
		{
			selfIndex = gameObject.transform.localPosition.x / cellWidth;
		}

		float panelCellIndex = draggablePanelPosX * -1 / cellWidth;
		if (draggablePanelPosX % cellWidth == 0)
		{
			if (panelCellIndex == selfIndex)
			{
				scale = scaleValue;
			}
			else
			{
				scale = 1f;
			}
		}
		else
		{
			float width = draggablePanelPosX % cellWidth;

			if (width == 0)
			{
				width = cellWidth;
			}
			else if (width <= 0)
			{
				width *= -1;
			}

			scale = (width / cellWidth) * (scaleValue - 1);

			int addNewIndex = 0;

			if (panelCellIndex < 0)
			{
				addNewIndex = (int)panelCellIndex - 1;
			}
			else
			{
				addNewIndex = (int)panelCellIndex + 1;
			}

			if (selfIndex == (int)panelCellIndex)
			{
				scale =  scaleValue - scale;
			}
			else if (selfIndex == addNewIndex)
			{
				scale = scale + 1;
			}
			else
			{
				scale = 1;
			}
		}

		// Keeps the result within 1 to 1.4 whichever branch produced it.
		if (scale >  scaleValue) scale = scaleValue;
		else if (scale < 1) scale = 1f;

		gameObject.transform.localScale = new Vector3(scale, scale, scale);
		
		UISlicedSprite bgBash = gameObject.GetComponentInChildren<UISlicedSprite>();

		if (bgBash != null)
		{
			{

				// Half the extra scale, 0.2; items scaled above 1.2 draw their background at depth
				// 1, so the item nearest the centre overlaps its neighbours.
				float test = (scaleValue - 1) / 2;

				if ((test) < scale - 1)
				{
					bgBash.depth = 1;
				}
				else
				{
					bgBash.depth = 0;
				}

			}
		}

		int cellCount = 0;
		if (grid != null)
		{
			cellCount = grid.gameObject.GetComponentsInChildren<AfUIDragPanelContents>().Length;
		}

		// Wrapping needs at least three items. Example with five items, cellWidth 100 and panel x
		// -130: posWidth is 1 and the remainder 30 is under half a cell, so an item at x 500 jumps
		// to x 0. At x -170 the remainder is 70, so an item at x 0 jumps to x 500. A remainder of
		// exactly zero or exactly half a cell moves nothing.
		if (cellCount >= 3)
		{
			Vector3 pos = gameObject.transform.localPosition;
			int posWidth = (int)(draggablePanelPosX * -1 / cellWidth);
			
			if (draggablePanelPosX < 0)
			{
				float itemPos = Mathf.Abs(draggablePanelPosX); 
	      		if(itemPos % cellWidth != 0 && itemPos % cellWidth < cellWidth/2)
	      		{
					float calPos = 0;
					calPos = cellCount -1 + posWidth;
					calPos *= cellWidth;
	      			if(pos.x == calPos)
	      			{
						pos.x = (posWidth -1) * cellWidth;
					}
					gameObject.transform.localPosition = pos;
	      		}else if(itemPos % cellWidth != 0 && itemPos % cellWidth > cellWidth/2)
	      		{
					float calPos = 0;
					calPos = posWidth - 1;
					calPos *= cellWidth;
					if(pos.x == calPos)
					{
						pos.x = (cellCount + (posWidth-1)) * cellWidth;
					}
					gameObject.transform.localPosition = pos;
	      		}
			}else
			{
				// For a non-negative panel x the same swap is offset by one more cell: with x 30
				// an item at -200 jumps to 300, and with x 70 an item at 300 jumps to -200.
				float itemPos = draggablePanelPosX;

				if(itemPos % cellWidth != 0 && itemPos % cellWidth > cellWidth/2)
				{
					float calPos = 0;
					calPos = cellCount -2 + posWidth;
					calPos *= cellWidth;
	      			if(pos.x == calPos)
	      			{
						pos.x = (posWidth -2) * cellWidth;
					}
					gameObject.transform.localPosition = pos;
				}else if(itemPos % cellWidth != 0 && itemPos % cellWidth < cellWidth/2)
	      		{
					float calPos = 0;
					calPos = posWidth -2;
					calPos *= cellWidth;
					if(pos.x == calPos)
					{
						pos.x = (cellCount + (posWidth-2)) * cellWidth;
					}
					gameObject.transform.localPosition = pos;
	      		}
			}
		}
	}
}
