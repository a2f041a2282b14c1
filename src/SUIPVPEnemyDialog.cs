/*
 * Shows one arena opponent's profile: name, fight power, formation name and level with its two
 * attribute bonuses, fight totals, win rate, and a six-cell formation grid. A caller passes an
 * ArenaPlayer (or an id looked up through the main character's arena), which is stored in
 * arenaPlayer and read by the update methods before the dialog is shown. Each filled cell's detail
 * button is mapped to its cell data in charDetailDict. Clicking it hides this dialog and asks
 * UILogic for that character's details. OnShowOtherDetails reads the reply stored on the main
 * character, builds a LogicChar from it and opens the character view.
 */
using Elvaro.Proto;
using UnityEngine;
using System.Collections.Generic;

class SUIPVPEnemyDialog : SUIDialog
{
    private UILabel labelPlayerName;
    private UILabel labelPower;
    private UILabel labelFormationName;
    private UILabel labelPropertyFront;
    private UILabel labelPropertyBack;
    private UILabel labelTotalNum;
    private UILabel labelWinNum;
    private UILabel labelLoseNum;
    private UILabel labelWinRateNum;
    private SUIImageButton challengeButton;

    /// <summary>
    /// Set in OnDialogInit; the id overload of ShowWithArenaPlayer reads it, so that overload only
    /// works after init.
    /// </summary>
    private LogicMainChar mainChar = null;
    private ArenaPlayer arenaPlayer = null;

    private LogicChar selectedChar = null;
    /// <summary>
    /// Rebuilt on each UpdateFormationArea call, mapping each filled cell's detail button object to
    /// the cell shown there; OnClickCharDetail uses it to find which character was clicked.
    /// </summary>
    private Dictionary<GameObject, PlayerSnapshot.CellInfo> charDetailDict = null;

    /// <summary>
    /// Set to false on init and to true once OnShowOtherDetails opens the character view; nothing
    /// in this class sets it back.
    /// </summary>
    public bool isVisible = false;

    public SUIPVPEnemyDialog()
    {
    }

    public void ShowWithArenaPlayer(int mcID)
    {
        // The id is resolved through the main character's arena, so mainChar must have been set by
        // OnDialogInit before this is called.
        arenaPlayer = mainChar.myArena.GetPlayer(mcID);
        ShowWithArenaPlayer(arenaPlayer, true);
    }

    public void ShowWithArenaPlayer(ArenaPlayer player, bool fromArena)
    {
        // The player is stored before the updates because both of them read arenaPlayer, and all
        // labels are filled before the dialog is shown.
        arenaPlayer = player;
        UpdateLabelData();
        UpdateFormationArea();
        ShowSelf();
    }

    //////////////////////////////////////////////////////////
    //
    //	SUIDialog Overrides
    //

    protected override bool OnDialogInit(GameObject parent)
    {
        if (!CreateByRes("UI/widgets/ui_pvp/ui_enemy_dialog", parent))
        {
            return false;
        }

        if (null == wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_enemy_dialog]");
            return false;
        }

        this.mThisLayer = SUIWidget.UI_LAYER_SPECIAL;

        isVisible = false;

        InitComponents();

        mainChar = Game.GetInstance().home.logicMainChar;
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

    /// <summary>
    /// Drops references to the widgets and the shown player; charDetailDict and selectedChar are
    /// left as they are.
    /// </summary>
    protected override void OnDialogFinish()
    {
        labelPlayerName = null;
        labelPower = null;
        labelTotalNum = null;
        labelWinNum = null;
        labelLoseNum = null;
        labelWinRateNum = null;
        labelFormationName = null;
        labelPropertyFront = null;
        labelPropertyBack = null;
        mainChar = null;
        arenaPlayer = null;
    }

    /// <summary>
    /// Looks up each label by its child name under the widget root; a missing child makes FindChild
    /// return null, and the GetComponent call on it throws.
    /// </summary>
    private void InitComponents() 
    {
        Transform contentTrans = wgInstance.transform;
        labelPlayerName = contentTrans.FindChild("label_player_name").GetComponent<UILabel>();
        labelPower = contentTrans.FindChild("label_power").GetComponent<UILabel>();
        labelFormationName = contentTrans.FindChild("label_formation_name").GetComponent<UILabel>();
        labelPropertyFront = contentTrans.FindChild("label_front_attr").GetComponent<UILabel>();
        labelPropertyBack = contentTrans.FindChild("label_back_attr").GetComponent<UILabel>();
        labelTotalNum = contentTrans.FindChild("label_total_num").GetComponent<UILabel>();
        labelWinNum  = contentTrans.FindChild("label_win_num").GetComponent<UILabel>();
        labelLoseNum = contentTrans.FindChild("label_lose_num").GetComponent<UILabel>();
        labelWinRateNum = contentTrans.FindChild("label_winrate_num").GetComponent<UILabel>();
    }

