/*
 * Shows the rewards of a level-up template. Up to three drop templates and their amounts are
 * collected into two parallel lists. A single ObtainItem row with five slots reads them back
 * through GetItemData and GetAmount, showing one slot per drop and centring the row. The title
 * shows the new level. Closing the dialog opens the level-up go dialog for the same level when the
 * table has one. Both lists are emptied on hide and on finish.
 */
using UnityEngine;
using System.Collections.Generic;

class SUILvupObtain : SUIDialog
{

    /// <summary>
    /// Drops in template order; mAmount holds each drop's objNum at the same index.
    /// </summary>
    private System.Collections.Generic.List<DropsObjectTable.Template> mDropList = null;

    private GameObject objContentItem;

    private ObtainItem mObtainItem;
    private UILabel label_Title;

    private UISprite sp_bg;
    private UISprite sp_right;
    private UISprite sp_left;

    /// <summary>
    /// Stays index-aligned with mDropList because both are appended only for non-null drops.
    /// </summary>
    private List<int> mAmount;

    /// <summary>
    /// Number of slots in the row prefab; drops beyond this are not shown.
    /// </summary>
    private const int mMaxItem = 5;
    /// <summary>
    /// Horizontal shift per missing item, used to centre a shorter row.
    /// </summary>
    private const int mOffset = 60;
    private const int mInitX = -120;
    private const int mBgOffset = 30;
    private const int mItemSize = 115;
    /// <summary>
    /// Background width used for rows of three or fewer items.
    /// </summary>
    private const int mBgInit = 525;
    private const float mObX = 120.0f;
    private const float mLvX = 200.0f;

    private LevupRewardTable.Template mTemplate = null;

    public SUILvupObtain()
    {
        mDropList = new List<DropsObjectTable.Template>();
        mAmount = new List<int>();
    }

    public void ShowLvUpObtain(LevupRewardTable.Template template) 
    {
        mTemplate = template;
        if (template.dropObj1 != null)
        {
            mDropList.Add(template.dropObj1);
            InitGoldMoneyLabel(template.dropObj1);
        }
        if (template.dropObj2 != null)
        {
            mDropList.Add(template.dropObj2);
            InitGoldMoneyLabel(template.dropObj2);
        }
        if (template.dropObj3 != null)
        {
            mDropList.Add(template.dropObj3);
            InitGoldMoneyLabel(template.dropObj3);
        }

        // Called after the lists are filled, because the row reads them through the accessors.
        mObtainItem.UpdateItemData();

        sp_left.transform.localPosition = new Vector3(-mLvX, 0, 0);
        // The side decorations sit 200 units either side of centre.
        sp_right.transform.localPosition = new Vector3(mLvX, 0, 0);

        string levelStr = string.Format("Lv.{0}", template.level);
        // The level, formatted as "Lv." followed by the number, is inserted into the localized
        // title text.
        label_Title.text = string.Format(DataMngr.GetText("UITXT_LEVEL_UP_TISHI"), levelStr);

        ShowSelf();
    }

    public DropsObjectTable.Template GetItemData(int index)
    {
        // Out-of-range indices return null instead of throwing; GetAmount returns 0 in the same
        // cases.
        if (mDropList.Count - 1 < index || index < 0)
            return null;
        return mDropList[index];
    }

    public int GetItemDataCount()
    {
        return mDropList.Count;
    }

    public int GetAmount(int index)
    {
        if (mAmount.Count - 1 < index || index < 0)
            return 0;
        return mAmount[index];
    }

    private void InitComponents()
    {
        Transform trans = wgInstance.GetComponent<Transform>();
        sp_bg = trans.FindChild("sp_bg").GetComponent<UISprite>();

        Transform trans_mid = trans.FindChild("layer_mid");
        objContentItem = trans_mid.FindChild("content_item").gameObject;
        // One row with index 0 serves all drops.
        mObtainItem = new ObtainItem(this, objContentItem, 0);

        Transform trans_top = trans.FindChild("layer_top");
        label_Title = trans_top.FindChild("label_title").GetComponent<UILabel>();
        sp_left = trans_top.FindChild("sp_left").GetComponent<UISprite>();
        sp_right = trans_top.FindChild("sp_right").GetComponent<UISprite>();

        // Closing goes through closeDialog, which chains to the go dialog.
        mOnDialogClose = closeDialog;
    }

