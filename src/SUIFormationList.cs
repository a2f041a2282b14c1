/*
 * Half-screen formation window: a scroll list of formation templates on the right and, on the
 * left, a detail panel and a level-up panel switched by a tab group. Each scroll widget slot gets
 * one MyScrollItem, rebound to a data row through its index. On show, the current template is set
 * to the character's active formation. UpdateList then finds that row, scrolls to it and selects
 * it, and SelectedItem stores the chosen template and switches the left content, which draws it.
 * Server messages for the formation list, the current formation, level-up and reset each hide the
 * waiting overlay or re-run UpdateList.
 */
using UnityEngine;

class SUIFormationList : SUIWinHalf
{
	private SUIFormationDetial uiFormationDetial = null;

	private SUIFormationLvup uiFormationLevelUp = null;

	private GameObject contentList = null;

	private GameObject contentDetial = null;

	private GameObject contentLevelUp = null;

	private SUIScrollView mScrollView = null;
	
	/// <summary>
	/// Row index into the formation table; SelectedItem keeps it within 0..count-1 unless the table
	/// is empty.
	/// </summary>
	private int mSelectedIndex = 0;

	private SUIContentTabGroup tabContentGroup = null;

	/// <summary>
	/// Template drawn on the left; null turns the left content off.
	/// </summary>
	private FormationTable.Template mCurrItemInfo = null;

	public SUIFormationList()
	{}
	
	public int GetSelectedIndex()
	{
		return mSelectedIndex;
	}
	
	public int GetItemDataCount()
	{
		return DataMngr.GetFormationCount();
	} 
	
	public FormationTable.Template GetItemData( int index )
	{
		// Out-of-range rows give null, which MyScrollItem uses to hide surplus widgets.
		if (  DataMngr.GetFormationCount()-1 < index ||  index < 0 )
		{
			return null;
		}
		
		return DataMngr.GetFormationTemplateByIndex(index);
	}	
	
	public void SelectedItem( int index )
	{
		mSelectedIndex = index;
		
		// With an empty table, the raw index is stored and the left side is switched off.
		if ( GetItemDataCount() == 0 )
		{
			mCurrItemInfo = null;
			UpdateLeftInfo();
			
			return ;
		}

		// Clamps out-of-range indexes: with 5 rows, index 7 becomes 4 and index -1 becomes 0.
		if( mSelectedIndex < 0 )
		{
			mSelectedIndex = 0;
		}
		else if( mSelectedIndex >= GetItemDataCount() )
		{
			mSelectedIndex = GetItemDataCount() - 1;
		}

		mCurrItemInfo = GetItemData( mSelectedIndex );
		
		mScrollView.SelectedItemWithIndex( mSelectedIndex );
		
		UpdateLeftInfo();
	}

	protected override bool OnWinInit( GameObject parent )
	{
		if( !CreateByRes("UI/widgets/ui_formation/ui_formation_list" , parent ) )
		{	
			return false;
		}
		
		if( null == wgInstance )
		{
			Debug.LogError("not found widget profeb [ui_formation_list]");
			return false;
		}
		
        InitComponents();

		return true;
	}

	protected override void OnWinFinish()
	{
		mScrollView.OnFinish();
		tabContentGroup.OnFinish();
		uiFormationDetial.OnFinish();
		uiFormationLevelUp.OnFinish();
	}
	
	protected override bool OnWinRefresh()
	{
		if( mScrollView != null )
		{
			mScrollView.OnRefresh();
		}
		
		return true;
	}
	
	protected override void OnWinShowSelf()
	{
        // Marks the formation unread tip as read.
        Game.GetInstance().home.logicMainChar.myUnreadTip.ReadTip(UnreadTips.UNC_FORMATION);

		RegisterMsg(UIMsgEnum.SYNC_FORMATION_LIST , OnSyncFormationList);
		RegisterMsg(UIMsgEnum.SYNC_CURRENT_FORMATION , OnChangeFormation);
		RegisterMsg(UIMsgEnum.FORMATION_LEVEL_UP_REPLY , OnLevelUpReply);
		RegisterMsg(UIMsgEnum.FORMATION_RESET , OnResetReply);

		// Set before UpdateList so that GetLastItemIndex can find the active formation's row.
		mCurrItemInfo = DataMngr.GetFormationTemplate(Game.GetInstance().home.logicMainChar.currentFormation.formation.prototypeID);

		UpdateList( false );
	}

	protected override void OnWinHideSelf()
	{
		SUIDetailTips.GetInstance().HideSelf();
		
        UnregisterMsg(UIMsgEnum.SYNC_FORMATION_LIST, OnSyncFormationList);
        UnregisterMsg(UIMsgEnum.SYNC_CURRENT_FORMATION, OnChangeFormation);
		UnregisterMsg(UIMsgEnum.FORMATION_LEVEL_UP_REPLY , OnLevelUpReply);
		UnregisterMsg(UIMsgEnum.FORMATION_RESET , OnResetReply);
	}

