/*
 * Drives the formation level-up panel: it reads the current level of the shown formation and fills
 * the stat, cost and max-level widgets, then sends upgrade requests when a button is pressed. The
 * constructor wires every widget and creates one render-effect unit, which OnFinish releases.
 * OnShow or UpdateData refreshes the panel, and PlayLevelUp plays the effect into the txUp texture
 * until its end callback or OnHide hides it again. The two buttons send a request and show a
 * waiting overlay.
 */
using System;
using UnityEngine;

class SUIFormationLvup : Observer
{
	//////////////
	#region Ui
	GameObject mContentObj;

	GameObject layerConsume;
	GameObject layerPropUp;

	UILabel labelMax;
	UILabel labelMoneyNum; // 银币
	UILabel labelStoneNum; //神姬晶石
	UILabel labelPropFront;
	UILabel labelPropBack;
	UILabel labelPropFrontUp;
	UILabel labelPropBackUp;
	UISprite spIcon;
	UITexture txUp;

	SUIImageButton btnLvUp;
	SUIImageButton btnLvUpMax;
	#endregion

	//////////////
	#region role
	FormationTable.Template mFormationInfo;
	#endregion
	#region effect Up
	/// <summary>
	/// One effect unit per panel, created in the constructor and removed from the render-texture
	/// manager in OnFinish.
	/// </summary>
	SUIRenderEffect mEffectObject;
	#endregion
	//////////////

	public SUIFormationLvup(GameObject contentObj_)
	{
		mContentObj = contentObj_;

		btnLvUp = mContentObj.transform.FindChild("btn_lvUp").gameObject.GetComponent<SUIImageButton>();
		// Both buttons are bound here once. The handlers read mFormationInfo, so UpdateData or
		// OnShow must run before either can be pressed.
		btnLvUp.onBtnClick = OnLvUp;
		btnLvUpMax = mContentObj.transform.FindChild("btn_lvUp_max").gameObject.GetComponent<SUIImageButton>();
		btnLvUpMax.onBtnClick = OnLvUpMax;
		Transform transContent = mContentObj.transform.FindChild("content");

		labelPropFront = transContent.FindChild("layer_attr/label_prop_front").gameObject.GetComponent<UILabel>();
		labelPropBack = transContent.FindChild("layer_attr/label_prop_back").gameObject.GetComponent<UILabel>();
		layerPropUp = transContent.FindChild("layer_attr/layer_prop_up").gameObject;
		labelPropFrontUp = layerPropUp.transform.FindChild("label_prop_front_up").gameObject.GetComponent<UILabel>();
		labelPropBackUp = layerPropUp.transform.FindChild("label_prop_back_up").gameObject.GetComponent<UILabel>();

		layerConsume = transContent.FindChild("layer_consum").gameObject;
		labelMoneyNum = transContent.FindChild("layer_consum/label_consum_money").gameObject.GetComponent<UILabel>();
		labelStoneNum = transContent.FindChild("layer_consum/label_consum_stone").gameObject.GetComponent<UILabel>();
		labelMax = transContent.FindChild("label_max").gameObject.GetComponent<UILabel>();
		labelMax.text = DataMngr.GetText("UITXT_FORMATION_LIST_LV_MAX");
		spIcon = transContent.FindChild("sp_icon").gameObject.GetComponent<UISprite>();
		txUp = transContent.FindChild("tx_up").gameObject.GetComponent<UITexture>();

		mEffectObject = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("ui_active_frame_0");
		// When the effect reaches its end, EffectUpEnd hides the texture that displayed it.
		mEffectObject.SetCallback(SUIRenderEffect.Action.END, EffectUpEnd);

	}

	public void OnFinish()
	{
		mContentObj = null;

		//////////////
		if (mEffectObject != null)
		{
			SUIRenderTextureMngr.GetInstance().RemoveUnit(mEffectObject);
			mEffectObject = null;
		}
	}

	public void OnShow(FormationTable.Template formationInfo_)
	{
		UpdateData(formationInfo_);
		this.txUp.gameObject.SetActive(false);
	}

