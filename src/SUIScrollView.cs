/*
 * Runs a recycling scroll list: a small fixed pool of SUIScrollItem views is laid along a UIGrid
 * and reassigned to data indices as the view scrolls. The constructor measures the clip region and
 * cell size. Items are then registered with AddItem, and ShowToIndex sets the data count, scrolls
 * and resizes the grid widget. Each OnRefresh call checks the scroll position; after a large
 * enough move, UpdateItemPos works out the first data index and MoveItemToStartIndex moves items
 * from one end of the linked list to the other, keeping it ordered by currIndex.
 */
using UnityEngine;
using System.Collections.Generic;

internal class SUIScrollView
{
	public UIScrollView mScrollView = null;
	public UIGrid mGrid = null;

    private UIScrollView.Movement movement;
	
	private UIWidget mGridWidget = null;
	
	private float mClipW = 0;
	private float mClipH = 0;
	private float mCellW = 0;
	private float mCellH = 0;
	
	private int mDataCount = 0;
	private int mShowCount = 0;
	private int mItemCount = 0;
	/// <summary>
	/// Spare items kept beyond each edge of the visible area.
	/// </summary>
	private int mBuffCount = 1;
	
	/// <summary>
	/// Data index held by the first node of mItemList.
	/// </summary>
	private int mIndexStart = 0;
	private bool mIsFirstShow = true;
	/// <summary>
	/// Scroll position at the last repositioning, which OnRefresh measures against.
	/// </summary>
	private float mPosRecord = 0f;
	/// <summary>
	/// Scroll position at which the first data item sits at the viewport's start edge, adjusted by
	/// the clip softness.
	/// </summary>
	private float mPosStar = 0f;
	private float mPosUpdateOffset = 0f;
	
	private bool isTopCell = false;
	
	private LinkedList<SUIScrollItem> mItemList = null;
	
	public SUIScrollView( UIScrollView scrollView_ , UIGrid grid_)
	{
		this.mGrid = grid_;
		this.mGrid.sorted = true;

        mGridWidget = this.mGrid.gameObject.GetComponent<UIWidget>();
        this.mScrollView = scrollView_;
        movement = mScrollView.movement;
		
		Vector4 cRplace = this.mScrollView.gameObject.GetComponent<UIPanel>().baseClipRegion;
		
		this.mClipW = cRplace.z;
		this.mClipH = cRplace.w;
		this.mCellW = this.mGrid.cellWidth;
		this.mCellH = this.mGrid.cellHeight;
		
		// Fraction of a cell the view must move before items are repositioned: half a cell, or a
		// tenth when UICenterOnChild is present.
		float updateValue = 0.5f;
		UICenterOnChild uiCenter = this.mGrid.gameObject.GetComponent<UICenterOnChild>();
		if ( null != uiCenter )
		{
			updateValue = 0.1f;
		}
		
        if (movement==UIScrollView.Movement.Horizontal)
        {
            // Example: clip width 500 and cell 120 give ceil(4.17) = 5 visible cells, and with
            // isTopCell still false the grid goes to x = -(500 - 120) / 2 = -190.
            mShowCount = Mathf.CeilToInt(mClipW / mCellW);
            float gW = isTopCell ? -mClipW/2 :  -(mClipW-mCellW)/2;
            this.mGrid.gameObject.transform.localPosition = new Vector3(gW , this.mGrid.gameObject.transform.localPosition.y , 0 ); 
            mPosStar = this.mScrollView.transform.localPosition.x + this.mScrollView.GetComponent<UIPanel>().clipSoftness.x;
            mPosUpdateOffset = mCellW * updateValue;
        } else
        {
            // Example: clip height 400 and cell 100 give 4 visible cells and a grid at y = (400 -
            // 100) / 2 = 150.
            mShowCount = Mathf.CeilToInt(mClipH / mCellH);
            float gH = isTopCell ? mClipH / 2 : (mClipH - mCellH) / 2;
            this.mGrid.gameObject.transform.localPosition = new Vector3(this.mGrid.gameObject.transform.localPosition.x, gH, 0);
            mPosStar = this.mScrollView.transform.localPosition.y - this.mScrollView.GetComponent<UIPanel>().clipSoftness.y;
            mPosUpdateOffset = mCellH * updateValue;
        }
		
		// Pool size is the visible cells plus mBuffCount on each side, e.g. 4 + 2 = 6.
		mItemCount = mShowCount + mBuffCount * 2;
		
		mIndexStart = 0;
		mPosRecord = 0f;
		
		mItemList = new LinkedList<SUIScrollItem>();
	}
	
