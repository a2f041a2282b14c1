/*
 * Dialog that shows one opponent's formation: name, fight power, formation name and level, front
 * and back attribute bonuses, and six character cells. Show takes a PlayerSnapshot, fills the
 * labels from the formation template, then clears all six cells and places each snapshot cell by
 * its index. The fight button sends the stored snapshot's mcID to the duel window's FightOpponent,
 * so Show must run before the button is used.
 */
using Elvaro.Proto;
using UnityEngine;
using System;
using System.Collections.Generic;

class SUIPieceFormation : SUIDialog
{
    UILabel playerNameLabel;
    UILabel fightIndexLabel;
    UILabel fightValueLabel;

    UILabel formationIndexLabel;
    UILabel formationNameLabel;
    UILabel forwardIndexLabel;
    UILabel forwardPropertyLabel;
    UILabel laterIndexLabel;
    UILabel laterPropertyLabel;

    UILabel challengBtnLabel;
    SUIImageButton challengeBtn;

    /// <summary>
    /// Six cells in grid order block0 to block5, indexed by CellInfo.index; built in InitComponents
    /// and cleared on finish so a re-init does not append a second set.
    /// </summary>
    List<FormBlock> blockList = new List<FormBlock>();
    /// <summary>
    /// Snapshot from the last Show; OnFight reads its mcID.
    /// </summary>
    PlayerSnapshot m_pss;

    #region override method

    protected override bool OnDialogInit(GameObject parent)
    {

        if (false == CreateByRes("UI/widgets/ui_piece/ui_piece_formation", parent))
        {
            return false;
        }

        if (null == wgInstance)
        {
            Debug.LogError("not found widget prefab [ui_piece_formaition]");
            return false;
        }

        InitComponents();

        return true;
    }

    protected override void OnDialogFinish()
    {
        m_pss = null;
        blockList.Clear();
    }

    protected override bool OnDialogRefresh()
    {
        return true;
    }

    protected override void OnShowSelf()
    {
        base.OnShowSelf();
    }

    protected override void OnHideSelf()
    {
        base.OnHideSelf();
    }

    #endregion

    #region NGUI Call
    public void InitComponents()
    {
        Transform content = wgInstance.transform.FindChild("content_info");
        playerNameLabel = content.FindChild("label_player_name").gameObject.GetComponent<UILabel>();
        fightIndexLabel = content.FindChild("label_power_title").gameObject.GetComponent<UILabel>();
        fightValueLabel = content.FindChild("label_power").gameObject.GetComponent<UILabel>();
        formationIndexLabel = content.FindChild("label_formation_title").gameObject.GetComponent<UILabel>();
        formationNameLabel = content.FindChild("label_formation_name").gameObject.GetComponent<UILabel>();
        forwardIndexLabel = content.FindChild("label_front_title").gameObject.GetComponent<UILabel>();
        forwardPropertyLabel = content.FindChild("label_front_attr").gameObject.GetComponent<UILabel>();
        laterIndexLabel = content.FindChild("label_back_title").gameObject.GetComponent<UILabel>();
        laterPropertyLabel = content.FindChild("label_back_attr").gameObject.GetComponent<UILabel>();

        challengBtnLabel = wgInstance.transform.FindChild("content_fight/btn_fight/label").gameObject.GetComponent<UILabel>();
        challengeBtn = wgInstance.transform.FindChild("content_fight/btn_fight").gameObject.GetComponent<SUIImageButton>();
        challengeBtn.onBtnClick = OnFight;

        Transform blocks = wgInstance.transform.FindChild("content_block");
        // Six cells are expected; a missing blockN child makes the FormBlock constructor throw.
        for (int i = 0; i < 6; i++)
        {
            String blockroot = String.Format("block{0}", i);
            Transform child = blocks.FindChild(blockroot);
            FormBlock block = new FormBlock(child);
            blockList.Add(block);
        }
        fightIndexLabel.text = DataMngr.GetText("UITXT_DUOBAO_FP");
        formationIndexLabel.text = DataMngr.GetText("UITXT_DUOBAO_FORMATION");
        forwardIndexLabel.text = DataMngr.GetText("UITXT_DUOBAO_FRONT");
        laterIndexLabel.text = DataMngr.GetText("UITXT_DUOBAO_BACK");
        challengBtnLabel.text = DataMngr.GetText("UITXT_DUOBAO_FIGHT");
    }
    /// <summary>
    /// One formation cell with an empty-background layer and a character layer; ShowCharacter
    /// always leaves exactly one of the two active.
    /// </summary>
    class FormBlock
    {
        GameObject m_bg;
        GameObject m_char;
        UISprite m_spIcon;
        UISprite m_spFrame;
        UILabel m_labelLevel;
        UILabel m_labelMark;

