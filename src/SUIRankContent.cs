/*
 * Shows the arena ranking as a scroll list. The constructor creates a fixed set of row widgets
 * sized by the scroll view, and each row asks the owner for the brief at its current index.
 * Showing the panel requests ranking page 1; once the reply is stored, UpdateRankItem takes its
 * briefs and lays out the list again. OnRefresh redraws the rows only while the panel is active.
 * Rows with no data hide themselves, and a row's formation button requests that player's detail
 * view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PVP内层界面--排行
/// </summary>
public class SUIRankContent : IPvpContent
{
    GameObject mContentObj;
    SUIScrollView mScrollView;

    PvpContentType _contentType;

    List<Elvaro.Proto.ArenaViewRankListReply.Brief> briefItemList;

    public SUIRankContent(GameObject _contentObj, PvpContentType _type)
    {
        Type = _type;
        mContentObj = _contentObj;
        UIScrollView uisv = mContentObj.transform.FindChild("scroll_view").gameObject.GetComponent<UIScrollView>();
        UIGrid uiGrid = mContentObj.transform.FindChild("scroll_view/grid").gameObject.GetComponent<UIGrid>();
        mScrollView = new SUIScrollView(uisv, uiGrid);
        int scrollItemCount = mScrollView.GetItemCount();
        // Creates as many rows as the scroll view reports, regardless of how many briefs arrive
        // later.
        for (int i = 0; i < scrollItemCount; i++)
        {
            MyScrollItem msi = new MyScrollItem(this, uiGrid.gameObject, i);
            mScrollView.AddItem(msi);
        }
    }


    LogicMainChar mainChar
    {
        get
        {
            return Game.GetInstance().home.logicMainChar;
        }
    }


    public PvpContentType Type
    {
        get
        {
            return _contentType;
        }
        set
        {
            _contentType = value;
        }
    }


    public void OnShow()
    {
        // The ranking always opens at page 1 when the panel is shown.
        int rankListPageNum = 1;
        UILogic.GetInstance().ViewArenaRankListPage(rankListPageNum);
        mContentObj.SetActive(true);
    }


    public void OnHide()
    {
        mContentObj.SetActive(false);
    }


    public void OnRefresh()
    {
        // Skips the redraw while the panel is hidden.
        if (mContentObj.activeSelf)
        {
            mScrollView.OnRefresh();
        }
    }


    /// <summary>
    /// Returns null outside 0..Count-1, e.g. index 10 with 10 briefs; rows treat null as an empty
    /// slot and hide.
    /// </summary>
    public Elvaro.Proto.ArenaViewRankListReply.Brief GetItemData(int index)
    {
        if (briefItemList.Count - 1 < index || index < 0)
        {
            return null;
        }
        return briefItemList[index];
    }


    public int GetItemDataCount()
    {
        return briefItemList.Count;
    }

    public void UpdateRankItem()
    {
        Elvaro.Proto.ArenaViewRankListReply reply = mainChar.myArena.rankListReply;
        briefItemList = reply.briefs;
        mScrollView.ShowToIndex(-1, briefItemList.Count);
    }


    class MyScrollItem : SUIScrollItem
    {
        SUIRankContent pUIThis;

        Elvaro.Proto.ArenaViewRankListReply.Brief itemData;

        UISprite spRankIcon;
        UILabel labelRank;
        UILabel labelName;
        UILabel labelVip;
        UILabel labelGrade;
        UIProgressBar sliderGrade;
        SUIImageButton btnFormation;
        

        /// <summary>
        /// Each row loads its own widget under the grid and is named with its slot index, e.g.
        /// ui_rank_list_item_0.
        /// </summary>
        public MyScrollItem(SUIRankContent pThis_, GameObject parent, int index)
        {
            pUIThis = pThis_;
            itemObject = SUIWidget.CreateChildByRes("UI/widgets/ui_pvp/ui_rank_list_item", parent);
            itemObject.name = string.Format("ui_rank_list_item_{0}",index);
            InitComponents(itemObject.transform);
        }
    
        /// <summary>
        /// Destroys the row's widget, so the row cannot be shown again after Finish.
        /// </summary>
        public override void Finish()
        {
            itemData = null;
            GameObject.Destroy(itemObject);
            itemObject = null;
            return;
        }
    
        public override void UpdateItemData()
        {
            SetInfo(pUIThis.GetItemData(currIndex));
        }
    
        void InitComponents(Transform trans)
        {
            labelRank = trans.FindChild("label_rank").GetComponent<UILabel>();
            spRankIcon = trans.FindChild("sp_rank_icon").GetComponent<UISprite>();
            labelName = trans.FindChild("label_name").GetComponent<UILabel>();
            labelVip = trans.FindChild("label_vip").GetComponent<UILabel>();
            labelGrade = trans.FindChild("label_grade").GetComponent<UILabel>();
            sliderGrade = trans.FindChild("slider_grade").GetComponent<UIProgressBar>();
            btnFormation = trans.FindChild("btn_formation").GetComponent<SUIImageButton>();
            labelRank.gameObject.SetActive(false);
            spRankIcon.gameObject.SetActive(false);
            btnFormation.onBtnClick = ClickBtnFormation;
        }
    
        void SetInfo(Elvaro.Proto.ArenaViewRankListReply.Brief _itemData)
        {
            // A null brief clears the stored player and hides the row.
            if (_itemData == null)
            {
                itemData = _itemData;
                itemObject.SetActive(false);
                return;
            }
            itemObject.SetActive(true);
            // Ranks 1 to 3 use an sp_num_ sprite, e.g. rank 2 gives sp_num_2; rank 5 shows the
            // label text 5. instead.
            if (_itemData.rank > 3)//3名之后的排名
            {
                NGUITools.SetActive(labelRank.gameObject, true);
                NGUITools.SetActive(spRankIcon.gameObject, false);
                labelRank.text = string.Format("{0}.", _itemData.rank);
            }
            else
            {
                NGUITools.SetActive(labelRank.gameObject, false);
                NGUITools.SetActive(spRankIcon.gameObject, true);
                spRankIcon.spriteName = string.Format("sp_num_{0}", _itemData.rank);
            }
            SUITools.SetVipLevel(labelVip, _itemData.vipLev);
            ArenaLevelTable.Template alT = DataMngr.GetArenaLevelTemplete(_itemData.arenaLev);
            if (alT != null)
            {
                SUITools.SetPVPLevel(labelGrade, alT.level);
            }
            // Progress within the level compares the brief's own score and next-level score
            // against the table's level score, e.g. 150 with 100 and 300 gives 0.25. The float
            // casts stop the division from truncating to 0.
            if (_itemData.nextLevScore == 0 || alT == null)
            {
                sliderGrade.value = 0;
            }
            else
            {
                // alT is known to be non-null here.
                sliderGrade.value = (float)(_itemData.currScore - alT.score) / (float)(_itemData.nextLevScore - alT.score);
            }

            // The name label is rewritten only when the row now shows a different player, compared
            // by mcID.
            if (itemData != null && itemData.mcID == _itemData.mcID)
            {
                itemData = _itemData;
                return;
            }
            else
            {
                itemData = _itemData;
                labelName.text = itemData.playerName;
            }
        }


        /// <summary>
        /// Requests the detail of the row's current player by mcID, behind the waiting overlay.
        /// </summary>
        void ClickBtnFormation(GameObject _obj)
        {
            SUIWaiting.GetInstance().ShowSelf();
            UILogic.GetInstance().ViewArenaRankDetailsList(itemData.mcID);
        }
    }
}
