/*
 * Shows the tower score tab: the player's total score, five reward boxes tied to score thresholds,
 * up to ten possible drop items and the rule text. OnShow refreshes the boxes, joins the rule
 * lines, fills the drop frames and then activates the content. The window calls UpdateData again
 * after a sync or a claimed reward. Each BoxItem compares its threshold with myBabel's claimed set
 * and total score to pick one of three layers, and claiming sends that threshold through UILogic.
 * All boxes share one render effect owned by the outer class.
 */
using System;
using System.Collections.Generic;
using Elvaro.Proto;
using UnityEngine;

internal class SUIBabelScore : BabelContent
{
	/// <summary>
	/// These match the literal 10 and 5 in the DropItem and InitComponents loops. The prefab must
	/// contain children ui_frame_0 to ui_frame_9 and ui_box_0 to ui_box_4.
	/// </summary>
	private const int mItemNum = 10;

	private const int mBoxNum = 5;

	private GameObject mContentObj;

	private BabelContentType _contentType;

	private UILabel labelScore;

	private UILabel labelRule;

	private DropItem mDropItem;

	private List<BoxItem> mBoxList;

	/// <summary>
	/// One effect is shared by every box. It may be null, so each use checks it first.
	/// </summary>
	private SUIRenderEffect effectReward;

	private List<int> scoreList;

	public BabelContentType Type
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

	public SUIBabelScore(GameObject _contentObj, BabelContentType _type)
	{
		Type = _type;
		mContentObj = _contentObj;
		mBoxList = new List<BoxItem>();
		InitComponents();
	}

	public void OnShow()
	{
		UpdateData();
		string rule1 = DataMngr.GetText("UITXT_TOWER_RULES_1");
		string rule2 = DataMngr.GetText("UITXT_TOWER_RULES_2");
		string rule3 = DataMngr.GetText("UITXT_TOWER_RULES_3");
		string rule4 = DataMngr.GetText("UITXT_TOWER_RULES_4");
		// A rule gets a trailing newline only when the next rule is non-empty. Rules "A", "B", "",
		// "" give "A\nB". Rules "A", "", "C", "" give "A" + "\n" + "C".
		if (rule2 != string.Empty)
		{
			rule1 += "\n";
		}
		if (rule3 != string.Empty)
		{
			rule2 += "\n";
		}
		if (rule4 != string.Empty)
		{
			rule3 += "\n";
		}
		labelRule.text = rule1 + rule2 + rule3 + rule4;
		mDropItem.setItemInfo();
		mContentObj.SetActive(true);
	}

	public void OnHide()
	{
		mContentObj.SetActive(false);
		// Disabling the shared effect stops it running while the tab is hidden.
		if (effectReward != null)
		{
			effectReward.Disable();
		}
	}

	public void UpdateData()
	{
		scoreList = DataMngr.GetBabelScoreList();
		labelScore.text = Game.GetInstance().home.logicMainChar.myBabel.GetTotalScore().ToString();
		// Boxes are matched to thresholds by position: box i takes scoreList[i].
		for (int i = 0; i < mBoxList.Count; i++)
		{
			mBoxList[i].setBoxInfo(scoreList[i]);
		}
	}

	private void InitComponents()
	{
		Transform transform = mContentObj.transform;
		labelScore = transform.FindChild("label_score").GetComponent<UILabel>();
		Transform transform2 = transform.FindChild("layer_box");
		Transform transform3 = transform.FindChild("layer_reward");
		Transform transform4 = transform.FindChild("layer_rule");
		labelRule = transform4.FindChild("label_rule").GetComponent<UILabel>();
		for (int i = 0; i < 5; i++)
		{
			BoxItem item = new BoxItem(this, transform2, i);
			mBoxList.Add(item);
		}
		mDropItem = new DropItem(transform3);
		effectReward = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("ui_item_frame_reward");
	}

	/// <summary>
	/// Shows a threshold box in one of three states: layer_0 for already claimed, layer_1 for a
	/// claimable button with the effect, and layer_2 for locked, showing the threshold.
	/// </summary>
	private class BoxItem
	{
		private SUIBabelScore pUIThis;

		private Transform layer_0;

		private Transform layer_1;

		private Transform layer_2;

