//
// SUIBabelFight.cs
// 这一层面显示的战斗内容界面。
//

using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Drives the tower-climb panel for one floor. OnShow hides every section, shows the waiting
/// indicator and asks UILogic to match an opponent. UpdateData rebuilds the view from the current
/// level info and the opponent held by myBabel. The left path lights one of 15 cells, grouped as 5
/// layers of 3. The right side picks one of four states by level status: challenge with the
/// opponent's formation, reward claiming, or a win or loss result with the reset cost. Buttons send
/// fight, reset, reward and detail requests through UILogic, and charDetailDict maps each detail
/// button to its cell.
/// </summary>
class SUIBabelFight : BabelContent
{
	//掉落物品数
	private const int mItemNum = 5;
	//每层小关数
	private const int mOneStepNum = 3;
	//总共层数
	private const int mStepNum = 5;
	//总共关数
	private const int mStepAll = mStepNum*mOneStepNum;

	/// <summary>
	/// Root object of the whole panel; OnHide deactivates it, and UpdateData reactivates it only
	/// after every section has been filled.
	/// </summary>
	private GameObject mContentObj;
	
	//内容类别
	private BabelContentType _contentType; 	
	
	//掉落物品相关
	private DropItem mDropItem;
	
	//爬塔路径的五层
	private List<Transform> layerStepList;
	
	//爬塔路径的15小格
	private List<Transform> uiStepList;
	
	//右侧
	private Transform layerFight;
	private Transform layerReward;
	
	/// <summary>
	/// Parent of the five path layers and of the drop-item frames; HideComponent hides it and
	/// setLayerStep shows it again.
	/// </summary>
	private Transform layerStep;
	private Transform layerForm;
	
	//人物详情
	private Dictionary<GameObject,Elvaro.Proto.PlayerSnapshot.CellInfo> charDetailDict;
	
	//挑战对象
	private Elvaro.Proto.PlayerSnapshot mPlayer;
	
	private SUIImageButton btnFight;
	private SUIImageButton btnFormation;
	private SUIImageButton btnReset;
	private SUIImageButton btnReward;
	
	private UILabel labelName;
	private UILabel labelPower;
	
	/// <summary>
	/// These three lists are filled in parallel by InitComponents with one entry per formation slot
	/// 0 to 5, so index i in each list refers to the same block.
	/// </summary>
	private List<Transform> blockTrans;
	private List<GameObject> spBgs;
	private List<GameObject> layerCharInfo;

	private Transform layerResult;
	private Transform layerConsume;

	private UILabel labelResetLast;
	private UILabel labelConsumeNum;
	private UILabel labelFightTips;
	private UILabel labelLose;
	private UILabel labelWin;
	
	private UILabel labelRewardTitle;
	private UISprite spriteReward;
	
	//特效
	private SUIRenderEffect effectReward; 
	/// <summary>
	/// Receives the render texture of effectReward each time playEffect runs.
	/// </summary>
	private UITexture txRewardEffect;
	
	/// <summary>
	/// The slot lists must exist before InitComponents runs, because it appends six entries to each
	/// of them.
	/// </summary>
	public SUIBabelFight(GameObject _contentObj, BabelContentType _type)
	{
		Type = _type;
		mContentObj = _contentObj;
		blockTrans = new List<Transform>();
		spBgs = new List<GameObject>();
		layerCharInfo = new List<GameObject>();
		
		InitComponents();
	}

    public BabelContentType Type
	{
		get{return _contentType;}
		set{_contentType = value;}
	}	
	
	/// <summary>
	/// Only clears the view and sends the opponent match request; the panel content itself is
	/// filled by UpdateData.
	/// </summary>
	public void OnShow()
	{
		SUIWaiting.GetInstance().ShowSelf();
		HideComponent();
		UILogic.GetInstance().DoBabelMatchOpponent();
	}
	
	public void OnHide()
	{
		mContentObj.SetActive(false);
		if( effectReward != null )
		{
			effectReward.Disable();
		}
	}

