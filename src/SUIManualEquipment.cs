/*
 * Half-screen manual window for equipment. OnWinInit loads the prefab, then InitComponents wires
 * the left detail panel, publishes it to the SUIManualEquipSort singleton, and sets up the right
 * list with a tab group. Choosing a tab records its index and asks the list content to show view
 * 0, 1 or 2. ShowFromHome resets the window to the first tab before showing it. Each show
 * reapplies the stored tab and hides the detail panel. OnWinFinish tears down the list and the tab
 * group.
 */
using UnityEngine;

internal class SUIManualEquipment : SUIWinHalf
{
    public SUIManualEquipment()
    {
    }

    public void ShowFromHome()
    {
        this.currTabIndex = 0;
        this.ShowWithDefaultContent();
    }

    protected override bool OnWinInit(UnityEngine.GameObject parent)
    {
        if (!base.CreateByRes("UI/widgets/ui_manual/ui_manual_equipment", parent))
        {
            return false;
        }
        // Guards against a missing widget instance after the resource load reports success.
        if (null == this.wgInstance)
        {
            UnityEngine.Debug.LogError("not found widget profeb [ui_manual_equipment]");
            return false;
        }
        this.InitComponents();
        return true;
    }

    protected override void OnWinFinish()
    {
        this.uiCharAll.OnFinish();
        // OnWinRefresh checks this field for null, so refreshing after finish does nothing instead
        // of throwing.
        this.uiCharAll = null;
        this.tabGroup.OnFinish();
    }

    protected override bool OnWinRefresh()
    {
        if (this.uiCharAll != null)
        {
            this.uiCharAll.OnRefresh();
        }
        return true;
    }

    protected override void OnWinShowSelf()
    {
        // Reapplies the stored tab on every show, which also triggers SetTabIndex through the tab
        // group's callback.
        this.tabGroup.SetIndex(this.currTabIndex);
        // The detail panel starts hidden on each show.
        this.contentEquipmentAttr.SetActive(false);
    }

    protected override void OnWinHideSelf()
    {
    }

    private void InitComponents()
    {
        UnityEngine.Transform transform = this.wgInstance.GetComponent<UnityEngine.Transform>();
        UnityEngine.Transform sideTrans = null;
        sideTrans = transform.FindChild("content_left");
        this.contentEquipmentAttr = sideTrans.FindChild("content_detial").gameObject;
        this.uiContentAttr = new SUIManualEquipmentDetial(this.contentEquipmentAttr);
        SUIManualEquipSort.GetInstance().contentEquipmentAttr = this.contentEquipmentAttr;
        SUIManualEquipSort.GetInstance().uiContentEquipmentAttr = this.uiContentAttr;
        base.AddLeftContent(this.contentEquipmentAttr);
        base.SetLeftDefaultContent(this.contentEquipmentAttr);
        sideTrans = transform.FindChild("content_right");
        this.contentList = sideTrans.FindChild("content_list").gameObject;
        base.AddRightContent(this.contentList);
        base.SetRightDefaultContent(this.contentList);
        UnityEngine.GameObject obj = this.contentList.transform.FindChild("layer_tab").gameObject;
        // The tab group is placed one depth below the list panel.
        int depth = this.contentList.GetComponent<UIPanel>().depth - 1;
        this.tabGroup = new SUITabGroup(obj, new SUITabGroup.OnSelectCallBack(this.SetTabIndex), depth, UI_TAB_GROUP_TYPE.OUT_RIGHT);
        this.contentCharAll = this.contentList.transform.FindChild("content_char_all").gameObject;
        this.uiCharAll = new SUIContentListEquipAll(this.contentCharAll);
        SUIManualCharSort.GetInstance().isCharacterAttr = true;
    }

    /// <summary>
    /// Tab indexes 0, 1 and 2 go straight to the list content; any other index is stored, logged
    /// and otherwise ignored. It always returns true.
    /// </summary>
    private bool SetTabIndex(int index)
    {
        this.currTabIndex = index;
        switch (this.currTabIndex)
        {
            case 0:
                this.uiCharAll.OnShow(0);
                break;
            case 1:
                this.uiCharAll.OnShow(1);
                break;
            case 2:
                this.uiCharAll.OnShow(2);
                break;
            default:
                UnityEngine.Debug.Log("currTabIndex error");
                break;
        }
        return true;
    }

    private SUIContentListEquipAll uiCharAll;

    private SUIManualEquipmentDetial uiContentAttr;

    private UnityEngine.GameObject contentList;

    private UnityEngine.GameObject contentEquipmentAttr;

    private UnityEngine.GameObject contentCharAll;

    private SUITabGroup tabGroup;

    /// <summary>
    /// Stays -1 until ShowFromHome or a tab selection sets it.
    /// </summary>
    private int currTabIndex = -1;
}
