/*
 * Shows a dialog listing first-payment rewards, with a button that closes it and opens the
 * recharge window. A static instance is created on first use through the UI manager and cleared
 * when the dialog finishes. Each show copies the reward table into the drop and amount lists, and
 * each hide empties them. MyChargeItem reads those lists through GetItemData and GetAmount to fill
 * up to mMaxItem slots and move the row.
 */
using System.Collections.Generic;
using UnityEngine;

class SUIFirstChargeDialog : SUIDialog
{
    //////////////////////////////////////////////////////////////////////////
    //  instance func
    //////////////////////////////////////////////////////////////////////////
    private static SUIFirstChargeDialog instanceFirst = null;
    public static SUIFirstChargeDialog GetInstance()
    {
        if (instanceFirst == null)
        {
            instanceFirst = SUIMngr.GetInstance().CreateWidget<SUIFirstChargeDialog>();
        }
        return instanceFirst;
    }


    /// <summary>
    /// Drives the fixed reward slots ui_item0 to ui_item4 under layer_mid/items; it must be built
    /// after layer_mid is found.
    /// </summary>
    class MyChargeItem
    {
        SUIFirstChargeDialog pUIThis;
        List<SUITooltipItemWidget> dropItemList;
        Transform mItem;

        /// <summary>
        /// The row's x position is mX plus mOffsetX for each unused slot.
        /// </summary>
        float mOffsetX = 70f; // 单个偏移量
        float mX = 55;

        public MyChargeItem(SUIFirstChargeDialog pui)
        {
            pUIThis = pui;
            dropItemList = new List<SUITooltipItemWidget>();
            mItem = pUIThis.layer_mid.FindChild("items");
            for (int i = 0; i < mMaxItem; i ++)
            {
                string name = string.Format ("ui_item{0}", i);
                GameObject itemWg = mItem.FindChild(name).gameObject;
                SUITooltipItemWidget it = new SUITooltipItemWidget(itemWg);
                dropItemList.Add(it);
            }
        }
        public void Finish()
        {
            if (dropItemList != null)
            {
                dropItemList.Clear();
                dropItemList = null;
            }
        }
        /// <summary>
        /// Fills slots from the dialog's lists and hides slots past the count. With no rewards it
        /// returns before touching slots or position.
        /// </summary>
        public void setData()
        {
            int itemCount = pUIThis.GetItemDataCount();
            if (itemCount == 0)
                return ;
            if (itemCount > mMaxItem)
                itemCount = mMaxItem;

            for (int i = 0; i < mMaxItem; ++ i)
            {
                if (i >= itemCount)    // 超出的显示为空
                {
                    dropItemList[i].widgetObj.SetActive(false);
                }
                else
                {
                    dropItemList[i].widgetObj.SetActive(true);
                    dropItemList[i].ShowWithDropTemplate(pUIThis.GetItemData(i), pUIThis.GetAmount(i));
                }
            }
            Vector3 pos = mItem.transform.localPosition;
            // With 3 rewards, x becomes 55 + (5 - 3) × 70 = 195; with 5 rewards it stays at 55.
            mItem.transform.localPosition = new Vector3(mX + (mMaxItem - itemCount) * mOffsetX, pos.y, pos.z);
        }
    }


    //////////////////////////////////////////////////////////////////////////
    //  local data
    //////////////////////////////////////////////////////////////////////////
    const int mMaxItem = 5;

    Transform layer_top;
    Transform layer_mid;
    Transform layer_bottom;

    UILabel label_tip;
    UILabel label_chongzhi;

    SUIImageButton btnCancel;
    SUIImageButton btnOK;

    /// <summary>
    /// Drop templates and amounts are parallel lists, both filled from the same table row.
    /// </summary>
    List<DropsObjectTable.Template> mDropList;
    List<int> mAmount;

    MyChargeItem mMyItem;

    //////////////////////////////////////////////////////////////////////////
    public SUIFirstChargeDialog() : base() 
    {
        mDropList = new List<DropsObjectTable.Template>();
        mAmount = new List<int>();
    }

    //////////////////////////////////////////////////////////////////////////
    // 公开的只读接口
    public DropsObjectTable.Template GetItemData(int index)
    {
        if (mDropList.Count - 1 < index || 0 > index)
        {
            return null;
        }

        return mDropList[index];
    }
    public int GetItemDataCount()
    {
        return mDropList.Count;
    }
    /// <summary>
    /// Out-of-range indexes give 0, the same as GetItemData giving null for them.
    /// </summary>
    public int GetAmount( int index)
    {
        if (mAmount.Count - 1 < index || 0 > index)
        {
            return 0;
        }

        return mAmount[index];
    }

    void InitComponents()
    {
        Transform xf = wgInstance.GetComponent<Transform>();
        
        layer_mid = xf.FindChild("layer_mid");
        layer_top = xf.FindChild("layer_top");
        label_tip = layer_top.FindChild("label_tip").GetComponent<UILabel>();
        label_tip.text = DataMngr.GetText("UITXT_SHOP_NO_MONEY");

        layer_bottom = xf.FindChild("layer_bottom");
        btnCancel = layer_bottom.FindChild("btn_cancel").GetComponent<SUIImageButton>();
        btnCancel.onBtnClick = onClickCancel; 
        btnOK = layer_bottom.FindChild("btn_ok").GetComponent<SUIImageButton>();
        btnOK.onBtnClick = onClickReset;
        label_chongzhi = btnOK.transform.FindChild("Label").GetComponent<UILabel>();
        label_chongzhi.text = DataMngr.GetText("UITXT_SHOP_CHONG_ZHI");


        // Built last, because its constructor reads layer_mid, which is set above.
        mMyItem = new MyChargeItem(this);
    }

    protected override bool OnDialogInit(GameObject parent)
    {
        if (false == CreateByRes("UI/widgets/ui_first_charge/ui_first_charge_dialog", parent))
        {
            return false;
        }

        if (null == wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_first_charge_dialog]");
            return false;
        }
        // The dialog is placed on the reward layer before its widgets are looked up.
        mThisLayer = UI_LAYER_REWARD;
        InitComponents();
        return true;
    }

    /// <summary>
    /// Clearing the static instance makes the next GetInstance create a new dialog.
    /// </summary>
    protected override void OnDialogFinish()
    {
        instanceFirst = null;
        mDropList.Clear();
        mDropList = new List<DropsObjectTable.Template>();
        mAmount.Clear();
        mAmount = new List<int>();
        mMyItem.Finish();
    }

    protected override bool OnDialogRefresh()
    {
        return true;
    }

    /// <summary>
    /// Appends table rows to the lists. OnDialogHideSelf empties them, so showing again does not
    /// add the rewards twice.
    /// </summary>
    protected override void OnDialogShowSelf()
    {
        List<FirstPayResTable.Template> tList = DataMngr.getFirstPayResList();

        for (int i = 0; i < tList.Count; i++)
        {
            mDropList.Add(tList[i].objTemplate);
            mAmount.Add(tList[i].num);
        }
        mMyItem.setData();
    }

    protected override void OnDialogHideSelf()
    {
        mDropList.Clear();
        mDropList = new List<DropsObjectTable.Template>();
        mAmount.Clear();
        mAmount = new List<int>();
    }

    void onClickCancel(GameObject o)
    {
        HideSelf();
    }

    /// <summary>
    /// Closes this dialog first, then opens the recharge window.
    /// </summary>
    void onClickReset(GameObject o)
    {
        HideSelf();
        Game.GetInstance().uiRecharge.ShowWithRechargeContent();
    }
}