	public void UpdateData()
	{
		MyBabel.LevelInfo levelinfo = Game.GetInstance().home.logicMainChar.myBabel.GetCurLevelInfo();
		
		mPlayer = Game.GetInstance().home.logicMainChar.myBabel.GetFightOpponent();
		setLayerStep(levelinfo);
		setRightContent(levelinfo);
		mDropItem.setItemInfo(levelinfo.curLevel);
		mContentObj.SetActive(true);
		
		// Remaining resets are the number of reset prices minus the resets already spent. A status
		// above BABEL_LEVEL_GAIN subtracts one from the challenge count first. Example: 3 prices
		// and a challenge count of 2 give 2 remaining for a status above GAIN, and 1 remaining for
		// a status at or below it.
		int resetActual = Game.GetInstance().home.logicMainChar.myParams.resetBabelGold.Length;
		int resetUesd = (levelinfo.status <= LogicDef.BABEL_LEVEL_GAIN) ? 0 : 1;
		int reset = Game.GetInstance().home.logicMainChar.myBabel.GetChallengeCount() - resetUesd;
		int resetLast = resetActual - reset;
		labelResetLast.text = string.Format("今日剩余重置次数： {0}", resetLast);
	}

	private void InitComponents()
	{
		Transform trans = mContentObj.transform;
		
		layerStepList = new List<Transform>();
		uiStepList = new List<Transform>();
		
		layerStep = trans.FindChild("layer_step");
		
		mDropItem = new DropItem(layerStep.FindChild("layer_reward"));
		
		// uiStepList is filled layer by layer, so cell ui_step_j of layer i lands at index i*3+j.
		// Level n (1-based) later maps to index n-1; for example, level 8 is layer 2, ui_step_1.
		for (int i =0; i < mStepNum; i++)
		{
			string str = string.Format("layer_step_{0}", i);
			Transform lstep = layerStep.FindChild(str);
			layerStepList.Add(lstep);
			for (int j = 0; j < mOneStepNum; j++)
			{
				str = string.Format("ui_step_{0}", j);
				uiStepList.Add(lstep.FindChild(str));
			}
			
			// Every layer starts hidden; setLayerStep shows only the layer that holds the current
			// level.
			lstep.gameObject.SetActive(false);
		}
		
		layerFight = trans.FindChild("layer_fight");
		layerReward = trans.FindChild("layer_reward");
		
		layerForm = layerFight.FindChild("layer_form");
		layerResult = layerFight.FindChild("layer_result");
		
		btnFight = layerForm.FindChild("btn_fight").GetComponent<SUIImageButton>();
		btnFormation = layerForm.FindChild("btn_formation").GetComponent<SUIImageButton>();
		btnReset = layerResult.FindChild("btn_reset").GetComponent<SUIImageButton>();
		btnReward = layerReward.FindChild("btn_reward").GetComponent<SUIImageButton>();
		
		labelName = layerForm.FindChild("label_player_name").GetComponent<UILabel>();
		labelPower = layerForm.FindChild("label_power").GetComponent<UILabel>();
		
		// Six formation slots, block0 to block5; UpdateFormationFight loops over the same count.
		for( int i = 0; i < 6; i++ )
		{
			Transform trans1 = layerForm.FindChild("layer_block").FindChild(string.Format("block{0}",i));
			blockTrans.Add(trans1);
			GameObject go = trans1.transform.FindChild("layer_bg").gameObject;
			spBgs.Add(go);
			GameObject go1 = trans1.FindChild("layer_char_info").gameObject;
			layerCharInfo.Add(go1);
		}

		btnFight.onBtnClick = OnClickFight;
		btnFormation.onBtnClick = OnClickFormation;
		btnReset.onBtnClick = OnClickReset;
		btnReward.onBtnClick = OnClickReward;
		
		labelRewardTitle = layerReward.FindChild("label_reward").GetComponent<UILabel>();
		spriteReward = layerReward.FindChild("layer_box/sp_icon").GetComponent<UISprite>();
		txRewardEffect = layerReward.transform.FindChild("layer_box/tx_effect").GetComponent<UITexture>();
		// The reward icon itself is clickable and sends the same claim request as btnReward.
		SUIImageButton spRewardBtn = spriteReward.gameObject.GetComponent<SUIImageButton>();
		spRewardBtn.onBtnClick = OnClickReward;
		
		layerConsume = layerResult.transform.FindChild("layer_consume");
		
		labelResetLast = layerResult.FindChild("label_fight_num").GetComponent<UILabel>();
		labelConsumeNum = layerConsume.FindChild("label_consume_num").GetComponent<UILabel>();
		labelFightTips = layerResult.FindChild("label_fight_tips").GetComponent<UILabel>();
		labelLose = layerResult.FindChild("label_lose").GetComponent<UILabel>();
		labelWin = layerResult.FindChild("label_win").GetComponent<UILabel>();

		labelFightTips.text = DataMngr.GetText("UITXT_TOWER_CHONG_ZHI");
		labelLose.text = DataMngr.GetText("UITXT_TOWER_FAIL");
		labelWin.text = DataMngr.GetText("UITXT_TOWER_WIN");
		
		
		// playEffect and OnHide test effectReward for null before using it.
		effectReward = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("ui_item_frame_reward");
	}

