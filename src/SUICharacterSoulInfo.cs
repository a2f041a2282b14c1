/*
 * Drives a detail panel for one hero soul. The constructor caches child widgets under the given
 * content object by fixed paths and wires both buttons. ShowWithInfo stores a soul and calls
 * OnShow, which calls UpdateData. UpdateData swaps the stored soul for the player's matching entry
 * and shows either the recruit layer, with a count-over-needed label, or the star layer. The gacha
 * button sends a recruit request for the stored soul's prototypeID, and the drop button opens
 * SUIDropsGuideDialog with its template.
 */
using UnityEngine;

public class SUICharacterSoulInfo
{
    //界面资源显示
    private GameObject mContentObj;

    private UILabel labelName;
    private UILabel labelNum;
    private UISprite spIcon;
    private UISprite spFrame;
    private GameObject layerGacha;
    private UILabel labelGachaNum;
    private UILabel labelGachaDesc;
    private GameObject enableGachaFlag;
    private SUIImageButton btnGacha;
    private SUIImageButton btnDrop;
    private GameObject layerStar;
    private UILabel labelStarDesc;

    private HeroSoulInfo mSoul;

    /// <summary>
    /// Every child path looked up here must exist under the content object, because a missing one
    /// makes FindChild return null and the following .gameObject throws. Both description labels
    /// are filled once here because their text does not depend on which soul is shown.
    /// </summary>
    public SUICharacterSoulInfo(GameObject contentObj_)
    {
        mContentObj = contentObj_;
        btnGacha = mContentObj.transform.FindChild("btn_gacha").gameObject.GetComponent<SUIImageButton>();
        btnGacha.onBtnClick = OnGacha;
        enableGachaFlag = btnGacha.transform.FindChild("flag").gameObject;

        btnDrop = mContentObj.transform.FindChild("btn_drop").gameObject.GetComponent<SUIImageButton>();
        btnDrop.onBtnClick = OnDrop;

        Transform ContentTrans = mContentObj.transform.FindChild("content");
        labelName = ContentTrans.FindChild("label_name").gameObject.GetComponent<UILabel>();
        labelNum = ContentTrans.FindChild("label_num").gameObject.GetComponent<UILabel>();

        Transform HeadTrans = ContentTrans.FindChild("layer_head");
        spIcon = HeadTrans.FindChild("sp_icon").gameObject.GetComponent<UISprite>();
        spFrame = HeadTrans.FindChild("sp_frame").gameObject.GetComponent<UISprite>();

        layerStar = ContentTrans.FindChild("layer_star").gameObject;
        labelStarDesc = layerStar.transform.FindChild("label_des").gameObject.GetComponent<UILabel>();
        labelStarDesc.text = DataMngr.GetText("UITXT_CHARACTER_SOUL_TEXT2");

        layerGacha = ContentTrans.FindChild("layer_gacha").gameObject;
        labelGachaNum = ContentTrans.FindChild("layer_gacha/label_need_num").gameObject.GetComponent<UILabel>();
        labelGachaDesc = ContentTrans.FindChild("layer_gacha/label_des").gameObject.GetComponent<UILabel>();
        labelGachaDesc.text = DataMngr.GetText("UITXT_CHARACTER_SOUL_TEXT1");
    }

    /// <summary>
    /// Only the content reference is cleared, so any later OnShow, OnHide or UpdateData call
    /// throws; this must be the last call.
    /// </summary>
    public void OnFinish()
    {
        mContentObj = null;
    }

    public void ShowWithInfo(HeroSoulInfo soul_)
    {
        // In one call the panel may be activated by OnShow and then deactivated by UpdateData,
        // when the soul is null or the player owns none of it.
        mSoul = soul_;
        OnShow();
    }

    public void OnShow()
    {
        mContentObj.SetActive(true);
        UpdateData();
    }

    public void OnHide()
    {
        mContentObj.SetActive(false);
    }

    /// <summary>
    /// The panel hides itself when there is no soul, or when the player's own soul list has no
    /// entry for this prototype; otherwise it shows that entry, the current count.
    /// </summary>
    public void UpdateData()
    {
        if (mSoul == null)
        {
            mContentObj.SetActive(false);
            return;
        }

        //如果玩家没有获取过该魂碎片则隐藏该界面
        HeroSoulInfo current = Game.GetInstance().home.logicMainChar.myHeroSoul.GetHeroSoul(mSoul.template.prototypeID);
        if(current == null)
        {
            mContentObj.SetActive(false);
            return;
        }
        // Because mSoul now holds the player's own entry, the count labels show the live count,
        // and later OnGacha and OnDrop clicks act on that entry rather than the object passed to
        // ShowWithInfo.
        mSoul = current;

        SUITools.SetCharFrame(spFrame, mSoul.template.recruitChar, true);

        spIcon.spriteName = mSoul.template.recruitChar.headID;
        labelName.text = mSoul.template.recruitChar.name;
        labelNum.text = mSoul.count.ToString();

        //禁止むぎゅ的英雄不能进无限抽卡部分
        if (!mSoul.template.allowRecruit || mSoul.IsZhaoMu())
        {
            layerGacha.SetActive(false);
            btnGacha.gameObject.SetActive(false);
            layerStar.SetActive(true);
        }
        else
        {
            layerGacha.SetActive(true);
            btnGacha.gameObject.SetActive(true);
            enableGachaFlag.SetActive(mSoul.IsEnableGacha());
            layerStar.SetActive(false);
            // For example, a count of 25 against a soulNumOfRecruit of 30 reads 25/30.
            labelGachaNum.text = string.Format("{0}/{1}", mSoul.count, mSoul.template.soulNumOfRecruit);
        }
    }

    private void OnGacha(GameObject eventObj)
    {
        if (mSoul == null)
        {
            return;
        }
        SUIWaiting.GetInstance().ShowSelf();
        //发送抽卡请求
        UILogic.GetInstance().HeroSoulRecruitRequest(mSoul.template.prototypeID);
    }

    private void OnDrop(GameObject eventObj)
    {
        if (mSoul == null)
        {
            return;
        }
        SUIDropsGuideDialog.GetInstance().ShowWithSoulTemp(mSoul.template);
    }
}
