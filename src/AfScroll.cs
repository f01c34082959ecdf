/*
 * Drives an NGUI UIScrollBar on this object from an AfUIDraggablePanel. UpdateScroll works out the
 * content height from the item count, the items per line and the cell height. It hides the bar
 * when all content fits, and otherwise sizes the thumb. Update then maps the panel's offset from
 * its original position to scrollValue on every frame. m_fPanelTotalHeight is set only in
 * UpdateScroll and read by both helpers, so UpdateScroll must run before they give meaningful
 * results.
 */
using UnityEngine;

public class AfScroll : MonoBehaviour 
{
 	public AfUIDraggablePanel m_kDraggablePanel;
	
	private UIScrollBar m_kScroll;
	/// <summary>
	/// Content height, as cellHeight times the line count; it is the divisor in both update
	/// helpers.
	/// </summary>
	private float m_fPanelTotalHeight;
	
	
	#region MonoCallFunctions
	
	private void Start()
	{
		m_kScroll = this.gameObject.GetComponent<UIScrollBar>();
	}
	
	
	private void Update()
	{
		UpdateScrollValue();
	}
	
	#endregion
	
	
	#region Functions
	
	public void UpdateScroll( int a_iItemCount )
	{
		if ( null == m_kScroll )
		{
			m_kScroll = this.gameObject.GetComponent<UIScrollBar>();
		}
		
		if ( null == m_kDraggablePanel
			|| null == m_kScroll )
		{
			return;
		}
		
		// The division rounds up so a partial last line counts, so 10 items at 4 per line count as
		// 3 lines. A maxPerLine of 0 throws.
		int mutable_iLineCount = ( a_iItemCount + m_kDraggablePanel.maxPerLine - 1 ) / m_kDraggablePanel.maxPerLine;
		
		m_fPanelTotalHeight = ( m_kDraggablePanel.cellHeight * mutable_iLineCount );
		
		// The comparison is strict, so content exactly as tall as the clip keeps the bar shown;
		// deactivating the object also stops Update from being called on it.
		if ( m_kDraggablePanel.clipSize.y > m_fPanelTotalHeight )
		{
			this.gameObject.SetActive( false );
			return;
		}
		
		UpdateScrollSize();
		
		UpdateScrollValue();
	}
	
	// 스크롤바의 사이즈 조절.
	private void UpdateScrollSize()
	{
		if ( null == m_kScroll )
		{
			m_kScroll = this.gameObject.GetComponent<UIScrollBar>();
		}
		
		if ( null == m_kDraggablePanel
			|| null == m_kScroll )
		{
			return;
		}
		
		// 스크롤의 size = 패널 클립 사이즈 / 전체 높이
		float mutable_fBarSize = ( m_fPanelTotalHeight - m_kDraggablePanel.clipSize.y ) / m_fPanelTotalHeight;
		// The ratio is clamped to 0..1 and then inverted: clip 300 and total 1200 give 0.75, so
		// barSize becomes 0.25.
		mutable_fBarSize = ( 1.0f < mutable_fBarSize ) ? 1.0f : mutable_fBarSize;
		mutable_fBarSize = ( 0.0f > mutable_fBarSize ) ? 0.0f : mutable_fBarSize;
		m_kScroll.barSize = 1.0f - mutable_fBarSize;
	} 
	
	// 스크롤바의 값을 설정.
	private void UpdateScrollValue()
	{
		if ( null == m_kScroll )
		{
			m_kScroll = this.gameObject.GetComponent<UIScrollBar>();
		}
		
		if ( null == m_kDraggablePanel
			|| null == m_kScroll )
		{
			return;
		}
		
		Vector3 mutable_vecOriginalPos = m_kDraggablePanel.GetOriginalPanelPos();
		// The panel's travel from its original y is divided by the scrollable range: original y
		// -100, local y 350, total 1200 and clip 300 give (100 + 350) / 900 = 0.5, which is then
		// clamped to 0..1.
		float mutable_fValue = ( Mathf.Abs( mutable_vecOriginalPos.y ) + m_kDraggablePanel.transform.localPosition.y ) / ( m_fPanelTotalHeight - m_kDraggablePanel.clipSize.y );
		mutable_fValue = ( 1.0f < mutable_fValue ) ? 1.0f : mutable_fValue;
		mutable_fValue = ( 0.0f > mutable_fValue ) ? 0.0f : mutable_fValue;
		m_kScroll.scrollValue = mutable_fValue;
	}
	
	#endregion
}