	private void setLayerStep(MyBabel.LevelInfo levelInfo)
	{
		layerStep.gameObject.SetActive(true);
		//根据关卡数设置
		int curLevel = levelInfo.curLevel;
		//用于隐藏无用显示
		for (int i = 0; i < mStepNum; i++)
		{
			layerStepList[i].gameObject.SetActive(false);
		}

		//设置当前层显示
		int qiang = ((curLevel-1)/mOneStepNum);
		if( qiang < mStepNum )
		{
			layerStepList[qiang].gameObject.SetActive(true);	
		}
		
		//设置小格的显示
		for (int i = 1; i <= mStepAll; i++)
		{
			if (i == curLevel) //当前格
			{
				uiStepList[i-1].FindChild("sp_light").gameObject.SetActive(true);	//高亮显示
				uiStepList[i-1].FindChild("label_set").GetComponent<UILabel>().color = new Color(1f,1f,1f,1f);
			}
			else
			{
				uiStepList[i-1].FindChild("sp_light").gameObject.SetActive(false);
				uiStepList[i-1].FindChild("label_set").GetComponent<UILabel>().color = new Color(0.7254902f,0.7254902f,0.7254902f,1f);
			}
		}
		
	}

	/// <summary>
	/// Hides every section, so nothing from the previous state shows before the match request is
	/// sent.
	/// </summary>
	private void HideComponent()
	{
		layerReward.gameObject.SetActive(false);
		layerFight.gameObject.SetActive(false);
		layerForm.gameObject.SetActive(false);
		layerResult.gameObject.SetActive(false);
		btnFight.gameObject.SetActive(false);
		btnFormation.gameObject.SetActive(false);
		btnReset.gameObject.SetActive(false);
		layerStep.gameObject.SetActive(false);
	}
	
	//根据状态设置右侧内容
	private void setRightContent(MyBabel.LevelInfo levelinfo)
	{
		// Each branch sets the visibility of its sections explicitly, because an earlier call may
		// have left any of them shown. A status that matches no branch leaves the right side as it
		// was.
		if (levelinfo.status == LogicDef.BABEL_LEVEL_NULL)//挑战层
		{
				layerReward.gameObject.SetActive(false);
			layerFight.gameObject.SetActive(true);
				layerForm.gameObject.SetActive(true);
				layerResult.gameObject.SetActive(false);
				btnFight.gameObject.SetActive(true);
				btnFormation.gameObject.SetActive(true);
				btnReset.gameObject.SetActive(false);
			
			UpdateFormationFight();
		}
		else if (levelinfo.status == LogicDef.BABEL_LEVEL_GAIN)//胜利奖励层
		{
			layerReward.gameObject.SetActive(true);
			layerFight.gameObject.SetActive(false);
			layerResult.gameObject.SetActive(false);
			btnFight.gameObject.SetActive(false);
			btnReset.gameObject.SetActive(false);
			playEffect();
			UpdateLevelReward();
		}
		else if (levelinfo.status == LogicDef.BABEL_LEVEL_FAILED)//失败层
		{
			layerFight.gameObject.SetActive(true);
			layerReward.gameObject.SetActive(false);
			layerResult.gameObject.SetActive(true);
			labelWin.gameObject.SetActive(false);
			labelLose.gameObject.SetActive(true);
			labelFightTips.gameObject.SetActive(true);
			labelFightTips.text = DataMngr.GetText("UITXT_TOWER_CHONG_ZHI");
			btnReset.gameObject.SetActive(true);
			btnFight.gameObject.SetActive(false);
			// UpdateFormationFight still fills the opponent's slots, but it reactivates layerForm,
			// so the next line hides it again and leaves the result section in view.
			UpdateFormationFight();
			layerForm.gameObject.SetActive(false);
			ShowReset();
		}
		else if (levelinfo.status == LogicDef.BABEL_LEVEL_COMPLETE)//成功
		{
			layerFight.gameObject.SetActive(true);
			layerReward.gameObject.SetActive(false);
			layerResult.gameObject.SetActive(true);
			labelWin.gameObject.SetActive(true);
			labelLose.gameObject.SetActive(false);
			labelFightTips.text = DataMngr.GetText("UITXT_TOWER_SHENG_LI");
			btnReset.gameObject.SetActive(true);
			btnFight.gameObject.SetActive(false);
			UpdateFormationFight();
			layerForm.gameObject.SetActive(false);
			ShowReset();
		}
	}
	
