//
// SUIBabelFormation.cs
// 爬塔的阵形展示.
//

using UnityEngine;
using System.Collections.Generic;
using Elvaro.Proto;

/// <summary>
/// Dialog that shows another player's tower formation. ShowWithArenaPlayer stores the ArenaPlayer
/// and fills the name, power, formation name and front and back bonuses. It then lays the
/// characters into six slots and shows itself. Each slot's detail button maps to its cell in
/// charDetailDict; a click hides the dialog and requests that character's details through UILogic.
/// OnShowOtherDetails then builds a LogicChar from the reply kept on the main character and opens
/// the character view.
/// </summary>
class SUIBabelFormation : SUIDialog
{
	//右侧玩家信息

	private UILabel labelPlayerName;
	private UILabel labelPower;

	private UILabel labelFormationName;
	private UILabel labelPropertyFront;
	private UILabel labelPropertyBack;

	private Elvaro.Proto.ArenaPlayer arenaPlayer;

	private LogicChar selectedChar;

	//保存角色的详情信息
	private Dictionary<GameObject,Elvaro.Proto.PlayerSnapshot.CellInfo> charDetailDict;
	
	/// <summary>
	/// Set to false on init and to true once OnShowOtherDetails opens the character view.
	/// </summary>
	public bool isVisible;
	
	public void ShowWithArenaPlayer(Elvaro.Proto.ArenaPlayer player, bool fromArena)
	{
		//设置右边的上部分玩家信息
		arenaPlayer = player;
		
		UpdateLabelData();
		UpdateFormationArea();
		ShowSelf();
	}
	
	protected override bool OnDialogInit(GameObject parent)
	{
		if (!CreateByRes("UI/widgets/ui_babel/ui_babel_formation", parent))
		{
			return false;
		}
		
		if (null == wgInstance)
		{
			Debug.LogError("not found widget profeb [ui_babel_formation]");
			return false;
		}
		
		mThisLayer = SUIWidget.UI_LAYER_SPECIAL;
		isVisible = false;
		
		InitComponents();
		return true;
	}
	
	protected override bool OnDialogRefresh()
	{
		return true;
	}
	
	protected override void OnDialogShowSelf()
	{
	}
	
	protected override void OnDialogHideSelf()
	{
	}
	
	protected override void OnDialogFinish()
	{
		labelPlayerName = null;
		labelPower = null;
		labelFormationName = null;
		labelPropertyFront = null;
		labelPropertyBack = null;
		arenaPlayer = null;
	}
	
	private void InitComponents()
	{
		Transform trans = wgInstance.transform;

		labelPlayerName = trans.FindChild("content_info/label_player_name").GetComponent<UILabel>();
		labelPower = trans.FindChild("content_info/label_power").GetComponent<UILabel>();
		labelFormationName = trans.FindChild("content_info/label_formation_name").GetComponent<UILabel>();
		labelPropertyFront = trans.FindChild("content_info/label_front_attr").GetComponent<UILabel>();
		labelPropertyBack = trans.FindChild("content_info/label_back_attr").GetComponent<UILabel>();
		
	}
	
	/// <summary>
	/// Win rate as a whole percentage, truncated; for example, 2 wins out of 3 gives 66. With no
	/// fights it returns 0 instead of dividing by zero.
	/// </summary>
	private int WinPrecent()
	{
		if (arenaPlayer.totalFightCount == 0)
		{
			return 0;
		}
		
		float percent = (float)arenaPlayer.winCount/(float)arenaPlayer.totalFightCount;
		return (int)(percent*100);
	}

	private void UpdateLabelData()
	{
		labelPlayerName.text = arenaPlayer.playerSP.playerName;
		labelPower.text = arenaPlayer.playerSP.fightPower.ToString();
		
		FormationTable.Template formationTemplate = DataMngr.GetFormationTemplate(arenaPlayer.playerSP.fmPrototypeID);
		labelFormationName.text = string.Format("{0}  Lv.{1}", formationTemplate.nameStr, arenaPlayer.playerSP.fmLev);

		// fields[0] feeds the front-row bonus label and fields[1] the back-row one, so the level
		// data must hold at least two fields.
		FormationTable.Template.LevelData lvData = formationTemplate.GetLevelData(arenaPlayer.playerSP.fmLev);
		labelPropertyFront.text = GetAttributeStr(lvData.fields[0],formationTemplate.valueType);
		labelPropertyBack.text = GetAttributeStr(lvData.fields[1],formationTemplate.valueType);
	}

	private string GetAttributeStr( FormationTable.Template.FieldInfo attr ,int valueType_)
	{
		// valueType 0 treats the value as a fraction shown as a percent, so 0.5 becomes "+50%".
		// Any other type shows the value truncated to an integer, so 12.7 becomes "+12".
		string formatStr = "{0} +{1}";
		
		string valueStr = ((int)attr.effValue).ToString();
		if( valueType_ == 0 )
		{
			valueStr = string.Format("{0}%",attr.effValue*100);
		}

		string oneAttrStr = string.Format(formatStr,attr.effName,valueStr);

		return oneAttrStr;
	}

