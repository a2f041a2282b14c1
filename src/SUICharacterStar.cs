/*
 * Drives a character's soul-guard ("star") panel: up to eight frame slots, an info block for the
 * selected slot, and change and level-up buttons. The constructor binds every widget once. Each
 * time a character is shown, UpdateData fills the frames, and SelectedItem then re-applies the
 * selection and switches between the lock, info and max layers. Frame clicks go back through
 * SelectedItem. The change and level-up buttons pass the selected index, counted from 1, to other
 * UI systems. Each MyFrame owns a render-texture effect and two rotation tween loops that restart
 * themselves on every finish.
 */
using UnityEngine;
using System.Collections.Generic;

class SUICharacterStar : Observer
{
    public SUICharacterStar(GameObject contentObj_)
    {
        mContentObj = contentObj_;
        layerMax = mContentObj.transform.FindChild("layer_max").gameObject;

        btnChange = mContentObj.transform.FindChild("btn_change").gameObject.GetComponent<SUIImageButton>();
        btnChange.onBtnClick = OnChangeStar;

        btnLvUp = mContentObj.transform.FindChild("btn_lvUp").gameObject.GetComponent<SUIImageButton>();
        btnLvUp.onBtnClick = OnLevelUp;
        
        layerLock = mContentObj.transform.FindChild("content/layer_lock").gameObject;
        labelLock = layerLock.transform.FindChild("label_lock").gameObject.GetComponent<UILabel>();
        // The panel-wide lock text always quotes the requirement of soul-guard slot 1, the first
        // one to unlock. Per-slot requirements are looked up in MyFrame.OnLock.
        int nNeedPlayerLevel = DataMngr.GetSoulGuardRequireTemplate(1).levelreq;
        labelLock.text = string.Format(DataMngr.GetText("UITXT_STAR_WEI_JIE_SUO"), nNeedPlayerLevel);
        labelLockDes = layerLock.transform.FindChild("label_lock_des").gameObject.GetComponent<UILabel>();
        labelLockDes.text = DataMngr.GetText("TEXT_STAR_1");


        Transform transContent = mContentObj.transform.FindChild("content/layer_info");
        layerInfo = transContent.gameObject;
        layerStar = transContent.FindChild("layer_star").gameObject;
        labelName = transContent.FindChild("label_name").gameObject.GetComponent<UILabel>();
        labelProp = transContent.FindChild("label_effect").gameObject.GetComponent<UILabel>();

        // Children must be named star_frame_0 through star_frame_7, one for each of the
        // frameMaxCount slots, and list position matches the soul-guard index.
        Transform transFrameParent = mContentObj.transform.FindChild("content/layer_star_list");
        frameList = new List<MyFrame>();
        for (int i = 0; i < frameMaxCount; ++i)
        {
            GameObject frameObj = transFrameParent.FindChild(string.Format("star_frame_{0}", i)).gameObject;
            MyFrame mf = new MyFrame(this, frameObj,i);
            frameList.Add(mf);
        }
    }

    public void OnFinish()
    {
        mContentObj = null;
        
        frameList.Clear();
        frameList = null;
    }

    /// <summary>
    /// Fills the panel for a newly shown character, then turns off any level-up effect still
    /// showing in a frame.
    /// </summary>
    public void OnShow(LogicChar char_,bool isSelf_)
    {
         OnRefresh();
         UpdateData(char_,isSelf_);

        for (int i = 0; i < frameList.Count; ++i)
         {
             frameList[i].HideEffect();
         }
    }
	/// <summary>
	/// Stores the character and the ownership flag before SelectedItem runs, because SelectedItem
	/// reads both. SelectedItem needs mChar, so this must run before any frame click or button
	/// handler.
	/// </summary>
	public void UpdateData(LogicChar char_,bool isSelf_)
    {
        isSelf = isSelf_;
        mChar = char_;

        for (int i = 0; i < frameList.Count; ++i)
        {
            frameList[i].SetInfo(mChar);
        }
        // Re-applies the last selected index to the new character; SelectedItem clamps it if the
        // new list is shorter.
        SelectedItem(mSelectedIndex);
    }

    public void OnRefresh()
    {

    }

    /// <summary>
    /// Called with a 0-based slot index. Out-of-range indexes are ignored so a stale index cannot
    /// throw.
    /// </summary>
    public void PlayStarChange(int index)
    {
        if (index < 0 || index >= frameList.Count) return;
        frameList[index].ShowEffect();
    }

