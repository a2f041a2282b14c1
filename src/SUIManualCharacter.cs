/*
 * Runs the character manual half-window: a left pane that switches between an attribute view and a
 * character view, and a right pane whose tab group filters a character list by star count.
 * InitComponents builds the views and publishes the left panels and their view objects on the
 * SUIManualCharSort singleton so other views can reach them. A tab change goes through
 * SetTabIndex, which shows the list for that tab; showing the window hides the attribute panel and
 * reapplies the stored tab.
 */
using UnityEngine;

class SUIManualCharacter : SUIWinHalf
{
	SUIContentListCharAll uiCharAll;
	SUIManualCharacterAttr uiContentAttr;
	SUIManualCharacterChar uiContentChar;
	GameObject contentList;
	GameObject contentCharacterAttr;
	GameObject contentCharacterChar;
	GameObject contentCharAll;
	SUITabGroup tabGroup;
	int currTabIndex = -1;

	#region public

	public SUIManualCharacter ()
	{
	}

	public void ShowFromHome ()
	{
		// Tab 0 shows every character, so opening from home starts unfiltered.
		currTabIndex = 0;
		ShowWithDefaultContent ();
	}

	#endregion

	#region protected

	protected override bool OnWinInit (GameObject parent)
	{
		if (!CreateByRes ("UI/widgets/ui_manual/ui_manual_character", parent)) {
			return false;
		}
		// Initialization stops with false both when loading the resource fails and when no widget
		// instance results.
		if (null == wgInstance) {
			Debug.LogError ("not found widget profeb [ui_manual_character]");
			return false;
		}
		InitComponents ();
		
		return true;
	}

	protected override void OnWinFinish ()
	{
		uiContentAttr.OnFinish ();
		uiContentChar.OnFinish ();
		uiCharAll.OnFinish ();
		tabGroup.OnFinish ();
	}

	protected override bool OnWinRefresh ()
	{
		if (uiCharAll != null) {
			uiCharAll.OnRefresh ();
		}
		if (uiContentChar != null) {
			uiContentChar.OnRefresh ();
		}
	
		return true;
	}
	
	protected override void OnWinShowSelf ()
	{
		contentCharacterAttr.SetActive (false);
		tabGroup.SetIndex (currTabIndex);
	}

	protected override void OnWinHideSelf ()
	{
		SUIManualCharSort.GetInstance ().isCharacterAttr = true;
	}
	#endregion
	
	#region private
	
	void InitComponents ()
	{	
		Transform widget_tr = wgInstance.GetComponent<Transform> ();		
		Transform tempTr = null;
	
		tempTr = widget_tr.FindChild ("content_left");
		contentCharacterAttr = tempTr.FindChild ("content_attribute").gameObject;
		uiContentAttr = new SUIManualCharacterAttr (contentCharacterAttr);
		SUIManualCharSort.GetInstance ().contentCharacterAttr = contentCharacterAttr;
		SUIManualCharSort.GetInstance ().uiContentAttr = uiContentAttr;
		AddLeftContent (contentCharacterAttr);
		SetLeftDefaultContent (contentCharacterAttr);
		
		contentCharacterChar = tempTr.FindChild ("content_character").gameObject;
		uiContentChar = new SUIManualCharacterChar (contentCharacterChar);
		SUIManualCharSort.GetInstance ().contentCharacterChar = contentCharacterChar;
		SUIManualCharSort.GetInstance ().uiContentChar = uiContentChar;
		AddLeftContent (contentCharacterChar);

		tempTr = widget_tr.FindChild ("content_right");
		contentList = tempTr.FindChild ("content_list").gameObject;
		AddRightContent (contentList);
		SetRightDefaultContent (contentList);
		
		var go_tab_bg = contentList.transform.FindChild("layer_tab").gameObject;
		// The tab group is placed one depth level below the list panel.
		var tabDepth = contentList.GetComponent<UIPanel>().depth - 1;
		tabGroup = new SUITabGroup(go_tab_bg ,SetTabIndex,tabDepth, UI_TAB_GROUP_TYPE.OUT_RIGHT);
		
		contentCharAll = contentList.transform.FindChild ("content_char_all").gameObject;
		uiCharAll = new SUIContentListCharAll (contentCharAll);

		// The attribute view is recorded as the active left pane, matching the default left
		// content set above.
		SUIManualCharSort.GetInstance ().isCharacterAttr = true;
	}
	
	/// <summary>
	/// Tabs run in falling star order while the argument uses the star count itself: tab 1 passes
	/// 5, tab 5 passes 1, and tab 0 passes 0 for all; any other tab only logs. The result is always
	/// true.
	/// </summary>
	bool SetTabIndex (int index)
	{
		currTabIndex = index;
		switch (currTabIndex) {
		case 0:
			uiCharAll.OnShow (0);
			break;
		case 1:
			uiCharAll.OnShow (5);
			break;
		case 2:
			uiCharAll.OnShow (4);
			break;
		case 3:
			uiCharAll.OnShow (3);
			break;
		case 4:
			uiCharAll.OnShow (2);
			break;
		case 5:
			uiCharAll.OnShow (1);
			break;
		default:
			Debug.Log ("currTabIndex error");
			break;
		}
		return true;
	}

	#endregion

	public void switchAttr ()
	{
		// Each switch swaps the left pane, refreshes the shown view and records which one is
		// active on the singleton.
		SwitchLeftContent (contentCharacterAttr);
		uiContentAttr.OnShow ();
		SUIManualCharSort.GetInstance ().isCharacterAttr = true;
	}

	public void switchChar ()
	{
		SwitchLeftContent (contentCharacterChar);
		uiContentChar.OnShow ();
		SUIManualCharSort.GetInstance ().isCharacterAttr = false;
	}
}
