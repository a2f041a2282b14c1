/*
 * Drives the player's own six-cell formation panel for a challenge. InitComponents pairs six hero
 * widgets with their fixed background cells under keys 0 to 5. It subscribes to each widget's
 * drag-release event and to its add event, which re-runs UpdateBlockData. UpdateBlockData redraws
 * every cell from the main character's formation list and sums fight scores into the power label.
 * A drag released on an empty background goes to MoveHeroWidget, and one released on another hero
 * goes to ExchangeHeroWidget. Both swap entries in blockDict, so blockDict and blockBgDict must
 * keep the same six keys.
 */
using UnityEngine;
using System.Collections.Generic;

internal class SUIChallengeContentLeft
{
    GameObject mContentObj;
    LogicMainChar mainChar;

    UILabel labelPlayerName;
    UILabel labelPower;
    Transform layerBlock;

    /// <summary>
    /// Fixed background object for each cell index 0 to 5; these entries never move, and Move and
    /// Exchange copy them onto whichever widget now occupies the cell.
    /// </summary>
    public Dictionary<int, GameObject> blockBgDict = new Dictionary<int, GameObject>();
    /// <summary>
    /// Widget currently occupying each cell; Move and Exchange swap entries, so the same six
    /// widgets stay in the dictionary but change keys.
    /// </summary>
    public Dictionary<int, SUIHeroWidget> blockDict = new Dictionary<int, SUIHeroWidget>();
    /// <summary>
    /// Set by SetHeroStatus to the widget holding the main character; SetMainHeroStatus does
    /// nothing while it is null.
    /// </summary>
    public SUIHeroWidget mainHeroWidget;
    /// <summary>
    /// Depth read from the layer_block panel; each widget gets this value plus one, and it keeps
    /// its previous value (initially 0) if the panel is absent.
    /// </summary>
    public int layerBlockDepth;

    public SUIChallengeContentLeft(GameObject _contentObj)
    {
        mContentObj = _contentObj;
        mainChar = Game.GetInstance().home.logicMainChar;
        InitComponents();
    }

    /// <summary>
    /// Running total rebuilt on each UpdateBlockData; for example heroes scoring 1200 and 800 give
    /// a power label of 2000.
    /// </summary>
    int fightValue;
    public void UpdateBlockData()
    {
        // Depths are reset before the null check, so they are refreshed even when there is no
        // formation list to draw.
        SetPanelDepth();
        if (mainChar.formationCharList == null)
        {
            return;
        }
        fightValue = 0;
        // One pass per cell, matching the six widgets created in InitComponents.
        for (int i = 0; i < 6; i++)
        {
            SetHeroStatus(i);
        }

        labelPlayerName.text = mainChar.charName;
        labelPower.text = fightValue.ToString();
    }

    public void RemoveHero(FormationChar _heroData)
    {
        // Removal is refused when only one character is left or when the hero is the main
        // character, so the formation never becomes empty.
        if (mainChar.formationCharList.Count <= 1)
            return;

        if (_heroData.character.instanceID == mainChar.character.instanceID)
            return;

        FormationChar tmpFormationChar = null;
        // The match is made by prototype ID, not instance ID, and the loop stops at the first hit.
        foreach (FormationChar formationChar in mainChar.formationCharList)
        {
            if (formationChar.character.charTemplate.prototypeID == _heroData.character.charTemplate.prototypeID)
            {
                tmpFormationChar = formationChar;
                break;
            }
        }

        // The list changes before the leader check below, so any new leader is chosen after this
        // removal.
        mainChar.formationCharList.Remove(tmpFormationChar);

        if (tmpFormationChar.isLeader)
        {
            FormationChar tmpMaxLevelChar = mainChar.GetMaxLevelFormationChar();
            if (tmpMaxLevelChar != null)
            {
                tmpMaxLevelChar.isLeader = true;
            }
        }

        // The hero's cell value must be one of the keys 0 to 5; the widget there is emptied and
        // then refreshed in the vanguard view.
        blockDict[_heroData.cell].heroData = null;
        blockDict[_heroData.cell].RemoveHeroWidget();

        Game.GetInstance().uiSetFormationWin.uiVanguardAndFormation.UpdateVanguardData();
    }