	private void playEffect()
	{
		// The effect is enabled before its texture is read and bound to txRewardEffect; it is then
		// stopped and played.
		if( effectReward != null )
		{
			txRewardEffect.gameObject.SetActive(true);

			effectReward.Enable();
			effectReward.Stop();
			txRewardEffect.mainTexture = effectReward.texture;
			effectReward.Play();
		}
	}

	//更新挑战对象
	private void UpdateFormationFight()
	{
		// With no opponent, the formation area and its buttons are hidden, overriding what
		// setRightContent just turned on.
		if (mPlayer == null) 
		{
			layerForm.gameObject.SetActive(false);
			btnFormation.gameObject.SetActive(false);
			btnFight.gameObject.SetActive(false);
			return;
		}
		
		layerForm.gameObject.SetActive(true);
		labelName.text = mPlayer.playerName;
		labelPower.text = mPlayer.fightPower.ToString();

		// A fresh map on each update drops the bindings to an earlier opponent's buttons;
		// SetFormationInfo adds one entry per filled slot.
		charDetailDict = new Dictionary<GameObject, Elvaro.Proto.PlayerSnapshot.CellInfo>();
		
		//设置阵型
		for(int i = 0; i < 6; i++)
		{
			Elvaro.Proto.PlayerSnapshot.CellInfo info = FindCharacterByPosition(i);
			// For a filled slot, the empty background is hidden and the character is drawn; for an
			// empty slot, the background is shown and the character layer is hidden.
			if( info != null)
			{
				spBgs[i].SetActive(false);
				SetFormationInfo(info, blockTrans[i].gameObject);
			}
			else
			{
				spBgs[i].SetActive(true);
				layerCharInfo[i].SetActive(false);
			}
		}
	}

