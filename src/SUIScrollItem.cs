/*
 * Base for one pooled row of a recycling scroll list, rebound to new data indices through
 * currIndex.
 */
using UnityEngine;

public abstract class SUIScrollItem
{
	public GameObject itemObject = null;

	public int currIndex = -1;
	
	public virtual void OnTimeRefresh()
	{
		
	}
	
	//设置选中
	public virtual void SetItemState(bool isSelected)
	{
		
	}
	
	public abstract void UpdateItemData();
	
	public abstract void Finish();
}