    public void MoveHeroWidget(SUIHeroWidget _selectHeroWidget, int _targetCellIndex)
    {
        // The old index is saved first because the selected widget's cellIndex is overwritten
        // after the swap.
        int tmpOldCellIndex = _selectHeroWidget.cellIndex;

        // Moving into an empty cell swaps the two widgets. For example, a hero at cell 1 dropped
        // on empty cell 4 leaves the empty widget at key 1 and the hero widget at key 4, with
        // heroData.cell set to 4. Only the moved widget's hero data is updated.
        blockDict[tmpOldCellIndex] = blockDict[_targetCellIndex];
        blockDict[_targetCellIndex] = _selectHeroWidget;

        blockDict[tmpOldCellIndex].cellIndex = tmpOldCellIndex;
        blockDict[tmpOldCellIndex].widgetBgObj = blockBgDict[tmpOldCellIndex];

        blockDict[_targetCellIndex].cellIndex = _targetCellIndex;
        blockDict[_targetCellIndex].heroData.cell = _targetCellIndex;
        blockDict[_targetCellIndex].widgetBgObj = blockBgDict[_targetCellIndex];
        // The parent's TransformPoint turns the background's local position into a world position,
        // so the widget is placed on the new cell's background.
        blockDict[_targetCellIndex].AddHeroWidget(blockDict[_targetCellIndex].widgetBgObj.transform.parent.TransformPoint(blockDict[_targetCellIndex].widgetBgObj.transform.localPosition));
    }

    public void ExchangeHeroWidget(SUIHeroWidget _selectHeroWidget, int _targetCellIndex)
    {
        int tmpOldCellIndex = _selectHeroWidget.cellIndex;

        // Both cells hold heroes here, so both widgets get new cell indices, new backgrounds and
        // new hero-data cells. Both are then re-added at their backgrounds; for example, heroes at
        // cells 0 and 2 trade places.
        blockDict[tmpOldCellIndex] = blockDict[_targetCellIndex];
        blockDict[_targetCellIndex] = _selectHeroWidget;

        blockDict[tmpOldCellIndex].cellIndex = tmpOldCellIndex;
        blockDict[tmpOldCellIndex].widgetBgObj = blockBgDict[tmpOldCellIndex];
        blockDict[tmpOldCellIndex].heroData.cell = tmpOldCellIndex;

        blockDict[_targetCellIndex].cellIndex = _targetCellIndex;
        blockDict[_targetCellIndex].widgetBgObj = blockBgDict[_targetCellIndex];
        blockDict[_targetCellIndex].heroData.cell = _targetCellIndex;

        blockDict[tmpOldCellIndex].AddHeroWidget(blockDict[tmpOldCellIndex].widgetBgObj.transform.parent.TransformPoint(blockDict[tmpOldCellIndex].widgetBgObj.transform.localPosition));
        blockDict[_targetCellIndex].AddHeroWidget(blockDict[_targetCellIndex].widgetBgObj.transform.parent.TransformPoint(blockDict[_targetCellIndex].widgetBgObj.transform.localPosition));
    }


    private void InitComponents()
    {
        Transform contentFormationTransform = mContentObj.transform.FindChild("content_formation");
        layerBlock = contentFormationTransform.FindChild("layer_block");
        // Child names block1 to block6 and block_bg01 to block_bg06 map to indices 0 to 5;
        // DragReleaseCallBack parses the background names back into this index.
        CreateHeroWidget(layerBlock.FindChild("block1").gameObject, contentFormationTransform.FindChild("block_bg01").gameObject, 0);
        CreateHeroWidget(layerBlock.FindChild("block2").gameObject, contentFormationTransform.FindChild("block_bg02").gameObject, 1);
        CreateHeroWidget(layerBlock.FindChild("block3").gameObject, contentFormationTransform.FindChild("block_bg03").gameObject, 2);
        CreateHeroWidget(layerBlock.FindChild("block4").gameObject, contentFormationTransform.FindChild("block_bg04").gameObject, 3);
        CreateHeroWidget(layerBlock.FindChild("block5").gameObject, contentFormationTransform.FindChild("block_bg05").gameObject, 4);
        CreateHeroWidget(layerBlock.FindChild("block6").gameObject, contentFormationTransform.FindChild("block_bg06").gameObject, 5);

        labelPlayerName = contentFormationTransform.FindChild("label_player_name").GetComponent<UILabel>();
        labelPower = contentFormationTransform.FindChild("label_power").GetComponent<UILabel>();
    }

