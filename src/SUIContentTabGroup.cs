/*
 * Builds a tab strip from the children of a GameObject, wrapping each child named tab_0, tab_1 and
 * so on in a SUITabBtn. Clicks from the buttons go through OnSetIndex to the caller's callback,
 * and its bool result is ignored. The caller drives highlighting separately through SetStateIndex.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class SUIContentTabGroup
{
	public delegate bool OnSelectCallBack(int index);
	
	private GameObject mGameObject = null;
	
	private List<SUITabBtn> mTabList = null;
	private OnSelectCallBack mOnSelect = null;
	
	private UI_TAB_GROUP_TYPE mType;
	
	public SUIContentTabGroup(GameObject gameObj_, OnSelectCallBack onSelect_, int panelDepth_, UI_TAB_GROUP_TYPE type_ )
	{
		mGameObject = gameObj_;
		mOnSelect = onSelect_;
		mTabList = new List<SUITabBtn>();
		mType = type_;
		
		Transform trans = mGameObject.transform;
		
		// Scans the names tab_0 to tab_99 and stops at the first missing one, so with tab_0, tab_1
		// and tab_3 present only two buttons are made.
		for ( int i = 0 ; i < 100 ; i++)
		{
			string nameID = string.Format("tab_{0}", i);
			Transform tTrans = trans.FindChild(nameID);
			
			if ( null == tTrans )
			{
				break;
			}
			
			SUITabBtn tabObj = new SUITabBtn(tTrans.gameObject, i , OnSetIndex, panelDepth_ , mType );
			mTabList.Add(tabObj);
		}
	}
	
	public void OnFinish()
	{
		mTabList.Clear();
		mTabList = null;
	}
	
	/// <summary>
	/// 设置控件样式
	/// </summary>
	public void SetStateIndex(int index)
	{
		// Highlights each button whose own index equals index and resets the others; an index with
		// no match leaves every tab in the normal state.
		for ( int i = 0 ; i < mTabList.Count ; i++)
		{
			SUITabBtn tabObj = mTabList[i];
			
			if ( tabObj.GetCurrIndex() == index )
			{
				tabObj.SetTabBtnState(1);
			}
			else
			{
				tabObj.SetTabBtnState(0);
			}
		}
	}
	
	public void SetEnableFlag(int index, bool isShow)
	{
		// Unlike GetTabBtn, index is not range-checked here.
		mTabList[index].SetEnableFlag(isShow);
	}
	
	public void ClearEnableFlag()
	{
		for (int i = 0; i < mTabList.Count; i ++ )
		{
			mTabList[i].SetEnableFlag(false);
		}
	}
	
	/// <summary>
	/// Gets the tab button.
	/// </summary>
	/// <returns>
	/// The tab button.
	/// </returns>
	/// <param name='index'>
	/// Index.
	/// </param>
	public GameObject GetTabBtn(int index)
	{
		if ( index < 0 || mTabList.Count <= index )
		{
			return null;
		}
		
		return mTabList[index].btnTab.gameObject;
	}
	
	private void OnSetIndex(int index)
	{
		if ( null !=  this.mOnSelect )
		{
			this.mOnSelect( index );
		}
	}
	
} 
