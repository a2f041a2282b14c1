/*
 * Shows a hero's five talent slots, plus the player's talent point count with its refill
 * countdown, and handles buying points and levelling talents. The constructor builds one MyFrame
 * for each child frame_0 to frame_4. UpdateData stores the hero and the self flag, shows either
 * the point row or the name row, and has each frame read its talent by index, including lock level
 * and cost. OnRefresh rewrites the point count and countdown for the player's own hero. Buying
 * checks the VIP limit and gold before a confirm box sends the request. Each frame's add button
 * sends a level-up request, and pressing its background shows a detail tip. PlayTalentLevelUp runs
 * one frame's floating bonus popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 武将 天赋 界面
/// </summary>
class SUICharacterTalent : Observer
{
    //内容物体
    private GameObject mContentObj;

    //名称层
    private GameObject layerName;

    //次数层
    private GameObject layerNum;

    //次数
    private UILabel labelNum;

    //CD 时间
    private UILabel labelCd;

    //购买按钮
    private SUIImageButton btnBuy;

    //天赋层
    private GameObject layerTalent;

    /// <summary>
    /// Number of talent frames looked up in the constructor. Frame i shows talent subitem i.
    /// </summary>
    private const int frameMaxCount = 5;

    private List<MyFrame> frameList;

    /// <summary>
    /// Hero passed to the last UpdateData call. Its talent data decides whether the talent layer
    /// shows.
    /// </summary>
    private LogicChar mChar;

    //是否是自己的数据
    private bool isSelf;


   

    #region ---constructor && destructor---

    /// <summary>
    /// Looks up the point row, its labels and its buy button under content/layer_num, and the
    /// talent frames under content/layer_talent. Every path must exist, or FindChild returns null
    /// and the constructor throws.
    /// </summary>
    public SUICharacterTalent(GameObject contentObj_)
    {
        mContentObj = contentObj_;

        //名称
        layerName = mContentObj.transform.FindChild("layer_name").gameObject;

        //次数
        Transform layerNumTran = mContentObj.transform.FindChild("content/layer_num");

        layerNum = layerNumTran.gameObject;
        labelNum = layerNumTran.FindChild("label_num").gameObject.GetComponent<UILabel>();
        labelCd = layerNumTran.FindChild("label_cd").gameObject.GetComponent<UILabel>();
        btnBuy = layerNumTran.FindChild("btn_buy").gameObject.GetComponent<SUIImageButton>();
        // The buy button is wired once. Its row is shown only for the player's own hero.
        btnBuy.onBtnClick = OnBuyTalent;

        //天赋
        Transform layerTalentTran = mContentObj.transform.FindChild("content/layer_talent");
        layerTalent = layerTalentTran.gameObject;

        frameList = new List<MyFrame>();

        for (int i = 0; i < frameMaxCount; i++)
        {
            GameObject frameObj = layerTalentTran.FindChild(string.Format("frame_{0}", i)).gameObject;
            // Each frame keeps its index, which selects both the talent subitem and the talent
            // open-level parameter.
            MyFrame frame = new MyFrame(frameObj, i);
            frameList.Add(frame);
        }
    }

    /// <summary>
    /// Releases the content object and the frame list. The panel cannot be shown again after this,
    /// because UpdateData iterates frameList.
    /// </summary>
    public void OnFinish()
    {
        mContentObj = null;

        frameList.Clear();
        frameList = null;
    }


    #endregion

    #region ---public method---

    /// <summary>
    /// 显示 新界面
    /// </summary>
    /// <param name="char_"></param>
    public void OnShow(LogicChar char_,bool isSelf_)
    {
        // Refreshes the point row and fills the frames. It then hides every frame's popup, so a
        // pop left running from an earlier show does not stay on screen.
        OnRefresh();
        UpdateData(char_,isSelf_);

        for (int i = 0; i < frameList.Count; i++)
        {
            frameList[i].HidePop();
        }
    }

    /// <summary>
    /// 更新显示单元
    /// </summary>
    /// <param name="char_"></param>
    public void UpdateData(LogicChar char_,bool isSelf_)
    {
        // The self flag picks which row is visible: the point row for the player's own hero, the
        // name row for another player's.
        isSelf = isSelf_;
        mChar = char_;

        layerNum.SetActive(isSelf);
        layerName.SetActive(!isSelf);

        // A hero without talent data hides the whole talent layer and skips the frames, since
        // SetInfo indexes into mChar.talent.subitems.
        if(mChar.talent == null)
        {
            layerTalent.SetActive(false);
            return;
        }

        layerTalent.SetActive(true);
        
        for (int i = 0; i < frameList.Count; i++)
        {
            frameList[i].SetInfo(mChar,isSelf);
        }
    }

    /// <summary>
    /// Does nothing for another player's hero. For the player's own hero, it shows the current
    /// point count and either the full text or the time left until the next point is added.
    /// </summary>
    public void OnRefresh()
    {
        if (isSelf)
        {
            labelNum.text = Game.GetInstance().home.logicMainChar.myTalent.talentPoint.ToString();


            if (Game.GetInstance().home.logicMainChar.myTalent.IsTalentNumFull())
            {
                labelCd.text = DataMngr.GetText("UITXT_TALENT_DIAN_YI_MAN"); 
            }
            else
            {
                //刷新 cd 时间
                TimeSpan cd = Game.GetInstance().home.logicMainChar.myTalent.addDate - DateTime.Now;

                cd = TimeSpan.FromSeconds(cd.TotalSeconds);

                // A refill time that has already passed is shown as zero rather than as a negative
                // time.
                if (cd.TotalSeconds < 0)
                {
                    cd = TimeSpan.Zero;
                }

                // Hours include whole days, so 1 day, 2 hours, 5 minutes and 9 seconds becomes
                // (26:05:09).
                int hours = cd.Days * 24 + cd.Hours;
                string str = string.Format("({0:00}:{1:00}:{2:00})", hours, cd.Minutes, cd.Seconds);
                labelCd.text = str;
            }
        }
    }


    /// <summary>
    /// 播放 天赋点数合成
    /// </summary>
    /// <param name="index"></param>
    public void PlayTalentLevelUp(int index)
    {
        // Indexes outside 0 to frameList.Count - 1 are ignored.
        if (index < 0 || index >= frameList.Count)
        {
            return;
        }

        frameList[index].ShowPop();
    }

    #endregion


    #region ---private method---
    
    /// <summary>
    /// 购买 天赋点
    /// </summary>
    /// <param name="obj"></param>
    private void OnBuyTalent(GameObject obj)
    {

        // Without a VIP template the limit stays 0, so the limit check below refuses every
        // purchase.
        int vipMaxCount = 0;

        int buyCount = Game.GetInstance().home.logicMainChar.myTalent.buyCount;
        VIPTable.Template vipData = Game.GetInstance().home.logicMainChar.vipTemplate;

        if (null != vipData)
        {
            vipMaxCount = vipData.talentBuyLimit;
        }

        //先判断VIP 购买次数是否到达上限
       if (buyCount >= vipMaxCount)
        {
            // Limit reached, for example a limit of 3 with 3 purchases made: shows the VIP level
            // and the limit, then stops.
            SUITips.GetInstance().ShowWithMsg(string.Format(DataMngr.GetText("UITXT_TALENT_VIP_BUY"), Game.GetInstance().home.logicMainChar.VIPLevel, vipMaxCount));
            return;
        }


        // The price comes from the talent data. If gold is short, the recharge prompt opens
        // instead of the confirm box.
        int needGold = Game.GetInstance().home.logicMainChar.myTalent.GetBuyPrice();

        if (Game.GetInstance().home.logicMainChar.gold < needGold)
        {
            SUIMessagebox.GetInstance().ShowRechargeGold();
            return;
        }

        string info = string.Format(DataMngr.GetText("UITXT_TALENT_BUY_YES"), needGold);


        // Nothing is sent until the player confirms. OnDoBuy runs on confirmation.
        SUIMessagebox.GetInstance().ShowWithAction(OnDoBuy, info, DataMngr.GetText("UITXT_TALENT_BUY"), null);
    }

    /// <summary>
    /// 发送 购买请求
    /// </summary>
    private void OnDoBuy()
    {
        // Shows the waiting overlay before the buy request goes out.
        SUIWaiting.GetInstance().ShowSelf();
        UILogic.GetInstance().TalentBuy();
    }


    #endregion

    //个人框子类
    class MyFrame
    {
        //自身
        GameObject MyFrameObj;

        //警背景
        UISprite spBg;

        //名字
        UILabel labelName;

        //等级
        UILabel labelLv;

        //加层
        GameObject layerAdd;

        //加钱按钮
        SUIImageButton btnAdd;

        //加钱数量
        UILabel labelMoney;

        //开启提示
        UILabel labelLock;

        //弹出层
        GameObject layerPop;

        //弹出东西 标签
        UILabel labelPop;

        /// <summary>
        /// Hero and self flag from the last SetInfo call. OnAdd, ShowPop and OnShowTip read the
        /// talent at frameIndex from this hero.
        /// </summary>
        LogicChar mChar;

        bool isSelf;
        
        //框的索引,也是天赋的索引 
        int frameIndex = -1;


        /// <summary>
        /// Popup start position, read from the layer's local position in the constructor. mPosPosTo
        /// is the same point raised by mPosChange.
        /// </summary>
        private Vector3 mPopPosFrom = Vector3.zero;

        private Vector3 mPosPosTo = Vector3.zero;

        /// <summary>
        /// Upward travel of the popup: a start y of 20 ends at y 70.
        /// </summary>
        private float mPosChange = 50;



        /// <summary>
        /// The popup grows from 0.6 to full scale and fades in from 0.5 to full alpha over
        /// mPopShowTime. The rise runs for mPopTime.
        /// </summary>
        private Vector3 mPopScalFrom = Vector3.one * 0.6f;

        private Vector3 mPopScalTo = Vector3.one;


        private float mPopAlphaFrom = 0.5f;

        private float mPopAlphaTo = 1.0f;

        /// <summary>
        /// The rise lasts 0.8 seconds and its end hides the popup. The popup therefore stays
        /// visible that long, even though scale and alpha finish after 0.2 seconds.
        /// </summary>
        private float mPopTime = 0.8f;

        private float mPopShowTime = 0.2f;

        /// <summary>
        /// Background tints: faint white for unlocked talents and mostly opaque black for locked
        /// ones.
        /// </summary>
        private static Color mBgOpenColor = new Color(1.0f, 1.0f, 1.0f, 0.3f);
        private static Color mBgCloseColor = new Color(0.0f, 0.0f, 0.0f, 200.0f / 255.0f);


        /// <summary>
        /// Cost label colour used when the player can afford the level-up. Red is used otherwise.
        /// </summary>
        private static Color mLevelOpenColor = new Color(33.0f / 255.0f, 67.0f / 255.0f, 94.0f / 255.0f, 1.0f);
        

        #region --constructor && destructor---
        
        public MyFrame(GameObject frameObj_, int frameIndex_)
        {
            MyFrameObj = frameObj_;
            frameIndex = frameIndex_;

            Transform trans = MyFrameObj.transform;

            spBg = trans.FindChild("bg").gameObject.GetComponent<UISprite>();

            //添加 press 事件 按下 显示Tip
            UIEventListener eventListener = spBg.gameObject.GetComponent<UIEventListener>();

            // Pressing the background shows the detail tip, and releasing it hides the tip.
            eventListener.onPress = OnShowTip;

            labelName = trans.FindChild("label_name").gameObject.GetComponent<UILabel>();

            labelLv = trans.FindChild("label_lv").gameObject.GetComponent<UILabel>();

            labelLock = trans.FindChild("label_lock").gameObject.GetComponent<UILabel>();

            //弹出层
            layerPop = trans.FindChild("layer_pop").gameObject;

            labelPop = trans.FindChild("layer_pop/label_pop").gameObject.GetComponent<UILabel>();

            // Reads the popup's layout position once, so every ShowPop restarts from the same
            // point.
            mPopPosFrom = layerPop.transform.localPosition;

            mPosPosTo = new Vector3(mPopPosFrom.x,mPopPosFrom.y + mPosChange,mPopPosFrom.z);

            //加层
            layerAdd = trans.FindChild("layer_add").gameObject;

            labelMoney = trans.FindChild("layer_add/label_money").gameObject.GetComponent<UILabel>();
            btnAdd = trans.FindChild("layer_add/btn_add").gameObject.GetComponent<SUIImageButton>();
            btnAdd.onBtnClick = OnAdd;            
        }

        #endregion

        #region ---public method---

        public GameObject GetFrameObject()
        {
            return MyFrameObj;
        }

        public void Finish()
        {
            // Destroys the frame's scene object and drops the reference.
            GameObject.Destroy(MyFrameObj);
            MyFrameObj = null;
        }

        public void SetInfo(LogicChar char_, bool isSelf_)
        {
            mChar = char_;
            isSelf = isSelf_;

            // Requires mChar.talent to be set. UpdateData calls this only after checking that.
            MyTalent.TalentSubitem talent = mChar.talent.subitems[frameIndex];

            labelName.text = talent.template.name;
            labelLv.text = SUITools.GetLevelString(talent.level);


            //**注意这个订制 要随着 天赋的数量增加 而增加！！！！！！！！！！！！！！
            int openLev = Game.GetInstance().home.logicMainChar.myParams.talentParams[frameIndex].openLev;

            // A talent is locked while the hero's level is below its open level. For example, an
            // open level of 30 locks it for a level 29 hero.
            bool isLevelEnough = mChar.level >= openLev;

            if (!isLevelEnough)
            {
                layerAdd.SetActive(false);
                labelLock.gameObject.SetActive(true);
                labelLock.text = string.Format(DataMngr.GetText("UITXT_TIP_ENABLE_LEVEL"), openLev);
                spBg.color = mBgCloseColor;

                SUITools.SetLabelType(SUI_LABEL_TYPE.DISABLE, labelName);
                SUITools.SetLabelType(SUI_LABEL_TYPE.DISABLE, labelLock);
                SUITools.SetLabelType(SUI_LABEL_TYPE.DISABLE, labelLv);
            }
            else
            {
                layerAdd.SetActive(true);
                labelLock.gameObject.SetActive(false);
                spBg.color = mBgOpenColor;

                SUITools.SetLabelType(SUI_LABEL_TYPE.GOLD, labelName);
                SUITools.SetLabelType(SUI_LABEL_TYPE.NORMAL, labelLv);

                //更新 钱
                int money = talent.template.levUpTemplate.getLevData(talent.level).consumeMoney;
                
                // The cost shown is the level-up data's consume money at the talent's current
                // level.
                labelMoney.text = money.ToString();
                
                // The text turns red and outlined when the cost exceeds the player's money, for
                // example a cost of 500 with 400 on hand.
                if(money > Game.GetInstance().home.logicMainChar.money)
                {
                    labelMoney.color = Color.red;
                    labelMoney.effectStyle = UILabel.Effect.Outline;
                }
                else
                {
                    labelMoney.color = mLevelOpenColor;
                    labelMoney.effectStyle = UILabel.Effect.None;
                }


                // At max level, the level text gets the full-level suffix.
                bool isMax = talent.level >= talent.GetMaxLev();
                if (isMax)
                {
                    labelLv.text = string.Format("{0} {1}", labelLv.text, DataMngr.GetText("UITXT_TALENT_DIAN_YI_MAN"));
                }

                // The add button works only below max level and only for the player's own hero. It
                // is grayed whenever it is disabled.
                btnAdd.isEnabled = !isMax && isSelf;
                SUITools.SetToGray(btnAdd.gameObject, !btnAdd.isEnabled);
            }
        }

        public void HidePop()
        {
            layerPop.SetActive(false);
        }

        /// <summary>
        /// 弹出 加成 提示
        /// </summary>
        public void ShowPop()
        {
            //显示 可以升级的 天赋点
            layerPop.SetActive(true);

            // The popup text is the talent's effect name plus its per-level value.
            MyTalent.TalentSubitem talent = mChar.talent.subitems[frameIndex];

            labelPop.text = string.Format("{0}+{1}", talent.template.effactName, talent.template.levValue);

            //重置 位置
            layerPop.transform.localPosition = mPopPosFrom;
            

            //再操作  位置 + alpha + scale

            //位置
            UITweener tween = TweenPosition.Begin(layerPop, mPopTime, mPosPosTo);

            // Clearing first keeps repeated pops from stacking more OnEndPop handlers on the
            // position tween.
            tween.onFinished.Clear();

            EventDelegate.Add(tween.onFinished, OnEndPop);

            //放大

            layerPop.transform.localScale = mPopScalFrom;
            
            tween = TweenScale.Begin(layerPop, mPopShowTime, mPopScalTo);

            // Only the scale tween uses the bounce curve.
            tween.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_IN);

            //渐变

            layerPop.GetComponent<UIWidget>().alpha = mPopAlphaFrom;

            tween = TweenAlpha.Begin(layerPop, mPopShowTime, mPopAlphaTo);
        }


        #endregion

        //事件

        /// <summary>
        /// 加 按键
        /// </summary>
        /// <param name="eventObj"></param>
        private void OnAdd(GameObject eventObj)
        {
            // Another player's hero cannot be levelled. SetInfo also disables the button for this
            // case.
            if (!isSelf)//不是自己的数据，不能升级
            {
                return;
            }

            //发送 天赋升级请求
            SUIWaiting.GetInstance().ShowSelf();
            // Sends the hero's instance ID, with this frame's index as the talent slot.
            UILogic.GetInstance().TalentLevelUp(mChar.instanceID,frameIndex);
        }

        /// <summary>
        /// 显示升级提示
        /// </summary>
        /// <param name="eventObj"></param>
        /// <param name="isPress"></param>
        private void OnShowTip(GameObject eventObj, bool isPress)
        {
            if (isPress)
            {
                MyTalent.TalentSubitem talent = mChar.talent.subitems[frameIndex];

                UIWidget widget = eventObj.GetComponent<UIWidget>();

                // Places the tip 10 units to the right of the background's right edge. For
                // example, a local x of 0 and a width of 80 give x 50. The y and z values are
                // unchanged.
                float x = (eventObj.transform.localPosition.x + widget.width / 2 + 10);

                float y = eventObj.transform.localPosition.y;

                Vector3 pos = new Vector3(x, y, eventObj.transform.localPosition.z);

                SUIDetailTips.GetInstance().ShowTalentDetailTips(eventObj,pos,talent,DetailTipsTweenType.TopLeft);
            }
            else
            {
                // Releasing the press hides the tip.
                SUIDetailTips.GetInstance().HideSelf();
            }
        }

        /// <summary>
        /// 结束 弹出
        /// </summary>
        private void OnEndPop()
        {
            // Runs when the rise tween finishes and hides the popup.
            layerPop.SetActive(false);
        }
    }
}