    /// <summary>
    /// Clears every frame's highlight first, so at most one frame ends up selected, then rebuilds
    /// the info block for the clamped index.
    /// </summary>
    public void SelectedItem(int index)
    {
        mSelectedIndex = index;
        for (int i = 0; i < frameList.Count; ++i)
        {
            frameList[i].SetItemState(false);
        }
        // With no soul guards, only the lock layer is shown. mSelectedIndex keeps the raw value
        // and is clamped on a later call.
        if (mChar.soulGuardList.Count == 0)
        {
            //没有英灵的时候
            layerInfo.SetActive(false);
            btnLvUp.gameObject.SetActive(false);
            btnChange.gameObject.SetActive(false);
            layerMax.SetActive(false);
            layerLock.gameObject.SetActive(true);
            return;
        }
        layerLock.gameObject.SetActive(false);

        // Clamps into the list's range. For example, index -1 becomes 0, and index 6 with three
        // soul guards becomes 2.
        if (mSelectedIndex < 0)
        {
            mSelectedIndex = 0;
        }
        else if (mSelectedIndex >= mChar.soulGuardList.Count)
        {
            mSelectedIndex = mChar.soulGuardList.Count - 1;
        }

        frameList[mSelectedIndex].SetItemState(true);


        // Change and level-up appear only for the player's own character; level-up is hidden at
        // max level, where the max layer shows instead.
        btnChange.gameObject.SetActive(isSelf);
        layerInfo.SetActive(true);
        LogicChar.HSGuardInfo starInfo = mChar.soulGuardList[mSelectedIndex];
        btnLvUp.gameObject.SetActive(isSelf && !starInfo.IsMAXLevel);
        layerMax.SetActive(starInfo.IsMAXLevel);
        string levelStr = SUITools.GetLevelString(starInfo.Level);

        labelName.text = string.Format("{0} {1}", starInfo.SGTemplate.name, levelStr);
        labelProp.text = string.Format("{0}+{1}", starInfo.SGTemplate.effactText, starInfo.PreviewAttrValue(starInfo.Level));

        // Shows as many star icons as the template's quality, out of five; quality 3 shows star1
        // to star3 and hides star4 and star5.
        for (int i = 1; i <= 5; ++i)
        {
            NGUITools.SetActive(layerStar.transform.FindChild(string.Format("star{0}", i)).gameObject, i <= starInfo.SGTemplate.quality);
        }
    }

    /// <summary>
    /// Handles the change button. With no reset item in the bag, it opens the quick-purchase flow
    /// instead. Quality 4 or higher, or level 5 or higher, first asks for confirmation, and
    /// OnDoChangeStar runs only on OK. Otherwise it changes at once.
    /// </summary>
    private void OnChangeStar(GameObject obj)
    {
        if (mChar.soulGuardList.Count == 0 || !isSelf)
        {
            return;
        }
        ItemTable.Template tmp = DataMngr.GetItemTemplate("材料_星宿重置");
        ItemInfo itemData = Game.GetInstance().home.logicMainChar.myItem.GetItem(tmp.prototypeID);
        int nNum = 0;
        if (itemData != null)
            nNum = itemData.count;
        if (nNum == 0)
        {

            SUIEasyPay.GetInstance().EasyChangeStar();
            return;
        }
        LogicChar.HSGuardInfo starInfo = mChar.soulGuardList[mSelectedIndex];
        if (starInfo.SGTemplate.quality >= 4)
        {
            string bymsg = DataMngr.GetText("UITXT_STAR_CHANGE_YES");
            SUIMessagebox.GetInstance().ShowWithAction(new SUIMessagebox.OnClickOKDelegate(OnDoChangeStar), bymsg, DataMngr.GetText("UITXT_STAR_CHANGE"), null);
            return;
        }
        if(starInfo.Level >= 5)
        {
            string bymsg = DataMngr.GetText("UITXT_STAR_CHANGE_LEVEL_YES");
            SUIMessagebox.GetInstance().ShowWithAction(new SUIMessagebox.OnClickOKDelegate(OnDoChangeStar), bymsg, DataMngr.GetText("UITXT_STAR_CHANGE"), null);
            return;
        }
        OnDoChangeStar();
    }