    private void SetHeroStatus(int cellIndex)
    {
        FormationChar curFormationChar = mainChar.FindCharacterByPosition(cellIndex);
        // The widget is snapped back onto its background position first, which undoes any drag
        // offset left from an earlier drop.
        blockDict[cellIndex].widgetObj.transform.localPosition = blockDict[cellIndex].widgetBgObj.transform.localPosition;
        blockDict[cellIndex].SetPanelDepth(false);
        // A filled cell shows the hero and hides the empty background; an empty cell hides the
        // widget and shows the background.
        if (curFormationChar != null)
        {
            if (curFormationChar.character.instanceID == mainChar.character.instanceID)
            {
                mainHeroWidget = blockDict[cellIndex];
            }
            fightValue += curFormationChar.character.fightScore;
            blockDict[cellIndex].SetHeroInfo(curFormationChar);
            blockDict[cellIndex].widgetObj.SetActive(true);
            SUIHeroWidget.SetBgActive(blockDict[cellIndex].widgetBgObj, false);
        }
        else
        {
            blockDict[cellIndex].widgetObj.SetActive(false);
            SUIHeroWidget.SetBgActive(blockDict[cellIndex].widgetBgObj, true);
        }
    }

    private void SetMainHeroStatus(bool _isVisible)
    {
        if (mainHeroWidget == null)
        {
            return;
        }
        // The flag is passed straight to SUITools.SetToGray for the main hero's widget.
        SUITools.SetToGray(mainHeroWidget.widgetObj, _isVisible);
    }

    private void CreateHeroWidget(GameObject _obj, GameObject _objBg, int _index)
    {
        SUIHeroWidget tmpHW = null;
        tmpHW = new SUIHeroWidget(_obj, _objBg, _index);
        blockDict.Add(_index, tmpHW);

        blockBgDict.Add(_index, _objBg);

        // Every widget routes its drag release here, and its add event redraws the whole panel.
        tmpHW.DragReleaseEvent += DragReleaseCallBack;
        tmpHW.AddHeroWidgetEvent += UpdateBlockData;

    }

    private void DragReleaseCallBack(SUIHeroWidget _heroWidget)
    {
        // A drop on a background other than the widget's own parses the cell from the name; for
        // example, block_bg03 becomes "3" and then cell 2. The parse only holds for single-digit
        // names, and drops on any other tagged object do nothing.
        if (UICamera.hoveredObject.CompareTag("HeroBlockBg") && UICamera.hoveredObject != _heroWidget.widgetBgObj)
        {
            int tmpCellIndex = int.Parse(UICamera.hoveredObject.name.Replace("block_bg0", string.Empty)) - 1;
            MoveHeroWidget(_heroWidget, tmpCellIndex);
        }
        else if (UICamera.hoveredObject.CompareTag("HeroBlock"))
        {
            // The index defaults to 0 when no widget matches the hovered object.
            int tmpCellIndex = 0;
            foreach (KeyValuePair<int, SUIHeroWidget> kv in blockDict)
            {
                if (kv.Value.widgetObj == UICamera.hoveredObject)
                {
                    tmpCellIndex = kv.Key;
                }
            }
            ExchangeHeroWidget(_heroWidget, tmpCellIndex);
        }
    }

    private void SetPanelDepth()
    {
        if (null != layerBlock.GetComponent<UIPanel>())
        {
            // The depth is read only when layer_block has a UIPanel; otherwise the last stored
            // value is reused.
            layerBlockDepth = layerBlock.GetComponent<UIPanel>().depth;
        }
        foreach (KeyValuePair<int, SUIHeroWidget> kv in blockDict)
        {
            // All six widgets share one default depth just above the block layer.
            kv.Value.SetDefaultDepth(layerBlockDepth + 1);
        }
    }
}
