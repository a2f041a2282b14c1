/*
 * Builds a tab strip from tab_0, tab_1 and further children like SUIContentTabGroup, but keeps the
 * selection itself. Each button's click goes to SetIndex, which asks the caller's callback and
 * only on a true result records the index and restyles every tab.
 */
using System.Collections.Generic;
using UnityEngine;

internal class SUITabGroup
{
	public delegate bool OnSelectCallBack(int index);
	
	private GameObject mGameObject = null;
	
	private List<SUITabBtn> mTabList = null;
	private OnSelectCallBack mOnSelect = null;
	private UI_TAB_GROUP_TYPE mType;

	/// <summary>
	/// Stays -1 until a selection is accepted.
	/// </summary>
	private int currIndex = -1;
	
	public SUITabGroup(GameObject gameObj_, OnSelectCallBack onSelect_, int panelDepth_, UI_TAB_GROUP_TYPE type_ )
	{
		mGameObject = gameObj_;
		mOnSelect = onSelect_;
		mTabList = new List<SUITabBtn>();
		mType = type_;
		Transform trans = mGameObject.transform;
		
		for ( int i = 0 ; i < 100 ; i++)
		{
			string nameID = string.Format("tab_{0}", i);
			Transform tTrans = trans.FindChild(nameID);
			if ( null == tTrans )
			{
				break;
			}
			
			SUITabBtn tabObj = new SUITabBtn(tTrans.gameObject, i , SetIndex, panelDepth_ , mType );
			
			mTabList.Add(tabObj);
		}
	}
	
	public void OnFinish()
	{
		mTabList.Clear();
		mTabList = null;
	}
	
	
	public int GetCurrIndex()
	{
		return currIndex;
	}
	
	public void SetIndex(int index)
	{
		// Without a callback, or when it returns false, nothing changes, so the callback can
		// refuse a switch; callers may also call SetIndex directly to select a tab.
		if ( null !=  this.mOnSelect && this.mOnSelect(index) )
		{
			currIndex = index;
			for ( int i = 0 ; i < mTabList.Count ; i++)
			{
				SUITabBtn tabObj = mTabList[i];
				
				if ( tabObj.GetCurrIndex() == currIndex )
				{
					tabObj.SetTabBtnState(1);
				}
				else
				{
					tabObj.SetTabBtnState(0);
				}
			}
		}
	}
	
	
	public void SetEnableFlag(int index, bool isShow)
	{
		mTabList[index].SetEnableFlag(isShow);
	}
	
	public void ClearEnableFlag()
	{
		for (int i = 0; i < mTabList.Count; i ++ )
		{
			mTabList[i].SetEnableFlag(false);
		}
	}
	
} 
