/*
 * Runs the half-window panel for the main character's shapes. The right side shows four shape
 * frames, the attributes and skills of the selected shape, and an activate or change button or a
 * lock notice. The left side shows the shape's name, description, type and a 3D model rendered to
 * a texture. SetIndex is the central refresh. On every call it redraws the frames, buttons and
 * attributes, but it rebuilds the model and skill labels only when the index changes. Activate and
 * change send requests through UILogic and show a waiting box. The reply messages, registered on
 * show and unregistered on hide, close the waiting box and call SetIndex again. Effect render
 * units are created once in InitComponents, disabled on hide and removed on finish; the model is
 * recreated on each index change and removed on hide.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class SUIMainCharTalent : SUIWinHalf
{
    /// <summary>
    /// Number of shape frames looked up in the prefab. The talent's shapeList must hold at least
    /// this many entries, because each frame indexes it by its own position.
    /// </summary>
    private const int      maxTalentCount  = 4;
    private const string   mAnimName       = "stand_breath";

    // left
    private GameObject      contentChar = null;
    private UILabel         labelType = null;
    private UILabel         labelName = null;
    private UILabel         labelDesc = null;
    private UITexture       txChar = null;
    private UITexture       txCharBg = null;
    private UITexture       txCurr = null;
    private UITexture       txActive = null;
    //right
    private GameObject      contentTalent = null;
    private UILabel         labelStrength = null;
    private UILabel         labelIntell = null;
    private UILabel         labelStrong = null;
    private UILabel         labelCharSkillTitle = null;
    private UILabel         labelCharSkillDesc = null;
    private UILabel         labelNormalSkillTitle = null;
    private UILabel         labelNormalSkillDesc = null;
    private SUIImageButton  btnActive = null;
    private SUIImageButton  btnChange = null;
    private GameObject      layerLock = null;
    private UILabel         labelLockTitle = null;
    private UILabel         labelLockLv = null;
    
    private List<MyFrame>  talentFrameList = null;

    /// <summary>
    /// Index of the shape whose model and skills are shown. -1 forces the next SetIndex to rebuild
    /// them.
    /// </summary>
    private int         currIndex = -1;

    /// 3D
    private SUIRenderPreviewModel       modelChar = null;
    private SUIRenderEffect mEffectCharObject   = null;
    private SUIRenderEffect mEffectCurrObject   = null;
    private SUIRenderEffect mEffectActiveObject = null;

    /// <summary>
    /// Tip text for the type label, set in SetIndex and shown while the type area is pressed.
    /// </summary>
    private string            mTypeTips = null;

    public SUIMainCharTalent()
    {
        talentFrameList = new List<SUIMainCharTalent.MyFrame>();
    }

    public void SetIndex(int index)
    {
		// Any open type tip is closed, since the type it described may change.
		SUIDetailTips.GetInstance().HideSelf();
        MyTalent myTalent = Game.GetInstance().home.logicMainChar.myTalent;
        for(int i = 0; i < talentFrameList.Count; ++i)
        {
            talentFrameList[i].UpdateInfo();
            talentFrameList[i].SetState(i == index);
            // The current-shape highlight texture is moved onto the frame of the shape currently
            // in use.
            if(i == myTalent.currShapeIndex)
            {
                txCurr.gameObject.transform.localPosition = talentFrameList[i].GetFrameObject().transform.localPosition;
            }
        }

        // Button rules: the shape in use shows nothing; an enabled shape offers change; a disabled
        // shape offers activate while allowShapeCount exceeds the enabled count, otherwise it
        // shows the lock. With allowance 3 and 2 enabled, activate is offered; with allowance 2
        // and 2 enabled, the lock is shown.
        if(index == myTalent.currShapeIndex)
        {
            // 当前
            layerLock.SetActive(false);
            btnActive.gameObject.SetActive(false);
            btnChange.gameObject.SetActive(false);
        }
        else
        {   
            // 已经激活？锁定？未激活
            if(myTalent.shapeList[index].enable)
            { 
                layerLock.SetActive(false);
                btnChange.gameObject.SetActive(true);
                btnActive.gameObject.SetActive(false);
            }
            else
            {   
                // 未激活-->锁定情况
                if(myTalent.allowShapeCount > myTalent.GetHasEnableShapeCount())
                { 
                    layerLock.SetActive(false);
                    btnChange.gameObject.SetActive(false);
                    btnActive.gameObject.SetActive(true);
                } 
                else 
                { 
                    layerLock.SetActive(true);
                    btnChange.gameObject.SetActive(false);
                    btnActive.gameObject.SetActive(false);

                    labelLockLv.text = myTalent.GetNextShapeOpenLv().ToString();
                }                 
            }          
        }

        // Attributes are recalculated on every call, even for the same index, so they reflect any
        // activation or change.
        labelStrength.text  = myTalent.CalcStrength(index).ToString();
        labelIntell.text    = myTalent.CalcIntell(index).ToString();
        labelStrong.text    = myTalent.CalcStrong(index).ToString();

        // The model and skill labels are rebuilt only when the selection changes.
        if(currIndex == index)
            return;
        currIndex = index;

        labelName.text  = myTalent.shapeList[currIndex].shapeTemplate.name;
        labelDesc.text  = myTalent.shapeList[currIndex].shapeTemplate.desc;
        CharTable.Template charTable = myTalent.GetShapeCharTemplate(currIndex);
        labelType.text = DataMngr.GetText(LogicDef.CHAR_TYPE_TEXT[charTable.characterType]);
        mTypeTips = DataMngr.GetText(LogicDef.CHAR_TYPE_TIPS_TEXT[charTable.characterType]);
        // The texture stays hidden until OnWinRefresh sees the new model become valid.
        txChar.gameObject.SetActive(false);
        if(modelChar != null)
        {
            // The previous model is released before a new one is requested, so only one preview
            // unit exists at a time.
            SUIRenderTextureMngr.GetInstance().RemoveUnit(modelChar);
        }
        modelChar = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderPreviewModel>(charTable.charModel);
        modelChar.enableNeckAnim = false;
        
        SkillTable.Template skill = null;

        // 战技
        skill = charTable.defaultSkill;  
        // A missing skill blanks its labels instead of showing stale text.
        if (skill == null)
        {
            labelNormalSkillTitle.text = string.Empty;
            labelNormalSkillDesc.text = string.Empty;
        }
        else
        {             
            labelNormalSkillTitle.text = String.Format(DataMngr.GetText("UITXT_DEFAULT_SKILL"), skill.name);
            labelNormalSkillDesc.text = skill.skillDesc;
        }

        //　绝技
        skill = charTable.xpSkill;
        if (skill == null)
        {            
            labelCharSkillTitle.text = string.Empty;
            labelCharSkillDesc.text = string.Empty;
        }
        else
        {   
            labelCharSkillTitle.text = String.Format(DataMngr.GetText("UITXT_XP_SKILL"), skill.name);
            labelCharSkillDesc.text = skill.skillDesc;
        }
    }

    override protected bool OnWinInit(GameObject parent)
    {
        if (!CreateByRes("UI/widgets/ui_main_char_talent/ui_main_char_talent", parent))
        {
            return false;
        }
        // Reaching here means CreateByRes succeeded without setting wgInstance; that is logged and
        // treated as failure.
        if (null == wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_main_char_talent]");
            return false;
        }

        InitComponents();

        return true;
    }

    override protected void OnWinFinish()
    {
        talentFrameList.Clear();
        talentFrameList = null;

        if(modelChar != null)
        {
            SUIRenderTextureMngr.GetInstance().RemoveUnit(modelChar);
            modelChar = null;
        }
        if(mEffectCharObject != null)
        {
            SUIRenderTextureMngr.GetInstance().RemoveUnit(mEffectCharObject);
            mEffectCharObject = null;
        }
        if(mEffectCurrObject != null)
        {
            SUIRenderTextureMngr.GetInstance().RemoveUnit(mEffectCurrObject);
            mEffectCurrObject = null;
        }
        if(mEffectActiveObject != null)
        {
            SUIRenderTextureMngr.GetInstance().RemoveUnit(mEffectActiveObject);
            mEffectActiveObject = null;
        }
    }

    override protected bool OnWinRefresh()
    {   
        // Once the model texture is shown there is nothing left to do, so the model is bound only
        // once per SetIndex rebuild.
        if(txChar.gameObject.activeSelf)
        { 
            return true;
        }

        if(modelChar == null)
            return true;
        
        // Until the model reports valid, the texture stays hidden and this check repeats on the
        // next refresh.
        if (modelChar.valid)
        {
            modelChar.Enable();
            txChar.gameObject.SetActive(true);
            txChar.mainTexture = modelChar.texture;
            // enter is requested first and stand after it.
            modelChar.PlayAnim("enter");
            modelChar.PlayAnim("stand");
        }

        return true;
    }

    override protected void OnWinShowSelf()
    {
        // Resetting the index makes the SetIndex call below rebuild the model, which OnWinHideSelf
        // released.
        currIndex = -1;        

        // The activation effect is hidden on show; only an activation reply brings it back.
        txActive.gameObject.SetActive(false);

        PlayCharBg();
        PlayCurrBg();
        SetIndex(Game.GetInstance().home.logicMainChar.myTalent.currShapeIndex);
        // The reply handlers are registered only while the panel is shown and are unregistered in
        // OnWinHideSelf.
        RegisterMsg(UIMsgEnum.SHAPE_ACTIVE_REPLY, OnActiveReply);
        RegisterMsg(UIMsgEnum.SHAPE_CHANGE_REPLY, OnChangeReply);
 
        SUIGuide.GetInstance().ReadyToShow();

    }

    override protected void OnWinHideSelf()
    {
		SUIDetailTips.GetInstance ().HideSelf ();
        // The model is released, but the effects are only disabled, because PlayCharBg and
        // PlayCurrBg re-enable them on the next show.
        if(modelChar != null)
        {
            SUIRenderTextureMngr.GetInstance().RemoveUnit(modelChar);
            modelChar = null;
        }
        if(mEffectCharObject != null)
        {
            mEffectCharObject.Disable();
        }
        if(mEffectCurrObject != null)
        {
            mEffectCurrObject.Disable();
        }
        if(mEffectActiveObject != null)
        {
            mEffectActiveObject.Disable();
        }

        UnregisterMsg(UIMsgEnum.SHAPE_ACTIVE_REPLY, OnActiveReply);
        UnregisterMsg(UIMsgEnum.SHAPE_CHANGE_REPLY, OnChangeReply);
    }

    override protected void OnWinBaseShowEnd()
    {
        CheckGuide();
    }

    // override
    override protected void OnShowLeftContent(GameObject targetContent)
    {
    }
    override protected void OnUpdateLeftContent(GameObject targetContent)
    {

    }
    //////////////////////////////////////////////////////////////////////////
    // private
    private void InitComponents()
    {
        // Lookup order matters only in that txCurr, txActive and the frames must exist before
        // SetIndex runs; every named child must exist in the prefab or FindChild returns null and
        // .gameObject throws.
        Transform selfTransform = wgInstance.GetComponent<Transform>();
        Transform contentTransform = null;

        contentTransform = selfTransform.FindChild("content_right");
        contentTalent = contentTransform.FindChild("content_talent").gameObject;
        AddRightContent(contentTalent);
        SetRightDefaultContent(contentTalent);

        btnActive = contentTalent.transform.FindChild("btn_active").gameObject.GetComponent<SUIImageButton>();
        btnActive.onBtnClick = OnActive;

        btnChange = contentTalent.transform.FindChild("btn_change").gameObject.GetComponent<SUIImageButton>();
        btnChange.onBtnClick = OnChange;

        layerLock = contentTalent.transform.FindChild("layer_lock").gameObject;

        labelLockLv = layerLock.transform.FindChild("label_lock_level").gameObject.GetComponent<UILabel>();
        labelLockTitle = layerLock.transform.FindChild("label_lock_title").gameObject.GetComponent<UILabel>();
        labelLockTitle.text = DataMngr.GetText("UITXT_SHAPE_TI_SHI");

        contentTransform = contentTalent.transform.FindChild("layer_content/layer_bass_attr");
        labelStrength   = contentTransform.FindChild("label_strength").gameObject.GetComponent<UILabel>();
        labelIntell     = contentTransform.FindChild("label_intell").gameObject.GetComponent<UILabel>();
        labelStrong     = contentTransform.FindChild("label_strong").gameObject.GetComponent<UILabel>();

        contentTransform = contentTalent.transform.FindChild("layer_content/layer_normal_skill");
        labelNormalSkillTitle   = contentTransform.FindChild("label_normal_skill_title").gameObject.GetComponent<UILabel>();
        labelNormalSkillDesc    = contentTransform.FindChild("label_normal_skill_des").gameObject.GetComponent<UILabel>();

        contentTransform = contentTalent.transform.FindChild("layer_content/layer_character_skill");
        labelCharSkillTitle = contentTransform.FindChild("label_char_skill_title").gameObject.GetComponent<UILabel>();
        labelCharSkillDesc  = contentTransform.FindChild("label_char_skill_des").gameObject.GetComponent<UILabel>();

        // 变身
        contentTransform = contentTalent.transform.FindChild("layer_talent");

        txCurr     = contentTransform.transform.FindChild("txCurr").gameObject.GetComponent<UITexture>();
        txActive     = contentTransform.transform.FindChild("txActive").gameObject.GetComponent<UITexture>();

        // Frames are found as ui_frame_0 to ui_frame_3, and each one's position is also its
        // shapeList index.
        for(int i = 0; i < maxTalentCount; ++i)
        { 
            Transform item = contentTransform.FindChild(string.Format("ui_frame_{0}", i));
            MyFrame frame = new MyFrame(this, item.gameObject, i);
            talentFrameList.Add(frame);
        }

        contentTransform = selfTransform.FindChild("content_left");
        contentChar = contentTransform.FindChild("content_char").gameObject;
        AddLeftContent(contentChar);
        SetLeftDefaultContent(contentChar);

        labelType   = contentChar.transform.FindChild("content/layer_type/label_type").gameObject.GetComponent<UILabel>();
        UIEventListener eventListener = contentChar.transform.FindChild("content/layer_type").gameObject.GetComponent<UIEventListener>();
        eventListener.onPress = OnPressType;
        labelName   = contentChar.transform.FindChild("content/layer_txt/label_name").gameObject.GetComponent<UILabel>();
        labelDesc   = contentChar.transform.FindChild("content/layer_txt/label_desc").gameObject.GetComponent<UILabel>();
        txChar     = contentChar.transform.FindChild("content/layer_body/tx_char").gameObject.GetComponent<UITexture>();
        txCharBg     = contentChar.transform.FindChild("content/layer_body/tx_char_bg").gameObject.GetComponent<UITexture>();

        SUIImageButton btnChar = txChar.gameObject.GetComponent<SUIImageButton>();
        btnChar.onBtnClick = OnPlayAnim;
        UIEventListener.Get(txChar.gameObject).onDrag = OnDragAnim;

        // The three effect units are created once here and reused for every show until OnWinFinish
        // removes them.
        mEffectCharObject = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("ui_char_bg");
        mEffectCurrObject = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("ui_active_frame");                
        mEffectActiveObject = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("ui_active_frame_0");
    }

    public void PlayCharBg()
    {
        if(mEffectCharObject != null)
        {
            // Enable, Stop and then Play restart the effect from the start on each show, with its
            // texture bound to the background.
            mEffectCharObject.Enable();
            mEffectCharObject.Stop();

            txCharBg.gameObject.SetActive(true);
            txCharBg.mainTexture = mEffectCharObject.texture;

            mEffectCharObject.Play();
        }
    }

    public void PlayCurrBg()
    {
        if(mEffectCurrObject != null)
        {
            mEffectCurrObject.Enable();
            mEffectCurrObject.Stop();

            txCurr.gameObject.SetActive(true);
            txCurr.mainTexture = mEffectCurrObject.texture;

            mEffectCurrObject.Play();
        }
    }

    public void PlayActiveBg(int index_)
    {
        if(mEffectActiveObject != null)
        {
            mEffectActiveObject.Enable();
            mEffectActiveObject.Stop();

            txActive.gameObject.SetActive(true);
            // The activation effect is placed over the frame of the shape just activated.
            txActive.gameObject.transform.localPosition = talentFrameList[index_].GetFrameObject().transform.localPosition;
            txActive.mainTexture = mEffectActiveObject.texture;

            mEffectActiveObject.Play();
        }
    }

    private void OnActive(GameObject obj)
    {
        MyTalent talent = Game.GetInstance().home.logicMainChar.myTalent;
        // Remaining activation slots: with allowance 3 and 1 enabled, 2 is passed as the first
        // format argument, with the shape name as the second.
        int canEnableNumber = talent.allowShapeCount - talent.GetHasEnableShapeCount();

        string shapeName = talent.shapeList[currIndex].shapeTemplate.name;
        string msgString = String.Format(DataMngr.GetText("UITXT_SHAPE_QUE_REN"), canEnableNumber, shapeName);

        // Only the confirmation callback sends the request.
        SUIMessagebox.GetInstance().ShowWithAction(OnDoActive, msgString, null, null);
    }
    // 激活
    private void OnDoActive()
    {
        SUIWaiting.GetInstance().ShowSelf();
        // The waiting box stays up until OnActiveReply or OnChangeReply hides it.
        UILogic.GetInstance().ShapeActive(currIndex);
    }

    // 变身
    private void OnChange(GameObject obj)
    {
        SUIWaiting.GetInstance().ShowSelf();
        UILogic.GetInstance().ShapeChange(currIndex);
    }


    private void OnPlayAnim(GameObject obj)
    {
        if(modelChar != null && modelChar.valid)
        {
            modelChar.PlayAnim(mAnimName);
        }
    }

    private void OnDragAnim(GameObject o, Vector2 delta)
    {
        if(modelChar != null && modelChar.valid)
        {
            // The model turns opposite to the horizontal drag distance.
            modelChar.Rot(-delta.x);
        }
    }



    private void OnActiveReply(object param, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();

        SUISound.PlaySound("ui/ui_effect_bianshen");
        // SetIndex is reused with the same index, so only the frames, buttons and attributes
        // redraw; the model is kept.
        SetIndex(currIndex);
        PlayActiveBg(currIndex);
        if (modelChar != null && modelChar.valid)
        {
            modelChar.PlayAnim(mAnimName);
        }
        MyTalent talent = Game.GetInstance().home.logicMainChar.myTalent;

        int a = 0;
        // Counts enabled shapes; exactly 2 triggers the guide check in CheckFirst.
        for (int i = 0; i < talent.shapeList.Count; ++i)
        {
            if (talent.shapeList[i].enable)
            { a++; }
        }
        if (a == 2)
        {
            CheckFirst();
        }
    }

    private void OnChangeReply(object param, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();

        SUISound.PlaySound("ui/ui_effect_bianshen");
        SetIndex(currIndex);
        if(modelChar != null && modelChar.valid)
        {
            modelChar.PlayAnim(mAnimName);
        }
        string strMsg = DataMngr.GetText("UITXT_CHANGETYPE_1");

        // Confirming the message opens the character window for the main character.
        SUIMessagebox.GetInstance().ShowWithAction(OnOpenCharDiatil, strMsg, null, null);
    }

    private void OnOpenCharDiatil()
    {
        Game.GetInstance().uiCharacter.ShowWithChar(Game.GetInstance().home.logicMainChar.character);
    }

	private void OnPressType(GameObject obj, bool isPress)
	{
		if (isPress) {
			UIWidget widget = obj.GetComponent<UIWidget>();
			// Places the tip 10 units beyond the widget's top-right corner. With localPosition
			// (100, 50), width 80 and height 40, this gives (150, 80). width / 2 is integer
			// division, so width 81 also adds 40.
			float x = obj.transform.localPosition.x + widget.width / 2 + 10.0f;
			float y = obj.transform.localPosition.y + widget.height / 2 + 10.0f;
			Vector3 pos = new Vector3 (x, y, obj.transform.localPosition.z);

			SUIDetailTips.GetInstance().ShowMsgDetailTips(obj, pos, mTypeTips, DetailTipsTweenType.Auto);
		} else {
			SUIDetailTips.GetInstance ().HideSelf ();
		}
	}

    private void CheckGuide()
    {
        if(!Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_MAIN_TALENT)&&
            Game.GetInstance().home.logicMainChar.myGuide.IsGuideOpen("引导_变身开启") &&
            !Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_介绍3个变身效果"))
        {
            // The guide points at the third frame, which exists because maxTalentCount is 4.
            SUIGuide.GetInstance().ShowWithDesUIDetial("引导_介绍3个变身效果", talentFrameList[2].MyFrameObj.transform.position, 560, 264, SUIGuide.GUIDE_TEXT_POS.BOTTOM_LEFT, 1);
            return;
        }
        // Any other state hides the guide.
        SUIGuide.GetInstance().HideSelf();
    }

    private void CheckFirst()
    {
        // The guide is shown only when its group is incomplete, the guide is open and the step is
        // not yet completed; otherwise nothing is done.
        if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_FIRST_CHANGE)
           && Game.GetInstance().home.logicMainChar.myGuide.IsGuideOpen("引导_首次激活的提示")
            && !Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_首次激活的提示"))
           {
               SUIGuide.GetInstance().ShowWithDesUIDetial("引导_首次激活的提示", btnChange.gameObject.transform.position, 180, 90, SUIGuide.GUIDE_TEXT_POS.TOP_LEFT, 0);
               return;
           }

    }
    //////////////////////////////////////////////////////////////////////////


    private class MyFrame
    {
        public GameObject   MyFrameObj = null;

        private SUIMainCharTalent          pUIThis = null;

        private SUIImageButton      btnSelected = null;
        private GameObject          layerLock = null;
        private GameObject          layerActive = null;
        private GameObject          layerSelected = null;
        private UISprite            spIcon = null;

        private int                 frameIndex = -1;

        public MyFrame(SUIMainCharTalent pThis_, GameObject frameObj_, int frameIndex_)
        {
            pUIThis = pThis_;
            frameIndex = frameIndex_;

            MyFrameObj = frameObj_;
            Transform Trans = MyFrameObj.transform;

            btnSelected     = Trans.gameObject.GetComponent<SUIImageButton>();
            btnSelected.onBtnClick  = OnSelected;

            layerLock       = Trans.FindChild("layer_lock").gameObject;
            layerActive     = Trans.FindChild("layer_can_active").gameObject;
            layerSelected   = Trans.FindChild("sp_selected").gameObject;
            spIcon          = Trans.FindChild("sp_icon").gameObject.GetComponent<UISprite>();
        }

        public GameObject GetFrameObject()
        {
            return MyFrameObj;
        }

        public void Finish()
        {
            GameObject.Destroy(MyFrameObj);
            MyFrameObj = null;
        }

        public void UpdateInfo()
        {
            MyTalent talent = Game.GetInstance().home.logicMainChar.myTalent;
            // The icon comes from the character template of this frame's shape.
            spIcon.spriteName = talent.GetShapeCharTemplate (frameIndex).headID;
            // Uses the same enabled, activatable or locked rule as SetIndex, so the frame overlays
            // match the buttons.
            if (talent.shapeList[frameIndex].enable)
            { 
                layerLock.SetActive(false);
                layerActive.SetActive(false);
            }
            else
            { 
                if(talent.allowShapeCount > talent.GetHasEnableShapeCount())
                { 
                    layerLock.SetActive(false);
                    layerActive.SetActive(true);
                }
                else
                { 
                    layerLock.SetActive(true);
                    layerActive.SetActive(false);                    
                }
            }            
        }

        public void SetState(bool isSelected)
        {
            layerSelected.SetActive(isSelected);
            // The selected frame's button is disabled, so clicking it again does not re-run
            // SetIndex.
            btnSelected.isEnabled = !isSelected;
        }

        //////////////////////////////////////////////////////////////////////////
        /// event

        private void OnSelected(GameObject eventObj)
        {
            pUIThis.SetIndex(frameIndex);
        }
    }
}