    /// <summary>
    /// Checks the guards again because it can run later from the message box. It shows the waiting
    /// overlay and requests the change with a 1-based slot number, so mSelectedIndex 0 is sent as
    /// 1.
    /// </summary>
    private void OnDoChangeStar()
    {
        if (mChar.soulGuardList.Count == 0 || !isSelf)
        {
            return;
        }
        SUIWaiting.GetInstance().ShowSelf();
        UILogic.GetInstance().RefreshHeroSoulGuard(mSelectedIndex + 1, mChar);
    }

    /// <summary>
    /// Opens the soul-guard screen on the selected slot, again counted from 1.
    /// </summary>
    private void OnLevelUp(GameObject obj)
    {
        if (mChar.soulGuardList.Count == 0 || !isSelf)
        {
            return;
        }
        Game.GetInstance().uiCharacterSoul.ShowFromStar(mChar, mSelectedIndex + 1);
    }
	
	#region member
    
	GameObject mContentObj;
    GameObject layerInfo;
    GameObject layerStar;
    UILabel    labelName;
    UILabel    labelProp;
    public SUIImageButton btnChange;
    public SUIImageButton btnLvUp;
    GameObject layerMax;

    GameObject layerLock;
    UILabel labelLock;
    UILabel labelLockDes;
    private const int frameMaxCount = 8;
    List<MyFrame> frameList;
    LogicChar mChar;

    bool isSelf;
    int mSelectedIndex;
	
	#endregion
	
	#region class
    /// <summary>
    /// One slot in the star list. It shows either a lock or an icon with a quality frame, a
    /// rotating frame, a rotating selection light and a level-up effect drawn into its texture.
    /// </summary>
    class MyFrame
    {
        SUICharacterStar pUIThis;
        public MyFrame(SUICharacterStar pThis_, GameObject frameObj_, int frameIndex_)
        {
            pUIThis = pThis_;
            MyFrameObj = frameObj_;
            frameIndex = frameIndex_;

            Transform transFrame = MyFrameObj.transform;
            txChange = transFrame.FindChild("tx_change").gameObject.GetComponent<UITexture>();
            layerLock = transFrame.FindChild("layer_lock").gameObject;
            SUIImageButton btnLock = layerLock.GetComponent<SUIImageButton>();
            btnLock.onBtnClick = OnLock;

            layerInfo = transFrame.FindChild("layer_item").gameObject;
            btnSelect = layerInfo.GetComponent<SUIImageButton>();
            btnSelect.onBtnClick = OnSelected;
            layerLight = transFrame.FindChild("layer_item/layer_light").gameObject;
            spIcon = transFrame.FindChild("layer_item/sp_icon").gameObject.GetComponent<UISprite>();
            spFrame = transFrame.FindChild("layer_item/sp_frame").gameObject.GetComponent<UISprite>();

            // The effect is rendered off-screen through the render-texture manager. Its PlayFinish
            // callback hides the frame's texture again when playback ends.
            mEffectObject = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("ui_star_lv_up");
            mEffectObject.SetCallback(SUIRenderEffect.eType.PlayFinish, HideEffect);
        }

        public GameObject GetFrameObject()
        {
            return MyFrameObj;
        }

        public void Finish()
        {
            if (mEffectObject != null)
            {
                SUIRenderTextureMngr.GetInstance().RemoveUnit(mEffectObject);
                mEffectObject = null;
            }
            GameObject.Destroy(MyFrameObj);
            MyFrameObj = null;
        }
        /// <summary>
        /// A selected frame shows its light and disables its own button so it cannot be clicked
        /// again. Selecting also starts the light's rotation.
        /// </summary>
        public void SetItemState(bool isSelected)
        {
            layerLight.SetActive(isSelected);
            btnSelect.isEnabled = !isSelected;
            if (isSelected)
            {
                PlaySelectAnimation();
            }
        }

        public void SetInfo(LogicChar char_)
        {
            // A slot is filled only when its index is below the soul-guard count. Quality selects
            // the frame sprite, so quality 2 uses star_frame_2.
            if (frameIndex < char_.soulGuardList.Count)
            {
                layerLock.SetActive(false);
                layerInfo.SetActive(true);
                spIcon.spriteName = char_.soulGuardList[frameIndex].SGTemplate.icon;
                spFrame.spriteName = string.Format("star_frame_{0}", char_.soulGuardList[frameIndex].SGTemplate.quality);

                PlayAnimation();
            }
            else
            {
                layerLock.SetActive(true);
                layerInfo.SetActive(false);
            }
        }

        public void HideEffect()
        {
            txChange.gameObject.SetActive(false);
            if (mEffectObject != null)
            {
                mEffectObject.Disable();
            }
        }