	//更新奖励信息
	private void UpdateLevelReward()
	{
		MyBabel.LevelInfo levelInfo = Game.GetInstance().home.logicMainChar.myBabel.GetCurLevelInfo();
		// Each level from 1 to 15 has its own title text, and the literal backslash-n pairs stored
		// in it become real line breaks. Any other level keeps the previous title.
		switch (levelInfo.curLevel)
		{
		case 1:
		{
			labelRewardTitle.text = DataMngr.GetText("UITXT_TOWER_REWARD_1").Replace("\\n", "\n");
		}
			break;
		case 2:
		{
			labelRewardTitle.text = DataMngr.GetText("UITXT_TOWER_REWARD_2").Replace("\\n", "\n");
		}
			break;
		case 3:
		{
			labelRewardTitle.text = DataMngr.GetText("UITXT_TOWER_REWARD_3").Replace("\\n", "\n");
		}
			break;
		case 4:
		{
			labelRewardTitle.text = DataMngr.GetText("UITXT_TOWER_REWARD_4").Replace("\\n", "\n");
		}
			break;
		case 5:
		{
			labelRewardTitle.text = DataMngr.GetText("UITXT_TOWER_REWARD_5").Replace("\\n", "\n");
		}
			break;
		case 6:
		{
			labelRewardTitle.text = DataMngr.GetText("UITXT_TOWER_REWARD_6").Replace("\\n", "\n");
		}
			break;
		case 7:
		{
			labelRewardTitle.text = DataMngr.GetText("UITXT_TOWER_REWARD_7").Replace("\\n", "\n");
		}
			break;
		case 8:
		{
			labelRewardTitle.text =DataMngr.GetText("UITXT_TOWER_REWARD_8").Replace("\\n","\n");
		}
			break;
		case 9:
		{
			labelRewardTitle.text =DataMngr.GetText("UITXT_TOWER_REWARD_9").Replace("\\n","\n");
		}
			break;
		case 10:
		{
			labelRewardTitle.text =DataMngr.GetText("UITXT_TOWER_REWARD_10").Replace("\\n","\n");
		}
			break;
		case 11:
		{
			labelRewardTitle.text =DataMngr.GetText("UITXT_TOWER_REWARD_11").Replace("\\n","\n");
		}
			break;
		case 12:
		{
			labelRewardTitle.text =DataMngr.GetText("UITXT_TOWER_REWARD_12").Replace("\\n","\n");
		}
			break;
		case 13:
		{
			labelRewardTitle.text =DataMngr.GetText("UITXT_TOWER_REWARD_13").Replace("\\n","\n");
		}
			break;
		case 14:
		{
			labelRewardTitle.text =DataMngr.GetText("UITXT_TOWER_REWARD_14").Replace("\\n","\n");
		}
			break;
		case 15:
		{
			labelRewardTitle.text =DataMngr.GetText("UITXT_TOWER_REWARD_15").Replace("\\n","\n");
		}
			break;
		default:
			break;
			
	}
		// The icon changes only when the level has a match template.
		BabelMatchTable.Template t = DataMngr.GetBabelMatchTemplate(levelInfo.curLevel);
		if( t != null )
		{
			spriteReward.spriteName = t.rewardIconName;
		}
	}
	
	private void ShowReset()
	{
		MyBabel.LevelInfo levelInfo = Game.GetInstance().home.logicMainChar.myBabel.GetCurLevelInfo();
		// Uses the same reset index as UpdateData: the challenge count, less one when the status
		// is above BABEL_LEVEL_GAIN, picks the price of the next reset from resetBabelGold.
		// Example: with 3 prices, index 1 shows resetBabelGold[1]. An index of 3 or more disables
		// the button and hides the tip and the cost.
		int resetUesd = (levelInfo.status <= LogicDef.BABEL_LEVEL_GAIN) ? 0 : 1;
		int reset =Game.GetInstance().home.logicMainChar.myBabel.GetChallengeCount() - resetUesd;
		if( reset < Game.GetInstance().home.logicMainChar.myParams.resetBabelGold.Length)
		{
			int goldNum = Game.GetInstance().home.logicMainChar.myParams.resetBabelGold[reset];
			btnReset.isEnabled = true;
			labelConsumeNum.text = goldNum.ToString();
		}
		else
		{
			btnReset.isEnabled = false;
			labelFightTips.gameObject.SetActive(false);
			layerConsume.gameObject.SetActive(false);
		}
	}
	
	//根据位置查找玩家信息
	private Elvaro.Proto.PlayerSnapshot.CellInfo FindCharacterByPosition(int cell)
	{
		// A linear scan that returns the first cell whose index equals the slot, or null when the
		// slot is empty. mPlayer must be non-null, which UpdateFormationFight checks before
		// calling.
		List<Elvaro.Proto.PlayerSnapshot.CellInfo> infos = mPlayer.cellInfo;
		for (int i = 0; i < infos.Count; i++)
		{
			Elvaro.Proto.PlayerSnapshot.CellInfo info = infos[i];
			if (info.index == cell)
			{
				return info;
			}
		}
		return null;
	}
	
