/*
 * Builds the list of arena score rewards beneath the sibling layer_rankbonus, so its position
 * depends on that layer's height. InitComponents places the content below that sibling, then
 * InitAwardsData clears the grid. It creates one item from a prefab for each non-null template,
 * keyed by prototype ID, and grows the content's height for each item. UpdateUnitUI fills one
 * existing item with its remaining count, the required PVP level and up to three drops.
 */
using UnityEngine;
using System.Collections.Generic;

public class SUILayerScoreBonus
{
    /// <summary>
    /// Vertical gap kept between the bottom of layer_rankbonus and this layer.
    /// </summary>
    const float spaceValue = 15f;

    GameObject mContentObj;

    Dictionary<int, GameObject> allAwardsObject;
    private UIGrid grid;

    public SUILayerScoreBonus(GameObject obj)
    {
        mContentObj = obj;
        InitComponents();
    }

    public void InitComponents()
    {
        Transform layerRankbonus = mContentObj.transform.parent.FindChild("layer_rankbonus");
        // The new Y is the sibling's Y minus its current height minus the gap; for example, Y -415
        // and height 500 give -930.
        float posY = (layerRankbonus.localPosition.y - layerRankbonus.GetComponent<UIWidget>().height) - spaceValue;
        mContentObj.transform.localPosition = new Vector3(mContentObj.transform.localPosition.x, posY, mContentObj.transform.localPosition.z);
        grid = mContentObj.transform.FindChild("Grid").GetComponent<UIGrid>();

        InitAwardsData();
    }

    public void OnFinish()
    {

    }

    public bool OnRefresh()
    {
        return true;
    }

    public void OnShowSelf()
    {

    }

    public void OnHideSelf()
    {

    }

    // //////// PRIVATE METHOD

    private void InitAwardsData()
    {
        // The grid and dictionary are reset before rebuilding, so repeated calls do not stack
        // items.
        SUITools.ClearChilds(grid.gameObject);
        allAwardsObject = new Dictionary<int, GameObject>();

        List<ArenaScoreRewardsTable.Template> tmpList = DataMngr.GetAllArenaScoreRewards();
        for (int i = 0; i < tmpList.Count; i++)
        {
            ArenaScoreRewardsTable.Template template = tmpList[i];
            if (template != null)
            {
                // The prefab is loaded on each pass; a missing resource or object skips only that
                // template.
                Res res = ResMngr.GetInstance().LoadSync("ui", "UI/widgets/ui_pvp/ui_scorebonus_item");

                UnityEngine.Object orig = null;
                if (res != null)
                {
                    orig = res.GetObject();
                }

                GameObject obj = null;
                if (orig != null)
                {
                    obj = (GameObject)GameObject.Instantiate(orig);
                }

                if (obj != null)
                {
                    obj.transform.parent = grid.transform;
                    obj.transform.localScale = Vector3.one;
                    // Dictionary.Add throws if two templates share a prototype ID.
                    allAwardsObject.Add(template.prototypeID, obj);
                    // The height grows by 125 for each created item, which the grid layout and any
                    // layer positioned below rely on.
                    this.mContentObj.GetComponent<UIWidget>().height += 125;
                }
            }
        }

        // The grid is repositioned once, after all items exist.
        grid.Reposition();
    }

    public void UpdateUnitUI(int prototypeID, bool isOkCondition, bool hasReceived, int remainAmount)
    {
        List<SUITooltipItemWidget> awardItemList = new List<SUITooltipItemWidget>();
        ArenaScoreRewardsTable.Template template = DataMngr.GetArenaScoreRewards(prototypeID);
        GameObject curObject = null;
        // Nothing is drawn unless the template exists and an item was created for that ID.
        if (template != null && allAwardsObject.TryGetValue(prototypeID, out curObject))
        {
            awardItemList.Add(new SUITooltipItemWidget(curObject.transform.FindChild("container_rank0").gameObject));
            awardItemList.Add(new SUITooltipItemWidget(curObject.transform.FindChild("container_rank1").gameObject));
            awardItemList.Add(new SUITooltipItemWidget(curObject.transform.FindChild("container_rank2").gameObject));

            // The level shown comes from the template's starting score level, not from the score
            // itself.
            ArenaLevelTable.Template levelTemplate = DataMngr.GetArenaLevelTemplete(template.startScoreLevel);
            UILabel labelRemain = curObject.transform.FindChild("label_remain").gameObject.GetComponent<UILabel>();
            labelRemain.text = string.Format(DataMngr.GetText("UITXT_ARENA_LAST_NUM"), remainAmount);
            UILabel labelScore = curObject.transform.FindChild("label_score").gameObject.GetComponent<UILabel>();

            // When no level template is found, label_score keeps its previous text.
            if (levelTemplate != null)
            {
                // The level number is prefixed with "PVP " before being placed into the reward
                // text.
                labelScore.text = string.Format(DataMngr.GetText("UITXT_ARENA_REWARDS"), "PVP " + levelTemplate.level);
            }

            //   物品
            List<DropsObjectTable.Template> itemList = template.getDrops();
            // A null drop list leaves the three slots untouched; otherwise slots up to the drop
            // count are shown and the rest hidden.
            if (itemList != null)
            {
                for (int i = 0; i < awardItemList.Count; i++)
                {
                    if (i < itemList.Count)
                    {
                        awardItemList[i].widgetObj.SetActive(true);
                        awardItemList[i].ShowWithDropTemplate(itemList[i], 0);
                    }
                    else
                    {
                        awardItemList[i].widgetObj.SetActive(false);
                    }
                }
            }
        }
    }
}