	public int GetItemCount()
	{
		return mItemCount;
	}
	
	public void AddItem( SUIScrollItem item_)
	{
		// Items take consecutive indices in the order they are added, starting at 0, and are
		// placed at those cells.
		item_.currIndex = mItemList.Count;
		item_.itemObject.transform.localPosition = GetItemPos( item_.currIndex );
		
		UIWidget widget = item_.itemObject.GetComponent<UIWidget>();
		// Only the first item decides the grid origin: a widget pivoted on its left side
		// (horizontal) or its top (vertical) makes SetGirdPos shift the grid by half a cell.
		if ( mItemList.Count == 0 )
		{
			if ( null == widget )
			{
				SetGirdPos(false);
			}
			else
			{
                bool isPivot = false;
                if (movement == UIScrollView.Movement.Horizontal)
                {
                    isPivot = widget.pivot == UIWidget.Pivot.BottomLeft || widget.pivot == UIWidget.Pivot.Left ||
                           widget.pivot == UIWidget.Pivot.TopLeft;
                } else
                {
                    isPivot = widget.pivot == UIWidget.Pivot.TopLeft || widget.pivot == UIWidget.Pivot.Top ||
                           widget.pivot == UIWidget.Pivot.TopRight ;
                }

				SetGirdPos( isPivot );
			}
		}
		
		mItemList.AddLast(item_);
		
		SUITools.SetLabelLocalization(item_.itemObject.transform);
		
		// Items stay hidden until MoveItemToStartIndex gives them a data index, the only place
		// that activates them.
		item_.itemObject.SetActive(false);
	}
	
	public void ShowToIndex(int toIndex, int dataCount_)
	{
		// A non-negative toIndex scrolls so that index ends at the viewport's far edge; mDataCount
		// is set first because GetViewPosWithLastIndex clamps against it.
		if ( 0 <= toIndex )
		{
			if ( toIndex > dataCount_ )
			{
				toIndex = dataCount_;
			}
			
			mDataCount = dataCount_;
			
			Vector3  targetPos  = GetViewPosWithLastIndex( toIndex );
			
			SpringPanel.Begin(this.mScrollView.gameObject , targetPos , 100f );
		}
		else
		{
			// A negative toIndex scrolls to the start on the first call; later it only pulls the
			// view back when the data shrank and the view lies past the new last item.
			if ( mIsFirstShow )
			{
				Vector3  targetPos = GetViewPosWithLastIndex(0);
				
				SpringPanel.Begin(this.mScrollView.gameObject , targetPos , 100f );
			}
			else
			{
				
				if ( dataCount_ < mDataCount )
				{
					Vector3 tarPos = GetViewPosWithLastIndex( dataCount_ - 1);
                    if (movement == UIScrollView.Movement.Horizontal)
					{
						// Content scrolls towards negative x, so a position left of tarPos is
						// beyond the end.
						if ( this.mScrollView.gameObject.transform.localPosition.x < tarPos.x )
						{
							SpringPanel.Begin(this.mScrollView.gameObject , tarPos , 100f );
						}
					}
					else
					{
						// Content scrolls towards positive y, so a position above tarPos is beyond
						// the end.
						if ( this.mScrollView.gameObject.transform.localPosition.y > tarPos.y )
						{
							SpringPanel.Begin(this.mScrollView.gameObject , tarPos , 100f );
						}
					}
				}
				
			}
			
			mDataCount = dataCount_;
		}
		
		mIsFirstShow = false;
		
        if (movement == UIScrollView.Movement.Horizontal)
        {
            // The grid widget spans the data for the scroll bounds, e.g. 10 items with cells of
            // 100 give (int)950 + 1 = 951.
            mGridWidget.width =  (int)((mDataCount - 0.5f) * mCellW) + 1;
        } else
        {
            mGridWidget.height = (int)((mDataCount - 0.5f) * mCellH) + 1;
        }

		// Refreshes each pooled item at its current index; nothing is moved here.
		UpdateAllItemData();
	}
	
	public void SelectedItemWithIndex(int dataIndex)
	{
		// Only pooled items are checked, so a data index outside the pool's window marks nothing
		// as selected.
		for ( LinkedListNode<SUIScrollItem> node = mItemList.First; node != null; node = node.Next )
		{
			if ( node.Value.currIndex == dataIndex ) 
			{
				node.Value.SetItemState(true);
			}else
			{
				node.Value.SetItemState(false);
			}
		}
	}
	
