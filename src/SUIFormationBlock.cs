/*
 * Shows the formation's heroes in six slots and lets the player rearrange them. The constructor
 * builds one SUIHeroWidget per cell and subscribes to its drag, click and background-click events,
 * and its AddHeroWidgetEvent is wired to UpdateBlockData. UpdateBlockData redraws each cell from
 * mainChar's formation through FindCharacterByPosition. A drop reorders blockDict and updates the
 * widgets' cellIndex, widgetBgObj and heroData.cell, while blockBgDict stays fixed. Both
 * dictionaries are filled by the constructor and emptied by OnContentFinish.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The six formation slots on the left of the set-formation window (layer_block/block1..6 over the
/// backgrounds block_bg01..06). A hero is dragged onto an empty slot to move or onto another hero
/// to swap; tapping a hero opens its dialog, or makes it the lead hero while isSelectVanguard is
/// set; tapping an empty slot opens the hero list.
/// </summary>
internal class SUIFormationBlock
{
    GameObject mContentObj;
    LogicMainChar mainChar;
    Transform layerBlock;
    int layerBlockDepth;

    /// <summary>
    /// Keys 0-5 are the cells; the backgrounds stay fixed while the hero widgets move between keys.
    /// </summary>
    public Dictionary<int, GameObject> blockBgDict = new Dictionary<int, GameObject>();
    public Dictionary<int, SUIHeroWidget> blockDict = new Dictionary<int, SUIHeroWidget>();
    public bool isSelectVanguard = false;

    public SUIFormationBlock(GameObject contentFormationObj)
    {
        mContentObj = contentFormationObj;
        mainChar = Game.GetInstance().home.logicMainChar;

        layerBlock = mContentObj.transform.FindChild("layer_block");
        // Cell i uses block{i+1} under layer_block and block_bg0{i+1}, so the backgrounds are
        // block_bg01 to block_bg06, the names DragReleaseCallBack parses back.
        for (int i = 0; i < 6; i++)
        {
            GameObject obj = layerBlock.FindChild(string.Format("block{0}", i + 1)).gameObject;
            GameObject objBg = mContentObj.transform.FindChild(string.Format("block_bg0{0}", i + 1)).gameObject;
            CreateHeroWidget(obj, objBg, i);
        }
    }

    public void OnContentShowSelf()
    {
        // Showing the content cancels any lead selection still pending from before.
        isSelectVanguard = false;
        UpdateBlockData();
    }

    public void OnContentFinish()
    {
        blockDict.Clear();
        blockBgDict.Clear();
        layerBlock = null;
        mContentObj = null;
    }

    public void UpdateBlockData()
    {
        SetPanelDepth();
        // Without a formation list the slots keep what they last showed, though their depths are
        // still reset first.
        if (mainChar.formationCharList == null)
        {
            return;
        }
        for (int i = 0; i < 6; i++)
        {
            SetHeroStatus(i);
        }
    }

    /// <summary>
    /// The last hero and the main character stay. A removed lead hands the lead to the
    /// highest-level hero left.
    /// </summary>
    public void RemoveHero(FormationChar heroData)
    {
        if (mainChar.formationCharList.Count <= 1)
            return;

        if (heroData.character.instanceID == mainChar.character.instanceID)
            return;

        // The hero is matched by instanceID, not by reference.
        FormationChar removed = null;
        foreach (FormationChar formationChar in mainChar.formationCharList)
        {
            if (formationChar.character.instanceID == heroData.character.instanceID)
            {
                removed = formationChar;
                break;
            }
        }
        mainChar.formationCharList.Remove(removed);

        // The lead is chosen after the removal, so GetMaxLevelFormationChar runs on the list
        // without the removed hero.
        if (removed.isLeader)
        {
            FormationChar newLeader = mainChar.GetMaxLevelFormationChar();
            if (newLeader != null)
            {
                newLeader.isLeader = true;
            }
        }

        // The widget stored under the hero's cell is cleared, so heroData.cell must match the
        // widget's key, which MoveHeroWidget and ExchangeHeroWidget keep in step.
        blockDict[heroData.cell].heroData = null;
        blockDict[heroData.cell].RemoveHeroWidget();

        // Refreshes the vanguard panel for the shorter list and any new lead.
        Game.GetInstance().uiSetFormationWin.uiVanguardAndFormation.UpdateVanguardData();
    }

    private void CreateHeroWidget(GameObject obj, GameObject objBg, int index)
    {
        SUIHeroWidget heroWidget = new SUIHeroWidget(obj, objBg, index);
        blockDict.Add(index, heroWidget);
        blockBgDict.Add(index, objBg);

        heroWidget.DragReleaseEvent += DragReleaseCallBack;
        heroWidget.AddHeroWidgetEvent += UpdateBlockData;
        heroWidget.OnClickDetailEvent += OnClickHero;
        heroWidget.OnClickBgEvent += OnClickEmptyBlock;
    }

    private void SetHeroStatus(int cellIndex)
    {
        SUIHeroWidget heroWidget = blockDict[cellIndex];
        // Returns the formation entry at this cell, or null when the cell is empty.
        FormationChar formationChar = mainChar.FindCharacterByPosition(cellIndex);
        // Snaps the widget back onto its background, undoing any drag offset.
        heroWidget.widgetObj.transform.localPosition = heroWidget.widgetBgObj.transform.localPosition;
        heroWidget.SetPanelDepth(false);
        if (formationChar != null)
        {
            heroWidget.SetHeroInfo(formationChar);
            heroWidget.widgetObj.SetActive(true);
            // A filled cell hides its background and an empty one shows it, and only a shown
            // background can be tapped or dropped on.
            SUIHeroWidget.SetBgActive(heroWidget.widgetBgObj, false);
        }
        else
        {
            heroWidget.heroData = null;
            heroWidget.widgetObj.SetActive(false);
            SUIHeroWidget.SetBgActive(heroWidget.widgetBgObj, true);
        }
    }

    private void SetPanelDepth()
    {
        // Without a UIPanel, the last depth read is kept (0 before any read). The widgets go one
        // above it so they draw over the layer.
        if (null != layerBlock.GetComponent<UIPanel>())
        {
            layerBlockDepth = layerBlock.GetComponent<UIPanel>().depth;
        }
        foreach (KeyValuePair<int, SUIHeroWidget> kv in blockDict)
        {
            kv.Value.SetDefaultDepth(layerBlockDepth + 1);
        }
    }

    private void OnClickHero(FormationChar heroData)
    {
        if (isSelectVanguard)
        {
            // Selection mode ends after a single tap, whichever hero is picked.
            isSelectVanguard = false;
            mainChar.SetForwardInFormation(heroData.character.instanceID);
            return;
        }
        Game.GetInstance().uiSetFormationWin.heroDialog.ShowWithCharacter(heroData);
    }

    private void OnClickEmptyBlock()
    {
        isSelectVanguard = false;
        Game.GetInstance().uiSetFormationWin.SwitchToHeroList();
    }

    /// <summary>
    /// Dropped on another slot's background, the hero moves there; dropped on a hero, the two swap.
    /// The background's cell comes from its name, block_bg01..06.
    /// </summary>
    private void DragReleaseCallBack(SUIHeroWidget heroWidget)
    {
        // The object under the pointer when the drag is released.
        GameObject target = UICamera.hoveredObject;
        if (target.CompareTag("HeroBlockBg") && target != heroWidget.widgetBgObj)
        {
            // Example: "block_bg04" with "block_bg0" removed leaves "4", which gives cell 3.
            int cellIndex = int.Parse(target.name.Replace("block_bg0", string.Empty)) - 1;
            MoveHeroWidget(heroWidget, cellIndex);
        }
        else if (target.CompareTag("HeroBlock"))
        {
            // Finds the slot whose hero widget is the drop target, skipping the dragged widget
            // itself.
            foreach (KeyValuePair<int, SUIHeroWidget> kv in blockDict)
            {
                if (kv.Value.widgetObj == target && kv.Value != heroWidget)
                {
                    ExchangeHeroWidget(heroWidget, kv.Key);
                    break;
                }
            }
        }
    }

    private void MoveHeroWidget(SUIHeroWidget heroWidget, int targetCell)
    {
        int oldCell = heroWidget.cellIndex;

        // A shown background means the target cell is empty, so its hidden widget moves to the old
        // cell and takes that cell's background. Its heroData is null, so it has no cell number to
        // update.
        blockDict[oldCell] = blockDict[targetCell];
        blockDict[targetCell] = heroWidget;

        blockDict[oldCell].cellIndex = oldCell;
        blockDict[oldCell].widgetBgObj = blockBgDict[oldCell];

        heroWidget.cellIndex = targetCell;
        heroWidget.heroData.cell = targetCell;
        heroWidget.widgetBgObj = blockBgDict[targetCell];
        // AddHeroWidget is given the new background's world position, which is its local position
        // converted through its parent.
        heroWidget.AddHeroWidget(heroWidget.widgetBgObj.transform.parent.TransformPoint(heroWidget.widgetBgObj.transform.localPosition));
    }

    private void ExchangeHeroWidget(SUIHeroWidget heroWidget, int targetCell)
    {
        // Example: dropping the hero of cell 0 onto the hero in cell 4 leaves blockDict[0] = other
        // and blockDict[4] = heroWidget. Each then has the matching cellIndex, heroData.cell and
        // background.
        int oldCell = heroWidget.cellIndex;
        SUIHeroWidget other = blockDict[targetCell];

        blockDict[oldCell] = other;
        blockDict[targetCell] = heroWidget;

        other.cellIndex = oldCell;
        other.heroData.cell = oldCell;
        other.widgetBgObj = blockBgDict[oldCell];

        heroWidget.cellIndex = targetCell;
        heroWidget.heroData.cell = targetCell;
        heroWidget.widgetBgObj = blockBgDict[targetCell];

        // Both widgets move to the world positions of their new backgrounds.
        other.AddHeroWidget(other.widgetBgObj.transform.parent.TransformPoint(other.widgetBgObj.transform.localPosition));
        heroWidget.AddHeroWidget(heroWidget.widgetBgObj.transform.parent.TransformPoint(heroWidget.widgetBgObj.transform.localPosition));
    }
}
