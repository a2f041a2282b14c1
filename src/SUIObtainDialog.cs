/*
 * Shows a reward popup listing up to five dropped items with their amounts. The show methods
 * append templates and counts to two parallel lists, ask the single ObtainItem row to redraw from
 * them, set the title by reward type and then call ShowSelf. The lists are emptied again on hide
 * and on finish. ObtainItem reads its data back through GetItemData and GetAmount, turns on one
 * slot per item, shifts the row so the visible slots stay centred, and resizes the background to
 * fit.
 */
using System.Collections.Generic;
using UnityEngine;

class SUIObtainDialog : SUIDialog
{
    /// <summary>
    /// Slot count in the item prefab; items past this count in the lists are not drawn.
    /// </summary>
    const int mMaxItem = 5;         // 每页最多的数量
    /// <summary>
    /// Shift added to the row's x for each empty slot, keeping the visible slots centred.
    /// </summary>
    const int mOffset = 60;          // 没有数据时候的偏移量
    const int mInitX = -120;         // 第一个item的初始坐标

    const int mBgOffset = 30;       // 背景两边的偏移量
    const int mItemSize = 115;      // 每个物品的大小（就是缩小时候的size）
    /// <summary>
    /// Background width used whenever three or fewer items are shown.
    /// </summary>
    const int mBgInit = 525;        // 背景初始的大小
    /// <summary>
    /// Horizontal distance of the two side sprites from the centre, set again on each show.
    /// </summary>
    const float mObX = 170;

    // components
    GameObject objContentItem;
    UILabel label_Title;
    UILabel label_mid;
    UISprite sp_bg;
    UISprite sp_right;
    UISprite sp_left;


    // data + logic
    private List<DropsObjectTable.Template> mDropList;   // item 数据
    ObtainItem mObtainItem;                              // item list
    List<int> mAmount;

    public SUIObtainDialog()
    {
        mDropList = new List<DropsObjectTable.Template>();
        mAmount = new List<int>();
    }

    public void ShowWithItemList( List<DropsObjectTable.Template> itemData, List<int> amount, SUIObtainType type )
    {
        // AddRange appends, so items from a second show made before the box is hidden join the
        // earlier ones. The lists are emptied only in OnDialogHideSelf and OnDialogFinish.
        mDropList.AddRange(itemData);
        mAmount.AddRange(amount);
        // The row is redrawn before ShowSelf, once the lists already hold the new data.
        mObtainItem.UpdateItemData();
        setTitle(type, 0);
        sp_left.transform.localPosition = new Vector3(-mObX,0,0);
        sp_right.transform.localPosition = new Vector3(mObX,0,0);
        ShowSelf();
    }

    public void ShowWithItemTemp(DropsObjectTable.Template itemData,int amount, SUIObtainType type)
    {
        mDropList .Add(itemData);
        mAmount .Add(amount);
        mObtainItem.UpdateItemData();
        setTitle(type, 0);
        sp_left.transform.localPosition = new Vector3(-mObX, 0, 0);
        sp_right.transform.localPosition = new Vector3(mObX, 0, 0);
        ShowSelf();
    }


    public DropsObjectTable.Template GetItemData(int index)
    {
        // An out-of-range index returns null instead of throwing.
        if (mDropList.Count - 1 < index || index < 0)
        {
            return null;
        }
        return mDropList[index];
    }


    public int GetItemDataCount()
    {
        return mDropList.Count;
    }

    public int GetAmount(int index)
    {
        // Returns 0 when the amount list is shorter. For example, three templates with two amounts
        // give the third slot a count of 0.
        if (mAmount.Count - 1 < index || index < 0)
        {
            return 0;
        }
        return mAmount[index];
    }

    // functions
    private void InitComponents()
    {
        Transform trans = wgInstance.GetComponent<Transform>();
        sp_bg = trans.FindChild("sp_bg").GetComponent<UISprite>();

        Transform trans_mid = trans.FindChild("layer_mid");

        objContentItem = trans_mid.FindChild("content_item").gameObject;

        // A single row, index 0, holds every slot. It is created once here and destroyed in
        // OnDialogFinish.
        mObtainItem = new ObtainItem(this, objContentItem, 0);
        label_mid = trans_mid.FindChild("Label").GetComponent<UILabel>();

        Transform trans_top = trans.FindChild("layer_top");
        label_Title = trans_top.FindChild("label_title").GetComponent<UILabel>();
        sp_left = trans_top.FindChild("sp_left").GetComponent<UISprite>();
        sp_right = trans_top.FindChild("sp_right").GetComponent<UISprite>();
    }