    /// <summary>
    /// Integer win percentage, truncated rather than rounded: 7 wins in 9 fights gives 0.777… × 100
    /// = 77.7, returned as 77.
    /// </summary>
    private int WinPrecent()
    {
        // With no fights the ratio would be 0/0, which is NaN in float division, so 0 is returned
        // instead.
        if (arenaPlayer.totalFightCount == 0)
        {
            return 0;
        }
        float precent = ((float)arenaPlayer.winCount) / ((float)arenaPlayer.totalFightCount);
        return (int)(precent * 100);
    }

    private void UpdateLabelData()
    {
        labelPlayerName.text = arenaPlayer.playerSP.playerName;
        labelPower.text = arenaPlayer.playerSP.fightPower.ToString();
        // The formation template is looked up by the snapshot's prototype id, and its level data
        // by fmLev; the name line reads e.g. "Name  Lv.3".
        FormationTable.Template template = DataMngr.GetFormationTemplate(arenaPlayer.playerSP.fmPrototypeID);
        labelFormationName.text = string.Format("{0}  Lv.{1}", template.nameStr, arenaPlayer.playerSP.fmLev);
        FormationTable.Template.LevelData data = template.GetLevelData(arenaPlayer.playerSP.fmLev);
        // Index 0 of the level data fields feeds the front label and index 1 the back label, both
        // formatted with the template's valueType.
        labelPropertyFront.text = GetAttributeStr(data.fields[0], template.valueType);
        labelPropertyBack.text = GetAttributeStr(data.fields[1], template.valueType);

        labelTotalNum.text = arenaPlayer.totalFightCount.ToString();
        labelWinNum.text = arenaPlayer.winCount.ToString();
        labelLoseNum.text = arenaPlayer.loseCount.ToString();
        labelWinRateNum.text = string.Format("{0}%", WinPrecent());
    }

    /// <summary>
    /// Builds "effName +value". With valueType 0 the effect value is a fraction shown as a
    /// percentage (0.25 becomes "25%"). Any other type shows it truncated to an integer (12.7
    /// becomes "12").
    /// </summary>
    private string GetAttributeStr(FormationTable.Template.FieldInfo attr, int valueType_)
    {
        string strFormat = "{0} +{1}";
        string value = ((int)attr.effValue).ToString();
        if (valueType_ == 0)
        {
            value = string.Format("{0}%", attr.effValue * 100f);
        }
        string str = string.Format(strFormat, attr.effName, value);
        return str;
    }