	/// <summary>
	/// Does nothing without a player. Otherwise it rebuilds charDetailDict and fills each of the
	/// six content_block slots, showing the background for empty ones.
	/// </summary>
	private void UpdateFormationArea()
	{
		if (arenaPlayer == null) return;
		
		charDetailDict = new Dictionary<GameObject, PlayerSnapshot.CellInfo>();
		
		for (int i = 0; i < 6; i++)
		{
			//找到对应于位置为i的玩家信息
			Elvaro.Proto.PlayerSnapshot.CellInfo info = FindCharacterByPosition(i);
			
			//根据名称获取board
			Transform block = wgInstance.transform.FindChild(string.Format("content_block/block{0}",i));

			GameObject bgObj = block.transform.FindChild("layer_bg").gameObject;

			if( info != null )
			{
				bgObj.SetActive(false);
				SetFormationInfo(info, block.gameObject);
			}
			else
			{
				bgObj.SetActive(true);
				block.FindChild("layer_char_info").gameObject.SetActive(false);
			}

		}
	}
	
	//设置阵型
	private void SetFormationInfo(Elvaro.Proto.PlayerSnapshot.CellInfo cellInfo, GameObject _block)
	{
		if (cellInfo == null)
		{
			return;
		}
		
		Transform charInfo = _block.transform.FindChild("layer_char_info");
		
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
		bool isMark = cellInfo.charPrototypeID == arenaPlayer.playerSP.leaderPrototypeID && !cellInfo.isMainChar;
		labelMark.gameObject.SetActive(isMark);
		
		UILabel labelLevel = charInfo.FindChild("label_level").GetComponent<UILabel>();
		labelLevel.text = string.Format("{0}",cellInfo.level);
		
		SUIImageButton btnDetail = charInfo.FindChild("btn_detail").GetComponent<SUIImageButton>();
		charDetailDict.Add(btnDetail.gameObject,cellInfo);
		btnDetail.onBtnClick = OnClickCharDetail;
	}
	
	//根据位置查找玩家信息
	private Elvaro.Proto.PlayerSnapshot.CellInfo FindCharacterByPosition(int cell)
	{
		// A linear scan over the player's cells that returns the first one at this slot index, or
		// null.
		for (int i = 0; i < arenaPlayer.playerSP.cellInfo.Count; i++)
		{
			Elvaro.Proto.PlayerSnapshot.CellInfo info = arenaPlayer.playerSP.cellInfo[i];
			if (info.index == cell)
			{
				return info;
			}
		}
		return null;
	}

	private void OnClickCharDetail(GameObject _obj)
	{
		Elvaro.Proto.PlayerSnapshot.CellInfo info = null;
		// Buttons that are not mapped are ignored. For a mapped button, the dialog hides and the
		// request carries the owner's mcID and the cell's prototype.
		bool isSuccess = charDetailDict.TryGetValue(_obj,out info);
		if( isSuccess )
		{
			SUIWaiting.GetInstance().ShowSelf();
			HideSelf();
			UILogic.GetInstance().ViewPlayerDetailsInfo(arenaPlayer.playerSP.mcID, info.charPrototypeID);
		}
	}

	//显示其它人的人物详情
	public void OnShowOtherDetails()
	{
		SUIWaiting.GetInstance().HideSelf();
		LogicMainChar mainChar = Game.GetInstance().home.logicMainChar;
		
		Elvaro.Proto.ViewOtherDetailReply detailInfo = mainChar.otherDetial;
		
		if (detailInfo != null)
		{
			bool isMainChar = false;
			string szPlayerName = null;
			// Takes the first character whose prototype matches the requested one. It counts as
			// the main character when its instance ID equals the reply's main character ID, and
			// only then is the player name passed on. If none matches, selectedChar keeps its
			// previous value and isMainChar stays false.
			for (int i = 0; i < detailInfo.detailInfo.charInfos.Count; i++)
			{
				Elvaro.Proto.CharDetailInfo charInfo = detailInfo.detailInfo.charInfos[i];
				
				if (detailInfo.charProtoID == charInfo.prototype)
				{
					isMainChar = detailInfo.detailInfo.mainCharInstID == charInfo.instanceID;
					szPlayerName = isMainChar ? detailInfo.detailInfo.playerName : null;
					
					// The LogicChar is built from the reply alone: the template from the
					// prototype, then the level, then the attributes.
					LogicChar t_char = new LogicChar();
					t_char.instanceID = charInfo.instanceID;
					t_char.prototype = charInfo.prototype;
					t_char.charTemplate = DataMngr.GetCharTemplate(t_char.prototype);
					t_char.SetLevel(charInfo.level);
					t_char.UpdateAttribute(charInfo);

					selectedChar = t_char;

					break;
				}
			}

			isVisible = true;
			Game.GetInstance().uiCharacter.ShowWithOtherPlayerChar(selectedChar, isMainChar, szPlayerName);
		}
	}

}
