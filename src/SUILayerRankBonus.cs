/*
 * Builds the list of arena rank rewards beneath the sibling layer_pvprules. InitComponents moves
 * the content just below that sibling, then InitAwardsData clears the grid. It creates one item
 * from a prefab for each non-null reward template, keyed by prototype ID, and grows the content's
 * height for each item. UpdateUnitUI later fills one existing item with its remaining count,
 * required rank and up to three drops.
 */
using UnityEngine;
using System.Collections.Generic;

public class SUILayerRankBonus
{
    /// <summary>
    /// Vertical gap kept between the bottom of layer_pvprules and this layer.
    /// </summary>
    const float spaceValue = 15f;

    GameObject mContentObj;

    Dictionary<int, GameObject> allAwardsObject;
    private UIGrid grid;
    private UIScrollView scrollView;

    public SUILayerRankBonus(GameObject obj)
    {
        mContentObj = obj;
        InitComponents();
    }

    public void InitComponents()
    {
        Transform layerPvpcharts = mContentObj.transform.parent.FindChild("layer_pvprules");
        // The new Y is the sibling's Y minus its height minus the gap; for example, Y -100 and
        // height 300 give -415.
        float posY =  (layerPvpcharts.localPosition.y - layerPvpcharts.GetComponent<UIWidget>().height) -  spaceValue;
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
        // Existing children are cleared and the dictionary recreated, so running this again does
        // not duplicate items.
        SUITools.ClearChilds(grid.gameObject);
        allAwardsObject = new Dictionary<int, GameObject>();

        List<ArenaRankRewardsTable.Template> tmpList = DataMngr.GetAllArenaRankRewards();
        for (int i = 0; i < tmpList.Count; i++)
        {
            ArenaRankRewardsTable.Template template = tmpList[i];
            if (template != null)
            {
                // The prefab is loaded on each pass, and a missing resource or object skips that
                // template without stopping the loop.
                Res res = ResMngr.GetInstance().LoadSync("ui", "UI/widgets/ui_pvp/ui_rankbonus_item");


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
                    // The height grows by 125 only for items actually created; four items add 500
                    // to the starting height.
                    mContentObj.GetComponent<UIWidget>().height += 125;

                    // The item name carries its prototype ID, which makes each row distinguishable
                    // in the hierarchy.
                    obj.name = string.Format("ui_rankbonus_item{0}", template.prototypeID);
                }
            }
        }

        // The grid is laid out once, after every item has been parented.
        grid.Reposition();
    }

    public void UpdateUnitUI(int prototypeID, bool isOkCondition, bool hasReceived, int remainAmount)
    {
        List<SUITooltipItemWidget> awardItemList = new List<SUITooltipItemWidget>();
        ArenaRankRewardsTable.Template template = DataMngr.GetArenaRankRewards(prototypeID);
        GameObject curObject = null;
        // An unknown prototype ID, or one with no created item, leaves the UI unchanged.
        if (template != null && allAwardsObject.TryGetValue(prototypeID, out curObject))
        {
            UILabel labelRemain = curObject.transform.FindChild("label_remain").gameObject.GetComponent<UILabel>();
            labelRemain.text = string.Format(DataMngr.GetText("UITXT_ARENA_LAST_NUM"), remainAmount);
            UILabel labelRank = curObject.transform.FindChild("label_rank").gameObject.GetComponent<UILabel>();
            // The required-rank text uses the template's end rank.
            labelRank.text = string.Format(DataMngr.GetText("UITXT_REQUIRED_RANK_TIP"), template.endRank);

            // New wrappers are built over the item's three slot containers on each call.
            awardItemList.Add(new SUITooltipItemWidget(curObject.transform.FindChild("container_rank0").gameObject));
            awardItemList.Add(new SUITooltipItemWidget(curObject.transform.FindChild("container_rank1").gameObject));
            awardItemList.Add(new SUITooltipItemWidget(curObject.transform.FindChild("container_rank2").gameObject));
            
            //   物品
            List<DropsObjectTable.Template> itemList = template.getDrops();
            // A null drop list leaves all three slots in their current state.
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