    private void setTitle(SUIObtainType type,int lv)
    {
        // Sets both labels from the text table by reward type. A type with no case leaves the
        // previous label text in place.
        switch(type)
        {
            case SUIObtainType.HUODE_JIANGLI_CHENGJIU:
                label_Title.text = DataMngr.GetText("UITXT_HUODE_JIANGLI_CHENGJIU");
                label_mid.text = DataMngr.GetText("UITXT_COMMON_GET_ITEM");
                break;
            case SUIObtainType.HUODE_JIANGLI_JINGJI:
                label_Title.text = DataMngr.GetText("UITXT_HUODE_JIANGLI_JINGJI");
                label_mid.text = DataMngr.GetText("UITXT_COMMON_GET_ITEM");
                break;
            case SUIObtainType.HUODE_JIANGLI_RENWU:
                label_Title.text = DataMngr.GetText("UITXT_HUODE_JIANGLI_RENWU");
                label_mid.text = DataMngr.GetText("UITXT_COMMON_GET_ITEM");
                break;
            case SUIObtainType.HUODE_JIANGLI_MAILATTACHMENT:
                label_Title.text = DataMngr.GetText("UITXT_MAIL_FU_JIAN_LING");
                label_mid.text = DataMngr.GetText("UITXT_COMMON_GET_ITEM");
                break;
            case SUIObtainType.HUODE_JIANGLI_GIRLRESCUE:
                label_Title.text = DataMngr.GetText("UITXT_ACTIVITY_JIU_MEI_LINGJIANG");
                label_mid.text = DataMngr.GetText("UITXT_COMMON_GET_ITEM");
                break;
            case SUIObtainType.HUODE_JIANGLI_GIRLGIFT:
                label_Title.text = DataMngr.GetText("UITXT_HUODE_JIANGLI_JINGJI");
                label_mid.text = DataMngr.GetText("UITXT_COMMON_GET_ITEM");
                break;
            case SUIObtainType.HUODE_JIANGLI_BABELLEVEL:
                label_Title.text = DataMngr.GetText("UITXT_NORMAL_LINGJIANG");
                label_mid.text = DataMngr.GetText("UITXT_COMMON_GET_ITEM");
                break;
            case SUIObtainType.HUODE_JIANGHUN:
                label_Title.text = DataMngr.GetText("UITXT_HUODE_JIANGLI_HOUL");
                label_mid.text = DataMngr.GetText("UITXT_COMMON_GET_SOUL");
                break;
            case SUIObtainType.HUODE_SIGN_REWARD_VIP:
                label_Title.text = DataMngr.GetText("UITXT_COMMON_GET_VIP");
                label_mid.text = DataMngr.GetText("UITXT_COMMON_GET_ITEM");
                break;
            case SUIObtainType.HUODE_FORMATION_RESET:
                label_Title.text = DataMngr.GetText("UITXT_COMMON_GET_RESET");
                label_mid.text = DataMngr.GetText("UITXT_COMMON_GET_ITEM");
                break;
            default:
                break;
        }
    }


    private void InitGoldMoneyLabel(DropsObjectTable.Template tem)
    {
        // Appends the template's objNum to the amount list; a null template adds nothing.
        if (tem != null)
        {
            mAmount.Add(tem.objNum);
        }
    }

    // overrides
    protected override bool OnDialogInit(GameObject parent)
    {
        if (!CreateByRes("UI/widgets/ui_obtain/ui_Obtain_dialog", parent))
        {
            return false;
        }

        if (null == wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_Obtain_dialog]");
            return false;
        }

        mThisLayer = UI_LAYER_REWARD;

        InitComponents();

        return true;
    }
    protected override void OnDialogFinish() 
    {
        mDropList.Clear();
        mAmount.Clear();
        // Destroys the row's GameObject after both data lists are emptied.
        mObtainItem.Finish();
    }

    protected override bool OnDialogRefresh()
    {
        return true;
    }

    protected override void OnDialogShowSelf()
    {
        SUISound.PlaySound("ui/ui_base_reward");
    }

    protected override void OnDialogHideSelf()
    {
        // Empties both lists so the next show starts with only its own items.
        mDropList.Clear();
        mAmount.Clear();
    }


    // 内嵌类
    class ObtainItem : SUIScrollItem
    {
        /// <summary>
        /// Owning dialog, read for item data and for its background sprite.
        /// </summary>
        SUIObtainDialog pUIThis;
        // 内嵌item
        List<SUITooltipItemWidget> dropItemList;

        public ObtainItem( SUIObtainDialog pThis_, GameObject parent, int index)
        {
            pUIThis = pThis_;
            dropItemList = new List<SUITooltipItemWidget>();

            // init components
            itemObject = CreateChildByRes("UI/widgets/ui_obtain/ui_Obtain_item", parent);
            itemObject.name = string.Format("ui_Obtain_item_{0}", index);
            Transform trans = itemObject.transform;

            // Wraps the row prefab's children ui_item0 to ui_item4 in tooltip widgets in index
            // order, so slot i shows item i.
            for (int i = 0;i < mMaxItem;++i)
            {
                string tempstr = string.Format("ui_item{0}",i);
                GameObject go = trans.FindChild(tempstr).gameObject;
                SUITooltipItemWidget tempItem = new SUITooltipItemWidget(go);
                dropItemList.Add(tempItem);
            }

        }

        public override void Finish()
        {
            if( dropItemList != null)
            {
                dropItemList.Clear();
                dropItemList = null;
            }
            // Destroys the row instance created in the constructor.
            Object.Destroy(itemObject);
            itemObject = null;
        }

        public override void UpdateItemData()
        {
            int val = pUIThis.GetItemDataCount();
            // Caps the shown count at mMaxItem.
            if (val > mMaxItem)
            {
                val = mMaxItem;
            }
            for (int i = 0; i < mMaxItem;++i )
            {
                if (i >= val)
                {
                    dropItemList[i].widgetObj.SetActive(false);
                    continue;
                }
                dropItemList[i].widgetObj.SetActive(true);
                dropItemList[i].ShowWithDropTemplate(pUIThis.GetItemData(i),pUIThis.GetAmount(i));
            }
            // 重新计算偏移量
            Vector3 a = itemObject.transform.localPosition;
            // x = mInitX + (mMaxItem - val) * mOffset. Five items give -120, three give 0, one
            // gives 120 and none give 180.
            itemObject.transform.localPosition = new Vector3(mInitX + (mMaxItem - val) * mOffset,a.y,a.z);

            // Up to three items keep the width of 525. Four items give 4 * (115 + 5) + 30 = 510,
            // and five give 630.
            if (val <= 3)
            {
                pUIThis.sp_bg.width = mBgInit; 
                return;
            }
            if (val >= mMaxItem)
            {
                val = mMaxItem;
            }

            pUIThis.sp_bg.width = val * (mItemSize + 5) + mBgOffset;
        }
    }
}
