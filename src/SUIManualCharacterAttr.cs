/*
 * Fills the attribute panel for the character held in the SUIManualCharSort singleton's mNowChar:
 * stat labels, up to six master skills, the leader skill icon, normal and element skill texts,
 * fate entries and the story text. The constructor caches every label under the content by object
 * name, plus six fate rows and six master-skill cells; OnShow then runs UpdateBase, which sets
 * content and stacks the fate and story layers vertically, before UpdateChange, which depends on
 * the fate layer visibility set there. Pressing the leader skill or a master-skill cell shows a
 * detail tip beside it until release, and the split button switches the left pane to the character
 * view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class SUIManualCharacterAttr : Observer
{
	private GameObject mContentObj;
	private GameObject layerScrollView;
	private GameObject layerView;
	private GameObject layerForwardSkill;
	private GameObject layerFate;
	private GameObject layerStory;
	private UISprite spForwardSkillIcon;
	private SUIImageButton btnSplit;
	private List<GameObject> fateList;
	private List<MyFrame> masterList;
	private Dictionary<string, UILabel> labelDic;

	private CharTable.Template mChar;
	private bool isMainChar;
	/// <summary>
	/// Starting local position of the scrolling content, used by OnShow to spring it back to where
	/// it began.
	/// </summary>
	private Vector3 mPosStart = Vector3.zero;

	const int maxFateCount = 6;
	const int maxMasterCount = 6;

	//构造
	public SUIManualCharacterAttr (GameObject contentObj_)
	{
		mContentObj = contentObj_;
		fateList = new List<GameObject> ();
		masterList = new List<MyFrame> ();
		labelDic = new Dictionary<string, UILabel> ();
		btnSplit = mContentObj.transform.FindChild("btn_attr").gameObject.GetComponent<SUIImageButton>();
		btnSplit.onBtnClick = OnSplit;
		
		var tr = mContentObj.transform.FindChild ("content");
		layerScrollView = tr.gameObject;
		layerView = tr.FindChild ("layer_view").gameObject;
		mPosStart = layerScrollView.transform.localPosition;
		// Labels are looked up later by object name; when names repeat, the last label found wins.
		foreach (UILabel label in tr.GetComponentsInChildren<UILabel> ()) {
			string labelName = label.gameObject.name;
			if (labelDic.ContainsKey (labelName)) {
				labelDic [labelName] = label;
			} else {
				labelDic.Add (labelName, label);
			}
		}
		
		layerForwardSkill = tr.FindChild ("layer_view/layer_forward_skill").gameObject;
		layerFate = tr.FindChild ("layer_view/layer_character_fate").gameObject;
		layerStory = tr.FindChild ("layer_view/layer_story").gameObject;
		spForwardSkillIcon = tr.FindChild("layer_view/layer_forward_skill/sp_icon").gameObject.GetComponent<UISprite>() ;
		var spForwardSkillFrame = tr.FindChild("layer_view/layer_forward_skill/sp_frame").gameObject.GetComponent<UISprite>();
		var eventListener00 = spForwardSkillFrame.gameObject.GetComponent<UIEventListener>();
		eventListener00.onPress = OnPressForwardSkill;
		

		var trFate = layerFate.transform;		
		for (int i = 0; i < maxFateCount; ++i) {
			// Fate rows are named from fate_1, while master cells below start at ui_frame_0.
			var thisFate = trFate.FindChild (string.Format ("fate_{0}", i + 1)).gameObject;
			fateList.Add (thisFate);
		}

		var trMaster = tr.FindChild ("layer_view/layer_master_skill/layer_skill");
		for (int i = 0; i < maxMasterCount; ++i) {
			var go = trMaster.FindChild (string.Format ("ui_frame_{0}", i)).gameObject;
			MyFrame frame = new MyFrame (go);
			masterList.Add (frame);
		}
	}

	//析构
	public void OnFinish ()
	{
		mContentObj = null;
		fateList.Clear ();
		fateList = null;
		masterList.Clear ();
		masterList = null;
		labelDic.Clear ();
		labelDic = null;
	}

	//显示
	public void OnShow ()
	{
		// mNowChar must be set before this runs; every update reads mChar without a null check.
		mChar = SUIManualCharSort.GetInstance ().mNowChar;
		UpdateBase ();
		UpdateChange ();
		// Springs the scroll content back to the position recorded at construction, with strength
		// 100.
		SpringPanel.Begin(layerScrollView, mPosStart, 100f) ;
	}

	public void UpdateChange ()
	{
		labelDic ["label_intell"].text = mChar.intellValue.ToString ();
		labelDic ["label_strength"].text = mChar.strengthValue.ToString ();
		labelDic ["label_strong"].text = mChar.strongValue.ToString ();
		// Only runs when UpdateBase left the fate layer visible, and draws each filled fate's name
		// and text in the inactive color; the fate list length must not exceed the six cached
		// rows.
		if (layerFate.activeSelf) {
			for (int i = 0; i < mChar.yuanfenTemplate.yuanfenList.Count; ++i) {
				var thisFate = fateList [i];
				var thisFateName = thisFate.transform.FindChild ("fate_name").gameObject.GetComponent<UILabel> ();
				var thisFateDesc = thisFate.transform.FindChild ("desc").gameObject.GetComponent<UILabel> ();
				SUITools.SetLabelActiveColor (thisFateDesc, false);
				SUITools.SetLabelActiveColor (thisFateName, false);
			}
		}

	}

	private void UpdateBase ()
	{
		if (mChar.masterTemplate != null) {
			for (int i = 0; i < masterList.Count; ++i) {
				MasterTable.MasterAttrInfo info = null;
				bool isCanActive = false;
				// Example: three attributes and a 4-star character with enable stars 1, 3 and 5
				// light cells 0 and 1, gray cell 2 and hide its next arrow as the last one, and
				// hide cells 3 to 5 because they get null info.
				bool isLast = (i == mChar.masterTemplate.attrList.Count - 1);
				if (i < mChar.masterTemplate.attrList.Count) {
					info = mChar.masterTemplate.attrList [i];
					isCanActive = (mChar.star >= info.enableStar);
				}
				masterList [i].SetInfo (info, isCanActive, isLast);
			}
		} else {
			for (int i = 0; i < masterList.Count; ++i) {
				masterList [i].SetInfo (null, false, false);
			}
		}
		//示人示己技能设置icon
		if (mChar.leaderSkill != null) {
			layerForwardSkill.SetActive(true);
			spForwardSkillIcon.spriteName = mChar.leaderSkill.skillIcon;
		} else {
			layerForwardSkill.SetActive(false);
		}
		//普通攻击技能和角色技能（小元素技能）设置文字
		SkillTable.Template skill = null;
		skill = mChar.defaultSkill;	//普通攻击技能
		if (skill == null) {
			labelDic ["label_normal_skill_title"].text = string.Empty;
			labelDic ["label_normal_skill_des"].text = string.Empty;
		} else {
			labelDic ["label_normal_skill_title"].text = string.Format (DataMngr.GetText ("UITXT_DEFAULT_SKILL"), skill.name);
			labelDic ["label_normal_skill_des"].text = skill.skillDesc;
		}

		skill = mChar.xpSkill;//小元素技能
		if (skill == null) {
			labelDic ["label_char_skill_title"].text = string.Empty;
			labelDic ["label_char_skill_des"].text = string.Empty;
		} else {
			labelDic ["label_char_skill_title"].text = string.Format (DataMngr.GetText ("UITXT_XP_SKILL"), skill.name);
			labelDic ["label_char_skill_des"].text = skill.skillDesc;
		}

		// preLocalY tracks the bottom edge of the last visible layer; if the fate layer is hidden
		// it stays at that layer's top, so the story takes its place.
		float preLocalY = layerFate.transform.localPosition.y;
		if (isMainChar || mChar.yuanfenTemplate == null || mChar.yuanfenTemplate.yuanfenList == null || mChar.yuanfenTemplate.yuanfenList.Count == 0) {
			layerFate.SetActive (false);
		} else {
			layerFate.SetActive (true);
			for (int i = 0; i < fateList.Count; ++i) {
				GameObject thisFate = fateList [i];
				if (mChar.yuanfenTemplate.yuanfenList.Count <= i) {
					NGUITools.SetActive (thisFate, false);
					continue;
				} else {
					NGUITools.SetActive (thisFate, true);
					// The layer height grows to reach the bottom of each shown row: a row at y
					// -120 with height 40 makes it 160, and the last shown row sets the final
					// height.
					layerFate.GetComponent<UIWidget> ().height = (int)(-thisFate.transform.localPosition.y + thisFate.GetComponent<UIWidget> ().height);
					
					YuanfenDetailTable.Template fateInfo = mChar.yuanfenTemplate.yuanfenList [i];
					UILabel labelName = thisFate.transform.FindChild ("fate_name").gameObject.GetComponent<UILabel> ();
					UILabel labelDesc = thisFate.transform.FindChild ("desc").gameObject.GetComponent<UILabel> ();
					labelName.text = fateInfo.yuanfenTitle;
					labelDesc.text = fateInfo.yuanfenDesc;
				}
			}
			// Example: a fate layer at y -300 with height 160 puts the bottom at -460.
			preLocalY = layerFate.transform.localPosition.y - layerFate.GetComponent<UIWidget> ().height;
		}

		if (isMainChar) {
			layerStory.SetActive (false);
		} else {
			layerStory.SetActive (true);
			
			// The story sits 10 units below the previous bottom, -470 in the example above.
			layerStory.transform.localPosition =
				new Vector3 (layerStory.transform.localPosition.x, preLocalY - 10f, layerStory.transform.localPosition.z);
			
			var labelDes = labelDic["label_char_story_des"];
			// Literal backslash-n pairs in the table text become line breaks.
			labelDes.text = mChar.description.Replace("\\n","\n");
			// Story height reaches down to the bottom of its description label, and the next
			// bottom edge follows from it.
			layerStory.GetComponent<UIWidget> ().height = (int)(-labelDes.gameObject.transform.localPosition.y + labelDes.gameObject.GetComponent<UIWidget> ().height);
			preLocalY = layerStory.transform.localPosition.y-layerStory.GetComponent<UIWidget> ().height;
		}
		// The view height equals the distance from its origin down to the lowest layer bottom.
		layerView.GetComponent<UIWidget> ().height = (int)(-preLocalY);
	}
	
	void OnSplit(GameObject obj)
	{	
		SUIManualCharSort.GetInstance ().uiSUIManualCharacter.switchChar();

	}

	private void OnPressForwardSkill(GameObject obj,bool isPress)
	{
		if (isPress) 
		{
			if (mChar.leaderSkill == null)
			{
				SUIDetailTips.GetInstance().HideSelf();
				return ;
			}
			
			UIWidget temp = obj.GetComponent<UIWidget>() ;
			// The tip is anchored up and to the right of the pressed frame: a frame at (100, 50)
			// sized 80 by 60 gives (150, 90); integer division drops the half on odd sizes.
			float x = obj.transform.localPosition.x + temp.width/2 + 10 ;
			float y = obj.transform.localPosition.y + temp.height/2 + 10 ;
			Vector3 pos = new Vector3(x, y, obj.transform.localPosition.z);
			SUIDetailTips.GetInstance().ShowSkillDetailTips(obj, pos, mChar.leaderSkill.prototypeID, DetailTipsTweenType.Auto) ;
		}
		else 
		{
			SUIDetailTips.GetInstance().HideSelf();
		}
	}
	
	//大师技能对应的窗口
	private class MyFrame
	{
		private GameObject MyFrameObj;
		private UISprite spIcon;
		private UISprite spIconFrame;
		private GameObject spNext;
		private bool isActive;
		private MasterTable.MasterAttrInfo masterInfo;
				
		public MyFrame (GameObject frameObj_)
		{
			MyFrameObj = frameObj_;
			Transform trMyFrame = MyFrameObj.transform;
			spIcon = trMyFrame.FindChild ("sp_icon").gameObject.GetComponent<UISprite> ();
			spIconFrame = trMyFrame.FindChild ("sp_frame").gameObject.GetComponent<UISprite> ();
			spNext = trMyFrame.FindChild ("sp_next").gameObject;
			UIEventListener eventListener = MyFrameObj.GetComponent<UIEventListener>() ;
			eventListener.onPress = OnPressSkill;
		}
		
		public GameObject GetFrameObject ()
		{
			return MyFrameObj;
		}
		
		public void Finish ()
		{
			UnityEngine.Object.Destroy (MyFrameObj);
			masterInfo = null;
			MyFrameObj = null;
		}

		public void SetInfo(MasterTable.MasterAttrInfo masterInfo_, bool isActive_, bool isLast_)
		{
			// A null entry hides the cell and clears the stored info, so OnPressSkill hides the
			// tip instead of showing one.
			if (masterInfo_ == null) {
				MyFrameObj.SetActive(false);
				masterInfo = masterInfo_;
				isActive = false;
				return ;
			}

			MyFrameObj.SetActive (true);
			isActive = isActive_;
			spNext.SetActive(!isLast_);
			SUITools.SetToGray (spIcon.gameObject, !isActive);
			SUITools.SetToGray (spIconFrame.gameObject, !isActive);
			
			// When the same attribute as before is shown again, the icon is left as is; only
			// activity, gray state and the next arrow change.
			if (masterInfo != null && masterInfo.attrTemplate.prototypeStr == masterInfo_.attrTemplate.prototypeStr) {
				return ;
			}
			masterInfo = masterInfo_;
			
			spIcon.spriteName = masterInfo.attrTemplate.icon;
		}
		
		/// <summary>
		/// Press shows the master detail tip with this cell's active state, placed as for the
		/// leader skill; release hides it.
		/// </summary>
		private void OnPressSkill (GameObject obj, bool isPress)
		{
			if (isPress) {
				if(masterInfo == null )
				{
					SUIDetailTips.GetInstance().HideSelf();
					return ;
				}

				UIWidget temp = obj.GetComponent<UIWidget>() ;
				float x = obj.transform.localPosition.x + temp.width/2 + 10 ;
				float y = obj.transform.localPosition.y + temp.height/2 + 10 ;
				Vector3 pos = new Vector3(x, y, obj.transform.localPosition.z);
				SUIDetailTips.GetInstance().ShowMasterDetailTips(obj, pos, masterInfo, isActive, DetailTipsTweenType.Auto);
			} else {
				SUIDetailTips.GetInstance().HideSelf();
			}
		}
	}
}
