/*
 * Lets the player queue consumable hero souls into one soul guard, preview the level and exp that
 * would result, and ask the server to apply it. ShowFromStar builds an HSImproveResult for a
 * character and star position; it holds the queued souls (m_DictSoul), the preview level and exp,
 * and the max-level and character-level-limit flags. The right-hand scroll view shows the player's
 * consumable souls in rows of frameCount cells, and tapping a cell calls AddSoul, which updates
 * that result and redraws the left panel. The level-up button sends the selection; the
 * HERO_SOUL_GUARD_IMPROVE_REPLY handler, registered between show and hide, clears the selection,
 * refetches the list and plays the level-up effect. mSoulResult must be set before the window
 * shows, because OnWinShowSelf resets and reads it.
 */
using UnityEngine;
using System.Collections.Generic;

class SUICharacterSoul : SUIWinHalf
{
    GameObject contentList;
    SUIScrollView mScrollView;
    GameObject contentLvUp;
    GameObject layerStar;
    UISprite spIcon;
    UISprite spFrame;
    UITexture txUp;
    SUIImageButton btnReset;
    SUIImageButton btnLevelUp;
    UILabel labelName;
    UILabel labelCurrLv;
    UILabel labelCurrProp;
    GameObject layerMax;
    GameObject layerNext;
    UILabel labelNextLv;
    UILabel labelNextProp;
    UIProgressBar barExp;
    UILabel labelBarLv;
    UILabel labelExpDes;
    List<HeroSoulInfo> mSoulList;
    HSImproveResult mSoulResult;
    SUIRenderEffect mEffectObject;
    /// <summary>
    /// Number of soul cells in one scroll row. It is used both to turn the soul count into a row
    /// count and to map a row index to its first soul index (row × frameCount).
    /// </summary>
    public int frameCount = 3;// number of item in one grid;

    /// <summary>
    /// Z angle the star frame is tweening toward. It steps by eulerAdd every eulerTime seconds and
    /// wraps at 360, giving 120, 240, 0, 120 and so on.
    /// </summary>
    float eulerCurr;
    float eulerAdd = 120.0f;
    float eulerTime = 2.0f;

    //-----------------public------------------------
    public void ShowFromStar(LogicChar char_, int starPos_)
    {
        // A new result object replaces any earlier one, so each opening starts from the given
        // character and star position.
        mSoulResult = new HSImproveResult(char_, starPos_);
        ShowWithDefaultContent();
    }
    public int GetItemDataCount()
    {
        return mSoulList.Count;
    }

    public HeroSoulInfo GetItemData(int index)
    {
        // Indices past the end or below zero give null, and MyFrame.SetInfo hides a cell that gets
        // null. With 7 souls and 3 per row, row 2 asks for 6, 7 and 8, so two of its cells are
        // hidden.
        if (mSoulList.Count - 1 < index || index < 0)
        {
            return null;
        }
        return mSoulList[index];

    }


    public int GetItemNum(HeroSoulInfo hSoul_)
    {
        if (hSoul_ == null)
        {
            return 0;
        }
        // The shown count is the owned count minus the amount already queued for the same
        // prototype. For example, 5 owned with 2 queued shows 3, and at 0 the cell is greyed.
        int r = hSoul_.count;
        if (mSoulResult.m_DictSoul.ContainsKey(hSoul_.template.prototypeID))
        {
            var s = mSoulResult.m_DictSoul[hSoul_.template.prototypeID];
            r -= s.count;
        }

        return r;
    }

    public bool AddSoul(HeroSoulInfo hSoul_)
    {

         // Adding is refused at the preview max level, and also when the character's level caps
         // the preview. In that case the tip shows the character level needed for the current
         // preview level.
         if (mSoulResult.m_isLevelMax)
        {
            SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_STAR_LVUP_MAX_TIPS"));
            return false;
        }
        if (mSoulResult.m_isCharLevelLimited)
        {
            int charLimitLevel = DataMngr.GetSoulGuardLevelUpCharLevelLimit(mSoulResult.m_previewLevel);
            string strTips = string.Format(DataMngr.GetText("UITXT_STAR_LVUP_CHAR_LIMIT_TIPS"), charLimitLevel);
         
            SUITips.GetInstance().ShowWithMsg(strTips);

            return false;
        }

        // One soul of this prototype is queued into the preview. The left panel is redrawn here,
        // while the calling cell refreshes its own count only when true is returned.
        mSoulResult.AddSoul(hSoul_.template.prototypeID);
        UpdateLeftInfo();
        
        return true;
    }