	protected override void OnWinBaseShowEnd()
	{
	}
	
	protected override void OnShowLeftContent(GameObject targetContent)
	{
		SUIDetailTips.GetInstance().HideSelf();

		// With no template, neither panel is shown.
		if ( mCurrItemInfo == null )
		{
			return ;
		}
		if ( contentDetial == targetContent )
		{
			// Hides level-up before showing detail, and sets the tab to 0 (detail) or 1 (level-up)
			// to match the shown panel.
			uiFormationLevelUp.OnHide();
			uiFormationDetial.OnShow(mCurrItemInfo);
			tabContentGroup.SetStateIndex(0);
			return ;
		}
		
		if ( contentLevelUp == targetContent )
		{
			uiFormationLevelUp.OnShow(mCurrItemInfo);
			tabContentGroup.SetStateIndex(1);
		}
	}
	
	/// <summary>
	/// Same dispatch as OnShowLeftContent, but calls UpdateData on the panel already shown rather
	/// than OnShow.
	/// </summary>
	protected override void OnUpdateLeftContent(GameObject targetContent)
	{
		if ( mCurrItemInfo == null )
		{
			return ;
		}
		
		if ( contentDetial == targetContent )
		{
			uiFormationDetial.UpdateData(mCurrItemInfo);
			tabContentGroup.SetStateIndex(0);
			return ;
		}
		
		if ( contentLevelUp == targetContent )
		{
			uiFormationLevelUp.UpdateData(mCurrItemInfo);
			tabContentGroup.SetStateIndex(1);
		}
	}

	private void InitComponents()
	{
		Transform tf = wgInstance.GetComponent<Transform>();

		Transform content_right = null;
		content_right = tf.FindChild("content_right");

		contentList = content_right.FindChild("content_list").gameObject;
		AddRightContent(contentList);
		SetRightDefaultContent(contentList);

		UIScrollView uiScrollView = contentList.transform.FindChild("scroll_view").gameObject.GetComponent<UIScrollView>();
		UIGrid uiGrid = contentList.transform.FindChild("scroll_view/grid").gameObject.GetComponent<UIGrid>();

		mScrollView = new SUIScrollView( uiScrollView , uiGrid );
		
		// The widget count comes from the scroll view, not from the data; surplus widgets are
		// hidden by UpdateItemData.
		int widgetCount = mScrollView.GetItemCount();
		for( int i = 0 ; i < widgetCount ; ++i )
		{
			MyScrollItem item = new MyScrollItem( this , uiGrid.gameObject , i );	
			mScrollView.AddItem(item);
		}

		//content按钮
		int paneDepth = contentList.GetComponent<UIPanel>().depth - 1;

		GameObject contentBtns = contentList.transform.FindChild("layer_tab_content").gameObject;
		tabContentGroup = new SUIContentTabGroup( contentBtns , SetContentTabIndex , paneDepth + 10 , UI_TAB_GROUP_TYPE.IN_BUTTON );

		// content_right is reused here to hold the left container.
		content_right = tf.FindChild("content_left");
		//详细列表
		contentDetial = content_right.FindChild("content_detial").gameObject;
		AddLeftContent(contentDetial);
		// The detail panel is the default; the level-up panel is only registered.
		SetLeftDefaultContent(contentDetial);

		uiFormationDetial = new SUIFormationDetial(contentDetial);

		contentLevelUp = content_right.FindChild("content_lvup").gameObject;
		AddLeftContent(contentLevelUp);
		uiFormationLevelUp = new SUIFormationLvup(contentLevelUp);
	}

	void UpdateLeftInfo()
	{
		
		if ( mCurrItemInfo == null )
		{
			SwitchLeftContent(null);
			return ;
		}
		
		// Re-shows whichever left panel is current, so it redraws with the new template.
		SwitchLeftContent( GetCurrLeftContent() );
	}

	private void UpdateList (bool isScroll)
	{
		int showFirstIndex = -1;

		// With isScroll true, it jumps to row 0 and selects it.
		if( isScroll )
		{
			showFirstIndex = 0;
			
			mSelectedIndex = 0;
		}
		else
		{
			// Otherwise it only moves when the template's row differs: with the template on row 3
			// and the selection on 0, it scrolls to 3 and selects 3. If they match, it passes -1.
			int resetIndex = GetLastItemIndex();

			if( resetIndex != mSelectedIndex )
			{			
				showFirstIndex = resetIndex;			
				mSelectedIndex = resetIndex ;
			}
		}

		mScrollView.ShowToIndex(showFirstIndex, GetItemDataCount());

		// Runs in both cases, so the left panel is always redrawn.
		SelectedItem(mSelectedIndex);
	}