	public void OnHide()
	{
		EffectUpEnd();
	}


	public void UpdateData(FormationTable.Template formationInfo_)
	{
		UpdateBase(formationInfo_);
		// The assignment follows UpdateBase so that the icon check sees the previously shown
		// formation. UpdateChange then reads this field.
		this.mFormationInfo = formationInfo_;

		UpdateChange();
	}

	public void PlayLevelUp()
	{
		if (mEffectObject != null)
		{
			mEffectObject.Enable();
			// Stopping before playing makes a repeated level-up restart the effect from its
			// beginning. The texture is shown and pointed at the effect's output before playback
			// starts.
			mEffectObject.Stop();
			txUp.gameObject.SetActive(true);
			txUp.mainTexture = mEffectObject.texture;
			mEffectObject.Play();
		}
	}

	#region internal

	void EffectUpEnd()
	{
		txUp.gameObject.SetActive(false);
		if (mEffectObject != null)
		{
			mEffectObject.Disable();
		}
	}


	void UpdateBase(FormationTable.Template formationInfo_)
	{
		// The icon is rewritten only when the formation differs from the one already shown, by
		// prototypeID, or on the first call, when no formation is held yet.
		if (mFormationInfo != null && mFormationInfo.prototypeID == formationInfo_.prototypeID)
			return;
		spIcon.spriteName = formationInfo_.iconResIndex;
	}

	void UpdateChange()
	{
		Formation logicData = Game.GetInstance().home.logicMainChar.GetFormationLogicData(mFormationInfo.prototypeID);
		// If the character has no logic data for this formation, it is treated as level 1.
		int curLvl = 1;
		if (logicData != null)
		{
			curLvl = logicData.level;
		}

		// The number of level entries is the maximum level. For example, with 5 entries, a
		// formation at level 5 shows the max state and one at level 3 takes the else branch.
		int maxLvl = mFormationInfo.levDataList.Count;

		if (curLvl == maxLvl)	//level满
		{
			labelPropFront.text = mFormationInfo.GetFieldsString(curLvl, 0);
			labelPropBack.text = mFormationInfo.GetFieldsString(curLvl, 1);

			btnLvUp.gameObject.SetActive(false);
			btnLvUpMax.gameObject.SetActive(false);
			layerPropUp.SetActive(false);
			layerConsume.SetActive(false);
			this.labelMax.gameObject.SetActive(true);
		}
		else
		{
			this.labelMax.gameObject.SetActive(false);
			// Below max, the main labels preview the next level's stats. The "up" labels show the
			// increase from the current level, and the cost comes from the current level's data,
			// so level 3 shows level-4 stats and the level-3 cost.
			labelPropFront.text = mFormationInfo.GetFieldsString(curLvl+1, 0);
			labelPropBack.text = mFormationInfo.GetFieldsString(curLvl+1, 1);

			btnLvUp.gameObject.SetActive(true);
			btnLvUpMax.gameObject.SetActive(true);
			layerPropUp.SetActive(true);
			labelPropFrontUp.text = mFormationInfo.GetAddFieldsString(curLvl, 0);
			labelPropBackUp.text = mFormationInfo.GetAddFieldsString(curLvl, 1);
			layerConsume.SetActive(true);
			FormationTable.Template.LevelData ldata = mFormationInfo.GetLevelData(curLvl);
			labelStoneNum.text = ldata.consumeSkyStone.ToString();
			labelMoneyNum.text = ldata.consumeMoney.ToString();

		}
	}


	void OnLvUp(GameObject eventObj)
	{
		SUIWaiting.GetInstance().ShowSelf();
		// Shows the waiting overlay, then requests an upgrade with 1 as the second argument. The
		// max button sends 0 instead.
		UILogic.GetInstance().UpgradeFormation(mFormationInfo.prototypeID, 1);
	}
	void OnLvUpMax(GameObject eventObj)
	{
		SUIWaiting.GetInstance().ShowSelf();
		UILogic.GetInstance().UpgradeFormation(mFormationInfo.prototypeID, 0);
	}

	#endregion
}