        public FormBlock(Transform root)
        {
            m_bg = root.FindChild("layer_bg").gameObject;
            m_char = root.FindChild("layer_char_info").gameObject;
            m_spIcon = m_char.transform.FindChild("sp_icon").gameObject.GetComponent<UISprite>();
            m_spFrame = m_char.transform.FindChild("sp_frame").gameObject.GetComponent<UISprite>();
            m_labelLevel = m_char.transform.FindChild("label_level").gameObject.GetComponent<UILabel>();
            m_labelMark = m_char.transform.FindChild("label_mark").gameObject.GetComponent<UILabel>();
            // The leader mark text is set once here; ShowCharacter only toggles whether it is
            // visible.
            m_labelMark.text = DataMngr.GetText("UITXT_DUOBAO_LEADER");
        }

        public void ShowCharacter(PlayerSnapshot.CellInfo cell, int leaderPrototypeID)
        {
            // A null cell or a prototype with no template both produce the empty-cell look.
            if (cell == null)
            {
                m_bg.SetActive(true);
                m_char.SetActive(false);
                return;
            }

            CharTable.Template cTemplate = DataMngr.GetCharTemplate(cell.charPrototypeID);
            if (cTemplate == null)
            {
                m_bg.SetActive(true);
                m_char.SetActive(false);
                return;
            }

            m_bg.SetActive(false);
            m_char.SetActive(true);
            m_labelLevel.text = cell.level.ToString();
            m_spIcon.spriteName = cTemplate.headID;
            SUITools.SetCharFrame(m_spFrame, cTemplate, false);
            // The mark appears only on the leader's cell when that cell is not the main character.
            // Example: leader prototype 1005 on a non-main cell shows the mark, while a
            // main-character leader shows none.
            bool firstMainChar = cell.charPrototypeID == leaderPrototypeID;
            m_labelMark.enabled = firstMainChar && !cell.isMainChar;
        }
    }
    #endregion

    public void Show(PlayerSnapshot pss)
    {
        m_pss = pss;
        playerNameLabel.text = pss.playerName;
        fightValueLabel.text = pss.fightPower.ToString();
        FormationTable.Template formationTemplate = DataMngr.GetFormationTemplate(pss.fmPrototypeID);
        // Without a formation template, all three formation labels are blanked.
        if (formationTemplate == null)
        {
            formationNameLabel.text = string.Empty;
            forwardPropertyLabel.text = string.Empty;
            laterPropertyLabel.text = string.Empty;

        }
        else
        {
            formationNameLabel.text = String.Format("{0}  Lv.{1}", formationTemplate.nameStr, pss.fmLev);
            FormationTable.Template.LevelData ld = formationTemplate.GetLevelData(pss.fmLev);
            // The front and back labels are rewritten only when data exists for this formation
            // level; fields[0] feeds the front label and fields[1] the back label.
            if (ld != null)
            {
                forwardPropertyLabel.text = GetAttributeStr(ld.fields[0]);
                laterPropertyLabel.text = GetAttributeStr(ld.fields[1]);
            }
        }

        // All six cells are reset first, so positions missing from the snapshot show as empty.
        // Every info.index must be 0 to 5, or the list indexer throws.
        for (int i = 0; i < 6; i++)
        {
            blockList[i].ShowCharacter(null, pss.leaderPrototypeID);
        }
        foreach (PlayerSnapshot.CellInfo info in pss.cellInfo)
        {
            blockList[info.index].ShowCharacter(info, pss.leaderPrototypeID);
        }
    }

    public void CloseDialog()
    {
        HideSelf();
    }

    /// <summary>
    /// Hands the fight to the duel window, which holds the piece id and position that FightOpponent
    /// needs.
    /// </summary>
    void OnFight(GameObject go)
    {
        SUIPieceDual pwin = Game.GetInstance().uiPiece.GetPieceDual();
        if (pwin != null)
        {
            pwin.FightOpponent(m_pss.mcID);
        }
    }
    
    /// <summary>
    /// A value below 1 is shown as a percentage and anything else as it stands. Example: 0.5 gives
    /// "name +50%" and 30 gives "name +30".
    /// </summary>
    String GetAttributeStr(FormationTable.Template.FieldInfo attr)
    {
        return String.Format("{0} +{1}{2}", attr.effName, attr.effValue < 1 ? attr.effValue * 100 : attr.effValue, attr.effValue < 1 ? "%" : String.Empty);
    }
}