	public SUIScrollItem GetItemWithIndex(int dataIndex)
	{
		for ( LinkedListNode<SUIScrollItem> node = mItemList.First; node != null; node = node.Next )
		{
			if ( node.Value.currIndex == dataIndex ) 
			{
				return node.Value;
			}
		}
		// Null when no pooled item currently holds dataIndex.
		return null;
	}
	
	//页面关闭
	public void OnFinish()
	{
		for ( LinkedListNode<SUIScrollItem> node = mItemList.First; node != null; node = node.Next )
		{
			node.Value.Finish();
		}
		
		// mItemList is null afterwards, so this must be the last call on the instance.
		mItemList.Clear();
		mItemList = null;
	}
	
	
	//刷新
	public void OnRefresh()
	{
		if ( null == this.mScrollView )
		{
			return ;
		}
		
		bool updatePos = false;
		
	
        float posCurr = 0f;
		if (movement  == UIScrollView.Movement.Horizontal )
        {
            posCurr = this.mScrollView.gameObject.transform.localPosition.x;
            
            // Example: with cells of 100 and a threshold of 50, a move of 30 since mPosRecord does
            // nothing and a move of 60 repositions.
            float dis = Mathf.Abs(posCurr - mPosRecord);
            updatePos = mPosUpdateOffset < dis;
            
        } else
        {
            posCurr = this.mScrollView.gameObject.transform.localPosition.y;
            
            float dis = Mathf.Abs(posCurr - mPosRecord);
            updatePos = mPosUpdateOffset < dis;
        }
		
		
		if ( updatePos )
		{
			mPosRecord = posCurr;
			
			UpdateItemPos();
		}
		
		// Ticks every pooled item on each call, whether or not positions changed.
		for ( LinkedListNode<SUIScrollItem> node = mItemList.First; node != null; node = node.Next )
		{
			node.Value.OnTimeRefresh();
		}
	}
	
	private void SetGirdPos(bool isTopCell_)
	{
		// Returns early when the pivot side is unchanged; since isTopCell starts false, only a
		// left or top pivot moves the grid.
		if ( isTopCell == isTopCell_ )
		{
			return ;
		}
		isTopCell = isTopCell_;
        if (movement  == UIScrollView.Movement.Horizontal )
        {
            mShowCount = Mathf.CeilToInt(mClipW / mCellW);
            float gW = isTopCell ? -mClipW / 2 : -(mClipW - mCellW) / 2;
            this.mGrid.gameObject.transform.localPosition = new Vector3(gW, this.mGrid.gameObject.transform.localPosition.y, 0);
        } else
        {
            mShowCount = Mathf.CeilToInt(mClipH / mCellH);
            float gH = isTopCell ? mClipH / 2 : (mClipH - mCellH) / 2;
            this.mGrid.gameObject.transform.localPosition = new Vector3(this.mGrid.gameObject.transform.localPosition.x, gH, 0);
        }
		
	}
	
	private Vector3 GetItemPos(int index)
	{
		Vector3 pos = Vector3.zero;

        if (movement == UIScrollView.Movement.Horizontal)
            pos = new Vector3(mCellW * index, 0, 0);
        else
            pos = new Vector3(0, -mCellH * index, 0);
		
		return pos;
	}
	
	/// <summary>
	/// 以数据 最末端为准 位置的方法.
	/// </summary>
	/// <returns>
	/// The view position with last index.
	/// </returns>
	/// <param name='toIndex'>
	/// To index.
	/// </param>
	private Vector3 GetViewPosWithLastIndex(int toIndex)
	{
		// Clamps to 0 through mDataCount - 1; with mDataCount 0 the index becomes -1, and the
		// clamp against mPosStar below still yields the start position.
		if (toIndex < 0)
		{
			toIndex = 0;
		}
		else if (mDataCount - 1 < toIndex)
		{
			toIndex = mDataCount - 1;
		}

		Vector3	pos = Vector3.zero;

        if (movement == UIScrollView.Movement.Horizontal)
		{
			// Mirror of the vertical case, with x decreasing as the view moves forward and never
			// above mPosStar.
			float xpos = mPosStar - (toIndex + 1) * mCellW + mClipW;
			if (xpos > mPosStar) 
			{
				xpos = mPosStar;
			}
			pos = new Vector3(xpos, 0, 0);
		}
		else
		{
			// Puts the far edge of cell toIndex at the viewport's far edge, never before the
			// start: with start 0, cell 100 and clip 400, index 9 gives 600, and index 2 gives
			// -100, which is raised to 0.
			float ypos = mPosStar + (toIndex + 1) * mCellH - mClipH;
			if (ypos < mPosStar) 
			{
				ypos = mPosStar;
			}
			pos = new Vector3(0, ypos, 0);
		}
		
		return pos;
	}
	