	/// <summary>
	/// Linear search by prototypeID. It returns 0 when the table is empty, when no template is set
	/// or when no row matches.
	/// </summary>
	private int GetLastItemIndex()
	{
		int index = 0;

		if ( GetItemDataCount() == 0 || mCurrItemInfo == null )
		{
			return index;
		}

		for ( int i = 0 ; i < GetItemDataCount() ; ++i )
		{
			FormationTable.Template t = GetItemData(i);
			if ( t.prototypeID == mCurrItemInfo.prototypeID )
			{
				index = i;
				break;
			}
		}
		return index;
	}

	/// <summary>
	/// One reusable list row; currIndex (inherited) picks the data row it shows.
	/// </summary>
	class MyScrollItem : SUIScrollItem
	{
		private SUIFormationList pUIThis = null;
		
		private GameObject layerUse = null;
		private GameObject layerLock = null;
		
		private UISprite spBg = null;
		private UISprite spIcon = null;
		
		private UILabel labelName = null;
		private UILabel labelLv = null;
		private UILabel labelPropFront = null;
		private UILabel labelPropBack = null;
		private UILabel labelPropFrontTitle = null;
		private UILabel labelPropBackTitle = null;
		private UILabel labelOpenLevel = null;
		
		private SUIImageButton btnSelected = null;
		
		private FormationTable.Template formationData = null;

		public MyScrollItem( SUIFormationList pThis_ , GameObject parent , int index)
		{
			pUIThis = pThis_;
			
			// Each row instantiates its own prefab under the grid and is named by slot index.
			itemObject = SUIWidget.CreateChildByRes("UI/widgets/ui_formation/ui_formation_list_Item" , parent);
			
			itemObject.name = string.Format( "ui_item_{0}" , index );
			
			Transform tf = itemObject.transform;
			
			spBg = tf.FindChild("bg").GetComponent<UISprite>();
			
			spIcon = tf.FindChild("sp_icon").gameObject.GetComponent<UISprite>();

			labelName = tf.FindChild("label_name").gameObject.GetComponent<UILabel>();
			labelLv = tf.FindChild("label_level").gameObject.GetComponent<UILabel>();
			
			labelPropFront = tf.FindChild("label_prop_front").gameObject.GetComponent<UILabel>();
			labelPropBack = tf.FindChild("label_prop_back").gameObject.GetComponent<UILabel>();
			labelPropFrontTitle = tf.FindChild("label_prop_back_title").gameObject.GetComponent<UILabel>();
			labelPropBackTitle = tf.FindChild("label_prop_front_title").gameObject.GetComponent<UILabel>();
			
			layerUse = tf.FindChild("layer_use").gameObject;
			layerLock = tf.FindChild("layer_lock").gameObject;

			labelOpenLevel = layerLock.transform.FindChild("label_open_level").gameObject.GetComponent<UILabel>();
			
			// The selection button sits on the same "bg" object as spBg.
			btnSelected = tf.FindChild("bg").GetComponent<SUIImageButton>();
			btnSelected.onBtnClick = OnSelected;
		}

		public override void Finish()
		{
			Object.Destroy(itemObject);
			itemObject = null;
		}

		public override void UpdateItemData()
		{
			FormationTable.Template formationData_ = pUIThis.GetItemData(currIndex);
			
			// Storing null here makes the next binding redraw the icon and name.
			if ( formationData_ == null )
			{
				formationData = formationData_;
				itemObject.SetActive(false);
				return ;
			}
			
			itemObject.SetActive(true);
			
			Formation currentFormation = Game.GetInstance().home.logicMainChar.currentFormation;
			
			Formation logicData = Game.GetInstance().home.logicMainChar.GetFormationLogicData( formationData_.prototypeID );
			
			//计算是否解开
			bool isLock = false;
			
			// A row is locked while the character's level is below openLevel, e.g. level 20
			// against openLevel 25.
			int currLevel = Game.GetInstance().home.logicMainChar.character.level;
			
			if ( currLevel < formationData_.openLevel )
			{
				isLock = true;
			}
			
			SetIsLock( isLock , formationData_ );
			
			int level = 1;
			
			if ( logicData != null)
			{
				level = logicData.level;
			}
			
			// Marks the row of the character's active formation.
			layerUse.SetActive(currentFormation.formation.prototypeID == formationData_.prototypeID);
			
			labelLv.text = SUITools.GetLevelString(level);

			SetItemState( pUIThis.GetSelectedIndex() == currIndex);
			
			labelPropFront.text = formationData_.GetFieldsString(level,0);
			
			labelPropBack.text = formationData_.GetFieldsString(level,1);
			
			// The icon and name are rewritten only when the bound prototype changes; level, props
			// and state refresh on every call.
			if ( formationData != null && formationData.prototypeID == formationData_.prototypeID )
			{
				formationData = formationData_;
				return ;
			}
			formationData = formationData_;

			spIcon.spriteName = formationData.iconResIndex;
			
			labelName.text = formationData.nameStr;
			
		} 
		