    private void InitGoldMoneyLabel(DropsObjectTable.Template tem) 
    {
        if (tem != null)
        {
            mAmount.Add(tem.objNum);
        }
    }

    private void closeDialog() 
    {
        SUILevupGoDialog uilevelUPGoDialog = Game.GetInstance().uilevelUPGoDialog;
        // A level with no go template only hides this dialog, without opening anything.
        LevupGoTable.Template itemTemplate = DataMngr.GetLevupGoTemplateByLv(mTemplate.level);
        if (itemTemplate != null)
        {
            uilevelUPGoDialog.ShowSelfWithTemplate(itemTemplate);
        }
        HideSelf();
    }

    protected override bool OnDialogInit(GameObject parent)
    {
        if (!CreateByRes("UI/widgets/ui_level_up_reward/ui_level_up_obtain", parent))
        {
            return false;
        }

        if (null == wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_level_up_obtain]");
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

        mDropList = new List<DropsObjectTable.Template>();
        mAmount = new List<int>();

        // Destroys the row's instantiated prefab.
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
        // Fresh lists replace the cleared ones, so a later ShowLvUpObtain starts empty.
        mDropList.Clear();
        mDropList = new List<DropsObjectTable.Template>();
        mAmount.Clear();
        mAmount = new List<int>();
    }

    #region
    /// <summary>
    /// One row of five tooltip item slots, found by name inside a row prefab instantiated under the
    /// given parent.
    /// </summary>
    private class ObtainItem : SUIScrollItem
    {
        private SUILvupObtain pUIThis;
        private List<SUITooltipItemWidget> dropItemList;

        public ObtainItem(SUILvupObtain pThis_, GameObject parent, int index)
        {
            pUIThis = pThis_;
            dropItemList = new List<SUITooltipItemWidget>();

            itemObject = SUIWidget.CreateChildByRes("UI/widgets/ui_obtain/ui_Obtain_item", parent);
            // The index only distinguishes the instance name.
            itemObject.name = string.Format("ui_Obtain_item_{0}", index);

            Transform trans = itemObject.transform;
            for (int i = 0; i < mMaxItem; i++)
            {
                string node = string.Format("ui_item{0}", i);
                // The row prefab must contain children named ui_item0 to ui_item4.
                GameObject objItem = trans.FindChild(node).gameObject;

                SUITooltipItemWidget dropItem = new SUITooltipItemWidget(objItem);
                dropItemList.Add(dropItem);
            }
        }

        public override void Finish()
        {
            if ((object)dropItemList != null)
            {
                dropItemList.Clear();
                dropItemList = null;
            }

            GameObject.Destroy(itemObject);
            itemObject = null;
        }

        public override void UpdateItemData()
        {
            int count = pUIThis.GetItemDataCount();
            // Caps the shown count at five even if more drops were collected.
            if (count > mMaxItem)
                count = mMaxItem;

            for (int i = 0; i < mMaxItem; i++)
            {
                if (i >= count)
                {
                    dropItemList[i].widgetObj.SetActive(false);
                }
                else
                {
                    dropItemList[i].widgetObj.SetActive(true);
                    dropItemList[i].ShowWithDropTemplate(pUIThis.GetItemData(i), pUIThis.GetAmount(i));
                }
            }
            
            Vector3 vec = itemObject.transform.localPosition;

            // Centres the row: with 3 items x = -120 + 2 × 60 = 0, and with 5 items x = -120.
            itemObject.transform.localPosition = new Vector3(mInitX + (mMaxItem - count) * mOffset, vec.y, vec.z);

            if (count <= 3)
            {
                // Up to three items keep the fixed 525 width.
                pUIThis.sp_bg.width = mBgInit;
            }
            else
            {
                pUIThis.sp_bg.width = (count - 1) * mInitX + mBgOffset + mItemSize;
            }
        }
    }
    #endregion
}
