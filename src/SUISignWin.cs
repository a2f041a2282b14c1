/*
 * Shows a monthly sign-in reward calendar in a scroll view of rows, with six reward tiles per row.
 * When shown, it reads the current month and claim count from the character's sign reward data and
 * picks the reward list by month parity. It sets the title and count labels and scrolls to the row
 * holding the next claim. Each row (MyScrollItem) pulls templates from the window by index and
 * marks tiles as claimed, claimable today, or locked. Clicking the claimable tile sends a take
 * request; the take reply shows the obtained drops, and both the reply and a sync message reload
 * the data and redraw.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

internal class SUISignWin : SUIWinFull
{
    Transform layer_bg;
    Transform layer_mid;
    private SUIScrollView mScrollView = null;
    UILabel label_title;
    UILabel label_data;
    private SUIRenderEffect mEffectBg;
    protected List<SignRewardTable.Template> itemList;
    /// <summary>
    /// Tiles per row; page counts and row start indices both use it, so it must match
    /// MyScrollItem.itemCount.
    /// </summary>
    int itemCount = 6;
    public int month = 1;
    /// <summary>
    /// Number of rewards already claimed, which is also the zero-based index of the next claimable
    /// tile.
    /// </summary>
    public int getTimes = 0;

    public SUISignWin()
    {
        itemList = new List<SignRewardTable.Template>();
    }

    protected override bool OnWinInit(GameObject parent)
    {
        if (!CreateByRes("UI/widgets/ui_sign/ui_sign_win", parent))
            return(false);

        if(null == wgInstance) {
            Debug.LogError("not found widget profeb [ui_sign_win]");
            return(false);
        }

        InitComponents();
        return(true);
    }
	
    protected override void OnWinFinish()
    {
        mScrollView.OnFinish();
    }

    protected override bool OnWinRefresh()
    {
        if (null != mScrollView)
        {
            mScrollView.OnRefresh();
        }

        return true;
    }
	
    protected override void OnWinShowSelf()
    {
        RegisterMsg(UIMsgEnum.SIGN_TAKE_REPLY, OnSignReply);
        RegisterMsg(UIMsgEnum.SIGN_SYNC,OnSignSync);
        month = Game.GetInstance().home.logicMainChar.mySignReward.getMonth();
        getTimes = Game.GetInstance().home.logicMainChar.mySignReward.getTimes();
        // Even months use the double reward list and odd months the single one.
        int isdouble = month % 2;
        if (isdouble == 0)
        {
            itemList = DataMngr.getSignDoubleRewardList();
        }
        else
        {
            itemList = DataMngr.getSignSingleRewardList();
        }
        setData();
        // For example, 31 rewards give maxIndex = ceil(31/6) = 6 rows, and getTimes 13 gives
        // currIdx = 13/6 + 1 = 3.
        int maxIndex = Mathf.CeilToInt(itemList.Count / (float)itemCount);
        int currIdx = getTimes / itemCount + 1;
        this.mScrollView.ShowToIndex(currIdx, maxIndex);
    }
	
    protected override void OnWinHideSelf()
    {
        if(null != mEffectBg) {
            mEffectBg.Disable();
        }

        UnregisterMsg(UIMsgEnum.SIGN_TAKE_REPLY, OnSignReply);
        UnregisterMsg(UIMsgEnum.SIGN_SYNC, OnSignSync);
    }
	
    protected override void OnWinBaseShowEnd()
    {
    }

    void InitComponents()
    {
        //  获取组件
        Transform t = wgInstance.GetComponent<Transform>();
        layer_bg = t.FindChild("layer_bg");
        label_title = layer_bg.FindChild("label_title").GetComponent<UILabel>();
        label_data = layer_bg.FindChild("label_data").GetComponent<UILabel>();

        layer_mid = t.FindChild("layer_mid");
        // Row objects are created once here, one per slot the scroll view reports, and later
        // refilled with data by UpdateItemData.
        UIScrollView scrollView = layer_mid.FindChild("scroll_view").gameObject.GetComponent<UIScrollView>();
        UIGrid grid = layer_mid.FindChild("scroll_view/grid").gameObject.GetComponent<UIGrid>();
        this.mScrollView = new SUIScrollView(scrollView, grid);

        int count = this.mScrollView.GetItemCount();
        for (int i = 0; i < count; ++i)
        {
            MyScrollItem item = new MyScrollItem(this, grid.gameObject, i);
            this.mScrollView.AddItem(item);
        }

        // This single render effect is shared by all rows and is attached to whichever tile is
        // claimable today.
        mEffectBg = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("ui_item_frame_reward");
    }

    /// <summary>
    /// Returns null for any index outside 0..Count-1, which is how rows hide tiles beyond the end
    /// of the list.
    /// </summary>
    protected SignRewardTable.Template getItemTemplate(int index)
    {
        if (itemList.Count - 1 < index || index < 0)
            return null;
        else
            return itemList[index];
    }

    protected int GetItemDataCount()
    {
        return itemList.Count;
    }

    void OnSignReply(object eventParam, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();
        Elvaro.Proto.SignRewardReply sign = (Elvaro.Proto.SignRewardReply)eventParam;
        // The drop templates and counts are parallel lists in which the same position describes
        // one drop; the normal drop always comes first.
        List<DropsObjectTable.Template> templt = new List<DropsObjectTable.Template>();
        List<int> itemNum = new List<int>();

        DropsObjectTable.Template temp_normal = DataMngr.GetDropsObjectTemplate(sign.dropNormal.prototypeID);
        templt.Add(temp_normal);
        itemNum.Add(sign.dropNormal.dropsNum);
        // A VIP drop is present only for VIP claims; it is added second and selects the VIP obtain
        // view, and a normal claim uses the other obtain type.
        if (sign.dropVip != null)
        {
            DropsObjectTable.Template temp_vip = DataMngr.GetDropsObjectTemplate(sign.dropVip.prototypeID);
            templt.Add(temp_vip);
            itemNum.Add(sign.dropVip.dropsNum);
            Game.GetInstance().uiObtain.ShowWithItemList(templt, itemNum, SUIObtainType.HUODE_SIGN_REWARD_VIP);
        }
        else
        {
            Game.GetInstance().uiObtain.ShowWithItemList(templt, itemNum, SUIObtainType.HUODE_JIANGLI_BABELLEVEL);
        }
        updateData();
    }
    void OnSignSync(object eventParam, Subject subject)
    {
        updateData();
    }

    void updateData()
    {
        month = Game.GetInstance().home.logicMainChar.mySignReward.getMonth();
        getTimes = Game.GetInstance().home.logicMainChar.mySignReward.getTimes();
        setData();

        int maxIndex = Mathf.CeilToInt(itemList.Count / (float)itemCount);
        // Unlike OnWinShowSelf, this passes -1 instead of a computed row index.
        this.mScrollView.ShowToIndex(-1, maxIndex);
    }

    void setData()
    {
        string nameString = null;
        // Months 1 to 12 map to their own title text keys; any other value leaves the title null.
        switch (month)
        {
            case 1:
                nameString = DataMngr.GetText("UITXT_SING_REWARD_TEXT3");
                break;
            case 2:
                nameString = DataMngr.GetText("UITXT_SING_REWARD_TEXT4");
                break;
            case 3:
                nameString = DataMngr.GetText("UITXT_SING_REWARD_TEXT5");
                break;
            case 4:
                nameString = DataMngr.GetText("UITXT_SING_REWARD_TEXT6");
                break;
            case 5:
                nameString = DataMngr.GetText("UITXT_SING_REWARD_TEXT7");
                break;
            case 6:
                nameString = DataMngr.GetText("UITXT_SING_REWARD_TEXT8");
                break;
            case 7:
                nameString = DataMngr.GetText("UITXT_SING_REWARD_TEXT9");
                break;
            case 8:
                nameString = DataMngr.GetText("UITXT_SING_REWARD_TEXT10");
                break;
            case 9:
                nameString = DataMngr.GetText("UITXT_SING_REWARD_TEXT11");
                break;
            case 10:
                nameString = DataMngr.GetText("UITXT_SING_REWARD_TEXT12");
                break;
            case 11:
                nameString = DataMngr.GetText("UITXT_SING_REWARD_TEXT13");
                break;
            case 12:
                nameString = DataMngr.GetText("UITXT_SING_REWARD_TEXT14");
                break;
            default:
                break;
        }
        label_title.text = nameString;

        // The count text key is formatted with the number of rewards claimed so far.
        label_data.text = string.Format(DataMngr.GetText("UITXT_SING_REWARD_TEXT2"), getTimes);
    }

    class MyScrollItem : SUIScrollItem
    {
        SUISignWin pUIThis = null;
        List<SUITooltipItemWidget> dropItemList;
        List<GameObject> contentObjList;
        /// <summary>
        /// Must equal the window's itemCount, since the window computes pages with its own value
        /// while rows compute data indices with this one.
        /// </summary>
        int itemCount = 6;
        /// <summary>
        /// Width per visible tile, used to size the row's line sprite.
        /// </summary>
        int itemWidth = 180;
        UISprite sprite_line;

        public MyScrollItem(SUISignWin pDrop, GameObject parent, int index)
        {
            pUIThis = pDrop;

            dropItemList = new List<SUITooltipItemWidget>();
            contentObjList = new List<GameObject>();

            // Each row prefab must contain content_0..content_5, each holding ui_item0..ui_item5
            // respectively, or FindChild returns null and setup fails.
            itemObject = CreateChildByRes("UI/widgets/ui_sign/ui_sign_item", parent);
            itemObject.name = string.Format("ui_sign_item{0}", index);
            Transform t = itemObject.transform;
            sprite_line = t.FindChild("Sprite_line").GetComponent<UISprite>();
            for (int i = 0; i < itemCount; ++i)
            {
                string contentName = string.Format("content_{0}", i);
                GameObject contentObj = t.FindChild(contentName).gameObject;
                contentObjList.Add(contentObj);
                string itemName = string.Format("ui_item{0}", i);
                GameObject obj = contentObj.transform.FindChild(itemName).gameObject;
                SUITooltipItemWidget item = new SUITooltipItemWidget(obj);

                dropItemList.Add(item);
            }
        }

        /// <summary>
        /// Clears the row's widget list and destroys its GameObject; the row cannot be updated
        /// afterwards.
        /// </summary>
        public override void Finish()
        {
            if (null != dropItemList)
            {
                dropItemList.Clear();
                dropItemList = null;
            }
            UnityEngine.Object.Destroy(itemObject);
            itemObject = null;
        }

        public override void UpdateItemData ()
        {
            // The row's first data index is currIndex * 6, so row 2 shows rewards 12 to 17.
            int currDataIndex = currIndex * this.itemCount;
            int count = 0;
            for (int i = 0; i < itemCount; ++i)
            {
               
                int index = i + currDataIndex;
                SignRewardTable.Template tpl = pUIThis.getItemTemplate(index);
                // The whole row is hidden when even its first index is past the data, so rows
                // beyond the list do not show as empty frames.
                if (currDataIndex >= pUIThis.GetItemDataCount())
                {
                    this.itemObject.SetActive(false);
                }
                else
                {
                    this.itemObject.SetActive(true);
                }
                if (tpl == null)
                {
                    contentObjList[i].SetActive(false);
                }
                else
                {
                    contentObjList[i].SetActive(true);

                    this.dropItemList[i].widgetObj.SetActive(true);
                    this.dropItemList[i].ShowWithDropTemplate(tpl.dropsNormal, tpl.amountNormal);
                    Transform getTs = contentObjList[i].transform.FindChild("layer_get");
                    Transform canTs = contentObjList[i].transform.FindChild("layer_can");

                    Transform vipTs = contentObjList[i].transform.FindChild("layer_vip");

                    UILabel label_day = contentObjList[i].transform.FindChild("label_day").GetComponent<UILabel>();
                    // Day numbers are one-based, so index 0 is labelled as day 1.
                    label_day.text = string.Format(DataMngr.GetText("UILOCAL_SIGN_DAY"), index + 1);

                    SUIImageButton btn_item = contentObjList[i].GetComponent<SUIImageButton>();
                    UITexture texture = contentObjList[i].transform.FindChild("Texture").GetComponent<UITexture>();
                    // The effect texture is hidden on every tile first and turned on only for the
                    // tile that is claimable today.
                    texture.gameObject.SetActive(false);

                    // Tiles before getTimes are already claimed; with getTimes 13, indices 0 to 12
                    // show the claimed layer and cannot be clicked.
                    if (index <= pUIThis.getTimes-1)
                    {
                        btn_item.isEnabled = false;
                        btn_item.gameObject.GetComponent<BoxCollider>().enabled = false;
                        getTs.gameObject.SetActive(true);
                    }
                    else
                    {
                        getTs.gameObject.SetActive(false);
                    }
                    if (index == pUIThis.getTimes)
                    {
                        // The tile at getTimes is today's tile, but it becomes clickable only if
                        // today's reward has not been claimed yet.
                        if (Game.GetInstance().home.logicMainChar.mySignReward.checkTodayGet())
                        {
                            canTs.gameObject.SetActive(false);
                            btn_item.isEnabled = false;
                            btn_item.gameObject.GetComponent<BoxCollider>().enabled = false;
                        }
                        else
                        {
                            canTs.gameObject.SetActive(true);
                            texture.gameObject.SetActive(true);
                            btn_item.isEnabled = true;
                            btn_item.gameObject.GetComponent<BoxCollider>().enabled = true;
                            btn_item.onBtnClick = onClickSign;
                            if (null != pUIThis.mEffectBg) {
                                pUIThis.mEffectBg.Enable();
                                // Stopping before Play restarts the effect animation from the
                                // beginning on each redraw.
                                pUIThis.mEffectBg.Stop();
                                texture.mainTexture = pUIThis.mEffectBg.texture;
                                pUIThis.mEffectBg.Play();
                            }
                        }
                    }
                    else
                    {
                        canTs.gameObject.SetActive(false);
                        btn_item.isEnabled = false;
                        btn_item.gameObject.GetComponent<BoxCollider>().enabled = false;
                    }
                    // Tiles after today's are locked; here every layer and the button are switched
                    // off again.
                    if (index > pUIThis.getTimes)
                    {
                        btn_item.isEnabled = false;
                        btn_item.gameObject.GetComponent<BoxCollider>().enabled = false;
                        canTs.gameObject.SetActive(false);
                        getTs.gameObject.SetActive(false);
                    }
                    if (tpl.dropsVip != null)
                    {
                        vipTs.gameObject.SetActive(true);
                        UILabel label_vipLevel = vipTs.FindChild("label_vip").GetComponent<UILabel>();
                        // The VIP layer shows "V" followed by the template's vipLevel.
                        label_vipLevel.text = string.Format("V{0}", pUIThis.getItemTemplate(index).vipLevel);
                    }
                    else
                    {
                        vipTs.gameObject.SetActive(false);
                    }
                    count++;
                }
            }
            // The line covers only the visible tiles; for example, with 31 rewards, the last row
            // holds one tile, so the width is 180.
            sprite_line.width = count * itemWidth;
        }

        void onClickSign(GameObject o)
        {
            // The waiting overlay stays up until OnSignReply hides it.
            SUIWaiting.GetInstance().ShowSelf();
            UILogic.GetInstance().SignRewardTake();
        }
    }

}