		public override void SetItemState ( bool isSelected )
		{
			// The selected row gets its own background and a disabled button, so clicking it again
			// does nothing.
			if( isSelected )
			{
                spBg.spriteName = "bg_8_0";
			}
			else
			{
                spBg.spriteName = "bg_8";
			}
			
			btnSelected.isEnabled = !isSelected;
		}

		private void SetIsLock( bool isLock , FormationTable.Template formationData)
		{
			// A locked row deactivates the bg object, which also carries the selection button.
			spBg.gameObject.SetActive(!isLock);
			
			layerLock.SetActive(isLock);
			
			if ( isLock )
			{
				SUITools.SetLabelType( SUI_LABEL_TYPE.DISABLE , labelName );
				
				SUITools.SetLabelType( SUI_LABEL_TYPE.DISABLE , labelPropBack );
				
				SUITools.SetLabelType( SUI_LABEL_TYPE.DISABLE , labelPropBackTitle );
				
				SUITools.SetLabelType( SUI_LABEL_TYPE.DISABLE , labelPropFront );
				
				SUITools.SetLabelType( SUI_LABEL_TYPE.DISABLE , labelPropFrontTitle );	
				
				SUITools.SetLabelType( SUI_LABEL_TYPE.DISABLE , labelLv );	
				
				// The lock text is a format string filled with the formation's open level.
				labelOpenLevel.text = string.Format( DataMngr.GetText("UITXT_TIP_ENABLE_LEVEL") , formationData.openLevel );
			}
			else
			{
				SUITools.SetLabelType( SUI_LABEL_TYPE.NAME_AND_TITLE , labelName );
				
				SUITools.SetLabelType( SUI_LABEL_TYPE.NORMAL , labelPropBack );
				
				SUITools.SetLabelType( SUI_LABEL_TYPE.NORMAL , labelPropBackTitle );
				
				SUITools.SetLabelType( SUI_LABEL_TYPE.NORMAL , labelPropFront );
				
				SUITools.SetLabelType( SUI_LABEL_TYPE.NORMAL , labelPropFrontTitle );	
				
				SUITools.SetLabelType( SUI_LABEL_TYPE.NORMAL , labelLv );					
			}
		}

		private void OnSelected( GameObject eventObj )
		{
			pUIThis.SelectedItem(currIndex);
		}
	}

	private bool SetContentTabIndex( int index )
	{


		// Index 0 shows detail and 1 shows level-up; other indexes switch nothing. It returns true
		// either way.
		if( index == 0 )
		{
			SwitchLeftContent(contentDetial);
		}
		else if( index == 1)
		{
			SwitchLeftContent(contentLevelUp);
		}

		return true;
	}

	void OnSyncFormationList( object eventParam , Subject subject )
	{
		UpdateList(false);
	}

	void OnChangeFormation( object eventParam , Subject subject )
	{
		SUIWaiting.GetInstance().HideSelf();

		UpdateList(false);
	}


	void OnLevelUpReply( object eventParam , Subject subject )
	{
		SUIWaiting.GetInstance().HideSelf();

		// The level-up animation plays only while the level-up panel is the shown one.
		if ( contentLevelUp == GetCurrLeftContent() )
		{
			uiFormationLevelUp.PlayLevelUp();
		}
	}


	void OnResetReply( object eventParam , Subject subject )
	{
		SUIWaiting.GetInstance().HideSelf();

		// eventParam must be a FormationResetReply, or the cast throws.
		Elvaro.Proto.FormationResetReply reset = (Elvaro.Proto.FormationResetReply)eventParam ;		
		
		// Builds a display-only drop template so the obtain window can show the returned amount,
		// reset.skyStone.
		DropsObjectTable.Template objTemp = new DropsObjectTable.Template();
		
		objTemp.itemTemplate = DataMngr.GetItemTemplate ( "显示_乾坤令" );
		objTemp.objType = (int)DropsObjectType.DROP_ITEM;
		
		Game.GetInstance().uiObtain.ShowWithItemTemp( objTemp , reset.skyStone,  SUIObtainType.HUODE_FORMATION_RESET);	

		// The reset changes formation data, so the list and the left panel are redrawn.
		UpdateList(false);
	}
}