	//设置阵型
	private void SetFormationInfo(Elvaro.Proto.PlayerSnapshot.CellInfo cellInfo, GameObject _block)
	{
		if (cellInfo == null)
		{
			return;
		}
		
		Transform charInfo = _block.transform.FindChild("layer_char_info");
			
		// Without a character template, the slot's character layer is not touched and no detail
		// button is bound.
		CharTable.Template template = DataMngr.GetCharTemplate(cellInfo.charPrototypeID);
		
		if (template == null)
		{
			return;
		}
		
		charInfo.gameObject.SetActive(true);
		UISprite spIcon = charInfo.FindChild("sp_icon").GetComponent<UISprite>();
		spIcon.spriteName = template.headID;
		
		UISprite spFrame = charInfo.FindChild("sp_frame").gameObject.GetComponent<UISprite>();
		SUITools.SetCharFrame(spFrame, template, false);
		
		UILabel labelMark = charInfo.FindChild("label_mark").GetComponent<UILabel>();
		// The mark shows on a cell whose prototype is the opponent's leader, unless that cell is
		// the main character.
		bool isMark = cellInfo.charPrototypeID == mPlayer.leaderPrototypeID && !cellInfo.isMainChar;
		labelMark.gameObject.SetActive(isMark);
		
		UILabel labelLevel = charInfo.FindChild("label_level").GetComponent<UILabel>();
		labelLevel.text = string.Format("{0}",cellInfo.level);
		
		SUIImageButton btnDetail = charInfo.FindChild("btn_detail").GetComponent<SUIImageButton>();
		// Add throws on a key that is already present; the map is rebuilt on each update and each
		// slot is visited once, so each button is added at most once.
		charDetailDict.Add(btnDetail.gameObject,cellInfo);
		btnDetail.onBtnClick = OnClickCharDetail;
	}
	
	private void OnClickCharDetail(GameObject _obj)
	{
		Elvaro.Proto.PlayerSnapshot.CellInfo info = null;
		// Clicks from buttons not bound during the latest update are ignored.
		bool isSuccess = charDetailDict.TryGetValue(_obj,out info);
		if( isSuccess )
		{
			SUIWaiting.GetInstance().ShowSelf();
			UILogic.GetInstance().ViewPlayerDetailsInfo(mPlayer.mcID, info.charPrototypeID);
		}
	}
		
	//去挑战
	private void OnClickFight(GameObject o)
	{
		SUIWaiting.GetInstance().ShowSelf();
		UILogic.GetInstance().DoBabelFightOpponent();
	}
	
	private void OnClickFormation(GameObject o)
	{
		Game.GetInstance().uiSetFormationWin.ShowWithDefaultContent();
	}
	
	private void OnClickReset(GameObject o)
	{
		// The prompt quotes the cost that ShowReset wrote into labelConsumeNum; the reset request
		// goes out only when the message box runs ResetBabel.
		string tip = string.Format(DataMngr.GetText("UITXT_TOWER_TIP0"),labelConsumeNum.text);
		SUIMessagebox.GetInstance().ShowWithAction(ResetBabel,tip,string.Empty,string.Empty);
	}
	
	private void ResetBabel()
	{
		SUIWaiting.GetInstance().ShowSelf();
		UILogic.GetInstance().DoBabelReset();
	}

	//点击奖励进行领取
	private void OnClickReward(GameObject go)
	{
		SUIWaiting.GetInstance().ShowSelf();
		UILogic.GetInstance().DoBabelQueryLevelReward();
	}

	/// <summary>
	/// Binds the five drop-item frames of the reward layer and fills them for a given level.
	/// </summary>
	class DropItem
	{
		List<SUITooltipItemWidget> dropItemList;
		
		List<GameObject> frameObjList;

		public DropItem(Transform layerReward )
		{
			dropItemList = new List<SUITooltipItemWidget>();
			frameObjList = new List<GameObject>();
			
			for (int k = 0; k < 5; ++k)
			{
				string str;
				str = string.Format("ui_frame_{0}", k);
                GameObject frameObj = layerReward.FindChild(str).gameObject;
				frameObjList.Add(frameObj);

				SUITooltipItemWidget tmpTip = new SUITooltipItemWidget(frameObj);
				dropItemList.Add(tmpTip);
			}
		}
		
		public void setItemInfo(int level)
		{
			List<DropsObjectTable.Template> dropList = DataMngr.GetBabelMatchTemplate(level).dropClientList;
			
			// Frames past the end of the level's drop list are hidden; for example, three drops
			// show frames 0-2 and hide frames 3 and 4. The bound mItemNum must match the five
			// frames created in the constructor.
			for (int i = 0; i < mItemNum; i++)
			{
				if (i >= dropList.Count)
				{
					dropItemList[i].widgetObj.SetActive(false);
				}
				else
				{
					dropItemList[i].widgetObj.SetActive(true);
					dropItemList[i].ShowWithDropTemplate(dropList[i],dropList[i].objNum);
				}
			}
		}
	}
}