    //-----------------protected---------------------
    protected override bool OnWinInit(GameObject parent)
    {
        if (!CreateByRes("UI/widgets/ui_character/character_soul/ui_character_soul", parent))
        {
            return false;
        }
        if (null == wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_character_soul]");
            return false;
        }

        // Reached only when the prefab was created; the component lookups below depend on the
        // prefab's child names.
        InitComponents();
        return true;
    }
    protected override void OnWinFinish()
    {
        // Releases the scroll rows and then removes the render-texture effect from its manager, so
        // a later init can register a new one.
        mScrollView.OnFinish();

        if (mEffectObject != null)
        {
            SUIRenderTextureMngr.GetInstance().RemoveUnit(mEffectObject);
            mEffectObject = null;
        }
    }
    protected override bool OnWinRefresh()
    {
        mScrollView.OnRefresh();
        return true;
    }
    protected override void OnWinShowSelf()
    {
        // Every show starts with an empty selection, a fresh soul list scrolled to the first row,
        // the effect texture hidden and the frame rotation restarted.
        mSoulResult.ResetSoul();
        UpdateLeftInfo();
        UpdateRightList(true);

        RegisterMsg(UIMsgEnum.HERO_SOUL_GUARD_IMPROVE_REPLY, OnStarLvUpReply);

        txUp.gameObject.SetActive(false);
        PlayAnimation();
    }
    protected override void OnWinHideSelf()
    {
        // The result is dropped on hide, so ShowFromStar has to run again before the next show.
        mSoulResult = null;
        UnregisterMsg(UIMsgEnum.HERO_SOUL_GUARD_IMPROVE_REPLY, OnStarLvUpReply);

        // Stops and hides any level-up effect that is still playing.
        EffectUpEnd();
    }
    protected override void OnWinBaseShowEnd()
    {

    }

    //---------------------private-------------------
    void InitComponents()
    {
        var root = wgInstance.GetComponent<Transform>();
        Transform parent = null;
        parent = root.FindChild("content_right");
        contentList = parent.FindChild("content_list").gameObject;
        AddRightContent(contentList);
        SetRightDefaultContent(contentList);

        // parent is moved to content_list so that the scroll_view and grid paths below resolve
        // beneath it.
        parent = parent.FindChild("content_list");
        var widget = parent.FindChild("scroll_view").gameObject.GetComponent<UIScrollView>();
        var grid = parent.FindChild("scroll_view/grid").gameObject.GetComponent<UIGrid>();
        mScrollView = new SUIScrollView(widget, grid);
        // One MyScrollItem is built for each row object the scroll view asks for. The index here
        // only names the object; the data row an item shows comes from its currIndex in
        // UpdateItemData.
        int count = mScrollView.GetItemCount();
        for (int index = 0; index < count; index++)
        {
            MyScrollItem item = new MyScrollItem(this, grid.gameObject, index);
            mScrollView.AddItem(item);
        }

        // The left panel is looked up from root again, because parent still points into
        // content_right.
        parent = root.FindChild("content_left");
        contentLvUp = parent.FindChild("content_lvup").gameObject;
        AddLeftContent(contentLvUp);
        SetLeftDefaultContent(contentLvUp);

        parent = root.FindChild("content_left/content_lvup");
        btnLevelUp = parent.FindChild("btn_lvUp").gameObject.GetComponent<SUIImageButton>();
        btnLevelUp.onBtnClick = OnLevelUp;
        btnReset = parent.FindChild("btn_reset").gameObject.GetComponent<SUIImageButton>();
        btnReset.onBtnClick = OnReset;


        parent = parent.transform.FindChild("content");
        labelName = parent.FindChild("label_name").gameObject.GetComponent<UILabel>();
        layerMax = parent.FindChild("label_max").gameObject;
        layerStar = parent.FindChild("layer_star").gameObject;
        spIcon = parent.FindChild("sp_icon").gameObject.GetComponent<UISprite>();
        spFrame = parent.FindChild("sp_icon_frame").gameObject.GetComponent<UISprite>();
        txUp = parent.FindChild("tx_up").gameObject.GetComponent<UITexture>();
        labelCurrLv = parent.FindChild("layer_current/label_lv").gameObject.GetComponent<UILabel>();
        labelCurrProp = parent.FindChild("layer_current/label_prop").gameObject.GetComponent<UILabel>();
        layerNext = parent.FindChild("layer_next").gameObject;
        labelNextLv = parent.FindChild("layer_next/label_lv").gameObject.GetComponent<UILabel>();
        labelNextProp = parent.FindChild("layer_next/label_prop").gameObject.GetComponent<UILabel>();
        labelBarLv = parent.FindChild("layer_exp/label_level").gameObject.GetComponent<UILabel>();
        labelExpDes = parent.FindChild("layer_exp/label_exp_des").gameObject.GetComponent<UILabel>();
        labelExpDes.text = DataMngr.GetText("TEXT_STAR_2");
        barExp = parent.FindChild("layer_exp/bar_exp").gameObject.GetComponent<UIProgressBar>();

        // The effect is registered once per init and removed in OnWinFinish. Callback 1 runs
        // EffectUpEnd, which hides txUp and disables the effect.
        mEffectObject = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("ui_star_lv_up");
        mEffectObject.SetCallback(1, EffectUpEnd);
    }
    void UpdateLeftInfo()
    {
        // The name and icon use the guard's saved level, while the level labels below use the
        // preview level.
        spIcon.spriteName = mSoulResult.m_GuardInfo.SGTemplate.icon;
        spFrame.spriteName = string.Format("star_frame_{0}", mSoulResult.m_GuardInfo.SGTemplate.quality);
        string levelText = SUITools.GetLevelString(mSoulResult.m_GuardInfo.Level);
        labelName.text = string.Format("{0} {1}", mSoulResult.m_GuardInfo.SGTemplate.name, levelText);

        // Stars 1 to 5 are shown up to the template quality, so quality 3 turns on star1 to star3.
        for (int i = 1; i <= 5; i++)
        {
            NGUITools.SetActive(layerStar.transform.FindChild(string.Format("star{0}", i)).gameObject, i <= mSoulResult.m_GuardInfo.SGTemplate.quality);
        }

        levelText = SUITools.GetLevelString(mSoulResult.m_previewLevel);
        labelCurrLv.text = levelText;
        labelBarLv.text = levelText;
        labelCurrProp.text = string.Format("{0}+{1}", mSoulResult.m_GuardInfo.SGTemplate.effactText, mSoulResult.m_GuardInfo.PreviewAttrValue(mSoulResult.m_previewLevel));
        layerMax.SetActive(mSoulResult.m_isLevelMax);
        layerNext.SetActive(!mSoulResult.m_isLevelMax);
        // The next-level line is filled only below the max, because its layer is hidden at the
        // max.
        if (!mSoulResult.m_isLevelMax)
        {
            labelNextLv.text = SUITools.GetLevelString(mSoulResult.m_previewLevel + 1);
            labelNextProp.text = string.Format("{0}+{1}", mSoulResult.m_GuardInfo.SGTemplate.effactText, mSoulResult.m_GuardInfo.PreviewAttrValue(mSoulResult.m_previewLevel + 1));
        }

        // The bar is preview exp divided by the exp limit for the preview level and quality,
        // capped at 1. For example, 150 of 100 shows as full.
        float exp = (float)mSoulResult.m_previewExp;
        float maxExp = (float)DataMngr.GetSoulGuardExpLimit(mSoulResult.m_previewLevel, mSoulResult.m_GuardInfo.SGTemplate.quality);
        float rate = exp / maxExp;
        barExp.value = rate > 1.0f ? 1.0f : rate;

        // Reset and level-up are only clickable while at least one soul is queued.
        var bAnyCanUse = 0 != mSoulResult.m_DictSoul.Count;
        if (btnReset.gameObject.activeSelf != !mSoulResult.m_isLevelMax)
        {
            btnReset.gameObject.SetActive(!mSoulResult.m_isLevelMax || bAnyCanUse);
        }
        if (btnLevelUp.gameObject.activeSelf != !mSoulResult.m_isLevelMax)
        {
            btnLevelUp.gameObject.SetActive(!mSoulResult.m_isLevelMax || bAnyCanUse);
        }

        // When the character level caps the guard, the exp description is replaced by the limit
        // tip. Otherwise the default text is restored, because this method runs again after every
        // change.
        if (mSoulResult.m_isCharLevelLimited)
        {
            int charLimitLevel = DataMngr.GetSoulGuardLevelUpCharLevelLimit(mSoulResult.m_previewLevel);
            labelExpDes.text = string.Format(DataMngr.GetText("UITXT_STAR_LVUP_CHAR_LIMIT_TIPS"), charLimitLevel);
        }
        else
        {
            labelExpDes.text = DataMngr.GetText("TEXT_STAR_2");
        }

        btnReset.isEnabled = bAnyCanUse;
        btnLevelUp.isEnabled = bAnyCanUse;
    }
    void UpdateRightList(bool isOnShow)
    {
        // The old list is dropped and a new one is fetched through the out parameter, so counts
        // reflect the souls consumed after a reply.
        if (mSoulList != null)
        {
            mSoulList.Clear();
            mSoulList = null;
        }
        Game.GetInstance().home.logicMainChar.myHeroSoul.GetConsumeSoulList(out mSoulList);
        // Rows are ceil(count / frameCount): 7 souls with 3 per row gives 3 rows, and 0 souls
        // gives 0.
        int pageMax = Mathf.CeilToInt(mSoulList.Count / (float)frameCount);
        int index = -1; // don't change
        // Only a show jumps to row 0; a reset or a server reply passes -1 so the player's scroll
        // position is kept.
        if (isOnShow)
        {
            index = 0;
        }
        mScrollView.ShowToIndex(index, pageMax);

    }

    public void PlayLevelUp()
    {
        if (mEffectObject != null)
        {
            // Enable and Stop come before Play, so a repeated level-up restarts the effect from
            // its beginning. txUp shows the effect's render texture while it plays.
            mEffectObject.Enable();
            mEffectObject.Stop();
            txUp.gameObject.SetActive(true);
            txUp.mainTexture = mEffectObject.texture;
            mEffectObject.Play();
        }

    }

    void PlayAnimation()
    {
        // The frame is snapped to 0 and tweened to 120 degrees linearly over eulerTime seconds.
        eulerCurr = eulerAdd;
        spFrame.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        Quaternion quaternion = Quaternion.Euler(new Vector3(0, 0, eulerCurr));
        TweenRotation f = TweenRotation.Begin(spFrame.gameObject, eulerTime, quaternion);
        f.method = UITweener.Method.Linear;
        f.style = UITweener.Style.Once;
        f.onFinished.Clear();
        // onFinished is cleared before FrameEnd is added as a one-shot, so only FrameEnd runs.
        // Because each step starts the next one, the rotation keeps going.
        EventDelegate.Add(f.onFinished, FrameEnd, true);
    }
    void EffectUpEnd()
    {
        txUp.gameObject.SetActive(false);
        if (mEffectObject != null)
        {
            mEffectObject.Disable();
        }
    }

    void FrameEnd()
    {
        eulerCurr += eulerAdd;
        // 240 + 120 = 360 wraps to 0, which keeps the angle from growing without bound.
        eulerCurr %= 360;
        Quaternion quaternion = Quaternion.Euler(new Vector3(0, 0, eulerCurr));

        TweenRotation f = TweenRotation.Begin(spFrame.gameObject, eulerTime, quaternion);
        f.method = UITweener.Method.Linear;
        f.style = UITweener.Style.Once;
        f.onFinished.Clear();
        EventDelegate.Add(f.onFinished, FrameEnd, true);
    }
    //-----------------event-------------------------
    void OnReset(GameObject obj)
    {
        // With nothing queued, reset does nothing. Otherwise it clears the queue and redraws both
        // sides without scrolling.
        if (mSoulResult.m_DictSoul.Count == 0)
        {
            return;
        }

        mSoulResult.ResetSoul();

        UpdateLeftInfo();
        UpdateRightList(false);
    }
    void OnLevelUp(GameObject obj)
    {
        if (mSoulResult.m_DictSoul.Count == 0)
        {
            return;
        }

        // Confirmation is asked only if some queued soul's recruit character has more than 2
        // stars; otherwise the level-up is sent at once.
        var canCover = false;
        foreach (var item in mSoulResult.m_DictSoul)
        {
            if (2 < item.Value.template.recruitChar.star)
            {
                canCover = true;
                break;
            }
        }

        if (!canCover)
        {
            OnDoLevelUp();
            return;
        }

        string desc = DataMngr.GetText("UITXT_TIPS_LIANHUN_QUEREN");
        // The message box runs OnDoLevelUp when the player confirms.
        SUIMessagebox.GetInstance().ShowWithAction(OnDoLevelUp, desc, null, null);
    }

 

    void OnDoLevelUp()
    {
        // Checked again because this method is also reached later through the confirmation box.
        if (mSoulResult.m_DictSoul.Count == 0)
        {
            return;
        }

        // The waiting overlay stays up until OnStarLvUpReply hides it.
        SUIWaiting.GetInstance().ShowSelf();
        mSoulResult.SendMsgToServer();
    }

    void OnStarLvUpReply(object param, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();
        SUISound.PlaySound("ui/ui_effect_bianshen");

        // After the reply, the queue is cleared and the list is refetched, so both panels show the
        // new saved state.
        mSoulResult.ResetSoul();
        UpdateLeftInfo();
        UpdateRightList(false);

        PlayLevelUp();
    }

    /// <summary>
    /// One scroll row made from the row prefab. It holds frameCount cells found as ui_frame_0 to
    /// ui_frame_(frameCount-1).
    /// </summary>
    class MyScrollItem : SUIScrollItem
    {
        SUICharacterSoul pUIThis;
        List<MyFrame> frameList;
        public MyScrollItem(SUICharacterSoul pThis_, GameObject parent, int index)
        {
            pUIThis = pThis_;
            frameList = new List<MyFrame>();
            itemObject = CreateChildByRes("UI/widgets/ui_character/character_soul/ui_character_soul_Item", parent);
            itemObject.name = string.Format("ui_item_{0}", index);
            var root = itemObject.transform;

            for (int i = 0; i < pUIThis.frameCount; i++)
            {
                var item = string.Format("ui_frame_{0}", i);
                var frameObj = root.FindChild(item).gameObject;
                var st = new MyFrame(frameObj, pUIThis);
                frameList.Add(st);
            }

        }

        public override void Finish()
        {
            // Each cell object is destroyed before the row object itself.
            for (int i = 0; i < frameList.Count; i++)
            {
                var st = frameList[i];
                st.Finish();
                st = null;
            }
            frameList = null;
            Object.Destroy(itemObject);
            itemObject = null;
        }

        public override void UpdateItemData()
        {
            // The first soul index for this row is currIndex × frameCount, so row 2 with 3 per row
            // starts at 6. Rows at or beyond the soul count are hidden.
            int startIndex = currIndex * pUIThis.frameCount;

            if (startIndex >= pUIThis.GetItemDataCount())
            {
                itemObject.SetActive(false);
                return;
            }

            itemObject.SetActive(true);

            for (int i = 0; i < pUIThis.frameCount; i++)
            {
                frameList[i].SetInfo(pUIThis.GetItemData(startIndex + i));
            }

        }
    }

    /// <summary>
    /// One soul cell. Both a click and a held press call OnUse, so holding the button keeps queuing
    /// souls.
    /// </summary>
    class MyFrame
    {
        SUICharacterSoul pUIThis;
        GameObject MyFrameObj;
        UISprite spIcon;
        UISprite spIconFrame;
        UILabel labelName;
        UILabel labelNum;
        SUIImageButton btnUse;
        HeroSoulInfo mSoul;

        public MyFrame(GameObject frameObj_, SUICharacterSoul pThis_)
        {
            MyFrameObj = frameObj_;
            pUIThis = pThis_;
            var root = MyFrameObj.transform;
            spIcon = root.FindChild("sp_icon").gameObject.GetComponent<UISprite>();
            spIconFrame = root.FindChild("sp_frame").gameObject.GetComponent<UISprite>();
            labelName = root.FindChild("label_name").gameObject.GetComponent<UILabel>();
            labelNum = root.FindChild("label_num").gameObject.GetComponent<UILabel>();
            btnUse = MyFrameObj.GetComponent<SUIImageButton>();
            btnUse.onBtnClick = OnUse;
            btnUse.onKeepPress = OnUse;
        }

        public GameObject GetFrameObject()
        {
            return MyFrameObj;
        }

        public void Finish()
        {
            Object.Destroy(MyFrameObj);
        }

        public void SetInfo(HeroSoulInfo soul_)
        {
            if (soul_ == null)
            {
                mSoul = null;
                MyFrameObj.SetActive(false);
                return;
            }

            MyFrameObj.SetActive(true);

            // The icon, frame and name are redrawn only when the prototype changes, but the count
            // is refreshed on every call.
            if(mSoul == null || mSoul.template.prototypeID != soul_.template.prototypeID)
            {
                SUITools.SetCharFrame(spIconFrame, soul_.template.recruitChar, true);
                spIcon.spriteName = soul_.template.recruitChar.headID;
                labelName.text = soul_.template.recruitChar.name;
            }

            mSoul = soul_;
            SetSoulNum();
        }

        void SetSoulNum()
        {
            if (mSoul == null)
            {
                return;
            }
            var num = pUIThis.GetItemNum(mSoul);
            labelNum.text = num.ToString();
            // A count of 0 greys the cell and disables its button.
            var bCan = 0 < num;
            SUITools.SetToGray(MyFrameObj, !bCan);
            btnUse.isEnabled = bCan;
        }

        void OnUse(GameObject eventObj)
        {
            // The count is refreshed only when the soul was accepted, because a refused add leaves
            // it unchanged.
            if (pUIThis.AddSoul(mSoul))
            {
                SetSoulNum();
            }

        }
    }


}