        /// <summary>
        /// Enable, then Stop before Play, restarts the effect from the beginning even if it was
        /// already running. The effect's texture is then bound to the frame's UITexture so it
        /// becomes visible.
        /// </summary>
        public void ShowEffect()
        {
            if (mEffectObject != null)
            {
                mEffectObject.Enable();
                mEffectObject.Stop();
                txChange.gameObject.SetActive(true);
                txChange.mainTexture = mEffectObject.texture;
                mEffectObject.Play();
            }
        }

        /// <summary>
        /// Resets the frame's rotation to 0 and tweens it to 120 degrees over 2 seconds. FrameEnd
        /// then keeps the rotation going.
        /// </summary>
        private void PlayAnimation()
        {
            eulerCurr = eulerAdd;
            spFrame.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            Quaternion eulerTo = Quaternion.Euler(new Vector3(0, 0, eulerCurr));
            TweenRotation tw = TweenRotation.Begin(spFrame.gameObject, eulerTime, eulerTo);
            tw.method = UITweener.Method.Linear;
            tw.style = UITweener.Style.Once;

            // TweenRotation.Begin can return a tweener already on the object, so clearing first
            // removes a callback left from an earlier chain. The one-shot add fires FrameEnd once
            // per tween.
            tw.onFinished.Clear();
            EventDelegate.Add(tw.onFinished, FrameEnd, true);
        }

        /// <summary>
        /// Same loop as PlayAnimation, but on the selection light and with negative angles, so it
        /// turns the opposite way.
        /// </summary>
        private void PlaySelectAnimation()
        {
            eulerSelectCurr = -eulerAdd;
            layerLight.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            Quaternion eulerTo = Quaternion.Euler(new Vector3(0, 0, eulerSelectCurr));
            TweenRotation tw = TweenRotation.Begin(layerLight, eulerTime, eulerTo);
            tw.method = UITweener.Method.Linear;
            tw.style = UITweener.Style.Once;

            tw.onFinished.Clear();
            EventDelegate.Add(tw.onFinished, LightSelectFastEnd, true);
        }

        /// <summary>
        /// Each finish steps the target another 120 degrees, from 120 to 240 to 0 (360 % 360), and
        /// starts the next 2-second tween. This keeps the angle bounded and the loop endless.
        /// </summary>
        private void FrameEnd()
        {
            eulerCurr += eulerAdd;
            eulerCurr %= 360;
            Quaternion eulerTo = Quaternion.Euler(new Vector3(0, 0, eulerCurr));
            TweenRotation tw = TweenRotation.Begin(spFrame.gameObject, eulerTime, eulerTo);
            tw.method = UITweener.Method.Linear;
            tw.style = UITweener.Style.Once;

            tw.onFinished.Clear();
            EventDelegate.Add(tw.onFinished, FrameEnd, true);
        }

        private void LightSelectFastEnd()
        {
            // C# % keeps the sign, so the targets cycle from -120 to -240 to 0 and stay within
            // (-360, 360).
            eulerSelectCurr -= eulerAdd;
            eulerSelectCurr %= 360;
            Quaternion eulerTo = Quaternion.Euler(new Vector3(0, 0, eulerSelectCurr));

            TweenRotation tw = TweenRotation.Begin(layerLight, eulerTime, eulerTo);
            tw.method = UITweener.Method.Linear;
            tw.style = UITweener.Style.Once;

            tw.onFinished.Clear();
            EventDelegate.Add(tw.onFinished, LightSelectFastEnd, true);
        }

        void OnSelected(GameObject eventObj)
        {
            pUIThis.SelectedItem(frameIndex);
        }

        void OnLock(GameObject eventObj)
        {
            // Slot requirement templates are numbered from 1, so frame 0 asks for template 1.
            int nNeedPlayerLevel = DataMngr.GetSoulGuardRequireTemplate(frameIndex + 1).levelreq;
            SUITips.GetInstance().ShowWithOpenLevel(nNeedPlayerLevel);
        }
        #region member
        int frameIndex;
        GameObject MyFrameObj;
        UITexture txChange;
        GameObject layerLock;
        GameObject layerInfo;
        GameObject layerLight;
        UISprite spIcon;
        UISprite spFrame;
        SUIImageButton btnSelect;
        SUIRenderEffect mEffectObject;

        float eulerCurr = 0;
        float eulerSelectCurr = 0;
        const float eulerAdd = 120;
        const float eulerTime = 2;
        #endregion
    }
	#endregion
}