	private void MoveItemToStartIndex(int toStartIndex)
	{
		if ( mIndexStart == toStartIndex )
		{
			return ;
		}
		
		// Scrolling forward: items leave the front and are reused at the back, so the list stays
		// sorted by currIndex.
		if ( mIndexStart < toStartIndex )
		{
			int reCount = toStartIndex - mIndexStart;
			
			if ( mItemCount < reCount )
			{
				reCount = mItemCount;
			}
			
			for ( int i = 0 ; i < reCount ; i++)
			{
				// Example: a pool of 6 moving from start 0 to 2 reassigns the first two items to 6
				// and 7; a jump larger than the pool caps reCount at 6 and reassigns the whole
				// pool to toStartIndex through toStartIndex + 5.
				int newDataIndex = toStartIndex + mItemCount - reCount + i;
				
				SUIScrollItem item = mItemList.First.Value;
				
				item.itemObject.SetActive(true);
				
				item.currIndex = newDataIndex;
				item.itemObject.transform.localPosition = GetItemPos( newDataIndex );
				item.UpdateItemData();
				
				mItemList.RemoveFirst();
				mItemList.AddLast(item);
			}
			
		}
		else
		{
			int reCount = mIndexStart - toStartIndex ;
			if ( mItemCount < reCount )
			{
				reCount = mItemCount;
			}
			
			for ( int i = 0 ; i < reCount ; i++)
			{
				// Items leave the back and are pushed to the front in descending order, e.g.
				// moving the start from 5 to 3 assigns 4 and then 3, so the list begins 3, 4.
				int newDataIndex = toStartIndex + reCount - i - 1;
				
				SUIScrollItem item = mItemList.Last.Value;
				
				item.itemObject.SetActive(true);
				
				item.currIndex = newDataIndex;
				item.itemObject.transform.localPosition = GetItemPos( newDataIndex );
				item.UpdateItemData();
				
				mItemList.RemoveLast();
				mItemList.AddFirst(item);
			}
			
		}
		
		mIndexStart = toStartIndex;
	}
	
	private void UpdateItemPos()
	{
		int indexStart = 0 ;

        if (movement == UIScrollView.Movement.Horizontal)
        {
            float posCurr = this.mScrollView.gameObject.transform.localPosition.x;
            
            // The first pooled index is 0 when the data fits in the pool or the view is pulled
            // before the start, and mDataCount - mItemCount when it is pulled past the end.
            if ( mDataCount < mShowCount || mDataCount < mItemCount || posCurr > 0 )
            {
                indexStart = 0;
            } else
            {
                Vector3 posEnd = GetViewPosWithLastIndex( mDataCount - 1);
                if ( posCurr < posEnd.x )
                {
                    indexStart = mDataCount - mItemCount;
                }else
                {
                    // Otherwise it is the cell at the leading edge minus the buffer, e.g. x = -350
                    // with cells of 100 gives 3 - 1 = 2.
                    indexStart = (int)(-posCurr / mCellW) - mBuffCount;
                    if ( indexStart < 0 )
                    {
                        indexStart = 0 ;
                    }
                }
            }
        } else
        {
            float posCurr = this.mScrollView.gameObject.transform.localPosition.y;
            
            if ( mDataCount < mShowCount || mDataCount < mItemCount || posCurr < 0 )
            {
                indexStart = 0;
            }
            else
            {
                Vector3 posEnd = GetViewPosWithLastIndex(mDataCount - 1);
                if ( posEnd.y < posCurr )
                {
                    indexStart = mDataCount - mItemCount;
                }else
                {
                    indexStart = (int)(posCurr / mCellH) - mBuffCount;
                    if ( indexStart < 0 )
                    {
                        indexStart = 0 ;
                    }
                }
            }
        }

		
		if ( mIndexStart != indexStart )
		{
			MoveItemToStartIndex(indexStart);
		}
	}
	
	private void UpdateAllItemData()
	{
		for ( LinkedListNode<SUIScrollItem> node = mItemList.First; node != null; node = node.Next )
		{
			node.Value.UpdateItemData();
		}
	}
	
}
