/*
 * Shows an opponent's arena formation for viewing. UpdataContent stores the ArenaPlayer, fills its
 * name and power labels, then rebuilds the six enemy_block cells from the snapshot's cell list.
 * Each filled cell shows the character's icon, frame, level and leader mark, and registers its
 * detail button in charDetailDict. OnClickCharDetail then uses that dictionary to request the
 * chosen character's details.
 */
using UnityEngine;
using System.Collections.Generic;

public class SUIChallengeContentRight
{
    GameObject mContentObj;

    UILabel labelPlayerName;
    UILabel labelPower;

    Elvaro.Proto.ArenaPlayer arenaPlayer;

    /// <summary>
    /// Maps each detail button object to the cell it describes; it is recreated on every formation
    /// refresh, so buttons from a previous opponent are dropped.
    /// </summary>
    Dictionary<GameObject,Elvaro.Proto.PlayerSnapshot.CellInfo> charDetailDict;

    public SUIChallengeContentRight(GameObject _contentObj)
    {
        mContentObj = _contentObj;
        InitComponents();
    }

    public void UpdataContent(Elvaro.Proto.ArenaPlayer player)
    {
        // The player is stored before both updates because the label and formation methods read
        // arenaPlayer rather than taking it as a parameter.
        arenaPlayer = player;
        UpdateLabelData();
        UpdateFormationArea();
    }

    private void InitComponents()
    {
        Transform contentFormationTransform = mContentObj.transform;
        labelPlayerName = contentFormationTransform.FindChild("label_player_name").GetComponent<UILabel>();
        labelPower = contentFormationTransform.FindChild("label_power").GetComponent<UILabel>();
    }

    private void UpdateLabelData()
    {
        labelPlayerName.text = arenaPlayer.playerSP.playerName;
        labelPower.text = arenaPlayer.playerSP.fightPower.ToString();
    }

    private void UpdateFormationArea()
    {
        if (arenaPlayer == null)
        {
            return;
        }
        charDetailDict = new Dictionary<GameObject, Elvaro.Proto.PlayerSnapshot.CellInfo>();
        // Cells are named enemy_block0 to enemy_block5, matching the zero-based index directly.
        for (int i = 0; i < 6; i++)
        {
            Elvaro.Proto.PlayerSnapshot.CellInfo cellInfo = FindCharacterByPosition(i);
            Transform curBlock = mContentObj.transform.FindChild(string.Format("enemy_block{0}", i));
            GameObject blockBgObj = curBlock.transform.FindChild("layer_bg").gameObject;

            // An empty cell shows its background and hides any character info left from an earlier
            // opponent.
            if (cellInfo != null)
            {
                blockBgObj.SetActive(false);
                SetFormationInfo(cellInfo, curBlock.gameObject);
            }
            else
            {
                blockBgObj.SetActive(true);
                curBlock.FindChild("layer_char_info").gameObject.SetActive(false);
            }
        }
    }

    private void SetFormationInfo(Elvaro.Proto.PlayerSnapshot.CellInfo cellInfo,GameObject  _block)
    {
        if (cellInfo == null)
        {
            return;
        }

        Transform layerCharInfo = _block.transform.FindChild("layer_char_info");
        // If no template exists for the prototype, the method returns before showing the info
        // layer or registering the button.
        CharTable.Template template = DataMngr.GetCharTemplate(cellInfo.charPrototypeID);

        if(template == null)
        {
            return;
        }

        layerCharInfo.gameObject.SetActive(true);

        UISprite spIcon = layerCharInfo.FindChild("sp_icon").GetComponent<UISprite>();
        spIcon.spriteName = template.headID;

        UISprite spFrame = layerCharInfo.FindChild("sp_frame").gameObject.GetComponent<UISprite>();
        SUITools.SetCharFrame(spFrame, template, false);

        UILabel labelMark = layerCharInfo.FindChild("label_mark").GetComponent<UILabel>();
        // The mark shows only for the snapshot's leader prototype when that cell is not the main
        // character, so a main character with the leader prototype shows no mark.
        bool isLeader = (cellInfo.charPrototypeID == arenaPlayer.playerSP.leaderPrototypeID) && !cellInfo.isMainChar;
        labelMark.gameObject.SetActive(isLeader);

        UILabel labelLevel = layerCharInfo.FindChild("label_level").GetComponent<UILabel>();
        labelLevel.text = string.Format("{0}", cellInfo.level);

        SUIImageButton btnDetail = layerCharInfo.FindChild("btn_detail").GetComponent<SUIImageButton>();
        // Each block has its own button and the dictionary is new on each refresh, so each button
        // is added at most once per refresh.
        charDetailDict.Add(btnDetail.gameObject,cellInfo);
        btnDetail.onBtnClick = OnClickCharDetail;
    }

    private Elvaro.Proto.PlayerSnapshot.CellInfo FindCharacterByPosition(int cell)
    {
        // Linear search over the snapshot cells that returns the first cell whose index matches,
        // or null when none does.
        for (int i = 0; i < arenaPlayer.playerSP.cellInfo.Count; i++)
        {
            Elvaro.Proto.PlayerSnapshot.CellInfo tmpCell = arenaPlayer.playerSP.cellInfo[i];
            if (tmpCell.index == cell)
            {
                return tmpCell;
            }
        }
        return null;
    }

    private void OnClickCharDetail(GameObject _obj)
    {
        Elvaro.Proto.PlayerSnapshot.CellInfo cellInfo = null;
        // Clicks from unregistered objects are ignored. A match shows the waiting indicator, then
        // requests details by the player's mcID and the character's prototype.
        if (charDetailDict.TryGetValue(_obj, out cellInfo))
        {
            SUIWaiting.GetInstance().ShowSelf();
            UILogic.GetInstance().ViewPlayerDetailsInfo(arenaPlayer.playerSP.mcID, cellInfo.charPrototypeID);
        }
    }
}