		private UILabel labelScore;

		private SUIImageButton btn_1;

		private UITexture txRewardEffect;

		private int scoreThis;

		public BoxItem(SUIBabelScore pUI, Transform layerBox, int index)
		{
			pUIThis = pUI;
			Transform transform = layerBox.FindChild("ui_box_" + index);
			layer_0 = transform.FindChild("layer_0");
			layer_1 = transform.FindChild("layer_1");
			layer_2 = transform.FindChild("layer_2");
			labelScore = layer_2.FindChild("label_score").GetComponent<UILabel>();
			btn_1 = layer_1.GetComponent<SUIImageButton>();
			btn_1.onBtnClick = GetBoxGift;
			txRewardEffect = layer_1.FindChild("tx_effect").GetComponent<UITexture>();
		}

		private void GetBoxGift(GameObject _obj)
		{
			// Sends this box's threshold. The window's OnScoreRewardReply shows the drops and
			// calls UpdateData, which redraws the boxes.
			UILogic.GetInstance().DoBabelQueryScoreReward(scoreThis);
		}

		public void setBoxInfo(int pScore)
		{
			labelScore.text = string.Format(DataMngr.GetText("UILOCAL_BABEL_BOX_SCORE"), pScore);
			scoreThis = pScore;
			HashSet<int> scoreRewardSet = Game.GetInstance().home.logicMainChar.myBabel.GetScoreRewardSet();
			int totalScore = Game.GetInstance().home.logicMainChar.myBabel.GetTotalScore();
			// The claimed check runs first, so a claimed box shows layer_0 even when the total
			// score is above its threshold.
			foreach (int item in scoreRewardSet)
			{
				if (item == pScore)
				{
					setGetType();
					return;
				}
			}
			// With threshold 300 and total 450 the box is claimable. With total 200 it stays
			// locked.
			if (pScore <= totalScore)
			{
				setCanGetType();
			}
			else
			{
				setCantType();
			}
		}

		private void setGetType()
		{
			layer_0.gameObject.SetActive(true);
			layer_1.gameObject.SetActive(false);
			layer_2.gameObject.SetActive(false);
		}

		private void setCanGetType()
		{
			layer_0.gameObject.SetActive(false);
			layer_1.gameObject.SetActive(true);
			if (pUIThis.effectReward != null)
			{
				// Stop followed by Play restarts the shared effect. Every claimable box points its
				// texture at the same effect texture.
				txRewardEffect.gameObject.SetActive(true);
				pUIThis.effectReward.Enable();
				pUIThis.effectReward.Stop();
				txRewardEffect.mainTexture = pUIThis.effectReward.texture;
				pUIThis.effectReward.Play();
			}
			layer_2.gameObject.SetActive(false);
		}

		private void setCantType()
		{
			layer_0.gameObject.SetActive(false);
			layer_1.gameObject.SetActive(false);
			layer_2.gameObject.SetActive(true);
		}
	}

	private class DropItem
	{
		private List<SUITooltipItemWidget> dropItemList;

		private List<GameObject> frameObjList;

		public DropItem(Transform layerReward)
		{
			dropItemList = new List<SUITooltipItemWidget>();
			frameObjList = new List<GameObject>();
			for (int i = 0; i < 10; i++)
			{
				string name = string.Format("ui_frame_{0}", i);
				GameObject gameObject = layerReward.FindChild(name).gameObject;
				frameObjList.Add(gameObject);
				SUITooltipItemWidget item = new SUITooltipItemWidget(gameObject);
				dropItemList.Add(item);
			}
		}

		public void setItemInfo()
		{
			List<DropsObjectTable.Template> babelScoreDropList = DataMngr.GetBabelScoreDropList();
			for (int i = 0; i < 10; i++)
			{
				// With fewer templates than frames, the extra frames are hidden. For example, 6
				// drops leave frames 6 to 9 inactive.
				if (i >= babelScoreDropList.Count)
				{
					dropItemList[i].widgetObj.SetActive(false);
					continue;
				}
				dropItemList[i].widgetObj.SetActive(true);
				dropItemList[i].ShowWithDropTemplate(babelScoreDropList[i], babelScoreDropList[i].objNum);
			}
		}
	}
}