    /// <summary>
    /// Fills six fixed grid cells, block0 to block5. For each cell index it searches the snapshot
    /// for a character placed there, showing the character panel when one is found and the empty
    /// background otherwise.
    /// </summary>
    private void UpdateFormationArea()
    {
        if (this.arenaPlayer == null)
        {
            return;
        }

        // A new dictionary each time, so buttons from a previous player do not map to stale cell
        // data.
        charDetailDict = new Dictionary<GameObject, PlayerSnapshot.CellInfo>();
        for (int i = 0; i < 6; i++)
        {
            PlayerSnapshot.CellInfo _cInfo = FindCharacterByPosition(i);
            Transform _block = this.wgInstance.transform.FindChild(string.Format("block{0}", i));
            GameObject emptyIcon = _block.transform.FindChild("layer_bg").gameObject;

            if (_cInfo != null)
            {
                emptyIcon.SetActive(false);
                SetFormationInfo(_cInfo, _block.gameObject);
            }
            else
            {
                emptyIcon.SetActive(true);
                _block.FindChild("layer_char_info").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Fills one cell's character panel; if no character template exists for the prototype id, it
    /// returns before activating the panel.
    /// </summary>
    private void SetFormationInfo(PlayerSnapshot.CellInfo cellInfo, GameObject _block)
    {
        if (cellInfo == null)
        {
            return;
        }

        Transform trans = _block.transform.FindChild("layer_char_info");
        CharTable.Template template = DataMngr.GetCharTemplate(cellInfo.charPrototypeID);
        if (template == null)
        {
            return;
        }
        trans.gameObject.SetActive(true);

        UISprite sprIcon = trans.FindChild("sp_icon").GetComponent<UISprite>();
        sprIcon.spriteName = template.headID;

        UISprite frame = trans.FindChild("sp_frame").gameObject.GetComponent<UISprite>();
        SUITools.SetCharFrame(frame, template, false);

        UILabel markLabel = trans.FindChild("label_mark").GetComponent<UILabel>();
        // The mark is shown on the character whose prototype matches the snapshot's leader, except
        // when that character is the main character.
        bool isShowMark = (cellInfo.charPrototypeID == arenaPlayer.playerSP.leaderPrototypeID && !cellInfo.isMainChar);
        markLabel.gameObject.SetActive(isShowMark);

        UILabel _label = trans.FindChild("label_level").GetComponent<UILabel>();
        _label.text = string.Format("{0}", cellInfo.level);

        SUIImageButton detailBtn = trans.FindChild("btn_detail").GetComponent<SUIImageButton>();
        // Dictionary.Add throws on a duplicate key. The fresh dictionary made in
        // UpdateFormationArea lets the same block buttons be registered again on later updates.
        charDetailDict.Add(detailBtn.gameObject, cellInfo);
        detailBtn.onBtnClick = OnClickCharDetail;
    }

    /// <summary>
    /// Linear search of the snapshot's cell list by cell index; returns the first match, or null
    /// when the cell is empty.
    /// </summary>
    private PlayerSnapshot.CellInfo FindCharacterByPosition(int cell)
    {
        for (int i = 0; i < arenaPlayer.playerSP.cellInfo.Count; i++)
        {
            PlayerSnapshot.CellInfo cInfo = arenaPlayer.playerSP.cellInfo[i];
            if (cInfo.index == cell)
            {
                return cInfo;
            }
        }
        return null;
    }

    /// <summary>
    /// Only buttons registered by SetFormationInfo are acted on. The waiting indicator is shown and
    /// this dialog hidden before the request; OnShowOtherDetails hides the indicator again.
    /// </summary>
    private void OnClickCharDetail(GameObject _obj)
    {
        PlayerSnapshot.CellInfo cInfo = null;
        if (charDetailDict.TryGetValue(_obj, out cInfo))
        {
            SUIWaiting.GetInstance().ShowSelf();
            HideSelf();
            UILogic.GetInstance().ViewPlayerDetailsInfo(arenaPlayer.playerSP.mcID, cInfo.charPrototypeID);
        }
    }

    /// <summary>
    /// Hides the waiting indicator, then reads the details reply stored on the main character; if
    /// that reply is null, nothing else happens.
    /// </summary>
    public void OnShowOtherDetails()
    {
        SUIWaiting.GetInstance().HideSelf();
        LogicMainChar mainChar = Game.GetInstance().home.logicMainChar;
        ViewOtherDetailReply otherDetailReply = mainChar.otherDetial;
        if (otherDetailReply != null)
        {
            bool isMainChar = false;
            string playerName = null;

            // Scans the reply's characters for the one whose prototype matches the requested
            // prototype, stopping at the first match.
            for (int i = 0; i < otherDetailReply.detailInfo.charInfos.Count; i++)
            {
                CharDetailInfo charInfo = otherDetailReply.detailInfo.charInfos[i];
                if (otherDetailReply.charProtoID == charInfo.prototype)
                {
                    // The player name is passed only when the matched character is the player's
                    // main character, judged by instance id.
                    isMainChar = (otherDetailReply.detailInfo.mainCharInstID == charInfo.instanceID);
                    playerName = isMainChar ? otherDetailReply.detailInfo.playerName : null;
                    LogicChar logicChar = new LogicChar();
                    logicChar.instanceID = charInfo.instanceID;
                    logicChar.prototype = charInfo.prototype;
                    logicChar.charTemplate = DataMngr.GetCharTemplate(logicChar.prototype);
                    logicChar.SetLevel(charInfo.level);
                    logicChar.UpdateAttribute(charInfo);

                    selectedChar = logicChar;

                    break;
                }
            }
            // If no character matched, selectedChar keeps its previous value (null on first use)
            // and is still passed to the character view.
            isVisible = true;
            // show info ui
            Game.GetInstance().uiCharacter.ShowWithOtherPlayerChar(selectedChar, isMainChar, playerName);
        }
    }
}
