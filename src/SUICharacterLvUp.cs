/*
 * Drives a character level-up panel. The constructor binds the head, exp bar and one consume frame
 * for each of the first three LogicDef.EXP_ITEM_INDEX entries, and creates two render-texture
 * effects whose end callbacks hide them again. OnShow and UpdateData refresh the level, icon, exp
 * text, bar and each frame's owned count, and PlayLevelUp and PlayUse are the public triggers for
 * the two effects. Using one item or all items sends a UILogic request with the current
 * character's instanceID and shows the waiting overlay; frames reach that character through
 * GetChar on the owning panel.
 */
using System.Collections.Generic;

using UnityEngine;

class SUICharacterLvUp : Observer
{
    private GameObject mContentObj;

    private SUIImageButton btnUseAll;

    private UILabel labelLevel;
    private UISprite spIcon;
    private UISprite spFrame;
    
    private UILabel labelExp;
    private UIProgressBar barExp;

    private UITexture txUp;
    private UITexture txUse;

    private LogicChar mChar;
    private List<MyFrame> mConsumeFrameList;
    /// <summary>
    /// Must not exceed the length of LogicDef.EXP_ITEM_INDEX, which the constructor indexes with
    /// the same counter.
    /// </summary>
    private int maxFrameCount = 3;

    SUIRenderEffect mEffectObject;
    SUIRenderEffect mEffectUseObject;

    /// <summary>
    /// Prototype IDs of the consumable items, in frame order; sent as a batch by OnUseAll.
    /// </summary>
    private List<int> itemList;

    public SUICharacterLvUp(GameObject contentObj_)
    {
        mContentObj = contentObj_;
        //初始化取得各控件GameObject的对像和控件类型
        Transform contentTrans = mContentObj.transform.FindChild("content");

        btnUseAll = contentTrans.FindChild("btn_useExp").gameObject.GetComponent<SUIImageButton>();
        btnUseAll.onBtnClick = OnUseAll;

        Transform head = contentTrans.FindChild("layer_head");
        labelLevel = head.FindChild("label_lv").gameObject.GetComponent<UILabel>();
        spIcon = head.FindChild("sp_icon").gameObject.GetComponent<UISprite>();
        spFrame = head.FindChild("sp_frame").gameObject.GetComponent<UISprite>();

        barExp = contentTrans.FindChild("bar_exp").gameObject.GetComponent<UIProgressBar>();
        labelExp = contentTrans.FindChild("bar_exp/label_exp").gameObject.GetComponent<UILabel>();

        txUp = contentTrans.FindChild("tx_up").gameObject.GetComponent<UITexture>();
        txUse = contentTrans.FindChild("tx_use").gameObject.GetComponent<UITexture>();

        Transform layerItem = contentTrans.FindChild("layer_item");


        mConsumeFrameList = new List<MyFrame>();

        itemList = new List<int>();

        for (int i = 0; i < maxFrameCount; ++i)
        {
            GameObject frame = layerItem.FindChild("item_frame_" + i).gameObject;
            MyFrame newFrame = new MyFrame(frame, LogicDef.EXP_ITEM_INDEX[i], this);
            mConsumeFrameList.Add(newFrame);

            ItemTable.Template itemTemp = DataMngr.GetItemTemplate(LogicDef.EXP_ITEM_INDEX[i]);
            itemList.Add(itemTemp.prototypeID);
        }

        // Each effect hides its own texture and disables itself when its RenderLevel1End callback
        // fires.
        mEffectObject = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("ui_active_frame_0");
        mEffectObject.SetCallback(SUIRenderEffect.CallBackTime.RenderLevel1End, EffectUpEnd);
        mEffectUseObject = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("zhuang_bei_qiang_hua_ui");
        mEffectUseObject.SetCallback(SUIRenderEffect.CallBackTime.RenderLevel1End, EffectUseEnd);
    }


    public void OnFinish()
    {
        mContentObj = null;
        itemList.Clear();
        itemList = null;
        mConsumeFrameList.Clear();
        mConsumeFrameList = null;

        if (null != mEffectObject)
        {
            SUIRenderTextureMngr.GetInstance().RemoveUnit(mEffectObject);
            mEffectObject = null;
        }

        if (null != mEffectUseObject)
        {	
            SUIRenderTextureMngr.GetInstance().RemoveUnit(mEffectUseObject);
            mEffectUseObject = null;
        }
    }

    public void OnShow(LogicChar char_)
    {
        // Data is refreshed first, then both effect textures are hidden and disabled so a reopened
        // panel shows no leftover animation.
        UpdateData(char_);

        txUp.gameObject.SetActive(false);
        if (mEffectObject != null)
        {
            mEffectObject.Disable();
        }

        txUse.gameObject.SetActive(false);
        if (mEffectUseObject != null)
        {
            mEffectUseObject.Disable();	
        }
    }

    public void UpdateData(LogicChar char_)
    {
        mChar = char_;

        labelLevel.text = char_.level.ToString();
        spIcon.spriteName = char_.charTemplate.headID;
        SUITools.SetCharFrame(spFrame, char_.charTemplate, false);

        labelExp.text = string.Format("{0}/{1}", mChar.exp, mChar.levelUpExp);
        // The float casts avoid integer division: exp 300 of 1200 gives 0.25 instead of 0.
        barExp.value = (float)mChar.exp / (float)mChar.levelUpExp;

        for (int i = 0; i < mConsumeFrameList.Count; ++i)
        {
            mConsumeFrameList[i].UpdateCount();
        }
    }

    public void PlayLevelUp()
    {
        if (mEffectObject != null)
        {
            mEffectObject.Enable();
            // Stop before Play restarts the effect from the beginning even if it is still running;
            // the texture is bound before playback starts.
            mEffectObject.Stop();
            txUp.gameObject.SetActive(true);
            txUp.mainTexture = mEffectObject.texture;
            mEffectObject.Play();

            SUISound.PlaySound("ui/ui_effect_levelup");
        }
    }

    public void PlayUse()
    {
        if (mEffectUseObject != null)
        {
            mEffectUseObject.Enable();
            mEffectUseObject.Stop();
            txUse.gameObject.SetActive(true);
            txUse.mainTexture = mEffectUseObject.texture;
            mEffectUseObject.Play();

            SUISound.PlaySound("ui/ui_effect_drug");	
        }
    }


    private void EffectUpEnd()
    {
        txUp.gameObject.SetActive(false);
        if (mEffectObject != null)
        {
            mEffectObject.Disable();
        }
    }

    private void EffectUseEnd()
    {
        txUse.gameObject.SetActive(false);
        if (mEffectUseObject != null)
        {
            mEffectUseObject.Disable();
        }
    }

    private void OnUseAll(GameObject obj)
    {
        SUIWaiting.GetInstance().ShowSelf();
        UILogic.GetInstance().ItemExpUseAll(itemList, mChar.instanceID);
    }


    public LogicChar GetChar()
    {
        return mChar;
    }

    private class MyFrame
    {
        private GameObject MyFrameObj;

        private SUICharacterLvUp pUIThis;

        private UISprite spIcon;
        private UISprite spIconFrame;
        private UILabel labelNum;

        private GameObject btnTips;
        private GameObject spAdd;

        private SUIImageButton btnUse;
        private ItemTable.Template itemTemplate;

        /// <summary>
        /// Duration in seconds of one fade of the add flag.
        /// </summary>
        private float mAddShineTime = 0.6f;


        public MyFrame(GameObject frameObj_, string itemIndex_, SUICharacterLvUp pThis_)
        {
            pUIThis = pThis_;

            MyFrameObj = frameObj_;
            itemTemplate = DataMngr.GetItemTemplate(itemIndex_);

            Transform trans = MyFrameObj.transform;

            spIcon = trans.FindChild("sp_icon").gameObject.GetComponent<UISprite>();
            spIconFrame = trans.FindChild("sp_frame").gameObject.GetComponent<UISprite>();
            labelNum = trans.FindChild("label_num").gameObject.GetComponent<UILabel>();
            spAdd = trans.FindChild("sp_flag_add").gameObject;

            spIcon.spriteName = itemTemplate.iconName;
            spIconFrame.spriteName = string.Format("frame_{0}", itemTemplate.quality);

            btnTips = trans.FindChild("btn_tips").gameObject;
            SUIImageButton tipsBtn = btnTips.GetComponent<SUIImageButton>();
            tipsBtn.onBtnClick = OnDropGuide;

            btnUse = trans.FindChild("sp_icon").gameObject.GetComponent<SUIImageButton>();
            btnUse.onBtnClick = OnUse;
        }


        public GameObject GetFrameObject()
        {
            return MyFrameObj;
        }

        public void Finish()
        {
            pUIThis = null;
            itemTemplate = null;
            GameObject.Destroy(MyFrameObj);
            MyFrameObj = null;
        }


        /// <summary>
        /// Reads the owned count from the main character's items, not from the shown character,
        /// using 0 when there is no entry. Use is enabled only when the count is positive;
        /// otherwise the drop-guide button and the pulsing add flag are shown.
        /// </summary>
        public void UpdateCount()
        {
            int count = 0;
            ItemInfo itemInfo = Game.GetInstance().home.logicMainChar.myItem.GetItem(itemTemplate.prototypeID);
            if (itemInfo != null)
            {
                count = itemInfo.count;
            }
            labelNum.text = count.ToString();

            btnUse.isEnabled = (0 < count);

            btnTips.SetActive(!btnUse.isEnabled);
            if (btnUse.isEnabled)
            {
                spAdd.SetActive(false);
            }
            else
            {
                spAdd.SetActive(true);
                // Resets alpha to 1 so each refresh restarts the pulse from full; TweenAlpha then
                // ping-pongs between 1 and 0.6 over 0.6 seconds with ease-in-out.
                spAdd.GetComponent<UISprite>().alpha = 1;
                UITweener tweener = TweenAlpha.Begin(spAdd, mAddShineTime, 0.6f);
                tweener.style = UITweener.Style.PingPong;
                tweener.method = UITweener.Method.EaseInOut;
            }
        }

        private void OnDropGuide(GameObject obj)
        {
            SUIDropsGuideDialog.GetInstance().ShowWithItemTemp(itemTemplate);
        }

        private void OnUse(GameObject obj)
        {
            SUIWaiting.GetInstance().ShowSelf();
            // Targets whichever character the panel last received in UpdateData, read through
            // GetChar.
            UILogic.GetInstance().ItemExpUse(itemTemplate.prototypeID, pUIThis.GetChar().instanceID);
        }
    }
}
